/*
 * A trigger that stops the tractor when its body enters, then disables itself until Init
 * re-enables it.
 */
using UnityEngine;

public class TraktorFullstopper : MonoBehaviour
{
	[SerializeField]
	private bool releaseApples;
	[SerializeField]
	private float fullstopDuration = 2;

	public void Init()
	{
		GetComponent<Collider2D>().enabled = true;
		// Init also disables the HingeJoint2D on each direct child that has one.
		for (int i = 0; i < transform.childCount; i++)
		{
			HingeJoint2D joint = transform.GetChild(i).GetComponent<HingeJoint2D>();
			if (joint != null)
			{
				joint.enabled = false;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// The "body" name check keeps the wheels from setting it off.
		if (other.gameObject.layer.Equals(LayerMask.NameToLayer("Traktor")) && other.gameObject.name == "body")
		{
			// Passes "apples" or an empty string, depending on releaseApples.
			RaceHandler.Instance.FullstopTraktor(fullstopDuration, releaseApples ? "apples" : string.Empty);
			RaceHandler.Instance.AddTraktorFullstoppersToInitChain(this);
			// Disabled so one pass triggers only once.
			GetComponent<Collider2D>().enabled = false;
		}
	}
}
