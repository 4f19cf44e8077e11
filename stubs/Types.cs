// A plain stand-in for Unity, not Unity itself: values, input, time, levels, physics triggers,
// sound and the attributes, with only the members that src/, the example and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}
	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}
		public Vector3 extents => size * 0.5f;
	}

	public static class Mathf {
		public const float Rad2Deg = 180f / MathF.PI;
		public static int Min(int a, int b) => Math.Min(a, b);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public enum KeyCode {
		Return,
	}
	public static class Input {
		static Dictionary<string, int> downFrames = new Dictionary<string, int>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetButton(string name) => downFrames.ContainsKey(name);
		public static bool GetButtonDown(string name) => downFrames.TryGetValue(name, out int frame) && frame == Host.frame;
		public static bool GetKey(KeyCode key) => GetButton(key.ToString());
		public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;

		/// <summary>Host-side: holds or releases a button, or a key by its KeyCode name, from the next frame on.</summary>
		public static void SetButton(string name, bool held) {
			if (!held) {
				downFrames.Remove(name);
			}
			else if (!downFrames.ContainsKey(name)) {
				downFrames[name] = Host.frame + 1;
			}
		}
		/// <summary>Host-side: sets where an axis stands, from -1 to 1.</summary>
		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}
		internal static void Clear() {
			downFrames.Clear();
			axes.Clear();
		}
	}

	/// <summary>Levels are not files here: the host builds what a level holds once it is loaded.</summary>
	public static class Application {
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static void LoadLevel(string name) {
			Host.levelToLoad = name;
			Host.additive = false;
		}
		public static void LoadLevelAdditive(string name) {
			Host.levelToLoad = name;
			Host.additive = true;
		}
	}

	/// <summary>An axis-aligned box around its transform's position.</summary>
	public class Collider : Component {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal bool Overlaps(Collider other) {
			Vector3 d = transform.position + center - other.transform.position - other.center;
			Vector3 reach = (size + other.size) * 0.5f;
			return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
		}
	}

	public class Camera : Component {
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	/// <summary>A device: it keeps (host-side) and logs what it played.</summary>
	public class AudioSource : Component {
		public List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) {
			played.Add(clip);
			Debug.Log("sound: " + clip.name);
		}
	}
	public class AudioClip : Object {
	}
	public class Texture2D : Object {
	}
	/// <summary>Its bounds are set by the host, as its mesh would give them.</summary>
	public class Renderer : Component {
		public Bounds bounds;
	}

	public class SerializeField : Attribute {
	}
	public class MultilineAttribute : Attribute {
	}
	public class ExecuteInEditMode : Attribute {
	}
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}
