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

		// Puts the player at a place on the level (x, z), facing +z, and lets a frame run.
		public static void Teleport(float x, float z)
		{
			Player.SetPositionAndRotation(new Vector3(x, 0f, z), Vector3.forward);
			Wait(GameHost.FrameTime);
		}
	}
}
