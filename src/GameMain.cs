/*
 * Runs the main play screen. Start sets up audio, draws the experience gauge for the saved level
 * and starts the giraffe manager. Update turns touches on giraffes into feeding calls while no
 * ending is in progress. It also plays the click and mix sounds on a shared source and fades the
 * background music in and out; Ending calls StopBGM and PauseBGM during the ending.
 */
using UnityEngine;
using System.Collections;

public class GameMain : MonoBehaviour
{
	public bool running;
	public GiraffeManager gm;
	public Manager m;
	public AudioClip clip_mix;
	public AudioClip clip_touch;
	public AudioSource _audio;

	public GameObject bgm;
	public AudioSource bgm_audio;

	//	gauge

	public Gauge exp_gauge;

	/// <summary>
	/// Cleared by Ending during the sequence; Update also requires Data.ending to be NONE.
	/// </summary>
	public bool touch;
	
	/* Use this for initialization */
	void Start()
	{
		_audio = GetComponent<AudioSource>();
		bgm_audio = bgm.GetComponent<AudioSource>();
		PlayBGM();
		
		exp_gauge.SetGaugeMax();

		// Scales the saved exp to the gauge's range for the current level, in floats so the ratio
		// keeps its fraction: 15 of 30 exp fills half the gauge.
		float exp = Data.exp * 1.0f * (exp_gauge.max * 1.0f / Data.LEVEL_EXP[Data.level] * 1.0f);

		exp_gauge.SetGauge((int)exp, false, false);
		exp_gauge.SetExpText(Data.exp, Data.LEVEL_EXP[Data.level]);

		gm.Run();

		gm.FoodGiraffeEnable(true);

		running = true;
		touch = true;
	}

	/* Update is called once per frame */
	void Update()
	{
		if (running && touch && Data.ending == Data.ENDING.NONE)
		{
			TouchEvent();
		}
	}

	/* TOUCH EVENT */
	public void TouchEvent()
	{
		// GetMouseButton is true on every frame the button is held, so holding a finger over a
		// giraffe keeps sending feed calls.
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
		{
			Vector2 touchPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			GameObject g = Utils.GetRaycastObj(Camera.main, touchPos);
		
			// Only hits on a child of an object named giraffe count, and it is that parent object
			// that GiraffeManager receives.
			if (g != null 
				&& Data.level < Data.LEVEL_MAX 
				&& g.transform.parent.gameObject.name == "giraffe")
			{
				gm.TouchFoodGiraffe(g.transform.parent.gameObject);
			}
		}

	}

	/* SE */
	public void PlayMix()
	{
		if (Data.volume_off == Data.NO)
		{
			if (_audio.clip == clip_mix)
			{
				if (!_audio.isPlaying)
				{
					_audio.Play();
				}
			}
			else
			{
				_audio.Stop();
				_audio.clip = clip_mix;
				_audio.Play();
			}
		}
	}

	public void PlayClick()
	{
		if (Data.volume_off == Data.NO)
		{
			if (_audio.clip == clip_touch)
			{
				if (!_audio.isPlaying)
				{
					_audio.Play();
				}
			
			}
			else
			{
				_audio.Stop();
				_audio.clip = clip_touch;
				_audio.Play();
			}
		}
	}

	/* BGM */
	public void PlayBGM()
	{
		if (Data.volume_off == Data.NO)
		{
			StartCoroutine(playBGM());
		}
	}

	/// <summary>
	/// Fades in from half to full volume in 0.1 steps over half a second.
	/// </summary>
	IEnumerator playBGM()
	{
		bgm_audio.volume = 0.5f;
		bgm_audio.Play();

		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.6f; 
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.7f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.8f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.9f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 1.0f;

	}

	public void StopBGM()
	{
		StartCoroutine(stopBGM());
	}

	/// <summary>
	/// Fades out over about a second, then stops and restores full volume so a later ReplayBGM
	/// starts at full volume.
	/// </summary>
	IEnumerator stopBGM()
	{
		bgm_audio.volume = 0.9f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.8f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.7f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.6f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.5f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.4f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.3f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.2f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.volume = 0.1f;
		yield return new WaitForSeconds(0.1f);
		bgm_audio.Stop();
		bgm_audio.volume = 1.0f;
		
	}

	public void PauseBGM()
	{
		bgm_audio.Pause();
	}

	public void ReplayBGM()
	{
		bgm_audio.Play();
	}
}
