/*
 * Plays the scripted ending as one coroutine, then shows the retry, connect, tweet and info
 * controls. A first viewing saves PHASE_1 and dims the scene. It then alternates a black text
 * panel with giraffe animations while GetEndingText draws dialogue lines in order, and finally
 * runs finale A or B by the parity of Data.game_turn. A viewing after LAST jumps straight to the
 * last finale animation. A shared touch flag gates every tap handler. The confirmation dialog and
 * the info view are prefabs created on tap and destroyed through the callbacks here.
 */
using UnityEngine;
using System.Collections;

public class Ending : MonoBehaviour
{
	public Manager m;
	public GameObject black_panel;
	public GameObject last_panel;

	public TextMesh ending_text;
	/// <summary>
	/// Index of the next script line. GetEndingText reads it and then advances it, so every call
	/// moves the script one line forward.
	/// </summary>
	private static int _text_pos = 0;
	/// <summary>
	/// Each of the three scripts holds 21 lines, the last being the credits. The full sequence
	/// reads 20 lines, so the final GetEndingText call after the music change lands on the credits
	/// in both branches.
	/// </summary>
	private static string[] _ending_desc =
		new string[] {"「きりんくん」",
					  "「え？」",
					  "「やあ」",
					  "「始まりと終わり」",
					  "「変化するときが来たよ」",
					  "「変化？」",
					  "「卵おっきくなったでしょ？」",
					  "「僕らの世界は意識の集合体」",
					  "「抽象化された概念だからね」",
					  "「世界の誕生をイメージすると\nどうしても卵が相応しくなっちゃうんだ」",
					  "「う、うん．．．」",
					  "「じゃあ、」",
					  "「そろそろ行こうか」",
					  "「 ．．．」",
					  "「うん」",
					  "「ねぇ」",
					  "「これから何か悪いことが起きるの？」",
					  "「何も」",
					  "「ただ時代が違う方向に進むだけ」",
					  "「変化する対象が大きいと\n少なからず悪く感じるものだよ」",
					  "Sound:「H/MIX GALLERY」「魔王魂」\n Produced by MIVERA"};
	private static string[] _ending_desc_en =
		new string[] {"\"Giraffe.\"",
					  "\"Huh?\"", 
					  "\"Yo.\"", 
					  "\"Beginnings and endings…\"", 
					  "\"It's time to change.\"", 
					  "\"Change?\"", 
					  "\"The egg's bigger now, right?\"", 
					  "\"Our world is an aggregate consciousness…\"", 
					  "\"An abstract concept, you know?\"", 
					  "\"When it comes to a symbol \n for the birth of the world, \n egg just seems to fit.\"", 
					  "\"S-Sure…\"", 
					  "\"Okay then…\"", 
					  "\"Should we get going?\"", 
					  "\"...\"", 
					  "\"Okay.\"", 
					  "\"Hey…\"", 
					  "\"Is something bad gonna happen?\"", 
					  "\"Nah.\"", 
					  "\"The times are just headed \n in a new direction.\"", 
					  "\"But it's not surprising \n that you'd experience a big \nchange as something bad.\"",
					  "Sound:[H/MIX GALLERY]\"[Maoudamashii]\n Produced by MIVERA"};
	private static string[] _ending_desc_es =
		new string[] {"\"Jirafa.\"",
					  "\"¿Eh?\"", 
					  "\"¡Hola!\"", 
					  "\"El principio y el fin...\"", 
					  "\"Tiempo de cambios.\"", 
					  "\"¿Cambiar?\"", 
					  "\"El huevo ha crecido, ¿no?\"", 
					  "\"Nuestro mundo es \n un agregado de conciencias.\"", 
					  "\"Es un concepto muy abstracto.\"", 
					  "\"Al imaginar el origen del mundo, \n uno piensa inevitablemente \n en un huevo.\"", 
					  "\"Sí...\"", 
					  "\"Bueno, entonces...\"", 
					  "\"¿Vamos?\"", 
					  "\"...\"", 
					  "\"Si\"", 
					  "\"Ey...\"", 
					  "\"¿Va a pasar algo malo?\"", 
					  "\"Nada\"", 
					  "\"Los tiempos van en \n una nueva dirección.\"", 
					  "\"Pero no es sorprendente \n que experimentes un gran \n cambio como si fuera malo.\"",
					  "Sound:[H/MIX GALLERY]\"[Maoudamashii]\n Produced by MIVERA"};
	
