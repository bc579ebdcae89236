// The start: plays Unity's part. It builds the game's scene, runs about 30 frames a second in real time and passes on the player's commands, one a line from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Saves go under the first argument, or else a "giraffe" folder in local application data.
		Application.persistentDataPath = args.Length > 0 ? args[0]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "giraffe");
		GameScene.Load();

		BlockingCollection<string> commands = new BlockingCollection<string>();
		// The reader runs on its own thread so a blocking ReadLine never stalls frames. At the end
		// of input it adds null, which the main loop treats as quit.
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				commands.Add(line);
			}
			commands.Add(null);
		});
		// As a background thread it cannot keep the process alive once Main returns while it waits
		// in ReadLine.
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		// last holds when the previous frame began. busyUntil holds commands back until a wait has
		// passed.
		double last = 0.0, busyUntil = 0.0;
		while (!Engine.quit)
		{
			// At most one command is taken per frame. During a wait, commands stay queued while
			// frames keep running.
			if (clock.Elapsed.TotalSeconds >= busyUntil && commands.TryTake(out string command))
			{
				if (command == null || command.Trim() == "quit")
				{
					break;
				}
				// Run returns seconds: "wait 2" sets busyUntil to now + 2, so the next command is
				// taken about 60 frames later.
				busyUntil = clock.Elapsed.TotalSeconds + Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			double now = clock.Elapsed.TotalSeconds;
			// deltaTime is the real time since the last frame, including any time spent on a
			// command.
			Engine.Frame((float)(now - last));
			last = now;
			// The sleep aims at the next 1/30 s after last. If the work took 10 ms, it sleeps
			// about 23 ms; if the work overran, the sleep is skipped.
			int sleep = (int)((last + GameScene.FrameTime - clock.Elapsed.TotalSeconds) * 1000.0);
			if (sleep > 0)
			{
				Thread.Sleep(sleep);
			}
		}
		return 0;
	}

	// Carries out one command before the next frame; returns the seconds to let pass before the next.
	static double Run(string[] c)
	{
		try
		{
			// An empty line gives "", which falls to the help text.
			switch (c.Length == 0 ? "" : c[0])
			{
				case "wait":
					// The invariant culture makes "0.5" parse the same in any locale. A missing
					// argument throws, which is printed below, and the wait becomes 0.
					return double.Parse(c[1], CultureInfo.InvariantCulture);
				case "tap":
					Tap(int.Parse(c[1]));
					break;
				case "click":
					GameObject target = GameObject.Find(c[1]);
					if (target == null)
					{
						Console.WriteLine("no active object " + c[1]);
					}
					else
					{
						target.SendMessage(c[2]);
					}
					break;
				case "key":
					// The name must match a KeyCode member, Escape or Menu.
					Input.PressKey(Enum.Parse<KeyCode>(c[1]));
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("commands: wait S, tap N, click OBJECT METHOD, key Escape, show, quit");
					break;
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
		}
		return 0.0;
	}

	// The mouse goes down for one frame where food giraffe n's collider is on screen.
	public static void Tap(int n)
	{
		// The touch takes effect in the next frame, since Input.EndFrame clears it at the end of
		// each frame.
		Input.Touch(Camera.main.WorldToScreenPoint(GameScene.gm.foods[n].cldr.position));
	}

	public static void Show()
	{
		Camera camera = Camera.main;
		Rect r = camera.rect;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera: fov {0} rect ({1:0.###}, {2:0.###}, {3:0.###}, {4:0.###}), light {5:0.##}",
			camera.fieldOfView, r.x, r.y, r.width, r.height, RenderSettings.ambientLight.r));
		List<string> open = new List<string>();
		// Find returns only active objects, so a prefab copy that is inactive is not listed.
		foreach (string name in new string[] { "Book", "Query", "InfoView", "Reward", "Ending" })
		{
			if (GameObject.Find(name) != null)
			{
				open.Add(name);
			}
		}
		Console.WriteLine("open: " + (open.Count == 0 ? "-" : string.Join(" ", open)));
		foreach (GameObject o in Engine.scene)
		{
			// Food giraffes' parts are shown on their own lines below.
			Transform parent = o.transform.parent;
			// Objects with nothing to show print no line.
			if (o.activeInHierarchy && (parent == null || parent.gameObject.name != "giraffe"))
			{
				string shown = Shown(o);
				if (shown.Length > 0)
				{
					Console.WriteLine(PathOf(o.transform) + ":" + shown);
				}
			}
		}
		for (int n = 0; n < GiraffeManager.FOOD_MAX; n++)
		{
			Giraffe food = GameScene.gm.foods[n];
			if (!food.gameObject.activeInHierarchy)
			{
				Console.WriteLine("food " + n + ": off");
				continue;
			}
			// The coordinates are screen pixels, printed rounded to whole numbers.
			Vector3 p = camera.WorldToScreenPoint(food.cldr.position);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "food {0}: {1} {2} at ({3:0}, {4:0}){5}",
				n, GameScene.gm.food_state[n], food.state, p.x, p.y, Shown(food._sprite.gameObject)));
		}
	}

	static string Shown(GameObject o)
	{
		string s = "";
		UISprite sprite = o.GetComponent<UISprite>();
		if (sprite != null)
		{
			s += string.Format(CultureInfo.InvariantCulture, " sprite {0} alpha {1:0.##}", sprite.spriteName ?? "-", sprite.color.a);
		}
		TextMesh text = o.GetComponent<TextMesh>();
		if (text != null)
		{
			s += " text \"" + text.text.Replace("\n", "\\n") + "\"";
		}
		SsSprite ss = o.GetComponent<SsSprite>();
		if (ss != null)
		{
			// The frame is cut down to a whole number, so frame 29.9 prints as 29.
			s += " anim " + (ss.Animation == null ? "-" : ss.Animation.name) + " frame " + (int)ss._animeFrame + (ss.hFlip ? " flipped" : "");
		}
		Renderer renderer = o.GetComponent<Renderer>();
		// Hidden takes precedence, and shade is printed only when the material's red is below 1.
		if (renderer != null && !renderer.enabled)
		{
			s += " hidden";
		}
		else if (renderer != null && renderer.material.color.r < 1f)
		{
			s += string.Format(CultureInfo.InvariantCulture, " shade {0:0.##}", renderer.material.color.r);
		}
		return s;
	}

	static string PathOf(Transform t)
	{
		// The path is built by recursion from the root down, for example "UI
		// Root/Anchor/icon_giraffe/Background".
		return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
	}
}
