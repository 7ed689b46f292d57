using UnityEngine;

/**<summary>
 * Mainclass that controls the main menu states and their animations
 * </summary>
 */
public class MainMenuManager : MonoBehaviour
{
    /** <value> Keep track of where to go to after the level selection screen</value>*/
    public bool SwitchToLevelSelectionAfterTraktorSelection;

    /** <value> Reference to the mainMenuAnimator</value>*/
    public Animator MainMenuAnimator;

    /** <value> Reference to the MainMenuAnimationCommunicator where the UI elements are kept track of</value>*/
    public MainMenuAnimationCommunicator MainMenuCommunicator;

    /** <value> Keep track of what state we are currently in</value>*/
    private State currentState;

    /** <value> Keep track of what the nextstate is after the animation!</value>*/
    private State nextStateAfterAnimation = State.MAIN;

    /** <value> Which traktor has been selected</value>*/
    public static TraktorBrand TraktorSelected;

    //Pre awake
    public static MainMenuManager Instance = null;
    

    void Awake()
    {
        // The first manager stays through scene loads; a later one leaves the reference to it.
        if (Instance == null)
        {
            Instance = this;
        }
    }

	/** <summary>Sets the animator reference and playes the intro animation</summary> */
    void Start()
    {
        // A manager kept from an earlier load of the menu takes this scene's references and plays
        // the intro, and this duplicate is destroyed.
        if (Instance != this)
        {
            Instance.MainMenuAnimator = MainMenuAnimator;
            Instance.MainMenuCommunicator = MainMenuCommunicator;
            Instance.PlayIntroAnimation();
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        PlayIntroAnimation();
    }

	//Pleas the opening animation
    public void PlayIntroAnimation()
    {
        currentState = State.ANIMATING;
        nextStateAfterAnimation = State.MAIN;
        
        //Flip menuitems
        foreach (State state in MainMenuCommunicator.GetAllMenus().Keys)
        {
            // Switches menus right away so only the main menu is visible before the enter
            // animation starts.
            MainMenuCommunicator.GetAllMenus()[state].SetActive(nextStateAfterAnimation == state);
        }
        currentState = State.ANIMATING;
        nextStateAfterAnimation = State.MAIN;
        MainMenuAnimator.Play("main_enter");

    }
	
	/** <summary>Called when the animation is exited</summary> */
    public void MainExitFinished()
    {
        //Flip menuitems
        foreach (State state in MainMenuCommunicator.GetAllMenus().Keys)
        {
            MainMenuCommunicator.GetAllMenus()[state].SetActive(nextStateAfterAnimation == state);
        }
        // Stays in ANIMATING until the enter animation calls MainEnterFinished, blocking button
        // presses.
        currentState = State.ANIMATING;
        MainMenuAnimator.Play("main_enter");
    }

	/** <summary>Called when the animation is entered</summary> */
    public void MainEnterFinished()
    {
        // Button presses are accepted again only from here.
        currentState = nextStateAfterAnimation;
    }

    /** <summary>Called when a button is pressed</summary> */
    public void MainMenuButtonPressed(State state)
    {
        // Presses during an animation are dropped rather than queued.
        if (currentState != State.ANIMATING)
        {
            //Check if the button is pressed is start_game and if a traktor is already selected before: 
            //-> So in case of start game -> go to traktor selection, then level selection
            if (state == State.START_GAME)
            {
                // Without a chosen brand, start game goes through traktor selection first and the
                // flag sends it on to level selection afterwards.
                if (TraktorSelected == TraktorBrand.NONE)
                {
                    SwitchToLevelSelectionAfterTraktorSelection = true;
                    state = State.TRAKTOR_SELECTION;
                }
                else
                {
                    state = State.LEVEL_SELECTION;
                }
            }

            // The target menu is shown only once the exit animation reports back through
            // MainExitFinished.
            MainMenuAnimator.Play("main_exit");
            currentState = State.ANIMATING;
            nextStateAfterAnimation = state;
        }
    }
    
    /** <summary>Gets the next animation state</summary> 
     * <returns> Next state, for the animnation</returns>
     */
    public State GetNextStateAfterAnimation()
    {
        return nextStateAfterAnimation;
    }
}
