using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/**<summary>
 * Class to keep track of the Levelselection screen, mostly consisting out of UI switching
 * </summary>
 */
public class LevelSelection : MonoBehaviour {

    /**<summary>Our three categories of levels</summary> */
    public enum Category { RACE, SKILL, TRANSPORT, }
    
    /** <value> Holds the current category that should be displayed</value>*/
    private Category currentCategory;

    /** <value> References to the holders that parent the levelgrouups</value>*/
    [SerializeField]
    private List<GameObject> levelGroupHolders = new List<GameObject>();

    //References to the levelgroups themselves
    private Dictionary<Category, GameObject> levelGroups = new Dictionary<Category, GameObject>();

	/** <summary>Gets all references on enable</summary> */
    void OnEnable()
    {
        // Groups are filled only once; a holder whose name contains none of the lowercased
        // category names is ignored, and a second match for one category throws on Add.
        if(levelGroups.Count == 0)
        {
            foreach (GameObject holder in levelGroupHolders)
            {
                if (holder.name.Contains(Category.RACE.ToString().ToLower()))
                {
                    levelGroups.Add(Category.RACE, holder);
                }
                else if (holder.name.Contains(Category.SKILL.ToString().ToLower()))
                {
                    levelGroups.Add(Category.SKILL, holder);
                }
                else if (holder.name.Contains(Category.TRANSPORT.ToString().ToLower()))
                {
                    levelGroups.Add(Category.TRANSPORT, holder);
                }
            }
        }
        
        UpdateCurrentCategory();
    }

	//Update the UI
    private void UpdateCurrentCategory()
    {
        foreach(Category key in levelGroups.Keys)
        {
            // Only the current category group stays active, and only that group has its lock state
            // refreshed.
            levelGroups[key].SetActive(key.Equals(currentCategory));
            if (key.Equals(currentCategory))
            {
                SetLockButtons(levelGroups[key]);
            }
        }
    }

    //Button to show the race levels
    public void OnButtonRace()
    {
        currentCategory = Category.RACE;
        UpdateCurrentCategory();
    }
    //Button to show the skill levels
    public void OnButtonSkill()
    {
        currentCategory = Category.SKILL;
        UpdateCurrentCategory();
    }
    //Button to show the transport levels
    public void OnButtonTransport()
    {
        currentCategory = Category.TRANSPORT;
        UpdateCurrentCategory();
    }

    //Locks/unlocks the levelbuttons depending on the score of the player
    private void SetLockButtons(GameObject levelGroup)
    {
        foreach (Transform button in levelGroup.transform)
        {
            if (button.gameObject.name.Contains("button_lvl_"))
            {
                // Takes the third part of a name like button_lvl_3, minus one, to get the previous
                // level; its score unlocks this button.
                int lvl = int.Parse(button.gameObject.name.Split('_')[2]) - 1;
                // Example: button_lvl_3 gives lvl 2 and key level_002, matching the Highscore key
                // format.
                string level = "level_0" + (lvl > 9 ? string.Empty : "0") + lvl.ToString();

                // Level 1 is always open; others need a saved score above zero for the level
                // before.
                if (button.gameObject.name.Equals("button_lvl_1") || (PlayerPrefs.HasKey(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_SCORE) && PlayerPrefs.GetInt(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_SCORE) > 0))
                {
                    button.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    button.FindChild("lock").gameObject.SetActive(false);
                }
                else
                {
                    button.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    button.FindChild("lock").gameObject.SetActive(true);
                }
            }
        }
    }

    /** <summary>Starts the level with indicated levelnumber (scene)</summary>
     * <param name="levelNr"> Which level? </param>
     */
    public void StartLevel(int levelNr)
    {
        // levelNr is a scene build index, not a level number within a category.
        SceneManager.LoadScene(levelNr);
    }
}
