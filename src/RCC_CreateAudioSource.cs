/*
 * Builds configured AudioSources on new child GameObjects, grouped under one container per owner,
 * and can add a high-pass filter to one.
 */
using UnityEngine;

public class RCC_CreateAudioSource : MonoBehaviour {

	public RCC_CreateAudioSource() {
	}



	public static AudioSource NewAudioSource (GameObject go, string audioName , float minDistance , float maxDistance ,  float volume ,  AudioClip audioClip , bool loop ,  bool  playNow , bool  destroyAfterFinished  ) {

		// Creating new GameObject.
		GameObject audioSource = new GameObject (audioName);
		audioSource.AddComponent<AudioSource> ();

		// Creating new AudioSource.
		AudioSource audSource = audioSource.GetComponent<AudioSource> ();

		// Configuring AudioSource.
		audSource.transform.position = go.transform.position;
		audSource.transform.rotation = go.transform.rotation;
		audSource.transform.parent = go.transform;
		audSource.GetComponent<AudioSource> ().priority = 1;
		audSource.minDistance = minDistance;
		audSource.maxDistance = maxDistance;
		audSource.volume = volume;
		audSource.clip = audioClip;
		audSource.loop = loop;
		audSource.dopplerLevel = .5f;

		// Zero for both distances makes a 2D sound with spatialBlend 0; any other pair makes it
		// fully 3D.
		if (minDistance == 0f && maxDistance == 0f) {
			audSource.spatialBlend = 0f;
		} else {
			audSource.spatialBlend = 1f;
		}

		if (playNow) {
			audSource.playOnAwake = true;
			audSource.Play();
		} else {
			audSource.playOnAwake = false;
		}

		// A source with a clip is destroyed when the clip would end, and one without a clip is
		// destroyed at once, taking the returned AudioSource with it.
		if (destroyAfterFinished) {
			if (audioClip) {
				Destroy (audioSource, audioClip.length);
			} else {
				Destroy (audioSource);
			}
		}

		// Every source ends up under one All Audio Sources child of go, created on first use.
		if (go.transform.FindChild ("All Audio Sources")) {
			audioSource.transform.SetParent(go.transform.FindChild ("All Audio Sources"));
		} else {
			GameObject empty = new GameObject("All Audio Sources");
			empty.transform.SetParent(go.transform , false);
			audioSource.transform.SetParent(empty.transform , false);
		}

		return audSource;

	}


	/// <summary>
	/// Returns without effect on a null source; otherwise each call adds a new filter, with level
	/// used as the resonance Q.
	/// </summary>
	public static void NewHighPassFilter (AudioSource source , float freq ,  int level ) {

		// If source is null, return.
		if (source == null)
			return;

		// High pass filter to make engine more crispy.
		AudioHighPassFilter AHPF = source.gameObject.AddComponent<AudioHighPassFilter>();
		AHPF.cutoffFrequency = freq;
		AHPF.highpassResonanceQ = level;

	}

}
