/*
 * Detects a full flip by watching the z rotation, where upright means within 20 degrees of zero.
 * Leaving upright records the angle and clears the collision flag. Returning upright with an angle
 * difference over 270 and no collision in between counts a salto. A salto replaces the sign,
 * awards saltoPoints through RaceHandler and plays a sound.
 */
using UnityEngine;

public class TraktorSaltoManager : MonoBehaviour
{
	[SerializeField]
	private GameObject saltoSignPrefab;
    private GameObject saltoSignInstance;

	[SerializeField]
	private int saltoPoints = 300;

	private bool collisionDetected;

	private float leftStandingPositionDegree;

	private bool isInsideStandingPosition = true;
	
	// Update is called once per frame
	void Update ()
	{
		// eulerAngles.z runs from 0 to 360, so the upright band is 340 to 360 together with 0 to
		// 20.
		bool currentlyInsideStandingPosition = transform.eulerAngles.z > 340 || transform.eulerAngles.z < 20;
		
		if (!isInsideStandingPosition && currentlyInsideStandingPosition) {
			// Leaving at 21 and coming back at 345 without touching the band means going over the
			// top: the difference is 324, which counts. Rocking from 21 back to 19 gives only 2.
			if (Mathf.Abs(leftStandingPositionDegree - transform.eulerAngles.z) > 270 && !collisionDetected) {
				SaltoDone();
			}
		} else if (isInsideStandingPosition && !currentlyInsideStandingPosition) {
			leftStandingPositionDegree = transform.eulerAngles.z;
			// Leaving upright clears the collision flag, so only a collision during the flip counts.
			collisionDetected = false;
		}
        
		isInsideStandingPosition = currentlyInsideStandingPosition;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// Any collision counts, whatever it hits.
		collisionDetected = true;
	}

	private void SaltoDone()
	{
        // Keeps only one sign at a time.
        if (saltoSignInstance != null) {
            Destroy(saltoSignInstance);
        }
        saltoSignInstance = Instantiate(saltoSignPrefab);
        // Parented at the local origin so the sign follows the tractor.
        saltoSignInstance.transform.parent = transform;
        saltoSignInstance.transform.localPosition = Vector3.zero;
        RaceHandler.Instance.AddSaltoToTraktor(saltoPoints);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySalto();
        } else
        {
            Debug.LogError("No Salto Instance");
        }
        
	}


}
