/*
 * Drives a 2D tractor made of a body rigidbody and two wheel rigidbodies linked by WheelJoint2D
 * components. Awake finds the children and components, sorts the joints into front and back by the
 * connected body's name, and then calls RestartGame to reset score, nitro, damage, trailer and
 * sprites. Each frame, Update reads the keyboard axes, TraktorRemoteSpeed and the UI button flags.
 * It brakes when the input opposes the motion, spends nitro for more power, turns the back wheel
 * and tilts the body. Breaking, set by StopTraktorLevelEnd, overrides all control with full drag.
 * FullstopTraktor holds the back wheel with a zero-speed motor until a coroutine releases it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TraktorController : MonoBehaviour
{
    /// <summary>
    /// Passed to the trailer's InitTrailer in RestartGame; false deactivates the trailer object.
    /// </summary>
    public bool levelContainsTrailer;

    /// <summary>
    /// Searched by name substring in SetTraktorTextures, and the first matching sprite wins, so
    /// list order matters.
    /// </summary>
    public List<Sprite> traktorBodyTextures = new List<Sprite>();
    public List<Sprite> traktorWheelFrontTextures = new List<Sprite>();
    public List<Sprite> traktorWheelBackTextures = new List<Sprite>();

    public int CurrentScore;
    public int SpecialScore;

    /// <summary>
    /// Normal drive power, converted by hpToJoules; for example, 90 becomes 67140 before scaling.
    /// </summary>
    public float HP = 90;
    /// <summary>
    /// Back-wheel angular velocity at which drive torque drops to zero; it is halved while
    /// reversing.
    /// </summary>
    public float MaxWheelSpeed = 900;

    public float HPTurbo = 150;
    public float MaxWheelSpeedTurbo = 1300;

    /// <summary>
    /// While true, Update applies full drag to both wheels and ignores all input.
    /// </summary>
    public bool Breaking;
    /// <summary>
    /// Used as the wheels' angular drag; Update compares the drag to this value to tell whether
    /// braking is active.
    /// </summary>
    public float BreakStrenght = 20000;
    /// <summary>
    /// Scales both keyboard and accelerometer torque on the body.
    /// </summary>
    public float RotationSpeed = 20000;

    public int MaxNitro = 100;
    /// <summary>
    /// Scaled by Time.deltaTime, so turbo drains this much nitro per second of use.
    /// </summary>
    public float NitroConsumptionPerSecond = 10;

    /// <summary>
    /// Its local position becomes the body rigidbody's centerOfMass in Awake.
    /// </summary>
    public Transform CenterOfMass;

    public GameObject WheelFront;
    /// <summary>
    /// These references are filled in Awake from WheelFront and WheelBack, not from the inspector.
    /// </summary>
    [System.NonSerialized]
    public Rigidbody2D RigidbodyWheelFront;
    [System.NonSerialized]
    public CircleCollider2D ColliderWheelFront;
    public GameObject WheelBack;
    [System.NonSerialized]
    public Rigidbody2D RigidbodyWheelBack;
    [System.NonSerialized]
    public CircleCollider2D ColliderWheelBack;
    /// <summary>
    /// Set in Awake when the connected body's name contains "front"; it stays unset if no joint
    /// matches.
    /// </summary>
    [System.NonSerialized]
    public WheelJoint2D WheelJointFront;
    [System.NonSerialized]
    public WheelJoint2D WheelJointBack;

    public TraktorSaltoManager saltoManager;
    public SpriteRenderer turboAnimation;

    public int MaxDamage = 100;

    public bool displayCurrentWheelVelocities;

    public float gyroMultiplierXIOS = -1;
    /// <summary>
    /// Applied to the accelerometer tilt in Update with no platform check.
    /// </summary>
    public float gyroMultiplierXAndroid = -1;

    public Rigidbody2D TraktorBodyRigidbody;

    /// <summary>
    /// Read each frame in Update; if forward and back are both set, forward wins.
    /// </summary>
    [System.NonSerialized]
    public bool ButtonForwardPressed;
    [System.NonSerialized]
    public bool ButtonBackPressed;
    [System.NonSerialized]
    public bool ButtonTurboPressed;

    private GameObject traktorBody;
    private TraktorTrailer trailer;

    private float currentNitro;

    /// <summary>
    /// The setter clamps to the range 0 to MaxNitro: with MaxNitro 100, setting 120 stores 100 and
    /// setting -3 stores 0.
    /// </summary>
    public float CurrentNitro {
        get {
            return  currentNitro;
        }
        set {
            currentNitro = value;
            if (currentNitro > MaxNitro) {
                currentNitro = MaxNitro;
            }
            if (currentNitro < 0) {
                currentNitro = 0;
            }
        }
    }

    public int CurrentDamage;

    /// <summary>
    /// Copied to saltoManager.enabled only in Awake.
    /// </summary>
    public bool enableSalto = true;
    public bool enableTraktorControlls = true;
    /// <summary>
    /// When false, RestartGame skips the damage and turbo UI updates.
    /// </summary>
    public bool traktorInsideLevel = true;

    /// <summary>
    /// Added to the vertical axis each frame, like a held key.
    /// </summary>
    public float TraktorRemoteSpeed;

    public bool RepairKitPickedUp;

    void Awake()
    {
        // Needs direct children named "body" and "trailer"; the body must carry the Rigidbody2D
        // and the WheelJoint2D components.
        traktorBody = transform.FindChild("body").gameObject;
        TraktorBodyRigidbody = traktorBody.GetComponent<Rigidbody2D>();
        trailer = transform.FindChild("trailer").gameObject.GetComponent<TraktorTrailer>();
        TraktorBodyRigidbody.centerOfMass = CenterOfMass.localPosition;

        RigidbodyWheelFront = WheelFront.GetComponent<Rigidbody2D>();
        ColliderWheelFront = WheelFront.GetComponent<CircleCollider2D>();
        RigidbodyWheelBack = WheelBack.GetComponent<Rigidbody2D>();
        ColliderWheelBack = WheelBack.GetComponent<CircleCollider2D>();

        turboAnimation.enabled = false;

        saltoManager.enabled = enableSalto;

        Input.multiTouchEnabled = true;

        // A joint whose body name has neither "front" nor "back" is ignored, and a later match
        // overwrites an earlier one.
        List<WheelJoint2D> wheelJoints = new List<WheelJoint2D>(traktorBody.GetComponents<WheelJoint2D>());
        foreach (WheelJoint2D wj in wheelJoints)
        {
            if (wj.connectedBody.gameObject.name.Contains("front"))
            {
                WheelJointFront = wj;
            } else if (wj.connectedBody.gameObject.name.Contains("back"))
            {
                WheelJointBack = wj;
            }
        }

        // Runs last because SetTraktorTextures needs the wheel rigidbodies found above.
        RestartGame();

    }


    void Update()
    {
        // Return before any input, so no drive torque or turn is applied while stopping.
        if (Breaking)
        {
            RigidbodyWheelFront.angularDrag = BreakStrenght;
            RigidbodyWheelBack.angularDrag = BreakStrenght;
            return;
        }

        // During the countdown or with controls off, wheel drag stays as last set.
        if (Animation321GO.IS_RUNNING_ANIMATION_321GO || !enableTraktorControlls) {
            return;
        }

        float hp = HP;
        float maxWheelSpeed = MaxWheelSpeed;
        
        // Accelerate
        float input = Input.GetAxis("Vertical") + TraktorRemoteSpeed;
        // Check for UI Button Input
        if (ButtonForwardPressed) {
            // The buttons add to the axis, so input can reach 2 (axis 1 plus button), which
            // doubles torque.
            input += 1;
        } else if (ButtonBackPressed) {
            input -= 1;
        }
        // Half strenght driving back
        if (input < 0) {
            // For example, 900 becomes 450.
            maxWheelSpeed = maxWheelSpeed / 2;
        }

		// Velocity in the body's local frame; the brake engages when input opposes motion faster
		// than 2 units per second, e.g. vel.x 5 with input -1.
		var vel = TraktorBodyRigidbody.transform.InverseTransformDirection(TraktorBodyRigidbody.velocity);
        // Drag is reset every frame, so braking lasts only while the opposing input is held.
        RigidbodyWheelFront.angularDrag = 0;
        RigidbodyWheelBack.angularDrag = 0;

		if (vel.x > 2) {
			if (input < 0) {
				RigidbodyWheelFront.angularDrag = BreakStrenght;
				RigidbodyWheelBack.angularDrag = BreakStrenght;
			}
		} else if (vel.x < -2) {
            if (input > 0)
            {
                RigidbodyWheelFront.angularDrag = BreakStrenght;
                RigidbodyWheelBack.angularDrag = BreakStrenght;
            }
        }
        
        // Turbo needs nitro, Space or the turbo button, forward input and no braking; only the
        // back wheel's drag is checked because both wheels are set together.
        if (CurrentNitro > 0 && (Input.GetKey(KeyCode.Space) || ButtonTurboPressed) && input > 0 && RigidbodyWheelBack.angularDrag != BreakStrenght)
        {
            CurrentNitro -= NitroConsumptionPerSecond * Time.deltaTime;
            GameUIManager.Instance.SetDisplayTurbo(CurrentNitro);
            hp = HPTurbo;
            maxWheelSpeed = MaxWheelSpeedTurbo;
            turboAnimation.enabled = true;
        }
        else
        {
            if (turboAnimation.enabled)
            {
                turboAnimation.enabled = false;
            }
        }

        
        // The factor falls linearly to zero at maxWheelSpeed: at 450 of 900 it is 0.5, force is
        // 0.5·67140 = 33570, and with input 1 and a frame time of 0.02 the torque is 671.4.
        float wheelSpeedFactor = (1 - Mathf.Clamp(Mathf.Abs(RigidbodyWheelBack.angularVelocity) / maxWheelSpeed, 0, 1));
        float force = wheelSpeedFactor * hpToJoules(hp);

        float torque = input * force * Time.deltaTime;
        // No drive while braking.
        if (RigidbodyWheelBack.angularDrag != BreakStrenght) {
            // The sign is flipped, so positive input gives a clockwise (negative) spin in Unity
            // 2D.
            RigidbodyWheelBack.AddTorque(- torque, ForceMode2D.Impulse);
        }


        // Turn

        float inputaccX = -Input.GetAxis("Horizontal") * RotationSpeed;

        // Any accelerometer reading beyond 0.001 replaces the keyboard turn. It is clamped to
        // ±0.33 and tripled: a reading of 0.5 gives 0.99, and with multiplier -1 and speed 20000
        // the torque is -19800.
        if (Mathf.Abs(Input.acceleration.x) > 0.001f)
        {
            inputaccX = Mathf.Clamp(Input.acceleration.x, -0.33f, 0.33f) * 3;
            
            inputaccX = inputaccX * gyroMultiplierXAndroid * RotationSpeed;
        }

        TraktorBodyRigidbody.AddTorque(inputaccX * Time.deltaTime, ForceMode2D.Impulse);

    }

    /// <summary>
    /// Called from Awake; it resets the run state and reapplies the trailer and sprites.
    /// </summary>
    void RestartGame()
    {
        CurrentScore = 0;
        CurrentNitro = 0;
        CurrentDamage = 0;
        if (traktorInsideLevel) {
            GameUIManager.Instance.SetDisplayDamage(CurrentDamage);
            GameUIManager.Instance.SetDisplayTurbo(Mathf.RoundToInt(CurrentNitro));
        }
        Breaking = false;
        trailer.InitTrailer(levelContainsTrailer);
        SetTraktorTextures();
    }


    /// <summary>
    /// The chosen brand is kept in MainMenuManager.TraktorSelected, so later calls reuse it.
    /// </summary>
    public void SetTraktorTextures()
    {
        // Find a Brand to use
        var traktorBrand = TraktorBrand.NONE;
        if (MainMenuManager.TraktorSelected == TraktorBrand.NONE)
        {
            // The integer Random.Range excludes the maximum, so only 1 to 8 (CASE to JD) can be
            // drawn, never LINDNER.
            traktorBrand = (TraktorBrand)Random.Range(1, 9);
            MainMenuManager.TraktorSelected = traktorBrand;
        } else
        {
            traktorBrand = MainMenuManager.TraktorSelected;
        }

        // Now lets replace the Sprites
        // Body
        Sprite bodySprite = null;
        foreach (Sprite sprite in traktorBodyTextures)
        {
            // Matches the lowercased enum name, e.g. FENDT becomes "fendt"; if nothing matches,
            // the sprite is set to null.
            if (sprite.name.Contains(traktorBrand.ToString().ToLower()))
            {
                bodySprite = sprite;
                break;
            }
        }
        transform.FindChild("body").FindChild("sprite").GetComponent<SpriteRenderer>().sprite = bodySprite;

        Sprite wheelBackSprite = null;
        // FENDT and CLAAS use "fendt_" wheels, JD uses "jd_", and any "nh_" sprite is taken for
        // every brand. An "nh_" sprite earlier in the list therefore wins over a later brand
        // match.
        foreach (Sprite sprite in traktorWheelBackTextures)
        {
            if (sprite.name.Contains("fendt_"))
            {
                if (traktorBrand == TraktorBrand.FENDT || traktorBrand == TraktorBrand.CLAAS)
                {
                    wheelBackSprite = sprite;
                    break;
                }
            }
            if (sprite.name.Contains("jd_") && traktorBrand == TraktorBrand.JD)
            {
                wheelBackSprite = sprite;
                break;
            }
            if (sprite.name.Contains("nh_"))
            {
                wheelBackSprite = sprite;
                break;
            }
        }

        RigidbodyWheelBack.GetComponent<SpriteRenderer>().sprite = wheelBackSprite;

        Sprite wheelFrontSprite = null;
        // Same selection rules as the back wheel, applied to the front list.
        foreach (Sprite sprite in traktorWheelFrontTextures)
        {
            if (sprite.name.Contains("fendt_"))
            {
                if (traktorBrand == TraktorBrand.FENDT || traktorBrand == TraktorBrand.CLAAS)
                {
                    wheelFrontSprite = sprite;
                    break;
                }
            }
            if (sprite.name.Contains("jd_") && traktorBrand == TraktorBrand.JD)
            {
                wheelFrontSprite = sprite;
                break;
            }
            if (sprite.name.Contains("nh_"))
            {
                wheelFrontSprite = sprite;
                break;
            }
        }

        RigidbodyWheelFront.GetComponent<SpriteRenderer>().sprite = wheelFrontSprite;
    }

    /// <summary>
    /// Sets Breaking so Update keeps full drag from now on; wheel spin stops and body speed is
    /// halved once.
    /// </summary>
    public void StopTraktorLevelEnd()
    {
        Breaking = true;
        RigidbodyWheelBack.angularVelocity = 0;
        RigidbodyWheelFront.angularVelocity = 0;
        TraktorBodyRigidbody.velocity = TraktorBodyRigidbody.velocity / 2;
    }

    /// <summary>
    /// Stops both wheels, holds the back wheel with a zero-speed joint motor, and starts the
    /// coroutine that releases it after the given duration.
    /// </summary>
    public void FullstopTraktor(float duration)
    {

        RigidbodyWheelBack.angularVelocity = 0;
        RigidbodyWheelFront.angularVelocity = 0;

        WheelJointBack.useMotor = true;
        // JointMotor2D is a struct, so it is copied, changed and assigned back.
        JointMotor2D motor = WheelJointBack.motor;
        motor.motorSpeed = 0;
        WheelJointBack.motor = motor;
        
        RigidbodyWheelBack.velocity = Vector2.zero;

        StartCoroutine(ReleaseTraktorFromFullstop(duration));
    }

    /// <summary>
    /// Clears braking and drag after the delay and turns the back wheel motor off.
    /// </summary>
    IEnumerator ReleaseTraktorFromFullstop(float duration)
    {
        yield return new WaitForSeconds(duration);
        Breaking = false;
        WheelJointBack.useMotor = false;
        RigidbodyWheelBack.angularDrag = 0;
        RigidbodyWheelFront.angularDrag = 0;
    }

	public Vector3 GetPositionWheelFront()
	{
		return RigidbodyWheelFront.transform.position;
	}
	public Vector3 GetPositionWheelBack()
	{
		return RigidbodyWheelBack.transform.position;
	}
	public Transform GetTransformWheelFront()
	{
		return RigidbodyWheelFront.transform;
	}
	public Transform GetTransformWheelBack()
	{
		return RigidbodyWheelBack.transform;
	}

    /// <summary>
    /// Multiplies by 746 watts per horsepower; for example, 150 gives 111900.
    /// </summary>
    private static float hpToJoules(float hp)
    {
        return hp * 746f;
    }

}
