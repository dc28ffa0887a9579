/*
 * Plays the sound effects (clips under Sounds/) and keeps the background music's volume.
 */
using UnityEngine;
using external;

public class AudioManager : Singleton<AudioManager> {
	public bool IsEnableSFX = true;

	private AudioSource m_Music;
	private AudioSource m_Effect;

	void Awake () {
		m_Music = gameObject.AddComponent<AudioSource> ();
		m_Effect = gameObject.AddComponent<AudioSource> ();
	}

	public static void playEffect (string name) {
		if (getInstance ().IsEnableSFX) {
			getInstance ().m_Effect.PlayOneShot (Resources.Load<AudioClip> ("Sounds/" + name));
		}
	}

	public static void SetVolumeBackgroundMusic (float volume) {
		getInstance ().m_Music.volume = volume;
	}
}
