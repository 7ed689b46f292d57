using UnityEngine;

/**<summary>
 * Plays the 3-2-1-go countdown at the start of a level; the traktor takes no input meanwhile
 * </summary>
 */
public class Animation321GO : MonoBehaviour
{
    /** <value> Is the countdown still running?</value>*/
    public static bool IS_RUNNING_ANIMATION_321GO;

    /** <summary>Starts the countdown</summary> */
    void Start()
    {
        IS_RUNNING_ANIMATION_321GO = true;
        GetComponent<Animator>().Play("321go");
    }

    //Called from the Animator
    /** <summary>The countdown is over</summary> */
    private void AnimationFinished()
    {
        IS_RUNNING_ANIMATION_321GO = false;
    }
}
