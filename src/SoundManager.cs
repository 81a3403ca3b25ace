/*
 * Holds the game's gunfire, destruction, siren and radio sounds on AudioSources added to this
 * GameObject in Start, with play and stop switches reached through the static Instance that the
 * last Awake sets. The siren switch also drives an animator on the siren lights. The switches rely
 * on Start having created the sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

	public static SoundManager Instance;



	public GameObject sirenLights;
	Animator sirenLightsAC;



	[Header("Audio Clips")]
	public AudioClip bulletAudioClip;
	public AudioClip carDestructionAudioClip;
	public AudioClip policeSirenAudioClip;
	public AudioClip policeRadioAudioClip;


	private AudioSource bulletAudioSource;
	private AudioSource carDestructionAudioSource;
	private AudioSource policeSirenAudioSource;
	private AudioSource policeRadioAudioSource;




	void Awake()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start()
	{
		carDestructionAudioSource = gameObject.AddComponent<AudioSource>();
		carDestructionAudioSource.clip = carDestructionAudioClip;

		bulletAudioSource = gameObject.AddComponent<AudioSource>();
		bulletAudioSource.clip = bulletAudioClip;


		policeSirenAudioSource = gameObject.AddComponent<AudioSource>();
		policeSirenAudioSource.clip = policeSirenAudioClip;
		// Only the siren loops; the radio plays once at startup.
		policeSirenAudioSource.loop = true;

		policeRadioAudioSource = gameObject.AddComponent<AudioSource>();
		policeRadioAudioSource.clip = policeRadioAudioClip;
		policeRadioAudioSource.Play();
	}

	public void manageDestructionSound(bool status)
	{
		if (status)
		{
			carDestructionAudioSource.Play();
		}
		else
		{
			carDestructionAudioSource.Stop();
		}
	}

	public void manageBulletSound(bool status)
	{
		if (status)
		{
			bulletAudioSource.Play();
		}
		else
		{
			bulletAudioSource.Stop();
		}
	}


	public void managePoliceSiren(bool status)
	{
		// Siren lights are looked up by tag on each call until found, and their animator cached;
		// an assigned sirenLights skips this, leaving the animator unset so the lights are not
		// toggled.
		if (!sirenLights)
		{
			sirenLights = GameObject.FindGameObjectWithTag("SirenLights");
			if (sirenLights)
			{
				sirenLightsAC = sirenLights.GetComponent<Animator>();
			}
		}

		if (status)
		{

			policeSirenAudioSource.Play();

			if (sirenLightsAC)
			{
				sirenLightsAC.SetBool("lightOn", true);
			}
		}
		else
		{
			policeSirenAudioSource.Stop();
			if (sirenLightsAC)
			{
				sirenLightsAC.SetBool("lightOn", false);
			}
		}
	}


}
