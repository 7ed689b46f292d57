using UnityEngine;

/**<summary>
 * Class to keep track of which logo is clicked
 * </summary>
 */
public class ButtonLogo : MonoBehaviour {

    /** <value> Reference to the main componenet that keeps track on the selected traktor</value>*/
    public TraktorSelection TraktorSelection;

	/** <summary>Sets the traktor brand in the trakcor selection</summary> */
    public void OnClick(string brand)
    {
        // The button string is upper-cased before parsing, so it must match a TraktorBrand name
        // ignoring case or Enum.Parse throws.
        TraktorSelection.LogoSelected((TraktorBrand)System.Enum.Parse(typeof(TraktorBrand), brand.ToUpper()));
        Debug.Log("ON MOUSE DOWN DETECTED!! " + brand);
    }
}
