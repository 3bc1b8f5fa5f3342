// Stand-in for the engine's assets and components: textures, Resources, GUI, audio, camera,
// physics bodies, the on-screen keyboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] mPixels;

		public Texture2D(int width, int height)
		{
			this.width = Math.Max(1, width);
			this.height = Math.Max(1, height);
			mPixels = new Color[this.width * this.height];
			name = string.Empty;
		}

		/// <summary>
		/// The format and mipmap arguments are ignored here, whereas in Unity they set the pixel
		/// format and whether mipmaps are made.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Coordinates past the edge wrap, as in the default Repeat mode.
		int Index(int x, int y) { return ((y % height + height) % height) * width + ((x % width + width) % width); }
		public void SetPixel(int x, int y, Color c) { mPixels[Index(x, y)] = c; }
		public Color GetPixel(int x, int y) { return mPixels[Index(x, y)]; }
		/// <summary>
		/// Apply does nothing in this stub, whereas in Unity it uploads the changed pixels to the
		/// graphics card.
		/// </summary>
		public void Apply() { }

		/// <summary>Decodes PNG or JPG data into this texture; no change when it is no image.</summary>
		internal void LoadImage(byte[] data)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return; }
			width = img.Width;
			height = img.Height;
			mPixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					mPixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
				}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored here, so the sprite covers the whole texture, unlike
		/// Unity, which cuts the sprite out of that rect.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (texture == null) throw new ArgumentNullException(nameof(texture));
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static Dictionary<string, string> sFiles;

		/// <summary>The folder Resources/ of the project, or the one the setting UNITY_RESOURCES names.</summary>
		public static string Root()
		{
			string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
			if (!string.IsNullOrEmpty(env)) return env;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources", "xml")))
						return Path.Combine(d.FullName, "Resources");
			return "Resources";
		}

		public static Object Load(string path)
		{
			if (sFiles == null)
			{
				string root = Root();
				sFiles = new Dictionary<string, string>();
				if (Directory.Exists(root))
					foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
						sFiles[rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant()] = f;
					}
			}
			if (!sFiles.TryGetValue(path.ToLowerInvariant(), out string file)) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg")
			{
				Texture2D t = new Texture2D(1, 1);
				t.LoadImage(File.ReadAllBytes(file));
				t.name = Path.GetFileNameWithoutExtension(file);
				return t;
			}
			return new TextAsset { text = File.ReadAllText(file), name = Path.GetFileNameWithoutExtension(file) };
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return type.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public int fontSize;
		/// <summary>
		/// The size is estimated from character count and font size, not measured from a font as in
		/// Unity.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			return new Vector2(content.text.Length * size * 0.6f, size * 1.2f);
		}
	}

	public class GUISkin : Object { }

	/// <summary>Records what each frame draws, for the host's screen command.</summary>
	public static class GUI
	{
		public struct Drawn
		{
			public Rect rect;
			public Texture image;
			public string texture;
			public string text;
			public Color color;
			public override string ToString() { return texture != null ? "texture " + texture + " " + rect : "label \"" + text + "\" " + rect; }
		}

		public static List<Drawn> Frame = new List<Drawn>();
		public static Color color = Color.white;
		public static GUISkin skin;
		public static int depth;

		internal static void Clear()
		{
			Frame.Clear();
			color = Color.white;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null) throw new ArgumentNullException(nameof(image));
			Frame.Add(new Drawn { rect = position, image = image, texture = string.IsNullOrEmpty(image.name) ? "(" + image.width + "x" + image.height + ")" : image.name, color = color });
		}

		public static void Label(Rect position, string text, GUIStyle style) { Frame.Add(new Drawn { rect = position, text = text, color = color }); }
	}

	public class Material
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class Animator : Behaviour
	{
		public void SetTime(double time) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only prints a line here, and isPlaying stays true until Stop, whereas in Unity it
		/// plays the sound and turns false when the clip ends.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			Engine.Print("audio: " + gameObject?.name + " plays " + clip?.name);
		}
		public void Stop()
		{
			if (isPlaying) Engine.Print("audio: " + gameObject?.name + " stops");
			isPlaying = false;
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Collision2D(GameObject other) { gameObject = other; }
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard mCurrent;
		public string text;

		public static TouchScreenKeyboard Open(string text)
		{
			Engine.Print("keyboard opened");
			return mCurrent = new TouchScreenKeyboard { text = text };
		}

		/// <summary>The host types into the open keyboard.</summary>
		public static bool Type(string text)
		{
			if (mCurrent == null) return false;
			mCurrent.text = text;
			return true;
		}
	}
}
