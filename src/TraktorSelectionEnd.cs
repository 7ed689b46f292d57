using UnityEngine;

/**<summary>
 * Tiny class that is called when the traktor hits the end of the selection runway
 * </summary>
 */
public class TraktorSelectionEnd : MonoBehaviour
{
	
	/** <value> Reference so we can "comminicate" with the parent, reversed comminication </value>*/
    public TraktorSelection TraktorSelectionRef;

	/** <summary>Our collider got hit so notify our parent</summary>	 */
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any trigger entering the end zone notifies the selection screen, whatever the collider
        // is.
        TraktorSelectionRef.TraktorHitEnd();
    }
}
