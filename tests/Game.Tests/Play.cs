using System.Linq;
using Game.Gameplay;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Drives the game through the start's own scenes, frames and typed commands, as a player would.
	public static class Play
	{
		// The start screen, with fresh PlayerPrefs.
		public static void Menu()
		{
			Time.timeScale = 1f;
			// A fixed seed makes the random draws repeat from test to test.
			UnityEngine.Random.InitState(1);
			GameHost.Start(null);
		}

		// Play, choose the difficulty, Start, and wait until the round runs.
		public static GameplayDirector Round(string difficulty = "Normal")
		{
			Menu();
			Do("click ButtonStart");
			Do("click Difficulty" + difficulty);
			Do("click ButtonStart");
			// At most 20 waits of 0.5 s, 10 s in all; a running round is not enough, the player
			// must also be active in the scene.
			for (int i = 0; i < 20 && (Director == null || !Director.IsGameRunning || Director.Player == null || !Director.Player.gameObject.activeInHierarchy); i++)
			{
				Wait(0.5f);
			}
			Assert.True(Director.IsGameRunning, "the round did not start");
			return Director;
		}

		public static string Do(string command)
		{
			return GameHost.Command(command);
		}

		public static string Screen()
		{
			return GameHost.Command("screen");
		}

		public static void Wait(float seconds)
		{
			GameHost.Frames(seconds);
		}

		public static GameplayDirector Director
		{
			get { return Object.FindObjectOfType<GameplayDirector>(); }
		}

		public static Player Player
		{
			get { return Director.Player; }
		}

		// The first active object of type T (by object name when one is given).
		public static T Find<T>(string name = null) where T : Component
		{
			return Object.FindObjectsOfType<T>().FirstOrDefault(item => name == null || item.name == name);
		}

		// Stands 1.2 m before (south of) the place (x, z), facing it, and lets the sensors scan.
		public static void Face(float x, float z)
		{
			// Half a second lets the sensors pick up what lies ahead.
			Teleport(x, z - 1.2f);
			Wait(0.5f);
		}

		// The text after "NAME:" on the screen's first line of that name ("" when there is none).
		public static string Line(string name)
		{
			string line = Screen().Split('\n').FirstOrDefault(item => item.StartsWith(name + ":"));
			// Skips "NAME:" and trims the space after it: the line "views: OfferView" gives
			// "OfferView".
			return line == null ? string.Empty : line.Substring(name.Length + 1).Trim();
		}

		// Runs frames in steps until the condition holds or the time is up.
		public static bool WaitUntil(System.Func<bool> condition, float seconds, float step = 0.25f)
		{
			// The condition is checked before each step and once more after the last, so 3 s in
			// 0.25 s steps is at most 12 waits and 13 checks.
			for (float t = 0f; t < seconds; t += step)
			{
				if (condition())
				{
					return true;
				}
				Wait(step);
			}
			return condition();
		}

		// Puts the player at a place on the level (x, z), facing +z, and lets a frame run.
		public static void Teleport(float x, float z)
		{
			Player.SetPositionAndRotation(new Vector3(x, 0f, z), Vector3.forward);
			Wait(GameHost.FrameTime);
		}
	}
}
