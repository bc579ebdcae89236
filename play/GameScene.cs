// The game's scene and Resources, wired as the Unity editor would have: each behaviour on its object and every public field the scripts read. The start and the tests load it.
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// Program paces its loop with this: each frame starts about 33 ms after the previous one, and
	/// the loop does not catch up after a slow frame.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	/// <summary>
	/// Animation puts this in front of each animation's key but not its name, so the key
	/// "sspj/Export/assets/g_1_walk_run_ssa" holds an SsAnimation named "g_1_walk_run_ssa".
	/// </summary>
	const string Assets = "sspj/Export/assets/";

	/// <summary>
	/// Build sets these three again on each Load. Program's Tap and Show reach the scene through
	/// them.
	/// </summary>
	public static Manager manager;
	public static GameMain game_main;
	public static GiraffeManager gm;

	// Empties the engine, registers the Resources, then builds the scene and wakes it.
	public static void Load()
	{
		// Reset also clears Resources, so RegisterResources fills an empty table.
		Engine.Reset();
		// Resources are registered before Engine.Load, which runs Build and then every Awake, so
		// they exist by the time the scene wakes.
		RegisterResources();
		Engine.Load(Build);
	}

	static void Build()
	{
		// The camera sees the whole field: x -5..5, y -4..4, z following y.
		Camera camera = Make("Main Camera", null, 0f, 0f, -40f).AddComponent<Camera>();
		// The camera is 40 units in front of the field, so half the visible height is 40 ×
		// tan(17.5°) ≈ 12.6. With the 720×1280 screen, half the width is 12.6 × 0.5625 ≈ 7.1,
		// which covers x -5..5.
		camera.fieldOfView = 35f;

		GameObject ui = Make("UI Root", null);
		UIRoot root = ui.AddComponent<UIRoot>();
		root.manualHeight = 720;
		root.minimumHeight = 320;
		root.maximumHeight = 1536;
		ui.AddComponent<UIRootScale>();
		GameObject anchor = Make("Anchor", ui.transform);
		Aspects aspects = anchor.AddComponent<Aspects>();
		aspects.anchor = anchor.AddComponent<UIAnchor>();
		aspects.fixedCamera = new Camera[] { camera };

		manager = Make("Manager", null).AddComponent<Manager>();
		// The order fixes each icon's index: index 3 is "tweet_spec", which is looked up further
		// down. manager.icons is indexed 0..4, so it must hold at least five.
		string[] icons = { "icon_giraffe", "icon_tweet", "screenshot", "tweet_spec", "bt_g_reward" };
		for (int i = 0; i < icons.Length; i++)
		{
			manager.icons[i] = Icon(icons[i], anchor.transform);
			// The x position is -280 + 140·i, giving -280, -140, 0, 140 and 280, all at y -560
			// under the anchor.
			manager.icons[i].transform.localPosition = new Vector3(-280f + 140f * i, -560f, 0f);
		}

		GameObject main = Make("GameMain", null);
		game_main = main.AddComponent<GameMain>();
		main.AddComponent<AudioSource>();
		// These sources play no sound; a clip matters only through its length, which AudioSource
		// uses to decide when isPlaying ends.
		game_main.clip_mix = new AudioClip("mix", 1f);
		game_main.clip_touch = new AudioClip("touch", 0.3f);
		game_main.bgm = Make("bgm", main.transform);
		game_main.bgm.AddComponent<AudioSource>().clip = new AudioClip("bgm", 120f);
		game_main.exp_gauge = Make("exp_gauge", anchor.transform).AddComponent<Gauge>();
		game_main.exp_gauge._sprite = Sprite("sprite", game_main.exp_gauge.transform);
		// The gauge has 100 frames, so the Animation setter makes its end frame 99.
		game_main.exp_gauge._sprite.Animation = new SsAnimation("x_exp_gauge_run_ssa", 100, 30f);
		game_main.exp_gauge.exp_text = Text("exp_text", game_main.exp_gauge.transform);
		// Both links are set before Engine.Load wakes the scene, so each script's Awake already
		// sees the other.
		game_main.m = manager;
		manager.game_main = game_main;

		gm = Make("GiraffeManager", null).AddComponent<GiraffeManager>();
		gm.game_main = game_main;
		game_main.gm = gm;
		GameObject field = Make("field", null);
		gm.area_top_l = Make("area_top_l", field.transform, -5f, 4f).transform;
		gm.area_top_r = Make("area_top_r", field.transform, 5f, 4f).transform;
		gm.area_bottom = Make("area_bottom", field.transform, 0f, -4f).transform;
		// Icon gives every button a child named "Background", and this is the one under icon 3.
		gm.tweet_spec = manager.icons[3].transform.Find("Background").GetComponent<UISprite>();
		GameObject pos_base = Make("pos_base", field.transform);
		// The player's giraffe and every food share this one clip.
		AudioClip attack = new AudioClip("attack", 0.5f);

		// The player's giraffe before the food, so the food's shared animations are loaded when the food wakes.
		GiraffeMain giraffe = Make("giraffe_main", field.transform).AddComponent<GiraffeMain>();
		Sprite("sprite", giraffe.transform);
		giraffe.gameObject.AddComponent<AudioSource>();
		giraffe.gm = gm;
		giraffe.pos_base = pos_base;
		giraffe.clip_attack = attack;
		// The back plane sits behind the field at z 20. Its Renderer is what lets Show report it
		// as hidden or shaded.
		giraffe.back = Make("back", field.transform, 0f, 0f, 20f);
		giraffe.back.AddComponent<Renderer>();
		giraffe.ending_pos = Make("ending_pos", field.transform, 0f, -1f);
		gm.giraffe = giraffe;

		for (int n = 0; n < GiraffeManager.FOOD_MAX; n++)
		{
			// Foods form rows of five: x = -4 + 2·(n % 5) and y = -3 + 2·(n / 5). For example, n =
			// 7 lands at (0, -1).
			Giraffe food = Make("giraffe", field.transform, -4f + n % 5 * 2f, -3f + n / 5 * 2f).AddComponent<Giraffe>();
			Sprite("sprite", food.transform);
			// The collider's default localScale of 1 gives a 1×1×1 box centred on the food, which
			// is what Physics.Raycast tests against.
			Make("collider", food.transform).AddComponent<BoxCollider>();
			food.gameObject.AddComponent<AudioSource>();
			food.gm = gm;
			food.pos_base = pos_base;
			food.clip_attack = attack;
			// gm.foods must have at least FOOD_MAX slots.
			gm.foods[n] = food;
		}
	}

	static void RegisterResources()
	{
		// Each builder makes a new top-level object with its fields filled and returns that root,
		// so every call gives its own copy.
		Resources.Register("prefab/Book", BuildBook);
		Resources.Register("prefab/Query", BuildQuery);
		Resources.Register("prefab/InfoView", BuildInfoView);
		Resources.Register("prefab/Reward", BuildReward);
		Resources.Register("prefab/Ending", BuildEnding);
		Resources.Register("se/jump", new AudioClip("jump", 0.5f));

		string[] poses = { "stay_1", "stay_2", "stay_3", "walk", "attack_1", "attack_2", "mix", "trans" };
		for (int level = 1; level <= Data.LEVEL_MAX; level++)
		{
			foreach (string pose in poses)
			{
				// Levels up to LEVEL_NORMAL_MAX get all eight poses. Higher levels get only
				// stay_1, so "g_2_walk_run_ssa" is registered but a walk for a level above the
				// normal maximum is not.
				if (level <= Data.LEVEL_NORMAL_MAX || pose == "stay_1")
				{
					Animation("g_" + level + "_" + pose + "_run_ssa", 30);
				}
			}
		}
		// Down and damage exist only for level 1.
		Animation("g_1_down_run_ssa", 30);
		Animation("g_1_damage_run_ssa", 30);
		for (int n = 1; n <= 3; n++)
		{
			Animation("ending_" + n + "_run_ssa", 30);
			Animation("ending_A_" + n + "_run_ssa", 30);
			Animation("ending_B_" + n + "_run_ssa", 30);
		}
		Animation("x_botton_info_run_ssa", 30);
		// Each tag goes between "run" and "_ssa", giving x_comp_gauge_run_ssa,
		// x_comp_gauge_run_en_ssa and x_comp_gauge_run_es_ssa, each with 101 frames (end frame
		// 100).
		foreach (string prefix in new string[] { "", "_en", "_es" })
		{
			Animation("x_comp_gauge_run" + prefix + "_ssa", 101);
		}
		Animation("update_info_2_run_ssa", 30);
		Animation("update_info_2_run_en_ssa", 30);
	}

	// A blank placeholder: a frame count and rate, no art.
	static void Animation(string name, int frames)
	{
		// At 30 frames a second, a 30-frame animation takes one second to play through.
		Resources.Register(Assets + name, new SsAnimation(name, frames, 30f));
	}

	static GameObject BuildBook()
	{
		// Every part is a child of this root, so destroying the root also removes them.
		GameObject o = Make("Book", null);
		Transform t = o.transform;
		Book book = o.AddComponent<Book>();
		book.current = Widget("icon_current", t);
		book.vol_sprite = Widget("b_vol", t);
		book.retry = Widget("b_retry", t).gameObject;
		book.giraffe = Make("book_giraffe", t);
		Sprite("sprite", book.giraffe.transform);
		book.desc = Text("desc", t);
		book.status = Text("status", t);
		book.comp = Text("comp", t);
		book.comp_gauge = Sprite("comp_gauge", t);
		book.turn = Text("turn", t);
		book.counter = Text("counter", t);
		book.update_info = Make("update_info", t);
		book.prev = Widget("b_prev", t);
		book.next = Widget("b_next", t);
		book.back = Widget("b_back", t);
		book.info_botton = Sprite("b_info", t);
		return o;
	}

	static GameObject BuildQuery()
	{
		GameObject o = Make("Query", null);
		Query query = o.AddComponent<Query>();
		query.sprite = Widget("info_str", o.transform);
		query.b_yes = Widget("b_yes", o.transform);
		query.b_no = Widget("b_no", o.transform);
		return o;
	}

	static GameObject BuildInfoView()
	{
		GameObject o = Make("InfoView", null);
		InfoView info = o.AddComponent<InfoView>();
		info.alpaca_1 = Widget("alpaca_1", o.transform);
		info.alpaca_2 = Widget("alpaca_2", o.transform);
		info.b_back = Widget("b_back", o.transform);
		return o;
	}

	static GameObject BuildReward()
	{
		GameObject o = Make("Reward", null);
		Reward reward = o.AddComponent<Reward>();
		reward.yes_sprite = Widget("b_yes", o.transform);
		reward.no_sprite = Widget("b_no", o.transform);
		return o;
	}

	static GameObject BuildEnding()
	{
		GameObject o = Make("Ending", null);
		Transform t = o.transform;
		Ending ending = o.AddComponent<Ending>();
		o.AddComponent<AudioSource>();
		// The two texts sit under their panels, so hiding a panel also hides its text.
		ending.black_panel = Make("black_panel", t);
		ending.ending_text = Text("ending_text", ending.black_panel.transform);
		ending.last_panel = Make("last_panel", t);
		ending.ending_2_text = Text("ending_2_text", ending.last_panel.transform);
		ending.sprite = Sprite("sprite", ending.last_panel.transform);
		ending.bg = Make("bg", t);
		ending.clip_ending_1 = new AudioClip("ending_1", 120f);
		ending.clip_ending_2 = new AudioClip("ending_2", 120f);
		ending.icon_retry = Widget("icon_retry", t).gameObject;
		ending.icon_giraffe = Icon("icon_giraffe", t);
		ending.icon_tweet = Icon("icon_tweet", t);
		ending.update_info = Make("update_info", t);
		// This sprite is not stored in a field; it lives only as a child of update_info.
		Sprite("update_info_run_ssa", ending.update_info.transform);
		return o;
	}

	/// <summary>
	/// The parent is set before the position, and since position is the parent's position plus
	/// localPosition, x, y and z are relative to the parent. A null parent makes a top-level
	/// object, which Engine.Load wakes.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static UISprite Widget(string name, Transform parent)
	{
		return Make(name, parent).AddComponent<UISprite>();
	}

	// A button whose picture is its child "Background".
	static GameObject Icon(string name, Transform parent)
	{
		GameObject o = Make(name, parent);
		Widget("Background", o.transform);
		return o;
	}

	static TextMesh Text(string name, Transform parent)
	{
		GameObject o = Make(name, parent);
		// The Renderer is what Show checks for "hidden" and "shade".
		o.AddComponent<Renderer>();
		return o.AddComponent<TextMesh>();
	}

	static SsSprite Sprite(string name, Transform parent)
	{
		GameObject o = Make(name, parent);
		o.AddComponent<Renderer>();
		return o.AddComponent<SsSprite>();
	}
}
