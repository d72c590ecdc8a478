/*
 * Runs the game without a window from typed commands. Main seeds the random generator and starts
 * GameHost with a PlayerPrefs file next to the executable. It prints the first screen, then passes
 * each non-blank line that does not start with # to GameHost.Command and prints the output, until
 * end of input or quit. GameHost.Start must run before any other call: it opens the prefs store,
 * registers prefabs and scenes once per process, and loads StartScene. Commands act on the game
 * only through fixed 1/30 s frames, simulated axes and buttons, and pointer handlers called
 * directly on named objects. screen reads the state back as plain text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Game.GUI;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	// The start: does Unity's part (scenes, prefabs, frames, input) and takes typed commands, one per line.
	public static class Program
	{
		/// <summary>
		/// Returns 0 whether the loop ends on quit or on end of input.
		/// </summary>
		public static int Main(string[] args)
		{
			// a fixed seed: the same typed input plays the same game
			UnityEngine.Random.InitState(1);
			GameHost.Start(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"));
			// Prints the state before the first command, so a transcript starts with what the
			// player sees after the first second of frames.
			Console.WriteLine(GameHost.Command("screen"));

			string line;
			// ReadLine returns null at end of input, which ends the loop the same way quit does.
			while ((line = Console.In.ReadLine()) != null)
			{
				line = line.Trim();
				// Blank lines and #-lines are skipped without being echoed, so command scripts can
				// carry their own comments.
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				// The echo comes before the command runs so its output follows it; quit is echoed
				// too before the loop breaks.
				Console.WriteLine("> " + line);
				if (line == "quit")
				{
					break;
				}
				string output = GameHost.Command(line);
				if (output.Length > 0)
				{
					Console.WriteLine(output);
				}
			}

			// Runs after both quit and end of input, so prefs changed during the session reach the
			// file opened in Start.
			PlayerPrefs.Save();
			return 0;
		}
	}

	// Used by Main and by the tests: start the game, run frames, run one typed command.
	public static class GameHost
	{
		/// <summary>
		/// One frame of game time; one second is 30 frames.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>
		/// Static for the process, so a second Start (as tests may do) reopens the prefs and
		/// reloads StartScene without registering prefabs and scenes twice.
		/// </summary>
		private static bool s_Registered;

		// Opens the PlayerPrefs store (null = fresh in memory), registers prefabs and scenes, loads "StartScene"
		// and runs a second of frames.
		public static void Start(string prefsPath)
		{
			PlayerPrefs.Open(prefsPath);
			if (!s_Registered)
			{
				Prefabs.Register();
				Scenes.Register();
				s_Registered = true;
			}
			UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
			Frames(1f);
		}

		public static void Frames(float seconds)
		{
			// Rounds to whole frames, with at least one: 0.1 s is 0.1 × 30 = 3 frames; 0.01 s is
			// 0.3, which rounds to 0 and is raised to 1; zero or negative also give 1.
			int count = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < count; i++)
			{
				Application.RunFrame(FrameTime);
			}
		}

		// Runs one command and returns what it prints ("" for none).
		public static string Command(string line)
		{
			// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so
			// "move  1 0   2" gives four words.
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return string.Empty;
			}
			// A missing word throws IndexOutOfRangeException and a bad number throws
			// FormatException; both, like an unknown first word falling out of the switch, end at
			// the usage text. Other exceptions are not caught.
			try
			{
				switch (words[0])
				{
					case "click":
						return Click(words[1]);
					case "hold":
						return Hold(words[1], Number(words[2]));
					case "move":
						// The axes stay set for the whole duration and are reset to 0 afterwards,
						// so the player stops when the command ends; look does the same for a
						// single frame.
						Input.SetAxis("Horizontal", Number(words[1]));
						Input.SetAxis("Vertical", Number(words[2]));
						Frames(Number(words[3]));
						Input.SetAxis("Horizontal", 0f);
						Input.SetAxis("Vertical", 0f);
						return string.Empty;
					case "look":
						Input.SetAxis("Mouse X", Number(words[1]));
						Input.SetAxis("Mouse Y", Number(words[2]));
						Frames(FrameTime);
						Input.SetAxis("Mouse X", 0f);
						Input.SetAxis("Mouse Y", 0f);
						return string.Empty;
					case "key":
						Input.PressButton(words[1]);
						Frames(FrameTime);
						return string.Empty;
					case "wait":
						Frames(Number(words[1]));
						return string.Empty;
					case "screen":
						return Screen();
				}
			}
			catch (IndexOutOfRangeException)
			{
			}
			catch (FormatException)
			{
			}
			return "usage: click NAME | hold NAME SECONDS | move X Z SECONDS | look DX DY | key BUTTON | wait SECONDS | screen | quit";
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse on every locale; "0,5" throws FormatException and
		/// leads to the usage text.
		/// </summary>
		private static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		#region Pointer

		// The first active object of that name that a pointer can press: a Button or a pointer handler.
		private static GameObject FindPressable(string name)
		{
			// Only active objects are returned, and with duplicate names the first match wins.
			// This matters for names such as ButtonStart or Button that several views share.
			foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				var go = transform.gameObject;
				if (go.name == name && (go.GetComponent<Button>() != null || go.GetComponent<IPointerClickHandler>() != null
					|| go.GetComponent<IPointerDownHandler>() != null || go.GetComponent<IPointerUpHandler>() != null))
				{
					return go;
				}
			}
			return null;
		}

		private static string Click(string name)
		{
			var go = FindPressable(name);
			if (go == null)
			{
				return "nothing to click named " + name;
			}
			// Calls handlers in a real tap's order: down, up, click, then the Button's onClick,
			// which runs only if the Button is interactable and active. One frame follows so that
			// the effects show in the next screen.
			Press(go);
			Release(go);
			foreach (var handler in go.GetComponents<IPointerClickHandler>())
			{
				handler.OnPointerClick(new PointerEventData(EventSystem.current));
			}
			var button = go.GetComponent<Button>();
			if (button != null && button.interactable && button.isActiveAndEnabled)
			{
				button.onClick.Invoke();
			}
			Frames(FrameTime);
			return string.Empty;
		}

		private static string Hold(string name, float seconds)
		{
			var go = FindPressable(name);
			if (go == null)
			{
				return "nothing to hold named " + name;
			}
			// Pointer-down handlers see the press held across every frame of the duration before
			// the release and one final frame.
			Press(go);
			Frames(seconds);
			Release(go);
			Frames(FrameTime);
			return string.Empty;
		}

		private static void Press(GameObject go)
		{
			foreach (var handler in go.GetComponents<IPointerDownHandler>())
			{
				handler.OnPointerDown(new PointerEventData(EventSystem.current));
			}
		}

		private static void Release(GameObject go)
		{
			foreach (var handler in go.GetComponents<IPointerUpHandler>())
			{
				handler.OnPointerUp(new PointerEventData(EventSystem.current));
			}
		}

		#endregion

		#region Screen

		// What a player would see: open views, what can be pressed, visible texts, HUD values, the player and robots.
		private static string Screen()
		{
			// Output example: "-- screen at 1.0 s --" followed by views, buttons, texts and, in
			// the level, hud, player and robot lines.
			var text = new StringBuilder();
			text.AppendFormat(CultureInfo.InvariantCulture, "-- screen at {0:0.0} s --\n", Time.time);

			var views = new List<string>();
			foreach (var view in UnityEngine.Object.FindObjectsOfType<View>())
			{
				views.Add(view.name);
			}
			foreach (var loading in UnityEngine.Object.FindObjectsOfType<LoadingScreen>())
			{
				// Each LoadingScreen adds the same fixed label, whatever its object is called.
				views.Add("LoadingScreen");
			}
			text.Append("views: ").Append(string.Join(", ", views)).Append('\n');

			var pressable = new List<string>();
			var texts = new List<string>();
			foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				var go = transform.gameObject;
				// IsVisible only checks CanvasGroup alpha; inactive objects are already excluded
				// by FindObjectsOfType.
				if (!IsVisible(transform))
				{
					continue;
				}
				var button = go.GetComponent<Button>();
				// This is stricter than FindPressable: a Button is listed only while interactable,
				// and an object with only a pointer-up handler is not listed, although click and
				// hold still accept it.
				if ((button != null && button.interactable) || go.GetComponent<IPointerClickHandler>() != null || go.GetComponent<IPointerDownHandler>() != null)
				{
					pressable.Add(go.name);
				}
				var label = go.GetComponent<Text>();
				if (label != null && !string.IsNullOrEmpty(label.text))
				{
					// Line breaks inside a label are flattened so that each section stays on one
					// output line.
					texts.Add(go.name + " \"" + label.text.Replace("\n", " ").Replace("\r", "") + "\"");
				}
			}
			text.Append("buttons: ").Append(string.Join(", ", pressable)).Append('\n');
			text.Append("texts: ").Append(string.Join(", ", texts)).Append('\n');

			var director = UnityEngine.Object.FindObjectOfType<GameplayDirector>();
			// hud, player and robot lines appear only once a GameplayDirector with a player
			// exists, so not on the start screen.
			if (director != null && director.Player != null)
			{
				text.Append("hud: ").Append(Hud()).Append('\n');
				var player = director.Player;
				// Example: position (1.234, 5.67) and yaw 90.4 give "player: at (1.2, 5.7) facing
				// 90°", followed by any of the flags.
				text.AppendFormat(CultureInfo.InvariantCulture, "player: at ({0:0.0}, {1:0.0}) facing {2:0}°{3}{4}{5}{6}\n",
					player.Position.x, player.Position.z, player.transform.rotation.eulerAngles.y,
					player.gameObject.activeInHierarchy ? string.Empty : " (not spawned)",
					player.IsHidden ? " hidden" : string.Empty, player.IsCrouching ? " crouching" : string.Empty,
					player.IsParalyzed ? " caught" : string.Empty);
				foreach (var enemy in director.Enemies)
				{
					text.AppendFormat(CultureInfo.InvariantCulture, "robot: at ({0:0.0}, {1:0.0}) facing {2:0}°{3}\n",
						enemy.Position.x, enemy.Position.z, enemy.transform.rotation.eulerAngles.y, enemy.IsPursuit ? " chasing" : string.Empty);
				}
			}
			// Trimming the last newline keeps Console.WriteLine from adding a blank line.
			return text.ToString().TrimEnd('\n');
		}

		// Lives (filled hearts of those shown), the wish counter and the coin counter, as the HUD shows them.
		private static string Hud()
		{
			int filled = 0;
			int shown = 0;
			// Counts every HUDLifeItem found, so four hearts with two filled print "lives 2/4".
			foreach (var life in UnityEngine.Object.FindObjectsOfType<HUDLifeItem>())
			{
				shown++;
				filled += life.IsFilled ? 1 : 0;
			}
			string wishes = "-";
			var counter = UnityEngine.Object.FindObjectOfType<HUDWishCounterControl>();
			if (counter != null)
			{
				wishes = counter.GetComponentInChildren<Text>("TextCurrent", true).text + " / " + counter.GetComponentInChildren<Text>("TextMax", true).text;
			}
			string coins = "-";
			foreach (var item in UnityEngine.Object.FindObjectsOfType<HUDItemCounter>())
			{
				// Only the counter named HUDCoinCounter counts; if there are several, the last one
				// found wins, and with none the value stays "-".
				if (item.name == "HUDCoinCounter")
				{
					coins = item.GetComponentInChildren<Text>().text;
				}
			}
			return string.Format("lives {0}/{1}, wishes {2}, coins {3}", filled, shown, wishes, coins);
		}

		// Active in the hierarchy and not under a faded-out CanvasGroup.
		private static bool IsVisible(Transform transform)
		{
			// Walks from the object up to the root; any ancestor whose CanvasGroup alpha is at or
			// below 0 hides it.
			for (var t = transform; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.alpha <= 0f)
				{
					return false;
				}
			}
			return true;
		}

		#endregion
	}
}
