// Stand-in for the engine's player: the start of the game. It builds the scene "Splash", then runs
// frames and the commands it reads, one a line, printing what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;

public partial class Host
{
	public Host()
	{
		Scenes.Register();
	}

	public static void Main(string[] args)
	{
		Host host = new Host();
		host.Start();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
			if (!host.Run(line)) break;
	}

	public void Start()
	{
		Engine.LoadScene("Splash");
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false once the game has quit.</summary>
	public bool Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return !Engine.QuitRequested;
		Engine.Print("> " + line.Trim());
		string rest = line.Trim().Substring(w[0].Length).Trim();
		try
		{
			switch (w[0])
			{
				case "frames": Engine.RunFrames(int.Parse(w[1])); break;
				case "wait": Engine.RunFrames((int)Math.Round(Number(w[1]) / Time.deltaTime)); break;
				case "tap": Touch(Number(w[1]), Number(w[2]), Number(w[1]), Number(w[2])); break;
				case "swipe": Touch(Number(w[1]), Number(w[2]), Number(w[3]), Number(w[4])); break;
				// Unlike the player, which reads real keys, key ignores any word after it and
				// always presses Escape for one frame.
				case "key":
					Input.SetKeyDown(KeyCode.Escape);
					Engine.RunFrame();
					break;
				case "click": Click(rest); break;
				case "type":
					InputField field = Find(w[1])?.GetComponent<InputField>();
					if (field == null) Engine.Print("no field " + w[1]);
					else field.text = rest.Substring(w[1].Length).Trim();
					Engine.RunFrame();
					break;
				case "keyboard":
					if (!TouchScreenKeyboard.Type(rest)) Engine.Print("no keyboard is open");
					Engine.RunFrame();
					break;
				case "dialog":
					if (!Device.AnswerDialog(w[1] == "ok")) Engine.Print("no dialog is open");
					Engine.RunFrame();
					break;
				case "country":
					if (!Device.PickCountry(rest)) Engine.Print("no country list is open");
					Engine.RunFrame();
					break;
				case "install":
					Device.Install(w[1]);
					break;
				case "scene":
					Engine.LoadScene(w[1]);
					Engine.RunFrame();
					break;
				case "set": Set(w[1], rest.Substring(w[1].Length).Trim()); break;
				case "call": Call(w[1], w[2], w.Skip(3).ToArray()); break;
				case "move":
					GameObject moved = Find(w[1]);
					moved.transform.position = moved.transform.position + new Vector3(Number(w[2]), 0, 0);
					Engine.RunFrame();
					break;
				// Unity reports a collision to both objects on every physics step while they
				// touch; here OnCollisionStay2D is sent once, and only to the first object's
				// behaviours.
				case "collide":
					GameObject self = Find(w[1]);
					Collision2D collision = new Collision2D(Find(w[2]));
					foreach (MonoBehaviour b in self.GetComponents<MonoBehaviour>())
						Engine.Call(b, "OnCollisionStay2D", collision);
					Engine.RunFrame();
					break;
				case "screen": Screen(); break;
				case "prefs":
					foreach (string p in PlayerPrefs.Dump()) Engine.Print(p);
					break;
				case "quit": Engine.QuitRequested = true; break;
				default: Engine.Print("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException) e = e.InnerException;
			Engine.Print("exception in " + w[0] + ": " + e.GetType().Name + ": " + e.Message);
			Engine.Exceptions.Add(e);
		}
		return !Engine.QuitRequested;
	}

	/// <summary>GUI coordinates from the top-left; the touch is given from the bottom-left.</summary>
	static void Touch(float x1, float y1, float x2, float y2)
	{
		Input.SetTouch(new Vector2(x1, UnityEngine.Screen.height - y1), TouchPhase.Began);
		Engine.RunFrame();
		Input.SetTouch(new Vector2(x2, UnityEngine.Screen.height - y2), TouchPhase.Ended);
		Engine.RunFrame();
	}

	/// <summary>The active scene object of that name, else an inactive one.</summary>
	public static GameObject Find(string name)
	{
		List<GameObject> all = Engine.SceneObjects().Where(g => g.name == name).ToList();
		return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
	}

	static void Click(string name)
	{
		// A real click goes through the event system and is dropped when the button is not
		// interactable; here OnClick runs whenever a button of that name is found.
		GameObject go = GameObject.Find(name);
		Button button = go?.GetComponent<Button>();
		if (button == null)
			Engine.Print("no button " + name + " on screen");
		else
			button.OnClick?.Invoke();
		Engine.RunFrame();
	}

	static object Convert(string value, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, value);
		if (type == typeof(string)) return value;
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static void Set(string classAndField, string value)
	{
		int dot = classAndField.LastIndexOf('.');
		Type type = new[] { typeof(GameModel).Assembly, typeof(InitializeAddHandler).Assembly }
			.Select(a => a.GetType(classAndField.Substring(0, dot))).First(t => t != null);
		FieldInfo f = type.GetField(classAndField.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		f.SetValue(null, Convert(value, f.FieldType));
		Engine.Print(classAndField + " = " + f.GetValue(null));
	}

	static void Call(string objectName, string method, string[] args)
	{
		GameObject go = Find(objectName);
		if (go == null)
		{
			Engine.Print("no object " + objectName);
			return;
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			m.Invoke(m.IsStatic ? null : c, args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray());
			Engine.RunFrame();
			return;
		}
		Engine.Print("no method " + method + " on " + objectName);
	}

	/// <summary>The last frame's GUI, then the UI objects on screen.</summary>
	static void Screen()
	{
		Engine.Print("screen " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + ", scene " + Engine.CurrentScene + (InitializeAddHandler._GoogleBannerTopAd.IsShowing ? ", banner shown" : ""));
		foreach (GUI.Drawn d in GUI.Frame) Engine.Print("  " + d);
		foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			Image image = go.GetComponent<Image>();
			InputField field = go.GetComponent<InputField>();
			if (go.GetComponent<Button>() != null)
				Engine.Print("  button " + go.name + (image?.sprite != null ? " [" + image.sprite.texture.name + "]" : "") + (image != null && !image.enabled ? " (hidden)" : ""));
			else if (image != null && image.sprite != null)
				Engine.Print("  image " + go.name + " [" + image.sprite.texture.name + "]");
			if (text != null) Engine.Print("  text " + go.name + ": \"" + text.text + "\"");
			if (field != null) Engine.Print("  field " + go.name + ": \"" + field.text + "\"");
		}
	}
}
