/*
 * Shows or hides the trailer object per level and can zero the motion of its trailer and wheel
 * bodies.
 */
using UnityEngine;

public class TraktorTrailer : MonoBehaviour
{
    private Rigidbody2D trailer;
    private Rigidbody2D wheel;

    public void InitTrailer(bool levelContainsTrailer) {
        if (levelContainsTrailer) {
            this.gameObject.SetActive(true);
            for (int i = 0; i < transform.childCount; i++)
            {
                // Children are matched by the name substrings "trailer" and "wheel"; a later match
                // overwrites an earlier one.
                if (transform.GetChild(i).name.Contains("trailer")) {
                    trailer = transform.GetChild(i).GetComponent<Rigidbody2D>();
                } else if (transform.GetChild(i).name.Contains("wheel")) {
                    wheel = transform.GetChild(i).GetComponent<Rigidbody2D>();
                }
            }
        } else {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Relies on InitTrailer(true) having found both bodies.
    /// </summary>
    public void FullstopTrailer() {
        trailer.velocity = Vector2.zero;
        trailer.angularVelocity = 0;
        wheel.velocity = Vector2.zero;
        wheel.angularVelocity = 0;
    }
}
