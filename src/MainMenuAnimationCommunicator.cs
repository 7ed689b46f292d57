using UnityEngine;
using System.Collections.Generic;

/**<summary>
 * Passes animation events and menu button presses on to the main menu manager
 * </summary>
 */
public class MainMenuAnimationCommunicator : MonoBehaviour {

    /** <value> Reference to the menu items that need to be flipped</value>*/
    public GameObject menuMain;
    public GameObject menuContact;
    public GameObject menuHighscore;
    public GameObject menuStartGame;
    public GameObject menuInstructions;
    public GameObject menuLogin;
    public GameObject menuTraktorSelection;
    public GameObject menuLevelSelection;

    //Reference to the vanity rocks :D
    public GameObject LogoRock;
    public GameObject Bauer;
    
    /** <value> Keep track if which menu is related to which menuitems</value>*/
    private Dictionary<State, GameObject> menus = new Dictionary<State, GameObject>();

    //Methods called from the Animator

    /** <summary>Called when the animation is finishted</summary> */
    public void MainExitFinished() { MainMenuManager.Instance.MainExitFinished(); }

    /** <summary>Called when the animation is finishted</summary> */
    public void MainEnterFinished() { MainMenuManager.Instance.MainEnterFinished(); }

	//Button Navigation functions:

    /** <summary>Called when button is pressed</summary> */
    public void OnButtonHighscore() {
        // The decorative objects are hidden on every menu except main.
        SetActiveMerchandise(false);
        MainMenuManager.Instance.MainMenuButtonPressed(State.HIGHSCORE);
    }

    /** <summary>Called when button is pressed</summary> */
    public void OnButtonContact() {
        SetActiveMerchandise(false);
        MainMenuManager.Instance.MainMenuButtonPressed(State.CONTACT);
    }

    /** <summary>Called when button is pressed</summary> */
    public void OnButtonStartGame() {
        SetActiveMerchandise(false);
        MainMenuManager.Instance.MainMenuButtonPressed(State.START_GAME);
    }

    /** <summary>Called when button is pressed</summary> */
    public void OnButtonInstructions() {
        SetActiveMerchandise(false);
        MainMenuManager.Instance.MainMenuButtonPressed(State.INSTRUCTIONS);
    }

    /** <summary>Called when button is pressed</summary> */
    public void OnButtonLogin() {
        SetActiveMerchandise(false);
        MainMenuManager.Instance.MainMenuButtonPressed(State.LOGIN);
    }

    /** <summary>Called when button is pressed</summary> */
    public void OnButtonTraktorSelection() {
        SetActiveMerchandise(false);
        MainMenuManager.Instance.MainMenuButtonPressed(State.TRAKTOR_SELECTION);
    }

    /** <summary>Called when button is pressed</summary> */
    public void OnButtonMain() {
        SetActiveMerchandise(true);
        MainMenuManager.Instance.MainMenuButtonPressed(State.MAIN);
    }

    /** <summary>Shows or hides the vanity rocks</summary> */
    private void SetActiveMerchandise(bool active) {
        Bauer.SetActive(active);
        LogoRock.SetActive(active);
    }

    
    /// <summary>
    /// Each state maps to one menu object; the manager shows only the entry equal to the target
    /// state.
    /// </summary>
    public Dictionary<State, GameObject> GetAllMenus()
    {
        // The count check makes repeated calls return the same dictionary without duplicate Add
        // exceptions.
        if(menus.Count == 0)
        {
            menus.Add(State.MAIN, menuMain);
            menus.Add(State.CONTACT, menuContact);
            menus.Add(State.HIGHSCORE, menuHighscore);
            menus.Add(State.START_GAME, menuStartGame);
            menus.Add(State.INSTRUCTIONS, menuInstructions);
            menus.Add(State.LOGIN, menuLogin);
            menus.Add(State.TRAKTOR_SELECTION, menuTraktorSelection);
            menus.Add(State.LEVEL_SELECTION, menuLevelSelection);
        }

        return menus;
    }
}
