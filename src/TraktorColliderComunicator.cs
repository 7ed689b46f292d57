using UnityEngine;

/**<summary>
 * Simple class that makes a collider "comunicate" with the damagemanager of the traktor
 * </summary>
 */
public class TraktorColliderComunicator : MonoBehaviour
{
	/** <value> Reference to the damagemanager </value> */
	[System.NonSerialized]
	public TraktorDamageManager TDM;

	/**<summary>On awake get the reference to the damagemanager</summary> */
	void Awake()
	{
		// Requires the collider to sit directly under the object holding TraktorDamageManager;
		// otherwise TDM stays null and every collision throws.
		TDM = transform.parent.gameObject.GetComponent<TraktorDamageManager>();
	}

	/** <summary>Called from our subject collider</summary> */
	void OnCollisionEnter2D(Collision2D other)
	{
		// Forwards the contact so the parent damage manager sees hits on this child collider.
		TDM.CollisionEnter2D(other);
	}

	/** <summary>Called from our subject collider</summary> */
	public void OnCollisionStay2D(Collision2D other)
	{
		TDM.CollisionStay2D(other);
	}
}
