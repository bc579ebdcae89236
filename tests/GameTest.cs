// Test helper: each test gets a fresh save folder and the game's statics as they are at launch, loads the scene as the start does and gives input as the start does, running frames without sleeping.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "giraffe-test-" + Guid.NewGuid().ToString("N"));
		Application.systemLanguage = SystemLanguage.English;
		Screen.width = 720;
		Screen.height = 1280;
		Engine.Reset();
		ResetStatics();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(Application.persistentDataPath, true);
	}

	protected static Manager manager { get { return GameScene.manager; } }
	protected static GiraffeManager gm { get { return GameScene.gm; } }
	protected static string GaugeText { get { return GameScene.game_main.exp_gauge.exp_text.text; } }
	// What the game printed: its logs, URLs, ad and share calls.
	protected string Output { get { return output.ToString(); } }

	// The game's static fields as their initialisers left them, taken before any test runs the game.
	static readonly Dictionary<FieldInfo, object> launch = Launch();

	static Dictionary<FieldInfo, object> Launch()
	{
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (Type t in new Type[] { typeof(Data), typeof(GiraffeSsData), typeof(Book), typeof(Ending) })
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
				{
					values[f] = Copy(f.GetValue(null));
				}
			}
		}
		return values;
	}

	static object Copy(object value)
	{
		return value is Array a ? a.Clone() : value;
	}

	static void ResetStatics()
	{
		foreach (KeyValuePair<FieldInfo, object> v in launch)
		{
			v.Key.SetValue(null, Copy(v.Value));
		}
	}

	// A saved game, one KEY=VALUE a line, as the README describes.
	protected static void Save(params string[] lines)
	{
		File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), lines);
	}

	// Food giraffe 0 ready at once; 1 to 9 charging for another minute.
	protected static string[] OneFoodReady(params string[] more)
	{
		string[] lines = new string[20 + more.Length];
		for (int n = 0; n < 10; n++)
		{
			lines[2 * n] = "FOOD_CHARGE_TIME_" + n + "=" + (n == 0 ? 1 : DateTime.Now.Ticks);
			lines[2 * n + 1] = "FOOD_CHARGE_LIMIT_" + n + "=" + (n == 0 ? 0 : GiraffeManager.CHARGE_MAX);
		}
		more.CopyTo(lines, 20);
		return lines;
	}

	// Launches the game on the save, if one is given, and runs its first frame.
	protected static void Start(params string[] save)
	{
		if (save.Length > 0)
		{
			Save(save);
		}
		GameScene.Load();
		Engine.Frame(GameScene.FrameTime);
	}

	// Quits and launches again, as the phone would.
	protected static void Restart(params string[] save)
	{
		ResetStatics();
		Start(save);
	}

	protected static void Frames(float seconds)
	{
		for (int i = 0; i < seconds * 30f; i++)
		{
			Engine.Frame(GameScene.FrameTime);
		}
	}

	protected static void Tap(int n)
	{
		Program.Tap(n);
		Engine.Frame(GameScene.FrameTime);
	}

	// Knocks food giraffe n down, then absorbs it.
	protected static void Feed(int n)
	{
		Tap(n);
		Frames(3f);
		Tap(n);
		Frames(3f);
	}

	protected static void Click(string name, string method)
	{
		GameObject.Find(name).SendMessage(method);
		Engine.Frame(GameScene.FrameTime);
	}

	protected static bool Open(string name)
	{
		return GameObject.Find(name) != null;
	}
}
