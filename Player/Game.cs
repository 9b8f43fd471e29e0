// The Player: the host's part of the game. It builds each scene the game loads, runs the frames
// and takes a player's taps from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Game
	{
		public const int FramesPerCommand = 3;

		/// <summary>Registers every scene's builder and loads the first scene of the build.</summary>
		public static void Boot(string firstScene = "Splash")
		{
			Scenes.Register();
			Host.LoadNow(firstScene);
			Run(1);
			Scenes.Launch();
			Run(1);
		}

		public static void Run(int frames) { for (int i = 0; i < frames && !Host.QuitRequested; i++) Host.Frame(); }

		public static void Wait(float seconds) { Run((int)Math.Ceiling(seconds / Host.FrameTime)); }

		static IEnumerable<GameObject> visible() { return Host.Roots.SelectMany(r => Host.Walk(r, false)); }

		/// <summary>Every active text and tappable button, in hierarchy order; a button as [label].</summary>
		public static List<string> Screen()
		{
			var lines = new List<string>();
			foreach (var go in visible())
			{
				var button = go.GetComponent<Button>();
				var image = go.GetComponent<Image>();
				var grey = image != null && image.color.r < 0.5f ? " 회색" : "";
				if (button != null) lines.Add(button.enabled && button.interactable ? "[" + labelOf(button) + grey + "]" : "(" + labelOf(button) + ")");
				var text = go.GetComponent<Text>();
				var parent = go.transform.parent;
				if (text != null && text.text != "" && (parent == null || parent.GetComponent<Button>() == null && parent.GetComponent<Dropdown>() == null))
					lines.Add(text.text.Replace("\n", " / "));
				var field = go.GetComponent<InputField>();
				if (field != null) lines.Add("<" + go.name + ": " + field.text + ">");
				var dropdown = go.GetComponent<Dropdown>();
				if (dropdown != null) lines.Add("<" + go.name + ": " + (dropdown.captionText != null ? dropdown.captionText.text : dropdown.value.ToString()) + ">");
				var slider = go.GetComponent<Slider>();
				if (slider != null) lines.Add("<" + go.name + ": " + slider.value + "/" + slider.maxValue + ">");
				if (image != null && image.sprite != null) lines.Add("<" + go.name + ": " + image.sprite.name + ">");
			}
			return lines;
		}

		static string labelOf(Button button)
		{
			var label = button.GetComponentInChildren<Text>();
			return label != null && label.text != "" ? label.text.Replace("\n", " / ") : button.name;
		}

		/// <summary>Taps the topmost active, interactable button named or labelled so.</summary>
		public static bool Tap(string label)
		{
			var button = visible().Select(go => go.GetComponent<Button>())
				.LastOrDefault(b => b != null && b.enabled && b.interactable && (b.name == label || labelOf(b) == label));
			if (button == null) return false;
			Host.Guard(button.onClick.Invoke);
			return true;
		}

		public static bool Type(string text)
		{
			var field = visible().Select(go => go.GetComponent<InputField>()).LastOrDefault(f => f != null);
			if (field == null) return false;
			field.text = text;
			return true;
		}

		public static bool Pick(string name, int value)
		{
			var dropdown = visible().Select(go => go.GetComponent<Dropdown>()).LastOrDefault(d => d != null && d.name == name);
			if (dropdown == null) return false;
			dropdown.value = value;
			return true;
		}

		public static void Back() { Host.PressKey(KeyCode.Escape); }

		/// <summary>Runs one typed command and returns what it printed.</summary>
		public static List<string> Command(string line)
		{
			var output = new List<string>();
			var parts = line.Trim().Split(new[] { ' ' }, 2);
			var arg = parts.Length > 1 ? parts[1].Trim() : "";
			var before = Screen();
			Host.Printed.Clear();
			switch (parts[0])
			{
			case "tap": if (!Tap(arg)) output.Add("버튼이 없습니다: " + arg); Run(FramesPerCommand); break;
			case "type": if (!Type(arg)) output.Add("입력칸이 없습니다"); Run(FramesPerCommand); break;
			case "pick":
				var p = arg.Split(' ');
				int v;
				if (p.Length != 2 || !int.TryParse(p[1], out v) || !Pick(p[0], v)) output.Add("목록이 없습니다: " + arg);
				Run(FramesPerCommand);
				break;
			case "back": Back(); Run(FramesPerCommand); break;
			case "wait":
				float s;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Wait(s); else output.Add("wait SECONDS");
				break;
			case "look": output.AddRange(Screen()); break;
			case "": break;
			default: output.Add("명령: tap LABEL, type TEXT, pick NAME N, back, wait SECONDS, look, quit"); break;
			}
			output.InsertRange(0, Host.Printed);
			Host.Printed.Clear();
			if (parts[0] != "look")
			{
				var after = Screen();
				output.AddRange(before.Except(after).Select(l => "- " + l));
				output.AddRange(after.Except(before).Select(l => "+ " + l));
			}
			return output;
		}
	}
}
