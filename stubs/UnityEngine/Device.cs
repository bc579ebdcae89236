// Stand-in for Unity's device services: Application, SystemLanguage, RuntimePlatform, PlayerPrefs, Resources, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		Japanese,
		Portuguese,
		Spanish,
	}

	public enum RuntimePlatform
	{
		Android,
	}

	public static class Application
	{
		static string dataPath;

		// Follows the machine's UI language (LANG); tests may set it.
		public static SystemLanguage systemLanguage { get; set; } = Language(Environment.GetEnvironmentVariable("LANG") ?? "");

		// This is the Android build.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>
		/// Unity's persistentDataPath is read-only; this stub lets it be set, creating the folder,
		/// and falls back to a giraffe folder under the temp path.
		/// </summary>
		public static string persistentDataPath
		{
			get { return dataPath ?? (persistentDataPath = Path.Combine(Path.GetTempPath(), "giraffe")); }
			set
			{
				Directory.CreateDirectory(value);
				dataPath = value;
			}
		}

		static SystemLanguage Language(string lang)
		{
			if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
			if (lang.StartsWith("es")) return SystemLanguage.Spanish;
			if (lang.StartsWith("pt")) return SystemLanguage.Portuguese;
			return SystemLanguage.English;
		}

		// The phone's browser or store.
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		/// <summary>
		/// Unity closes the player here; this stub only sets Engine.quit, so frames keep running
		/// unless their caller checks that flag.
		/// </summary>
		public static void Quit() { Engine.quit = true; }

		// Writes a blank PNG of the screen's size at the frame's end: there is no renderer to read.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Engine.AtFrameEnd(() => File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height)));
		}

		static byte[] BlankPng(int width, int height)
		{
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal))
			{
				z.Write(new byte[(width * 3 + 1) * height]);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] word = new byte[4];
			BigEndian(word, 0, data.Length);
			png.Write(word);
			png.Write(body);
			BigEndian(word, 0, (int)~crc);
			png.Write(word);
		}

		static void BigEndian(byte[] buffer, int offset, int value)
		{
			for (int i = 0; i < 4; i++) buffer[offset + i] = (byte)(value >> (24 - 8 * i));
		}
	}

	// A key-value store kept in persistentDataPath/PlayerPrefs.txt, one KEY=VALUE a line; read when first used, written by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
							{
								values[line.Substring(0, eq)] = line.Substring(eq + 1);
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }

		public static void SetString(string key, string value) { Values[key] = value; }

		public static void DeleteKey(string key) { Values.Remove(key); }

		/// <summary>
		/// Unity also writes prefs when the player quits; in this stub only Save writes the file,
		/// so values set after the last Save are not kept.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
			{
				lines.Add(kv.Key + "=" + kv.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Forget() { values = null; }
	}

	// The game's assets, registered by path by the start.
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }

		public static void Register(string path, Object asset) { assets[path] = asset; }

		// A prefab: each Instantiate of it builds a fresh copy with build.
		public static void Register(string path, Func<GameObject> build)
		{
			assets[path] = new GameObject(Path.GetFileName(path), build);
		}

		// Every registered asset stays loaded, so nothing still referenced is freed.
		public static void UnloadUnusedAssets() { }

		internal static void Clear() { assets.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
