// Test helper: each test gets a fresh save folder and the game's statics as they are at launch, loads the scene as the start does and runs frames without sleeping.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "giraffe-test-" + Guid.NewGuid().ToString("N"));
		Application.systemLanguage = SystemLanguage.English;
		Screen.width = 720;
		Screen.height = 1280;
		Engine.Reset();
		foreach (Type t in new Type[] { typeof(Data), typeof(GiraffeSsData), typeof(Book), typeof(Ending) })
		{
			t.TypeInitializer.Invoke(null, null);
		}
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(Application.persistentDataPath, true);
	}

	// A saved game, one KEY=VALUE a line, as the README describes.
	protected static void Save(params string[] lines)
	{
		File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), lines);
	}
}
