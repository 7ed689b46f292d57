/*
 * Loads level scenes, drives the traktor with typed commands and checks what the game writes to
 * physics components, texts, sprites and sounds. Tests set component values directly between steps
 * to reach a state, then step and read the result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    private TraktorController traktor;
    private Rigidbody2D wheelBack;

    /// <summary>Loads the level and waits for the countdown to end.</summary>
    private void StartLevel(int level)
    {
        Start(level);
        // 160 steps end the countdown, which locks input until then.
        Run("step 160");
        traktor = Get<TraktorController>("traktor");
        wheelBack = Get<Rigidbody2D>("wheel_back");
    }

    [Fact]
    public void BrandSpritesFollowTheChosenOrARandomBrand()
    {
        StartLevel(2);
        // Start reset the brand to NONE, so a random one from 1 to 8 was picked, and its
        // lowercased name names the body sprite.
        Assert.InRange((int)MainMenuManager.TraktorSelected, 1, 8);
        Assert.Equal("traktor_" + MainMenuManager.TraktorSelected.ToString().ToLower(), Get<SpriteRenderer>("body/sprite").sprite.name);

        // Wheels are shared: CLAAS uses the Fendt wheels and VALTRA the nh_ ones.
        foreach ((TraktorBrand brand, string wheels) in new[] { (TraktorBrand.FENDT, "fendt_"), (TraktorBrand.CLAAS, "fendt_"), (TraktorBrand.JD, "jd_"), (TraktorBrand.VALTRA, "nh_") })
        {
            MainMenuManager.TraktorSelected = brand;
            traktor.SetTraktorTextures();
            Assert.Equal(wheels + "front", Get<SpriteRenderer>("wheel_front").sprite.name);
            Assert.Equal(wheels + "back", wheelBack.GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    [Fact]
    public void ArrowsPedalsAndTiltDriveAndTurnTheTraktor()
    {
        StartLevel(2);
        Run("axis Vertical 1", "step 1");
        // One step of full forward axis: -90 × 746 × 0.02 = -1342.8; forward spin is negative.
        Assert.Equal(-90 * 746 * 0.02f, wheelBack.angularVelocity, 1);

        Run("axis Vertical 0");
        wheelBack.angularVelocity = 0;
        Run("press back", "step 1");
        Assert.Equal(90 * 746 * 0.02f, wheelBack.angularVelocity, 1);
        Run("release back");

        Rigidbody2D body = traktor.TraktorBodyRigidbody;
        Run("axis Horizontal 1", "step 1");
        // Horizontal 1 turns the body -20000 × 0.02 = -400 in a step; tilt 0.5 then gives 0.33 × 3
        // × -400 = -396.
        Assert.Equal(-20000 * 0.02f, body.angularVelocity, 1);
        body.angularVelocity = 0;
        Run("tilt 0.5", "step 1");
        Assert.Equal(0.33f * 3 * -20000 * 0.02f, body.angularVelocity, 1);
    }

    [Fact]
    public void InputIsCappedInReverseBrakesAgainstMotionAndIsLockedByCountdownAndBreaking()
    {
        Start(2);
        // Without StartLevel's wait the countdown still runs, so forward input does nothing.
        Run("axis Vertical 1", "step 5");
        Assert.Equal(0, Get<Rigidbody2D>("wheel_back").angularVelocity);

        StartLevel(2);
        wheelBack.angularVelocity = 500;
        // 500 is reverse spin; reverse input does not add to it, while forward input lowers it.
        Run("axis Vertical -1", "step 1");
        Assert.Equal(500, wheelBack.angularVelocity);
        Run("axis Vertical 1", "step 1");
        Assert.True(wheelBack.angularVelocity < 500);

        wheelBack.angularVelocity = 0;
        // Reverse input while the body moves forward at 5 brakes: the drag becomes BreakStrenght
        // and the wheel stops.
        traktor.TraktorBodyRigidbody.velocity = new Vector2(5, 0);
        Run("axis Vertical -1", "step 1");
        Assert.Equal(traktor.BreakStrenght, wheelBack.angularDrag);
        Assert.Equal(0, wheelBack.angularVelocity);

        traktor.TraktorBodyRigidbody.velocity = Vector2.zero;
        traktor.Breaking = true;
        Run("step 1");
        Assert.Equal(0, wheelBack.angularVelocity);
    }

    [Fact]
    public void NitroBurnsWhileDrivingForwardAndStaysWithinItsBounds()
    {
        StartLevel(2);
        traktor.CurrentNitro = 50;
        // Forward with space held burns 0.2 nitro per step, shows the flame and spins the wheel
        // -150 × 746 × 0.02 = -2238 instead of -1342.8; the label reads 50 while the value is
        // 49.8.
        Run("axis Vertical 1", "space down", "step 1");
        Assert.Equal(49.8f, traktor.CurrentNitro, 3);
        Assert.Equal("50", Get<Text>("ui/turbo").text);
        Assert.Equal(-150 * 746 * 0.02f, wheelBack.angularVelocity, 1);
        Assert.True(Get<SpriteRenderer>("body/turbo").enabled);

        // The turbo pedal burns like space; reverse burns none and hides the flame.
        Run("space up", "press turbo_pedal", "step 1");
        Assert.Equal(49.6f, traktor.CurrentNitro, 3);
        Run("axis Vertical -1", "step 1");
        Assert.Equal(49.6f, traktor.CurrentNitro, 3);
        Assert.False(Get<SpriteRenderer>("body/turbo").enabled);

        traktor.CurrentNitro = 500;
        Assert.Equal(traktor.MaxNitro, traktor.CurrentNitro);
        traktor.CurrentNitro = -5;
        Run("axis Vertical 1", "step 1");
        Assert.Equal(0, traktor.CurrentNitro);
        Assert.False(Get<SpriteRenderer>("body/turbo").enabled);
    }

    [Fact]
    public void HardHitsAndLongStaysOnTheGroundAddDamageUpToMaxDamage()
    {
        StartLevel(2);
        // A hull hit of force 8 adds 50 damage, with the crash sound and animation and a brief
        // damage point.
        string printed = Run("hit hull ground 8");
        Assert.Equal(50, traktor.CurrentDamage);
        Assert.Equal("50", Get<Text>("ui/damage").text);
        Assert.Contains("sound: crash", printed);
        Assert.True(Get<SpriteRenderer>("damage_point").enabled);
        Assert.Equal("crash_000", Get<Animator>("crash").playing);
        Run("step 30");
        Assert.False(Get<SpriteRenderer>("damage_point").enabled);

        // A 5.9 hit adds nothing, and neither does a stay right away.
        Run("hit hull ground 5.9", "stay hull ground");
        Assert.Equal(50, traktor.CurrentDamage);
        // After 260 steps the two stays take damage from 50 to 52.
        Run("step 260", "stay hull ground", "stay hull ground");
        Assert.Equal(52, traktor.CurrentDamage);

        // Two hits of 9 bring damage to 100.
        Run("hit hull ground 9", "hit hull ground 9");
        Assert.Equal(100, traktor.CurrentDamage);
        Assert.Equal("100", Get<Text>("ui/damage").text);
    }

    [Fact]
    public void LevelEndBrakesStopsTheWheelsAndHalvesTheSpeed()
    {
        StartLevel(2);
        traktor.TraktorBodyRigidbody.velocity = new Vector2(8, 2);
        // Two hits of 8 reach 100 damage and start braking: velocity (8, 2) is halved to (4, 1)
        // and the wheel stops.
        Run("axis Vertical 1", "step 1", "hit hull ground 8", "hit hull ground 8");
        Assert.True(traktor.Breaking);
        Assert.Equal(new Vector2(4, 1), traktor.TraktorBodyRigidbody.velocity);
        Assert.Equal(0, wheelBack.angularVelocity);
        Run("step 5");
        Assert.Equal(0, wheelBack.angularVelocity);
        Assert.Equal(traktor.BreakStrenght, wheelBack.angularDrag);
    }

    [Fact]
    public void AFlipWithoutCollisionShowsTheSignAndScores()
    {
        StartLevel(2);
        // Turning through 30, 180 and 350 degrees over three steps is one flip: 300 points, the
        // salto sound and a sign under the body.
        string printed = Run("turn body 30", "step 1", "turn body 180", "step 1", "turn body 350", "step 1");
        Assert.Equal(300, traktor.CurrentScore);
        Assert.Contains("sound: salto", printed);
        Assert.NotNull(Find("body/salto_sign(Clone)"));

        // A ground hit during a flip cancels it.
        Run("turn body 30", "step 1", "hit body ground 1", "turn body 350", "step 1");
        Assert.Equal(300, traktor.CurrentScore);

        // Another clean flip scores 300 more, yet only one sign stays under the body.
        Run("turn body 30", "step 1", "turn body 350", "step 1");
        Assert.Equal(600, traktor.CurrentScore);
        Assert.Single(Find("body").transform.Cast<Transform>(), child => child.name == "salto_sign(Clone)");

        // A hit before the flip starts does not cancel it: 600 to 900.
        Run("hit body ground 1", "turn body 30", "step 1", "turn body 350", "step 1");
        Assert.Equal(900, traktor.CurrentScore);
    }

    [Fact]
    public void FullStopHoldsTheTraktorDropsTheApplesAndRearmsAfterItsDuration()
    {
        StartLevel(1);
        Get<Rigidbody2D>("trailer_OneWheel").velocity = new Vector2(3, 0);
        // The back wheel entering does not trip the full stop.
        Run("enter fullstop wheel_back");
        Assert.True(Get<Collider2D>("fullstop").enabled);

        // Once the body enters, the wheel is held at 0 despite forward input, the trailer stops,
        // the apples fall free and the collider turns off.
        Run("axis Vertical 1", "enter fullstop body", "step 5");
        Assert.Equal(0, wheelBack.angularVelocity);
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("trailer_OneWheel").velocity);
        Assert.All(Get<Transform>("apples").Cast<Transform>(), apple => Assert.False(apple.GetComponent<Rigidbody2D>().isKinematic));
        Assert.False(Get<Collider2D>("fullstop").enabled);
        Assert.Contains("no collider", Run("enter fullstop body"));

        // After 100 steps it rearms with the gate hinge off, and the wheel turns again one step
        // later.
        Run("step 100");
        Assert.True(Get<Collider2D>("fullstop").enabled);
        Assert.False(Get<HingeJoint2D>("fullstop/gate").enabled);
        Run("step 1");
        Assert.NotEqual(0, wheelBack.angularVelocity);
    }

    [Fact]
    public void OnlyALevelWithATrailerShowsIt()
    {
        StartLevel(1);
        Assert.NotNull(Find("traktor/trailer"));
        // Level 2 has no trailer, yet its full stop still turns off and drops the apples.
        StartLevel(2);
        Assert.Null(Find("traktor/trailer"));
        Run("enter fullstop body");
        Assert.False(Get<Collider2D>("fullstop").enabled);
        Assert.False(Get<Rigidbody2D>("apple_1").isKinematic);
    }

    [Fact]
    public void TrapdoorOpensOnceAfterItsDelay()
    {
        StartLevel(1);
        HingeJoint2D trapDoor = Get<HingeJoint2D>("trap_door");
        // The trailer's first child has the collider the trap door turns off and on.
        Collider2D trailerCollider = Get<Transform>("trailer_OneWheel").GetChild(0).GetComponent<Collider2D>();
        // Timeline from entry: at 51 steps nothing has opened, by 76 the trailer collider is off,
        // by 151 the trap door motor runs, by 166 the door is freed with its hinge motor on and
        // the collider back.
        Run("enter trapdoor body", "enter trapdoor wheel_back", "step 51");
        Assert.False(trapDoor.useMotor);
        Assert.True(trailerCollider.enabled);
        Run("step 25");
        Assert.False(trailerCollider.enabled);
        Run("step 75");
        Assert.True(trapDoor.useMotor);
        Assert.True(Get<Rigidbody2D>("door").isKinematic);
        Run("step 15");
        Assert.False(Get<Rigidbody2D>("door").isKinematic);
        Assert.True(Get<HingeJoint2D>("door").useMotor);
        Assert.True(trailerCollider.enabled);

        // Entering again leaves the motor on after 60 steps.
        Run("enter trapdoor body", "step 60");
        Assert.True(trapDoor.useMotor);
    }

    [Fact]
    public void SoundsPlayAndCrashIsNotRestartedWhilePlaying()
    {
        StartLevel(2);
        SoundManager sound = SoundManager.Instance;
        AudioClip music = new AudioClip("music", 1);
        int start = Printed.Length;
        // The loop prints each time it is started, but a second crash is dropped while the first
        // plays; after 51 steps the crash can play again.
        sound.PlayBackgroundLoop(music);
        sound.PlayBackgroundLoop(music);
        sound.PlayCrash();
        sound.PlayCrash();
        sound.PlayBonus();
        sound.PlayFanfare();
        sound.PlaySalto();
        sound.PlayTurbo();
        Run("step 51");
        sound.PlayCrash();
        // Lines are trimmed because the console may end them with \r\n.
        Assert.Equal("sound: music,sound: music,sound: crash,sound: bonus,sound: fanfare,sound: salto,sound: turbo,sound: crash", string.Join(",", Printed.Substring(start).Trim().Split('\n').Select(line => line.Trim())));
    }

    [Fact]
    public void SortingOrdersAreSetAtLoadAndTheSortingObjectIsGone()
    {
        StartLevel(1);
        // The sorting object set these orders at load and cannot be found afterwards.
        Assert.Null(Find("sorting"));
        Assert.Equal(1, Get<SpriteRenderer>("wheel_back").sortingOrder);
        Assert.Equal(-30, Get<SpriteRenderer>("background").sortingOrder);
        Assert.Equal(10, Get<SpriteRenderer>("ground").sortingOrder);
        Assert.Equal(-10, Get<SpriteRenderer>("apple_1").sortingOrder);
    }

    [Fact]
    public void EveryWheelJointGetsTheSuspensionAngle()
    {
        StartLevel(1);
        // Each wheel joint on the body gets a suspension angle of 90.
        Assert.All(Find("body").GetComponents<WheelJoint2D>(), joint => Assert.Equal(90, joint.suspension.angle));
    }
}
