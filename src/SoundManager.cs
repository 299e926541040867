using UnityEngine;

/// <summary>
/// Four sources let up to four effects overlap.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioSource efxSource;
	public AudioSource efxSource2;
	public AudioSource efxSource3;
	public AudioSource efxSource4;
	public static SoundManager instance = null;
	public AudioSource availableSource;
	public float lowPitchRange = .95f;
	public float hightPitchRange = 1.05f;

	// Use this for initialization
	void Awake () {
		if (instance == null) {
			instance = this;
		}else if (instance != this){
			Destroy (gameObject);
		}

		DontDestroyOnLoad (gameObject);
	}

	public void PlaySingle(AudioClip clip) {
//		find an open audio source
		findAvailableSource();
		

		// Always plays at pitch 0.8.
		availableSource.pitch = 0.8f;
		availableSource.clip = clip;
		availableSource.Play ();
	}

	public void PlaySingleWithPitch(AudioClip clip, float pitch) {
		findAvailableSource ();

		// set parameters of source
		availableSource.pitch = pitch;
		availableSource.clip = clip;
		availableSource.Play ();
	}

	public void gotPoint(AudioClip clip, int multiplier) {
		// play a chime cound with a variable pitch
		findAvailableSource ();

		availableSource.clip = clip;

		// calculate variable pitch
		float pitchDif = 0.05f;
		// Pitch rises 0.05 per multiplier step: 0 gives 0.9, 2 gives 1.0, 4 gives 1.1.
		float pitchVal = 0.9f + (pitchDif * multiplier);

		availableSource.pitch = pitchVal;

		availableSource.Play ();
	}

	public void RandomizeSfx(params AudioClip[] clips) {
		findAvailableSource ();

		// get random int within the bounds of the foor loop array
		int randomIndex = Random.Range (0, clips.Length);

		//chose a random pith to play at
		// choose a random number between the upper and lower bounds
		float randomPitch = Random.Range (lowPitchRange, hightPitchRange);

		// set the random pitch of the audio source
		availableSource.pitch = randomPitch;

		availableSource.clip = clips [randomIndex];
		availableSource.Play ();
	}

	/// <summary>
	/// If all four sources are playing, availableSource keeps its previous value and that sound is
	/// cut off and restarted.
	/// </summary>
	void findAvailableSource() {
		// find the available audio source
		if (!efxSource.isPlaying) {
			availableSource = efxSource;
		} else if (!efxSource2.isPlaying) {
			availableSource = efxSource2;
		} else if (!efxSource3.isPlaying) {
			availableSource = efxSource3;
		} else if (!efxSource4.isPlaying) {
			availableSource = efxSource4;
		}
	}
}
