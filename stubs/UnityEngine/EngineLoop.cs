// Stand-in for the Unity engine: the frame loop, script messages and coroutines, which the host
// (example/) drives with Frame().
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public double WakeTime;
        }

        private static readonly List<Routine> routines = new List<Routine>();

        /// <summary>
        /// One frame: advances the time, runs pending Starts, then Updates, holds the wheel motors,
        /// resumes coroutines and ends the animation clips whose time is up.
        /// </summary>
        public static void Frame()
        {
            Time.now += Time.deltaTime;
            List<Component> components = Object.FindObjectsOfType<Component>().ToList();
            List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(script => !script.started).ToList())
            {
                if (script.IsActiveAndEnabled)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started && script.IsActiveAndEnabled)
                {
                    Send(script, "Update");
                }
            }
            foreach (WheelJoint2D joint in components.OfType<WheelJoint2D>())
            {
                if (joint.useMotor && joint.IsActiveAndEnabled)
                {
                    // Here the motor sets the wheel's angular velocity to motorSpeed outright each
                    // frame, whereas Unity's wheel joint motor only drives toward that speed,
                    // limited by maxMotorTorque.
                    joint.connectedBody.angularVelocity = joint.motor.motorSpeed;
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.Owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (Time.Reached(routine.WakeTime))
                {
                    Resume(routine);
                }
            }
            components.OfType<Animator>().ToList().ForEach(animator => animator.EndClip());
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { Owner = owner, Steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        private static void Resume(Routine routine)
        {
            if (routine.Steps.MoveNext())
            {
                routine.WakeTime = Time.now + ((routine.Steps.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                routines.Remove(routine);
            }
        }

        /// <summary>Calls Awake once the object is first active, then OnEnable or OnDisable as it changes.</summary>
        internal static void Notify(Component component)
        {
            if (SceneManager.loading || !(component is MonoBehaviour script))
            {
                return;
            }
            if (!script.awoken && script.gameObject.activeInHierarchy && !script.destroyed)
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            bool on = script.awoken && script.IsActiveAndEnabled;
            if (on != script.notified)
            {
                script.notified = on;
                Send(script, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void NotifyTree(GameObject go)
        {
            go.components.ToList().ForEach(Notify);
            foreach (Transform child in go.transform)
            {
                NotifyTree(child.gameObject);
            }
        }

        /// <summary>Calls a message by name, public or private; an exception is printed, as the engine logs it.</summary>
        internal static void Send(MonoBehaviour script, string methodName, object value = null)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time => (float)now;

        /// <summary>
        /// Every frame lasts exactly 0.02 seconds in this stub, whereas Unity's deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;

        /// <summary>Whether the moment has come, allowing for the rounding of the summed frame times.</summary>
        internal static bool Reached(double moment) => now >= moment - 0.0001;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        Space = 32,
    }

    /// <summary>Returns what the host set: axes, keys and the device tilt.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled;

        public static Vector3 acceleration;

        /// <summary>
        /// An axis that was never set reads 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetKey(KeyCode key) => keysDown.Contains(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keysDown.Add(key);
            }
            else
            {
                keysDown.Remove(key);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>A number from min up to, but not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layers come from this fixed table in this stub, whereas Unity takes them from the
        /// project's layer settings; in both, an unknown name gives -1.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName switch
        {
            "Default" => 0,
            "Ground" => 8,
            "Traktor" => 9,
            _ => -1,
        };
    }

    /// <summary>
    /// Keys kept in a text file, one key=value a line: the file named by the environment variable
    /// PLAYERPREFS, else playerprefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        /// <summary>
        /// Every read loads the whole file again in this stub, whereas Unity keeps the values in
        /// memory and in its own storage for each platform.
        /// </summary>
        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string[] pair in File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2))
                {
                    values[pair[0]] = pair[1];
                }
            }
            return values;
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);

        public static int GetInt(string key) => int.TryParse(Load().GetValueOrDefault(key), out int value) ? value : 0;

        public static string GetString(string key) => Load().GetValueOrDefault(key, string.Empty);

        public static void DeleteKey(string key)
        {
            Dictionary<string, string> values = Load();
            if (values.Remove(key))
            {
                File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }
}
