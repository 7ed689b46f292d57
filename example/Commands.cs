/*
 * Turns each typed line into one action: it splits the line into words, picks the action by the
 * first word and reads the remaining words as object names and numbers. An action either sets what
 * the input stubs return, calls a pedal or button handler, sends a collision or trigger message to
 * a script, moves or turns an object, advances the engine by whole frames through
 * EngineLoop.Frame, or prints objects with their components and simple values. A missing object, a
 * missing word or a bad number prints a message and the run goes on.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns a typed command into the player's input or the engine's events; see the README for the list.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // RemoveEmptyEntries drops the empty words that repeated spaces would make, so an empty or
        // blank line gives an empty array, FirstOrDefault gives null and the line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "press":
                case "release":
                    // The first word picks the state: "press" gives true and "release" gives false
                    // to the pedal's Pressed delegate, which Scenes points at the GameUIManager
                    // pedal handlers.
                    Find(words[1]).GetComponent<Pedal>().Pressed(words[0] == "press");
                    break;
                case "axis":
                    Input.SetAxis(words[1], float.Parse(words[2]));
                    break;
                case "space":
                    Input.SetKey(KeyCode.Space, words[1] == "down");
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(float.Parse(words[1]), 0, 0);
                    break;
                case "step":
                    // Each Frame adds the fixed 0.02 seconds to the time, so "step 150" runs three
                    // seconds, as long as the level's countdown clip; zero or a negative count
                    // runs no frame.
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        EngineLoop.Frame();
                    }
                    break;
                case "hit":
                    Collide(words[1], "OnCollisionEnter2D", words[2], float.Parse(words[3]));
                    break;
                case "stay":
                    // A staying contact is sent with zero relative speed, so only the first three
                    // words are read.
                    Collide(words[1], "OnCollisionStay2D", words[2], 0);
                    break;
                case "enter":
                    Collider(words[1]).SendMessage("OnTriggerEnter2D", Find(words[2]).GetComponent<Collider2D>());
                    break;
                case "turn":
                    Find(words[1]).transform.eulerAngles = new Vector3(0, 0, float.Parse(words[2]));
                    break;
                case "move":
                    Find(words[1]).transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
                    break;
                case "show":
                    Show(words.Length > 1 ? Find(words[1]).transform : null);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only these three kinds are caught: a missing word, a number that does not parse, or
            // a name that Find or Collider rejects. Any other exception leaves Run and ends the
            // input loop.
            Console.WriteLine(e.Message);
        }
    }

    private static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go ? go.GetComponent<Button>() : null;
        // A button that is not interactable is reported like a missing one, so clicking a
        // greyed-out button calls nothing.
        if (button == null || !button.interactable)
        {
            Console.WriteLine("no button to press: " + name);
            return;
        }
        button.onClick.Invoke();
    }

    /// <summary>A collision with the other object at that relative speed, with one contact at the collider.</summary>
    private static void Collide(string colliderName, string message, string otherName, float speed)
    {
        GameObject collider = Collider(colliderName);
        // The relative velocity lies along x only, e.g. "hit hull ground 7" sends (7, 0), and the
        // one contact point is the receiving object's own position.
        collider.SendMessage(message, new Collision2D
        {
            gameObject = Find(otherName),
            relativeVelocity = new Vector2(speed, 0),
            contacts = new[] { new ContactPoint2D { point = collider.transform.position } },
        });
    }

    private static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (!go)
        {
            throw new ArgumentException("no active object: " + name);
        }
        return go;
    }

    /// <summary>The object, when its collider is on; the physics reports nothing for one that is off.</summary>
    private static GameObject Collider(string name)
    {
        Collider2D collider = Find(name).GetComponent<Collider2D>();
        if (collider == null || !collider.enabled)
        {
            throw new ArgumentException("no collider on: " + name);
        }
        return collider.gameObject;
    }

    private static void Show(Transform under)
    {
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // With no name every transform is printed; with a name, IsChildOf is also true for the
            // transform itself, so the named object and all its descendants are listed.
            if (under == null || transform.IsChildOf(under))
            {
                Console.WriteLine(PathOf(transform));
                foreach (Component component in transform.GetComponents<Component>())
                {
                    // Each component line is its type name followed by the " name=value" pieces of
                    // its members, or just the name when none qualify.
                    Console.WriteLine("  " + component.GetType().Name + string.Concat(component.GetType().GetMembers().Select(member => Value(component, member))));
                }
            }
        }
    }

    /// <summary>
    /// Walks up the parents recursively, so the hull under a traktor at the root prints as
    /// traktor/body/hull.
    /// </summary>
    private static string PathOf(Transform transform) => transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;

    /// <summary>" name=value" for a public field or property of a plain type, of a sprite or of a clip.</summary>
    private static string Value(Component component, MemberInfo member)
    {
        // Members that are neither fields nor properties, such as methods, give a null type, fail
        // the plain test and add nothing.
        Type type = (member as FieldInfo)?.FieldType ?? (member as PropertyInfo)?.PropertyType;
        bool plain = type == typeof(string) || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Sprite) || type == typeof(AudioClip) || type != null && (type.IsPrimitive || type.IsEnum);
        if (!plain || member.DeclaringType == typeof(Component) || member.DeclaringType == typeof(UnityEngine.Object))
        {
            return string.Empty;
        }
        object value = member is FieldInfo field ? field.GetValue(component) : ((PropertyInfo)member).GetValue(component);
        // Unity objects such as sprites and clips print their name instead of the object, e.g. "
        // clip=music".
        return $" {member.Name}={(value is UnityEngine.Object named ? named.name : value)}";
    }
}
