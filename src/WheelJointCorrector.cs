using UnityEngine;

/**<summary>
 * Simple class to make sure wheeljoint angles are set before an activation of WheelControl
 * </summary>
 */
[ExecuteInEditMode]
public class WheelJointCorrector : MonoBehaviour {

    /** <value> Suspension angle applied to every wheeljoint</value>*/
    public float Angle = 90;

	/** <summary>Updates the angles of all the WheeljJoint2D components attached</summary> */
    void Awake()
    {
		// Runs in edit mode too, so editor objects also get their suspension angle rewritten.
		WheelJoint2D[] joints = GetComponents<WheelJoint2D>();

        foreach (WheelJoint2D item in joints)
        {
            // JointSuspension2D is a struct, so it must be copied, changed and assigned back for
            // the change to take effect.
            JointSuspension2D JS = item.suspension;
            JS.angle = Angle;
            item.suspension = JS;
        }
    }
}
