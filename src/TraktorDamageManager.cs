/*
 * Turns ground collisions handed to CollisionEnter2D and CollisionStay2D into damage reported to
 * RaceHandler. A hard enough impact moves a damage marker to the contact, plays the crash
 * animation and sound, and adds DamagePerHit once. Staying on the ground longer than
 * TimeTillStayDamage after the last enter adds DamageOnStay on each stay call, and
 * CrashAnimFinished hides the marker.
 */
using UnityEngine;

public class TraktorDamageManager : MonoBehaviour
{
    public int DamagePerHit = 50;
    public int DamageOnStay = 1;
    public float TimeTillStayDamage = 5;

    public SpriteRenderer SpriteDamagePoint;

    public float ForceForDamage = 6f;
    public Animator AnimatorCrash;

    private float collisionTime;

    void Awake()
    {
        SpriteDamagePoint.enabled = false;
    }

    public void CollisionEnter2D(Collision2D coll)
    {
        // Recorded for every enter, on any layer, which restarts the stay timer.
        collisionTime = Time.time;
        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            if (coll.relativeVelocity.magnitude >= ForceForDamage)
            {
                // With several contacts, the marker ends at the last one, and the sound plays once
                // per contact.
                foreach (var item in coll.contacts) {
                    SpriteDamagePoint.transform.position = item.point;
                    SpriteDamagePoint.enabled = true;
                    AnimatorCrash.Play("crash_000");
                    if (SoundManager.Instance != null) {
                        SoundManager.Instance.PlayCrash();
                    }
                }
                RaceHandler.Instance.AddDamageToTraktor(DamagePerHit);
            }
        }
    }

    public void CollisionStay2D(Collision2D coll) {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            // For example, an enter at 10 seconds means stay calls after 15 seconds each add 1.
            if (Time.time - collisionTime > TimeTillStayDamage) {
                RaceHandler.Instance.AddDamageToTraktor(DamageOnStay);
            }
        }
    }

    public void CrashAnimFinished() {
        SpriteDamagePoint.enabled = false;
    }
}
