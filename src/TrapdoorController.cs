using UnityEngine;
using System.Collections;

/**<summary>
 * Class to control the trapdoor in lvl1
 * </summary>
 */
public class TrapdoorController : MonoBehaviour {

    /** <value> Reference to the trapdoor</value>*/
    public GameObject TrapDoor;

    /** <value> Reference to the door</value>*/
    public GameObject Door;

    /** <value> Has this already happened?</value>*/
    private bool hasBeenActivated;

    /** <value> Number of seconds it takes before this is acivated</value>*/
    public float SecTillActivated = 1;

	/** <summary>Called when a collider enters this platform collider</summary> */
	public void OnTriggerEnter2D(Collider2D collision)
    {
        // Guard so the door sequence runs only once, even if several colliders enter the trigger.
        if (!hasBeenActivated)
        {
            hasBeenActivated = true;
            StartCoroutine(openDoor());
        }
    }

	/** <summary>Proccesses the trapdoor swinging open</summary> */
	IEnumerator openDoor()
    {
        // Looked up before the first wait so the same collider is re-enabled at the end; a missing
        // trailer object throws here.
        Collider2D trailerColl = GameObject.Find("trailer_OneWheel").transform.GetChild(0).gameObject.GetComponent<Collider2D>();

        yield return new WaitForSeconds(SecTillActivated);
        // Total sequence after the delay is 0.5 + 1.5 + 0.3 = 2.3 seconds; the trailer collider is
        // off for 1.5 + 0.3 = 1.8 of them.
        TrapDoor.GetComponent<HingeJoint2D>().useMotor = false;
        yield return new WaitForSeconds(0.5f);
        trailerColl.enabled = false;
        yield return new WaitForSeconds(1.5f);
        TrapDoor.GetComponent<HingeJoint2D>().useMotor = true;
        yield return new WaitForSeconds(0.3f);
        Door.GetComponent<Rigidbody2D>().isKinematic = false;
        Door.GetComponent<HingeJoint2D>().useMotor = true;
        trailerColl.enabled = true;
    }
}
