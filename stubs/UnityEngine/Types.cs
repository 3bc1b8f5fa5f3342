// Stand-in for the engine's value types and static services: vectors, rects, colours, maths,
// time, screen, input, application and log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return "(" + x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + y.ToString("0.##", CultureInfo.InvariantCulture) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0}x{3:0})", x, y, width, height);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		/// <summary>
		/// With no values this gives float.MaxValue; Unity's Mathf.Min returns 0.
		/// </summary>
		public static float Min(params float[] values) { float m = float.MaxValue; foreach (float v in values) m = Math.Min(m, v); return m; }
		public static float Lerp(float a, float b, float t) { t = Math.Clamp(t, 0f, 1f); return a + (b - a) * t; }
	}

	public static class Random
	{
		/// <summary>Seeded through the setting UNITY_RANDOM_SEED where one is given.</summary>
		internal static System.Random sRandom = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED") is string s ? new System.Random(int.Parse(s)) : new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 every frame; Unity gives the measured frame time.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedTime { get { return time; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string text = "" + message;
			// Text holding a NUL is printed as a length only; Unity logs the text itself.
			Engine.Print("log: " + (text.Any(char.IsControl) && text.Contains('\0') ? "(" + text.Length + " characters of binary data)" : text));
		}
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public static class Screen
	{
		static ScreenOrientation sOrientation = ScreenOrientation.LandscapeLeft;
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static ScreenOrientation orientation
		{
			get { return sOrientation; }
			set
			{
				sOrientation = value;
				bool portrait = value == ScreenOrientation.Portrait;
				width = portrait ? 480 : 800;
				height = portrait ? 800 : 480;
			}
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> sTouches = new List<Touch>();
		static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return sTouches.Count; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }

		/// <summary>The host's input for the next frame: a touch in pixels from the bottom-left.</summary>
		public static void SetTouch(Vector2 position, TouchPhase phase) { sTouches.Add(new Touch { position = position, phase = phase }); }
		public static void SetKeyDown(KeyCode key) { sKeysDown.Add(key); }
		internal static void EndFrame() { Clear(); }
		internal static void Clear() { sTouches.Clear(); sKeysDown.Clear(); }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static void LoadLevel(string name) { Engine.mPendingScene = name; }
		public static void OpenURL(string url) { Engine.Print("open URL: " + url); }
		public static void Quit()
		{
			Engine.Print("Application.Quit");
			Engine.QuitRequested = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scripts name this namespace; they load scenes through Application.LoadLevel.</summary>
	internal static class SceneManager { }
}
