/// <summary>
/// Parts of the PlayerPrefs keys, e.g. level 1's score is kept under twm_level_001_score.
/// </summary>
public static class PlayerPrefsHandler
{
    /** <value> Prefix of every key of the game</value>*/
    public const string TWM_INIT = "twm_";

    /** <value> Suffix of a level's score</value>*/
    public const string VALUE_SCORE = "score";

    /** <value> Suffix of a level's time</value>*/
    public const string VALUE_TIME = "time";
}
