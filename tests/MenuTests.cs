/*
 * Drives the menu scene through the GameTest helpers: Start loads a scene with saved preference
 * lines such as "twm_level_001_score=120", Run plays scripted steps, clicks, moves and trigger
 * entries, and the assertions then inspect the objects found. The tests cover menu switching with
 * its animations, traktor brand choice, highscores with reset, level unlocking and the board
 * ropes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// ActiveMenus keeps this order, and the tests compare whole arrays, so a second menu left
    /// alive next to the expected one fails the assertion.
    /// </summary>
    private static readonly string[] menus = { "menu_main", "menu_highscore", "menu_contact", "menu_start_game", "menu_instructions", "menu_login", "menu_traktor_selection", "menu_level_selection" };

    private static string[] ActiveMenus() => menus.Where(menu => Find(menu) != null).ToArray();

    private static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;

    /// <summary>Starts the menu with the brand already chosen and presses a main menu button.</summary>
    private void StartWithBrand(TraktorBrand brand, string button, params string[] savedPrefs)
    {
        // The brand is set after Start, so it replaces whatever brand the scene began with.
        Start(0, savedPrefs);
        MainMenuManager.TraktorSelected = brand;
        // The 30 steps before the click matter because a press made while a menu animation plays
        // is dropped, as the first test shows.
        Run("step 30", "click " + button, "step 60");
    }

    [Fact]
    public void MenuButtonsSwitchMenusBetweenAnimationsAndDropPressesMeanwhile()
    {
        Start(0);
        Assert.Equal(new[] { "menu_main" }, ActiveMenus());
        Run("step 30", "click contact");
        Assert.Equal("main_exit", Get<Animator>("menu_animator").playing);
        Assert.Null(Find("logo_rock"));
        Assert.Null(Find("bauer"));

        // The main_exit animation finishes within these 26 steps; the contact menu then opens and
        // main_enter starts.
        Run("step 26");
        Assert.Equal(new[] { "menu_contact" }, ActiveMenus());
        Assert.Equal("main_enter", Get<Animator>("menu_animator").playing);
        // This back press lands while main_enter is still playing, so it is dropped and the
        // contact menu stays.
        Run("click back", "step 60");
        Assert.Equal(new[] { "menu_contact" }, ActiveMenus());

        Run("click back", "step 60");
        Assert.Equal(new[] { "menu_main" }, ActiveMenus());
        Assert.NotNull(Find("logo_rock"));
        Assert.NotNull(Find("bauer"));
    }

    [Fact]
    public void StartGoesThroughTraktorSelectionOnlyWithoutABrand()
    {
        Start(0);
        Run("step 30", "click start", "step 60");
        Assert.Equal(new[] { "menu_traktor_selection" }, ActiveMenus());
        // This picks a logo of a brand other than the selected one. The first click and end
        // trigger switch to it, and the second click on the same logo confirms it.
        string logo = "logo_" + (MainMenuManager.TraktorSelected == TraktorBrand.CASE ? "claas" : "case");
        Run("click " + logo, "enter end body", "click " + logo, "enter end body", "step 60");
        Assert.Equal(new[] { "menu_level_selection" }, ActiveMenus());

        // With a brand already chosen, start skips traktor selection.
        StartWithBrand(TraktorBrand.JD, "start");
        Assert.Equal(new[] { "menu_level_selection" }, ActiveMenus());
    }

    [Fact]
    public void HighscoresShowSavedScoresAndTimesAndResetDeletesThem()
    {
        // Level 10 has a score but no time, so its time is empty. Level 4 has only a time, yet
        // both of its fields show "-". The total is 120 + 80 = 200.
        Start(0, "twm_level_001_score=120", "twm_level_001_time=01:05", "twm_level_010_score=80", "twm_level_004_time=02:00");
        Run("step 30", "click highscore", "step 60");
        Assert.Equal("120", Get<Text>("score_1").text);
        Assert.Equal("01:05", Get<Text>("time_1").text);
        Assert.Equal("80", Get<Text>("score_10").text);
        Assert.Equal("", Get<Text>("time_10").text);
        Assert.Equal("-", Get<Text>("score_4").text);
        Assert.Equal("-", Get<Text>("time_4").text);
        Assert.Equal("200", Get<Text>("total").text);

        Run("click reset");
        Assert.All(Enumerable.Range(1, 10), level => Assert.Equal("-", Get<Text>("score_" + level).text));
        Assert.Equal("0", Get<Text>("total").text);
        Assert.DoesNotContain("twm_", File.ReadAllText(prefsFile));
    }

    [Fact]
    public void LevelSelectionShowsOneCategoryAndOpensLevelsAfterAScoreAboveZero()
    {
        // A score above zero opens the next level: 120 on level 1 opens 2, 0 on level 4 leaves 5
        // locked, and 5 on level 9 opens 10.
        StartWithBrand(TraktorBrand.NH, "start", "twm_level_001_score=120", "twm_level_004_score=0", "twm_level_009_score=5");
        Assert.NotNull(Find("levels_race"));
        Assert.Null(Find("levels_skill"));
        Assert.True(Get<Button>("button_lvl_2").interactable);
        Assert.Null(Find("button_lvl_2/lock"));
        Assert.False(Get<Button>("button_lvl_3").interactable);
        Assert.NotNull(Find("button_lvl_3/lock"));
        // A locked button cannot be pressed, and Run reports this in its output.
        Assert.Contains("no button to press", Run("click button_lvl_3"));

        Run("click skill");
        Assert.Null(Find("levels_race"));
        Assert.False(Get<Button>("button_lvl_5").interactable);
        Run("click transport");
        Assert.True(Get<Button>("button_lvl_10").interactable);

        Run("click race", "click button_lvl_2");
        Assert.Null(Find("menu_level_selection"));
        Assert.NotNull(Find("race_handler"));
    }

    [Fact]
    public void TraktorSelectionSwitchesBrandAtTheEndAndConfirmsWithTheSameLogo()
    {
        // A CASE traktor has a remote speed of 0.5. Moving its body one unit to the right makes it
        // brake.
        StartWithBrand(TraktorBrand.CASE, "traktors");
        TraktorController traktor = Get<TraktorController>("traktor");
        Assert.Equal("traktor_case", Sprite("body/sprite"));
        Assert.Equal(0.5f, traktor.TraktorRemoteSpeed);
        Run("move body 1 0", "step 1");
        Assert.True(traktor.Breaking);

        // The speed changes at once, but the sprite waits for the end trigger. Only then do the
        // body, the wheels and the x position of -10 switch over.
        Run("click logo_jd", "step 1");
        Assert.Equal(0.3f, traktor.TraktorRemoteSpeed);
        Assert.Equal("traktor_case", Sprite("body/sprite"));
        Run("enter end body");
        Assert.Equal("traktor_jd", Sprite("body/sprite"));
        Assert.Equal("jd_back", Sprite("wheel_back"));
        Assert.Equal(-10, Find("body").transform.position.x);

        // Clicking the logo of the brand already shown hides the logos and confirms that brand.
        Run("click logo_jd");
        Assert.Null(Find("logos"));
        Run("enter end body", "step 60");
        Assert.Equal(TraktorBrand.JD, MainMenuManager.TraktorSelected);
        Assert.Equal(new[] { "menu_main" }, ActiveMenus());
    }

    [Fact]
    public void RopesRunFromEachBoardToItsHookInFrontOfTheBoards()
    {
        StartWithBrand(TraktorBrand.NH, "start");
        LineRenderer rope = Get<LineRenderer>("ropes/line_board_1");
        Assert.Equal(new Vector3(-3, 3, -1), rope.GetPosition(0));
        Assert.Equal(new Vector3(-3, 5, -1), rope.GetPosition(1));
        // Moving the board to the origin brings the rope's first point to (0, 1, -1). The rope
        // therefore follows its board at z -1, one unit above it.
        Run("move board_1 0 0", "step 1");
        Assert.Equal(new Vector3(0, 1, -1), rope.GetPosition(0));
        Assert.Equal(2, Find("ropes").transform.childCount);
    }
}
