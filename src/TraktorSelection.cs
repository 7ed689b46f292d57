using UnityEngine;

/**<summary>
 * Class to control the traktorselection scrren in the main menu
 * </summary>
 */
public class TraktorSelection : MonoBehaviour
{

    /** <value> Reference to the part of the scene where the traktor can be seen</value>*/
    public GameObject TraktorSelectionRunway;

    /** <value> Reference to the end point of the traktor selection scene</value>*/
    public Transform TraktorEndPoint;

    /** <value> Is the traktor driving towards the end?</value>*/
    public bool MoveToEnd;

    /** <value> Is it time to switch the next traktor?</value>*/
    public bool SelectNext;

    /** <value> Traktor object</value>*/
    [SerializeField]
    private TraktorController traktor;

    /** <value> Transform that we use to make updates</value>*/
    [SerializeField]
    private Transform traktorBody;

    /** <value> Holds all the logos</value>*/
    [SerializeField]
    private GameObject logosHolder;

    /** <value> Helper transform in which the logos are keept that will follow the movement of the traktor</value>*/
    [SerializeField]
    private Transform traktorButton;

	/** <summary>Enables all objects</summary> */
    void OnEnable()
    {
        TraktorSelectionRunway.SetActive(true);
        traktor.gameObject.SetActive(true);
        logosHolder.SetActive(true);

        ResetTraktor();
        MoveToEnd = false;
        SelectNext = false;
    }

	/** <summary>Disables all objects</summary> */
    void OnDisable()
    {
        if (traktor)
        {
            traktor.gameObject.SetActive(false);
        }

        if (TraktorSelectionRunway)
        {
            TraktorSelectionRunway.SetActive(false);
        }
    }

	//Main update
    void Update()
    {
        float posX = traktorBody.position.x;
        
        //Check if we need to move/break
        if (MoveToEnd || SelectNext)
        {
            // While confirming or switching brands the traktor drives at a fixed speed toward the
            // end trigger.
            traktor.TraktorRemoteSpeed = 0.3f;
        }
        else if (Mathf.Abs(posX) < 1.5f)
        {
            traktor.Breaking = true;
        }
        else if (Mathf.Abs(posX) > 0.5f)
        {
                // Speed is proportional and points back to centre: at x = 10 the speed is -0.5.
                traktor.TraktorRemoteSpeed = -posX / 20;
        }

        //Set the helper transformjust behun the traktor that follows it
        traktorButton.position = new Vector3(traktorBody.transform.position.x, 0, 0);
    }
    
    /** <summary>Called from the traktor.. hit the platform</summary> */
    public void TraktorHitEnd()
    {
        // Reaching the end after a confirm leaves the screen; otherwise the traktor is reset to
        // the centre with the new brand.
        if (MoveToEnd)
        {
            if (MainMenuManager.Instance.SwitchToLevelSelectionAfterTraktorSelection)
            {
                MainMenuManager.Instance.MainMenuButtonPressed(State.LEVEL_SELECTION);
                // Cleared after use so a later visit from the main menu returns to main.
                MainMenuManager.Instance.SwitchToLevelSelectionAfterTraktorSelection = false;
            }
            else
            {
                MainMenuManager.Instance.MainMenuButtonPressed(State.MAIN);
            }
        }
        else
        {
            ResetTraktor();
        }
    }
    
    /** <summary>Makes sure the traktor is set to the right position/rotation and colors</summary> */
    private void ResetTraktor()
    {
        traktor.Breaking = false;
        traktor.TraktorBodyRigidbody.velocity = Vector2.zero;
        traktorBody.localPosition = Vector3.zero;
        traktorBody.localRotation = Quaternion.identity;

        // Wheels are placed at their joint anchors so the joints do not snap them back on the next
        // physics step.
        traktor.WheelFront.transform.localPosition = traktor.WheelJointFront.anchor;
        traktor.RigidbodyWheelFront.velocity = Vector2.zero;
        traktor.RigidbodyWheelFront.angularVelocity = 0;
        
        traktor.WheelBack.transform.localPosition = traktor.WheelJointBack.anchor;
        traktor.RigidbodyWheelBack.velocity = Vector2.zero;
        traktor.RigidbodyWheelBack.angularVelocity = 0;

        traktor.SetTraktorTextures();

        SelectNext = false;

        Debug.Log("CURRENT BRAND: " + MainMenuManager.TraktorSelected);
    }

    /** <summary>Confirms the traktor selection</summary> */
    public void ConfirmSelection()
    {
        MoveToEnd = true;
        logosHolder.SetActive(false);
        traktor.Breaking = false;
    }

	/** <summary>Logo is selected</summary> */
    public void LogoSelected(TraktorBrand brand)
    {
        // Clicking the brand already selected confirms it; another brand only switches the
        // traktor.
        if (MainMenuManager.TraktorSelected == brand){
            ConfirmSelection();
        }else
        {
            traktor.Breaking = false;
            MainMenuManager.TraktorSelected = brand;
            SelectNext = true;
        }
    }
}
