using UnityEngine;

/**<summary>
 * Central class for managing all sound, called from all over the place
 * </summary>
 */
public class SoundManager : MonoBehaviour
{
	
	/** <value> Singleton instance</value> */
	public static SoundManager Instance;

	/** <value> Reference to the background audioclip</value> */
	[SerializeField] AudioSource backgroundMusic;

	/** <value> Reference to the bonus audioclip</value> */
	[SerializeField] AudioSource soundBonus;

	/** <value> Reference to the crash audioclip</value> */
	[SerializeField] AudioSource soundCrash;

	/** <value> Reference to the fanfare audioclip</value> */
	[SerializeField] AudioSource soundFanfare;

	/** <value> Reference to the salto audioclip</value> */
	[SerializeField] AudioSource soundSalto;

	/** <value> Reference to the turbo audioclip</value> */
	[SerializeField] AudioSource soundTurbo;
	
	// Use this for initialization
	void Awake ()
	{
		// The last SoundManager to Awake replaces the static reference.
		Instance = this;
	}
	
	/** <summary>Plays the actual background music</summary> */
	public void PlayBackgroundLoop (AudioClip backgroundClip)
	{
		// Stopping first restarts playback even when the same clip is passed again.
		backgroundMusic.Stop ();
		backgroundMusic.clip = backgroundClip;
		backgroundMusic.Play ();
	}
	
	/** <summary>Plays the bonus avclip</summary> */
	public void PlayBonus ()
	{
		soundBonus.Play ();
	}
	/** <summary>Plays the crash avclip</summary> */
	public void PlayCrash ()
	{
		//Only play crash if it isnt already crashing
		if (!soundCrash.isPlaying) {
			// Repeated crash calls do not restart the clip while it is still playing.
			soundCrash.Play ();
		}
	}
	/** <summary>Plays the fanfare avclip</summary> */
	public void PlayFanfare ()
	{
		soundFanfare.Play ();
	}
	/** <summary>Plays the salto avclip</summary> */
	public void PlaySalto ()
	{
		soundSalto.Play ();
	}
	/** <summary>Plays the turbo avclip</summary> */
	public void PlayTurbo ()
	{
		soundTurbo.Play ();
	}
}
