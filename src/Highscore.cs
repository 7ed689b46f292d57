using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/**<summary>
 * Class that keeps track of displaying the highscores
 * </summary>
 */
public class Highscore : MonoBehaviour {

    /** <value> Reference to the UI component at the top displaying the total score </value>*/
    [SerializeField]
    private Text totalPoints;

    /** <value> References to the UI componenets that display the score per level </value>*/
    [SerializeField]
    private List<Text> scores = new List<Text>();

    /** <value> References to the UI componenets that display the time it took to complete the level </value>*/
    [SerializeField]
    private List<Text> times = new List<Text>();

	/** <summary>Gets the score info from the player prefs and adds it all up</summary> */
    void OnEnable()
    {

        int total = 0;
        for (int i = 0; i < scores.Count; i++)
        {
            // Builds keys such as level_001 for i = 0 and level_010 for i = 9, always three digits
            // after "level_".
            string level = "level_0" + ((i + 1) > 9 ? string.Empty : "0") + (i + 1).ToString();
            // Score and time are read only when the score key exists, so a saved time without a
            // score is shown as "-".
            if (PlayerPrefs.HasKey(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_SCORE))
            {
                scores[i].text = PlayerPrefs.GetInt(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_SCORE).ToString();
                total += PlayerPrefs.GetInt(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_SCORE);
                times[i].text = PlayerPrefs.GetString(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_TIME);
            }else
            {
                scores[i].text = "-";
                times[i].text = "-";
            }
        }

        //Set the total points label
        totalPoints.text = total.ToString();
    }
	
    //Button to reset the highscore
    public void OnButtonResetScores()
    {
        // Deletes the same keys that OnEnable reads, then re-runs it so the table shows "-" and a
        // total of 0.
        for (int i = 0; i < scores.Count; i++)
        {
            string level = "level_0" + ((i + 1) > 9 ? string.Empty : "0") + (i + 1).ToString();
            PlayerPrefs.DeleteKey(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_SCORE);
            PlayerPrefs.DeleteKey(PlayerPrefsHandler.TWM_INIT + level + "_" + PlayerPrefsHandler.VALUE_TIME);
        }

        //refresh the page via OnEnable
        OnEnable();
    }

}
