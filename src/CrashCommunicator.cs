using UnityEngine;

/**<summary>
 * Simple class for the crash explosion animation to communicate with the traktordamagemanager
 * </summary>
 */
public class CrashCommunicator : MonoBehaviour {

    /** <value> ref to the traktordamage manager</value>*/
    public TraktorDamageManager traktorDamageManager;

    //Called from the Animator
	/** <summary>Calls the crashanim</summary> */
    private void CrashAnimFinished()
    {
        // Receiver for the animation event; it depends on the damage manager being set in the
        // inspector.
        traktorDamageManager.CrashAnimFinished();
    }

}