	public TextMesh ending_2_text;

	public GameObject bg;
	public SsSprite sprite;
	public AudioClip clip_ending_1;
	public AudioClip clip_ending_2;
	public AudioSource _audio;

	public GameObject icon_retry;
	public GameObject icon_giraffe;
	public GameObject icon_tweet;
	public GameObject update_info;

	public Query _query;
	/// <summary>
	/// Gates the tap handlers. It is set once the ending reaches LAST and cleared while a dialog is
	/// open or a tap is being handled.
	/// </summary>
	public bool touch;

	public InfoView info;

	public bool bgm_2;

	public void StartEnding(Manager manager)
	{
		StartCoroutine(startEnding(manager));
	}

	/// <summary>
	/// The waits set the ending's pacing. The number of GetEndingText calls must stay in step with
	/// the script arrays.
	/// </summary>
	IEnumerator startEnding(Manager manager)
	{
		m = manager;
		_text_pos = 0;
		black_panel.SetActive(false);
		last_panel.SetActive(false);

		icon_retry.SetActive(false);
		icon_giraffe.SetActive(false);
		icon_tweet.SetActive(false);
		update_info.SetActive(false);

		_audio = gameObject.GetComponent<AudioSource>();
		_audio.clip = null;

		// NONE and PHASE_1 both take the full sequence; only an ending already saved as LAST skips
		// to the finale.
		if (Data.ending != Data.ENDING.LAST)
		{	
			// Stops GameMain from handling touches for the whole sequence.
			m.game_main.touch = false;
			Data.SaveEndingState(Data.ENDING.PHASE_1);

			yield return new WaitForSeconds(3.0f);
			
			// ここでライティング No.1
			float co = 1.0f;
			// Dims the ambient light from 1.0 by 0.1 every 0.1 s, ending near 0.1 after about one
			// second.
			for (int i = 0; i < 10; i++)
			{
				RenderSettings.ambientLight = new Color(co, co, co,  1.0f);
				co -= 0.1f;
				yield return new WaitForSeconds(0.1f);
			}

			m.game_main.StopBGM();
			yield return new WaitForSeconds(4.0f);
			// ここでライティングを戻す
			RenderSettings.ambientLight = new Color(1.0f, 1.0f,  1.0f,  1.0f);

			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			black_panel.SetActive(false);
			yield return new WaitForSeconds(3.0f);

			// Giraffe control is switched off before the giraffe's ending animations;
			// ResetCallback switches it back on.
			m.game_main.gm.AllGiraffeControl(false);
			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			black_panel.SetActive(false);
			m.game_main.gm.giraffe.Ending(1);
			yield return new WaitForSeconds(10.0f);
			
			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			black_panel.SetActive(false);
			m.game_main.gm.giraffe.Ending(2);
			yield return new WaitForSeconds(4.0f);

			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			ending_text.text = string.Empty;
			yield return new WaitForSeconds(1.0f);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(4.0f);
			black_panel.SetActive(false);
			m.game_main.gm.giraffe.Ending(2);
			yield return new WaitForSeconds(3.0f);
			
			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(4.0f);
			black_panel.SetActive(false);
			m.game_main.gm.giraffe.Ending(2);
			yield return new WaitForSeconds(5.0f);

			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(4.0f);
			black_panel.SetActive(false);
			m.game_main.gm.giraffe.Ending(3);

			yield return new WaitForSeconds(5.0f);
	
			// Three lines shown back to back with one-second blanks between them.
			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(2.0f);
			ending_text.text = string.Empty;
			yield return new WaitForSeconds(1.0f);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(2.0f);
			ending_text.text = string.Empty;
			yield return new WaitForSeconds(1.0f);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(4.0f);
			black_panel.SetActive(false);
			m.game_main.gm.giraffe.Ending(3);

			yield return new WaitForSeconds(2.0f);

			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			black_panel.SetActive(false);
			m.game_main.gm.giraffe.Ending(3);

			yield return new WaitForSeconds(3.0f);

			// Four closing lines on the black panel, each followed by three seconds of blank
			// screen, before the finale starts.
			black_panel.SetActive(true);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			ending_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			ending_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			ending_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);
			ending_text.text = GetEndingText();
			yield return new WaitForSeconds(3.0f);
			ending_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);

