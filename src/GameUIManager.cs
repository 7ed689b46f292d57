using UnityEngine;
using UnityEngine.UI;

/**<summary>
 * Shows the traktor's damage and turbo in a level and passes the on-screen pedals on to the traktor
 * </summary>
 */
public class GameUIManager : MonoBehaviour
{
    /** <value> Singleton instance</value> */
    public static GameUIManager Instance;

    /** <value> Reference to the UI component displaying the damage</value>*/
    [SerializeField]
    private Text damageText;

    /** <value> Reference to the UI component displaying the nitro left</value>*/
    [SerializeField]
    private Text turboText;

    void Awake()
    {
        Instance = this;
    }

    /** <summary>Shows the damage</summary> */
    public void SetDisplayDamage(int damage)
    {
        damageText.text = damage.ToString();
    }

    /** <summary>Shows the nitro left, rounded</summary> */
    public void SetDisplayTurbo(float turbo)
    {
        turboText.text = Mathf.RoundToInt(turbo).ToString();
    }

    //Pedals: true on pointer down, false on pointer up

    /** <summary>Called when the forward pedal is pressed or let go</summary> */
    public void OnButtonForward(bool pressed)
    {
        RaceHandler.Instance.Traktor.ButtonForwardPressed = pressed;
    }

    /** <summary>Called when the back pedal is pressed or let go</summary> */
    public void OnButtonBack(bool pressed)
    {
        RaceHandler.Instance.Traktor.ButtonBackPressed = pressed;
    }

    /** <summary>Called when the turbo pedal is pressed or let go</summary> */
    public void OnButtonTurbo(bool pressed)
    {
        RaceHandler.Instance.Traktor.ButtonTurboPressed = pressed;
    }
}
