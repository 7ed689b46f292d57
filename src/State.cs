/// <summary>
/// Named screen states, each with a fixed integer value.
/// </summary>
public enum State
{
    ANIMATING = 0,
    MAIN = 1,
    HIGHSCORE = 2,
    CONTACT = 3,

    START_GAME = 4,

    INSTRUCTIONS = 5,
    LOGIN = 6,

    TRAKTOR_SELECTION = 7,
    LEVEL_SELECTION = 8,
}
