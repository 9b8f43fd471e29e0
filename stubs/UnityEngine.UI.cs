// Stand-in for Unity's UI components (UnityEngine.UI): the members the game's scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }

	public class Image : Graphic
	{
		public Sprite sprite;
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Selectable : MonoBehaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1f;
		float _value;
		public float value { get { return _value; } set { _value = Mathf.Max(minValue, Mathf.Min(maxValue, value)); } }
	}

	public class InputField : Selectable { public string text = ""; }

	public class Dropdown : Selectable
	{
		public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
		public List<OptionData> options = new List<OptionData>();
		public Text captionText;
		int _value;
		public int value
		{
			get { return _value; }
			set { _value = value; if (captionText != null && value < options.Count) captionText.text = options[value].text; }
		}
	}
}
