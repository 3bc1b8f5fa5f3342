// Stand-in for the engine's UI components (UnityEngine.UI).
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.black;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}

	public class Button : Behaviour
	{
		/// <summary>What the scene wires to the button, as the inspector's OnClick does.</summary>
		public Action OnClick;
		public Image image { get { return GetComponent<Image>(); } }
	}
}
