/*
 * Builds the menu scene and the ten level scenes out of GameObjects and components, registering
 * one builder per build index with SceneManager so that loading that index runs it. Each builder
 * creates its object tree by name with Make, wires buttons and pedals to the game's handlers, and
 * fills the scripts' private serialized fields by reflection through Set. One shared routine
 * builds the traktor, both for the menu's selection runway and for every level, and level 1 alone
 * gets a trailer and a trapdoor. The names given here are those the commands and some scripts look
 * objects up by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: builds the menu (build index 0) and the levels (1 to 10) in code
/// and sets the fields that Unity would load from the scene files.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order matters: a brand's index here is the index of its body sprite in
    /// traktorBodyTextures, and each brand also gets one logo button in the traktor selection, nine
    /// in all.
    /// </summary>
    private static readonly string[] brands = { "case", "claas", "fendt", "mf", "nh", "steyr", "valtra", "jd", "lindner" };
    /// <summary>
    /// Three wheel sets, used in the same order for the front and the back wheel sprite lists.
    /// </summary>
    private static readonly string[] wheelSets = { "fendt_", "jd_", "nh_" };

    public static void Register()
    {
        // Program loads build index 0 first, which runs this builder.
        SceneManager.builders[0] = BuildMenu;
        for (int level = 1; level <= 10; level++)
        {
            // The copy is needed because a for loop shares one variable across its iterations;
            // capturing level directly would make every builder see 11 once the loop ends.
            int index = level;
            SceneManager.builders[index] = () => BuildLevel(index);
        }
    }

    private static void BuildMenu()
    {
        MainMenuManager manager = Make("menu_manager").AddComponent<MainMenuManager>();
        GameObject animatorObject = Make("menu_animator");
        manager.MainMenuAnimator = animatorObject.AddComponent<Animator>();
        // The third argument is the message name for the clip's end; the countdown clip uses the
        // same pattern with Animation321GO's AnimationFinished.
        manager.MainMenuAnimator.AddClip("main_exit", 0.5f, "MainExitFinished");
        manager.MainMenuAnimator.AddClip("main_enter", 0.5f, "MainEnterFinished");
        MainMenuAnimationCommunicator menus = animatorObject.AddComponent<MainMenuAnimationCommunicator>();
        manager.MainMenuCommunicator = menus;
        menus.LogoRock = Make("logo_rock");
        Make("rock", menus.LogoRock).AddComponent<SpriteRenderer>();
        menus.Bauer = Make("bauer");
        Make("figure", menus.Bauer).AddComponent<SpriteRenderer>();

        menus.menuMain = Make("menu_main");
        // The main menu's buttons call the communicator's handlers directly, with no argument.
        MakeButton("highscore", menus.menuMain, menus.OnButtonHighscore);
        MakeButton("contact", menus.menuMain, menus.OnButtonContact);
        MakeButton("start", menus.menuMain, menus.OnButtonStartGame);
        MakeButton("instructions", menus.menuMain, menus.OnButtonInstructions);
        MakeButton("login", menus.menuMain, menus.OnButtonLogin);
        MakeButton("traktors", menus.menuMain, menus.OnButtonTraktorSelection);

        // Each of these menus comes from Menu, hidden at the start and with its own back button to
        // the main menu.
        menus.menuHighscore = Menu("menu_highscore", menus);
        Highscore highscore = menus.menuHighscore.AddComponent<Highscore>();
        // One score text and one time text per level, score_1 to score_10 and time_1 to time_10,
        // set into Highscore's private serialized lists in level order.
        Set(highscore, "scores", Enumerable.Range(1, 10).Select(level => MakeText("score_" + level, menus.menuHighscore)).ToList());
        Set(highscore, "times", Enumerable.Range(1, 10).Select(level => MakeText("time_" + level, menus.menuHighscore)).ToList());
        Set(highscore, "totalPoints", MakeText("total", menus.menuHighscore));
        MakeButton("reset", menus.menuHighscore, highscore.OnButtonResetScores);
        menus.menuContact = Menu("menu_contact", menus);
        menus.menuStartGame = Menu("menu_start_game", menus);
        menus.menuInstructions = Menu("menu_instructions", menus);
        menus.menuLogin = Menu("menu_login", menus);
        menus.menuLevelSelection = Menu("menu_level_selection", menus);
        BuildLevelSelection(menus.menuLevelSelection);
        // The traktor selection is made with Make rather than Menu, so it is hidden the same way
        // but gets no back button.
        menus.menuTraktorSelection = Make("menu_traktor_selection");
        menus.menuTraktorSelection.SetActive(false);
        BuildTraktorSelection(menus.menuTraktorSelection);
        BuildSound();
    }

    private static void BuildLevelSelection(GameObject menu)
    {
        LevelSelection selection = menu.AddComponent<LevelSelection>();
        List<GameObject> holders = new List<GameObject>();
        // The three groups cover levels 1 to 10 without gaps, and holders ends up ordered race,
        // skill, transport.
        foreach ((string category, int first, int last) in new[] { ("race", 1, 4), ("skill", 5, 7), ("transport", 8, 10) })
        {
            GameObject holder = Make("levels_" + category, menu);
            holders.Add(holder);
            for (int level = first; level <= last; level++)
            {
                // A copy per iteration, for the same capture reason as in Register, so
                // button_lvl_5 starts level 5.
                int levelNr = level;
                // Every level button gets a child named lock.
                Make("lock", MakeButton("button_lvl_" + level, holder, () => selection.StartLevel(levelNr)).gameObject);
            }
        }
        Set(selection, "levelGroupHolders", holders);
        MakeButton("race", menu, selection.OnButtonRace);
        MakeButton("skill", menu, selection.OnButtonSkill);
        MakeButton("transport", menu, selection.OnButtonTransport);

        GameObject boards = Make("boards", menu);
        for (int i = 1; i <= 2; i++)
        {
            GameObject hook = Make("hook_" + i, boards);
            // i * 6 - 9 places the pair at x = -3 for i = 1 and x = 3 for i = 2; each hook sits at
            // y 5 and its board 3 lower at y 2.
            hook.transform.localPosition = new Vector3(i * 6 - 9, 5, 0);
            GameObject board = Make("board_" + i, boards);
            board.transform.localPosition = new Vector3(i * 6 - 9, 2, 0);
            board.AddComponent<SpriteRenderer>();
            DistanceJoint2D joint = board.AddComponent<DistanceJoint2D>();
            joint.connectedBody = hook.AddComponent<Rigidbody2D>();
            // The joint is fixed one unit above the board's origin and tied to the hook's body.
            joint.anchor = new Vector2(0, 1);
        }
        Make("ropes", boards).AddComponent<MenuLineManager>();
    }

    private static void BuildTraktorSelection(GameObject menu)
    {
        TraktorSelection selection = menu.AddComponent<TraktorSelection>();
        selection.TraktorSelectionRunway = Make("runway", menu);
        GameObject end = Make("end", menu);
        // The end point is 20 units from the traktor's start at x -10, and its collider with
        // TraktorSelectionEnd reports back to the selection.
        end.transform.localPosition = new Vector3(10, 0, 0);
        end.AddComponent<Collider2D>();
        end.AddComponent<TraktorSelectionEnd>().TraktorSelectionRef = selection;
        selection.TraktorEndPoint = end.transform;
        // This traktor is not inside a level, has no trailer and no salto sign template, and stays
        // hidden until the selection shows it.
        TraktorController traktor = BuildTraktor(menu, false, false, null);
        traktor.transform.localPosition = new Vector3(-10, 0, 0);
        traktor.gameObject.SetActive(false);
        Set(selection, "traktor", traktor);
        // The body child found here is the one BuildTraktor creates under the traktor root.
        Set(selection, "traktorBody", traktor.transform.FindChild("body"));
        GameObject logos = Make("logos", menu);
        foreach (string brand in brands)
        {
            // The button is made without a listener because its listener needs the ButtonLogo
            // added next.
            Button logo = MakeButton("logo_" + brand, logos, null);
            ButtonLogo buttonLogo = logo.gameObject.AddComponent<ButtonLogo>();
            buttonLogo.TraktorSelection = selection;
            // A foreach variable is fresh in each iteration, so every logo passes its own brand
            // name to OnClick.
            logo.onClick.AddListener(() => buttonLogo.OnClick(brand));
        }
        Set(selection, "logosHolder", logos);
        Set(selection, "traktorButton", Make("traktor_button", menu).transform);
    }

    /// <summary>
    /// Levels differ only by index 1, which adds the trapdoor and the traktor's trailer; levels 2
    /// to 10 get the same objects.
    /// </summary>
    private static void BuildLevel(int index)
    {
        RaceHandler race = Make("race_handler").AddComponent<RaceHandler>();
        GameObject ui = Make("ui");
        GameUIManager uiManager = ui.AddComponent<GameUIManager>();
        Set(uiManager, "damageText", MakeText("damage", ui));
        Set(uiManager, "turboText", MakeText("turbo", ui));
        // The pedals' delegates go straight to the UI manager's handlers, which set the traktor's
        // button flags; the press and release commands call them.
        Make("forward", ui).AddComponent<Pedal>().Pressed = uiManager.OnButtonForward;
        Make("back", ui).AddComponent<Pedal>().Pressed = uiManager.OnButtonBack;
        Make("turbo_pedal", ui).AddComponent<Pedal>().Pressed = uiManager.OnButtonTurbo;
        GameObject countdown = Make("countdown");
        // The countdown clip lasts 3 seconds, 150 frames at the fixed 0.02 seconds a frame, before
        // AnimationFinished clears Animation321GO's running flag.
        countdown.AddComponent<Animator>().AddClip("321go", 3, "AnimationFinished");
        countdown.AddComponent<Animation321GO>();
        BuildSound();
        Make("sorting").AddComponent<SortingManager>();
        Make("background").AddComponent<SpriteRenderer>();
        // The salto sign comes from Prefab rather than Make and is handed to the traktor's salto
        // manager as its saltoSignPrefab.
        GameObject saltoSign = GameObject.Prefab("salto_sign");
        saltoSign.AddComponent<SpriteRenderer>();

        GameObject level = Make("level");
        GameObject ground = Make("ground", Make("ground_tiles", level));
        // The ground layer, like the traktor body's layer, comes from NameToLayer, so it is 8 here
        // and the traktor body is 9.
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.AddComponent<Collider2D>();
        ground.AddComponent<SpriteRenderer>();
        Make("objects_front", level);
        GameObject objectsBack = Make("objects_back", level);
        GameObject fullstop = Make("fullstop", objectsBack);
        fullstop.AddComponent<Collider2D>();
        // The fullstopper's private releaseApples flag is set as a scene file would set it.
        Set(fullstop.AddComponent<TraktorFullstopper>(), "releaseApples", true);
        Make("gate", fullstop).AddComponent<HingeJoint2D>();
        if (index == 1)
        {
            GameObject trapdoor = Make("trapdoor", objectsBack);
            trapdoor.AddComponent<Collider2D>();
            TrapdoorController controller = trapdoor.AddComponent<TrapdoorController>();
            controller.TrapDoor = Make("trap_door", trapdoor);
            controller.TrapDoor.AddComponent<HingeJoint2D>().useMotor = true;
            controller.Door = Make("door", trapdoor);
            // The door starts kinematic, so it stays in place until a script changes that.
            controller.Door.AddComponent<Rigidbody2D>().isKinematic = true;
            controller.Door.AddComponent<HingeJoint2D>();
        }
        Make("pickups", level);
        GameObject apples = Make("apples", Make("physical_pickups", level));
        for (int i = 1; i <= 2; i++)
        {
            GameObject apple = Make("apple_" + i, apples);
            // The apples start kinematic and stay put until RaceHandler.FullstopTraktor makes the
            // bodies under a named object non-kinematic.
            apple.AddComponent<Rigidbody2D>().isKinematic = true;
            apple.AddComponent<SpriteRenderer>();
        }
        // The level's traktor is built at the scene root, with a trailer only in level 1, and
        // stored in the RaceHandler that the UI and damage code reach through
        // RaceHandler.Instance.
        race.Traktor = BuildTraktor(null, true, index == 1, saltoSign);
    }

    private static TraktorController BuildTraktor(GameObject parent, bool insideLevel, bool trailer, GameObject saltoSign)
    {
        GameObject root = Make("traktor", parent);
        TraktorController traktor = root.AddComponent<TraktorController>();
        traktor.traktorInsideLevel = insideLevel;
        traktor.levelContainsTrailer = trailer;
        // One sprite per brand in brands order, e.g. index 2 gives traktor_fendt.
        traktor.traktorBodyTextures = brands.Select(brand => new Sprite("traktor_" + brand)).ToList();
        traktor.traktorWheelFrontTextures = wheelSets.Select(set => new Sprite(set + "front")).ToList();
        traktor.traktorWheelBackTextures = wheelSets.Select(set => new Sprite(set + "back")).ToList();

        GameObject body = Make("body", root);
        body.layer = LayerMask.NameToLayer("Traktor");
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Collider2D>();
        // Two wheel joints on the same body: the first is tied to the front wheel and the second
        // to the back wheel by MakeWheel below.
        WheelJoint2D jointFront = body.AddComponent<WheelJoint2D>();
        WheelJoint2D jointBack = body.AddComponent<WheelJoint2D>();
        body.AddComponent<WheelJointCorrector>();
        traktor.saltoManager = body.AddComponent<TraktorSaltoManager>();
        Set(traktor.saltoManager, "saltoSignPrefab", saltoSign);
        TraktorDamageManager damage = body.AddComponent<TraktorDamageManager>();
        Make("sprite", body).AddComponent<SpriteRenderer>();
        traktor.turboAnimation = Make("turbo", body).AddComponent<SpriteRenderer>();
        GameObject hull = Make("hull", body);
        hull.AddComponent<Collider2D>();
        hull.AddComponent<TraktorColliderComunicator>();
        damage.SpriteDamagePoint = Make("damage_point", body).AddComponent<SpriteRenderer>();
        GameObject crash = Make("crash", body);
        damage.AnimatorCrash = crash.AddComponent<Animator>();
        damage.AnimatorCrash.AddClip("crash_000", 0.5f, "CrashAnimFinished");
        crash.AddComponent<CrashCommunicator>().traktorDamageManager = damage;
        traktor.CenterOfMass = Make("center_of_mass", root).transform;

        GameObject wheels = Make("wheels", root);
        // The wheels sit 1.5 units ahead of and behind the body's origin and one unit below it.
        traktor.WheelFront = MakeWheel("wheel_front", wheels, jointFront, new Vector2(1.5f, -1));
        traktor.WheelBack = MakeWheel("wheel_back", wheels, jointBack, new Vector2(-1.5f, -1));

        // The trailer objects are built for every traktor, even where levelContainsTrailer is
        // false.
        GameObject trailerObject = Make("trailer", root);
        trailerObject.AddComponent<TraktorTrailer>();
        GameObject trailerBody = Make("trailer_OneWheel", trailerObject);
        trailerBody.AddComponent<Rigidbody2D>();
        Make("platform", trailerBody).AddComponent<Collider2D>();
        Make("wheel", trailerObject).AddComponent<Rigidbody2D>();
        return traktor;
    }

    private static GameObject MakeWheel(string name, GameObject wheels, WheelJoint2D joint, Vector2 anchor)
    {
        GameObject wheel = Make(name, wheels);
        // The wheel starts at the joint's anchor point, which matches its position under the body
        // only while the body and the wheels holder stay at the traktor root's origin.
        wheel.transform.localPosition = anchor;
        joint.connectedBody = wheel.AddComponent<Rigidbody2D>();
        joint.anchor = anchor;
        wheel.AddComponent<CircleCollider2D>();
        wheel.AddComponent<SpriteRenderer>();
        return wheel;
    }

    private static void BuildSound()
    {
        GameObject sound = Make("sound");
        SoundManager manager = sound.AddComponent<SoundManager>();
        // Each pair names a private SoundManager field and a clip name; every sound gets its own
        // AudioSource on the same object.
        foreach ((string field, string clip) in new[] { ("backgroundMusic", "music"), ("soundBonus", "bonus"), ("soundCrash", "crash"), ("soundFanfare", "fanfare"), ("soundSalto", "salto"), ("soundTurbo", "turbo") })
        {
            AudioSource source = sound.AddComponent<AudioSource>();
            source.clip = new AudioClip(clip, 1);
            Set(manager, field, source);
        }
    }

    /// <summary>A menu that is hidden at the start, with a back button to the main menu.</summary>
    private static GameObject Menu(string name, MainMenuAnimationCommunicator menus)
    {
        GameObject menu = Make(name);
        MakeButton("back", menu, menus.OnButtonMain);
        // The menu is hidden only after its back button is added, so it starts inactive together
        // with its children.
        menu.SetActive(false);
        return menu;
    }

    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root.
        go.transform.parent = parent?.transform;
        return go;
    }

    private static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // A null handler leaves the button without a listener, so a caller can add one later.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static Text MakeText(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>Sets a field as the scene file would, [SerializeField] private ones too.</summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}

/// <summary>An on-screen pedal: its pointer down and up, as Unity's event trigger passes them on.</summary>
public class Pedal : MonoBehaviour
{
    /// <summary>
    /// Called with true on pointer down and false on pointer up; Scenes points it at the UI
    /// manager's pedal handlers.
    /// </summary>
    public Action<bool> Pressed;
}
