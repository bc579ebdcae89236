// Stand-in for Unity's camera, touch and physics: Camera, Screen, Input, KeyCode, Collider, BoxCollider, Physics.
using System;

namespace UnityEngine
{
	// A perspective camera at its position looking along +z; fieldOfView is vertical, in degrees.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
				{
					Camera c = o.GetComponent<Camera>();
					if (c != null && c.enabled && o.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 point)
		{
			float nx = (point.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2f - 1f;
			float ny = (point.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2f - 1f;
			Vector3 d = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
			return new Ray(transform.position, d * (1f / d.magnitude));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float nx = d.x / (d.z * TanHalf * Aspect);
			float ny = d.y / (d.z * TanHalf);
			return new Vector3((rect.x + (nx + 1f) / 2f * rect.width) * Screen.width,
							   (rect.y + (ny + 1f) / 2f * rect.height) * Screen.height, d.z);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public enum KeyCode
	{
		Escape,
		Menu,
	}

	// The start and the tests give a touch or a key for the coming frame.
	public static class Input
	{
		static bool mouseDown;
		static KeyCode? held, released;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static bool GetKey(KeyCode key) { return held == key; }
		public static bool GetKeyUp(KeyCode key) { return released == key; }

		// The mouse goes down at position for one frame.
		public static void Touch(Vector3 position)
		{
			mousePosition = position;
			mouseDown = true;
		}

		// The key is held for one frame and released in the next.
		public static void PressKey(KeyCode key) { held = key; }

		internal static void EndFrame()
		{
			mouseDown = false;
			released = held;
			held = null;
		}

		internal static void Clear()
		{
			mouseDown = false;
			held = released = null;
		}
	}

	public class Collider : Component
	{
	}

	// A box centred on its transform's position and sized by its localScale.
	public class BoxCollider : Collider
	{
	}

	public static class Physics
	{
		const int IgnoreRaycast = 2;

		// The nearest box the ray meets among active objects off the Ignore Raycast layer.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject o in Engine.objects)
			{
				BoxCollider box = o.GetComponent<BoxCollider>();
				if (box == null || o.layer == IgnoreRaycast || !o.activeInHierarchy)
				{
					continue;
				}
				Vector3 c = o.transform.position, s = o.transform.localScale;
				if (s.x == 0f || s.y == 0f)
				{
					continue;
				}
				float enter = 0f, exit = float.MaxValue;
				float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
				float[] dir = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] min = { c.x - s.x / 2f, c.y - s.y / 2f, c.z - s.z / 2f };
				float[] max = { c.x + s.x / 2f, c.y + s.y / 2f, c.z + s.z / 2f };
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (dir[i] == 0f)
					{
						if (origin[i] < min[i] || origin[i] > max[i])
						{
							exit = -1f;
						}
						continue;
					}
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter <= exit && enter < nearest)
				{
					nearest = enter;
					hit.collider = box;
					hit.distance = enter;
				}
			}
			return hit.collider != null;
		}
	}
}
