using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**<summary>
 * Keeps track of the traktor's damage and score in a level and handles its full stops
 * </summary>
 */
public class RaceHandler : MonoBehaviour
{
    /** <value> Singleton instance</value> */
    public static RaceHandler Instance;

    /** <value> Reference to the traktor of the level</value>*/
    public TraktorController Traktor;

    /** <value> Fullstoppers that are armed again when the current full stop is over</value>*/
    private List<TraktorFullstopper> fullstoppersToInit = new List<TraktorFullstopper>();

    void Awake()
    {
        Instance = this;
    }

    /** <summary>Adds damage up to MaxDamage; reaching it ends the level</summary> */
    public void AddDamageToTraktor(int damage)
    {
        Traktor.CurrentDamage += damage;
        if (Traktor.CurrentDamage > Traktor.MaxDamage)
        {
            Traktor.CurrentDamage = Traktor.MaxDamage;
        }
        GameUIManager.Instance.SetDisplayDamage(Traktor.CurrentDamage);
        if (Traktor.CurrentDamage == Traktor.MaxDamage)
        {
            Traktor.StopTraktorLevelEnd();
        }
    }

    /** <summary>Adds the points of a salto to the score</summary> */
    public void AddSaltoToTraktor(int points)
    {
        Traktor.CurrentScore += points;
    }

    /** <summary>Stops the traktor and its trailer for the duration and lets fall what release names</summary>
     * <param name="release"> Name of the object whose bodies fall, or empty</param>
     */
    public void FullstopTraktor(float duration, string release)
    {
        Traktor.FullstopTraktor(duration);
        if (Traktor.levelContainsTrailer)
        {
            Traktor.transform.FindChild("trailer").GetComponent<TraktorTrailer>().FullstopTrailer();
        }
        if (release != string.Empty)
        {
            foreach (Rigidbody2D body in GameObject.Find(release).GetComponentsInChildren<Rigidbody2D>())
            {
                body.isKinematic = false;
            }
        }
        StartCoroutine(InitFullstoppersAfter(duration));
    }

    /** <summary>The fullstopper is armed again when the full stop is over</summary> */
    public void AddTraktorFullstoppersToInitChain(TraktorFullstopper fullstopper)
    {
        fullstoppersToInit.Add(fullstopper);
    }

    IEnumerator InitFullstoppersAfter(float duration)
    {
        yield return new WaitForSeconds(duration);
        foreach (TraktorFullstopper fullstopper in fullstoppersToInit)
        {
            fullstopper.Init();
        }
        fullstoppersToInit.Clear();
    }
}
