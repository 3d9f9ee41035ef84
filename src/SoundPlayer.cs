using UnityEngine;

/// <summary>
/// Plays the scene's interface sounds by clip name through its AudioSource.
/// </summary>
public class SoundPlayer : MonoBehaviour {
	public static SoundPlayer Instance;

	public AudioClip[] clips;

	void Awake() {
		Instance = this;
	}

	public static void PlaySound(string name) {
		if(!Instance || !UserSettings.SoundEnabled)
			return;

		foreach(AudioClip clip in Instance.clips) {
			if(clip.name == name) {
				AudioSource source = Instance.GetComponent<AudioSource>();
				source.clip = clip;
				source.Play();
			}
		}
	}
}
