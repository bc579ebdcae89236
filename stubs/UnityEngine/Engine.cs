// Stand-in for Unity's player loop (Engine, Time, WaitForSeconds, WaitForEndOfFrame): wakes the scene, runs each frame's Start, Update, coroutines and end, driven frame by frame by the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int nextFrame;
			public float resumeAt;
			public bool endOfFrame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Action> frameEnd = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loaded;

		// The scene's objects in the order they were made.
		public static IReadOnlyList<GameObject> scene { get { return objects; } }
		public static int frameCount { get; private set; }
		public static bool quit { get; internal set; }

		// Empties the scene, the clock, input and the registered Resources; saves are read again when next used.
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			frameEnd.Clear();
			loaded = false;
			quit = false;
			frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.Clear();
			Resources.Clear();
			PlayerPrefs.Forget();
		}

		// Builds the scene, then wakes it: every Awake now, every Start at the first frame.
		public static void Load(Action build)
		{
			build();
			loaded = true;
			foreach (GameObject o in objects.ToArray())
			{
				if (o.transform.parent == null)
				{
					Wake(o);
				}
			}
		}

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
			{
				foreach (Component c in o.components)
				{
					if (c is MonoBehaviour b)
					{
						behaviours.Add(b);
					}
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.awoken && !b.started && Live(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && Live(b))
				{
					Call(b, "Update");
				}
			}

			foreach (Routine r in routines.ToArray())
			{
				if (!r.endOfFrame && r.nextFrame <= frameCount && Time.time >= r.resumeAt)
				{
					Step(r);
				}
			}

			foreach (Routine r in routines.ToArray())
			{
				if (r.endOfFrame)
				{
					Step(r);
				}
			}
			foreach (Action a in frameEnd.ToArray())
			{
				a();
			}
			frameEnd.Clear();
			foreach (Object o in doomed.ToArray())
			{
				Remove(o);
			}
			doomed.Clear();
			Input.EndFrame();
		}

		internal static void Wake(GameObject o)
		{
			if (!loaded || !o.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in o.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform child in o.transform.children.ToArray())
			{
				Wake(child.gameObject);
			}
		}

		internal static void AtFrameEnd(Action a) { frameEnd.Add(a); }

		internal static void Destroy(Object o) { doomed.Add(o); }

		static void Remove(Object o)
		{
			o.destroyed = true;
			GameObject go = o as GameObject;
			if (go == null)
			{
				return;
			}
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Remove(child.gameObject);
			}
			routines.RemoveAll(r => r.owner.gameObject == go);
		}

		// A coroutine runs to its first yield at once and ends with its object.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		internal static void StopInactiveRoutines()
		{
			routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		static void Step(Routine r)
		{
			if (!r.owner || !r.owner.gameObject.activeInHierarchy || !Run(() => r.body.MoveNext()))
			{
				routines.Remove(r);
				return;
			}
			object wait = r.body.Current;
			r.nextFrame = frameCount + 1;
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.resumeAt = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		static bool Live(MonoBehaviour b)
		{
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m != null && m.GetParameters().Length == 0)
			{
				Run(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null) == null);
			}
		}

		// As in Unity, an exception in a script is printed and the frame goes on.
		static bool Run(Func<bool> script)
		{
			try
			{
				return script();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return false;
			}
		}

		// Finds a method whatever its access, on the type or its base classes.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
					}
				}
				methods[(type, name)] = found;
			}
			return found;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame
	{
	}
}