			// The finale panel appears with its music fading in. The black panel is lifted four
			// seconds later, when the sprite starts.
			PlayEndingBGM(clip_ending_1);
			last_panel.SetActive(true);
			ending_text.text = string.Empty;
			ending_2_text.text = string.Empty;

			yield return new WaitForSeconds(4.0f);
			sprite.Play();
			black_panel.SetActive(false);

			// Even turns play finale A and unlock giraffe 11; odd turns play finale B and unlock
			// giraffe 12. SaveEndingState makes the same choice later because game_turn has not
			// changed in between.
			if (Data.game_turn % 2 == 0)
			{
				EndingLastAnimation("A");
				Data.SetLevel(Data.LEVEL_NORMAL_MAX);
			}
			else
			{
				EndingLastAnimation("B");
				Data.SetLevel(Data.LEVEL_NORMAL_MAX + 1);
			}

			yield return new WaitForSeconds(5.0f);
		
			// Five more lines on the finale's own text mesh, making 20 in all by the end of this
			// branch.
			ending_2_text.text = GetEndingText();
			yield return new WaitForSeconds(5.0f);
			ending_2_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);

			ending_2_text.text = GetEndingText();
			yield return new WaitForSeconds(5.0f);
			ending_2_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);

			ending_2_text.text = GetEndingText();
			yield return new WaitForSeconds(5.0f);
			ending_2_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);

			ending_2_text.text = GetEndingText();
			yield return new WaitForSeconds(5.0f);
			ending_2_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);

			ending_2_text.text = GetEndingText();
			yield return new WaitForSeconds(6.0f);
			ending_2_text.text = string.Empty;
			yield return new WaitForSeconds(3.0f);

			yield return new WaitForSeconds(5.0f);
		}
		else
		{
			// A repeat viewing pauses the game music rather than fading it, and starts directly on
			// the third finale animation.
			m.game_main.PauseBGM();
			m.game_main.gm.AllGiraffeControl(false);
			// The lines were seen already; only the credits line is left to show.
			_text_pos = _ending_desc.Length - 1;

			if (Data.game_turn % 2 == 0)
			{
				sprite.Animation = (SsAnimation)Resources.Load("sspj/Export/assets/ending_A_3_run_ssa");
			}
			else
			{
				sprite.Animation = (SsAnimation)Resources.Load("sspj/Export/assets/ending_B_3_run_ssa");
			}

			sprite.Play();
			PlayEndingBGM(clip_ending_1);
		
			last_panel.SetActive(true);
			ending_text.text = string.Empty;
			ending_2_text.text = string.Empty;

		}

		// Fades the finale text in, from transparent to opaque, in ten steps of 0.1 alpha over
		// about one second.
		float c = 0.0f;
		Renderer rend = ending_2_text.GetComponent<Renderer>();

		for (int i = 0; i < 10; i++)
		{
			c += 0.1f;
			rend.material.color = new Color(1.0f, 1.0f, 1.0f, c);
			yield return new WaitForSeconds(0.1f);
		}

		Debug.Log("ENDING LAST");
		// Saving LAST makes later viewings take the short branch and unlocks this turn's extra
		// giraffe.
		Data.SaveEndingState(Data.ENDING.LAST);
		touch = true;
		////	RETRY
		
		icon_retry.SetActive(true);
		
		//// CONNECT

		icon_giraffe.SetActive(true);
	
		UISprite img = icon_giraffe.transform.Find("Background").GetComponent<UISprite>();

		// Spanish reuses the English icon and info sprite names, so only the empty and "_en"
		// suffixes are requested.
		string prefix = Data.prefix;

		if (prefix == "_es")
		{
			prefix = "_en";		
		}

		img.spriteName = "icon_giraffe" + prefix;
	
		//// TWEET

		icon_tweet.SetActive(true);

		img = icon_tweet.transform.Find("Background").GetComponent<UISprite>();
		img.spriteName = "icon_tweet" + prefix;

		//// INFO

		update_info.SetActive(true);

		SsSprite sp = update_info.transform.Find("update_info_run_ssa").GetComponent<SsSprite>();
	
		sp.Animation = (SsAnimation)Resources.Load("sspj/Export/assets/update_info_2_run" + prefix + "_ssa");
		
		// GameMain touch goes back on, but GameMain handles touches only while Data.ending is
		// NONE. That holds again only after a confirmed retry.
		m.game_main.touch = true;

		// After 30 s the first track fades out. Four seconds later the second track fades in and
		// the credits line appears.
		yield return new WaitForSeconds(30.0f);
		StopEndingBGM();
		yield return new WaitForSeconds(4.0f);
		bgm_2 = true;
		PlayEndingBGM(clip_ending_2);

		ending_2_text.text = GetEndingText();
	}

	public void EndingLastAnimation(string type)
	{
		StartCoroutine(endingLastAnimation(type));
	}
	
	/// <summary>
	/// Runs alongside the main coroutine: the type's three animations start at 10, 25 and 45
	/// seconds.
	/// </summary>
	IEnumerator endingLastAnimation(string type)
	{
		yield return new WaitForSeconds(10.0f);

		sprite.Animation = (SsAnimation)Resources.Load("sspj/Export/assets/ending_" + type + "_1_run_ssa");
		sprite.Play();
	
		yield return new WaitForSeconds(15.0f);

		sprite.Animation = (SsAnimation)Resources.Load("sspj/Export/assets/ending_" + type + "_2_run_ssa");
		sprite.Play();

		yield return new WaitForSeconds(20.0f);

		sprite.Animation = (SsAnimation)Resources.Load("sspj/Export/assets/ending_" + type + "_3_run_ssa");
		sprite.Play();
	
		yield return new WaitForSeconds(30.0f);
	}

	public void PlayEndingBGM(AudioClip clip)
	{
		StartCoroutine(playEndingBGM(clip));
	}

	/// <summary>
	/// Plays only when sound is on. It starts at volume 0 and adds 0.1 every 0.2 s, reaching full
	/// volume in about two seconds.
	/// </summary>
	IEnumerator playEndingBGM(AudioClip clip)
	{
		if (Data.volume_off == Data.NO)
		{
			_audio.clip = clip;
		
			_audio.volume = 0.0f;
			_audio.Play();
	
			while (_audio.volume < 1.0f)
			{
				yield return new WaitForSeconds(0.2f);
				_audio.volume += 0.1f;
			}
		}
	}

	public void StopEndingBGM()
	{
		StartCoroutine(stopEndingBGM());
	}

	/// <summary>
	/// Fades out by 0.1 every 0.2 s and then pauses the source, so ReplayEndingBGM can resume it at
	/// full volume.
	/// </summary>
	IEnumerator stopEndingBGM()
	{
		if (Data.volume_off == Data.NO)
		{
			while (_audio.volume != 0.0f)
			{
				yield return new WaitForSeconds(0.2f);
				_audio.volume -= 0.1f;
			}

			_audio.Pause();
		}
	}

	public void PauseEndingBGM()
	{
		_audio.Pause();
	}

	public void ReplayEndingBGM()
	{
		if (Data.volume_off == Data.NO)
		{
			_audio.volume = 1.0f;
			_audio.Play();
		}
	}

	/* TAP EVENT */
	public void OnClickGiraffe()
	{
		if (touch)
		{
			m.OnClickGiraffe();
			touch = false;
		}
	}

	/// <summary>
	/// Unlike the other handlers, this one leaves touch set, so tweeting can be repeated.
	/// </summary>
	public void OnClickTweet()
	{
		if (touch)
		{
			m.OnClickTweet();
		}
	}
	
	/// <summary>
	/// Clears touch at once so a second tap cannot open another dialog. It then asks for
	/// confirmation through a Query prefab, naming this object's ResetCallback and NoCallBack as
	/// the two callbacks.
	/// </summary>
	public void OnClickRetry()
	{
		if (touch)
		{
			touch = false;
			m.PlayClickSE();

			LoadQuery();
			_query.RunQuery(Query.RESET, gameObject, "ResetCallback", 0, "NoCallBack", 0);
		}
	}

	/// <summary>
	/// Opens the info view with a back-reference to this object; BackFromInfo destroys it and
	/// re-enables taps.
	/// </summary>
	public void OnClickAlpaca()
	{
		Debug.Log("ALPACA");
		if (touch)
		{
			touch = false;
		
			Object obj = Resources.Load("prefab/InfoView");
			
			GameObject info_obj = Instantiate(obj) as GameObject;
			info = info_obj.GetComponent<InfoView>();
			info.ending = this;
		}
	}

	public void BackFromInfo()
	{
		Destroy(info.gameObject);
		touch = true;
	}

	/* CALLBACK FROM QUERY */

	public void ResetCallback(int ignore)
	{
		DestroyQuery();

		m.game_main.gm.AllGiraffeControl(true);
		m.game_main.gm.FoodGiraffeEnable(true);

		Camera.main.fieldOfView = 35.0f;

		Data.GameRetry();

		m.game_main.gm.giraffe.Stop();
		m.game_main.gm.giraffe.Run();

		// After GameRetry, exp is 0, so the gauge is drawn empty. The scale is an integer division
		// of the gauge maximum by the level 0 cost of 30.
		int exp = Data.exp * (m.game_main.exp_gauge.max / Data.LEVEL_EXP[0]);
		m.game_main.exp_gauge.SetGauge(exp, false, true);
		m.game_main.exp_gauge.SetExpText(Data.exp, Data.LEVEL_EXP[0]);

		Data.SaveEndingState(Data.ENDING.NONE);
		m.FinishEnding();
	}

	/// <summary>
	/// Declining only closes the dialog and re-enables taps.
	/// </summary>
	public void NoCallBack(int ignore)
	{
		DestroyQuery();
		touch = true;
	}

	/// <summary>
	/// Creates the dialog, clears touch and gives the dialog a back-reference to this object.
	/// </summary>
	public void LoadQuery()
	{
		touch = false;

		Object obj = Resources.Load("prefab/Query");
		
		GameObject query_obj = Instantiate(obj) as GameObject;
		_query = query_obj.GetComponent<Query>();
		_query.ending = this;
	}

	/// <summary>
	/// Does nothing when no dialog exists, so touch keeps its value in that case.
	/// </summary>
	public void DestroyQuery()
	{
		if (_query != null)
		{
			Destroy(_query.gameObject);
			_query = null;
			touch = true;
		}
	}

	/// <summary>
	/// Picks the script by prefix, with Portuguese sharing the Spanish lines, returns line
	/// _text_pos and advances it. At most 21 calls fit in one viewing, since only startEnding
	/// resets the position.
	/// </summary>
	public string GetEndingText()
	{
		string str = string.Empty;

		if (Data.prefix == string.Empty)
		{
			str = _ending_desc[_text_pos];
		}
		else if (Data.prefix == "_es")
		{
			str = _ending_desc_es[_text_pos];
		}
		else
		{
			str = _ending_desc_en[_text_pos];
		}

		_text_pos++;

		return str;
	}
}
