using System;
using System.Linq;
using Game.GUI;
using Game.Gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start screen, the difficulty choice and the round's start (jobs 1-3).
	public class MenuTests
	{
		// Job 1: the start screen shows; Play opens the difficulty choice; Back returns.
		[Fact]
		public void PlayOpensDifficultyChoiceAndBackReturns()
		{
			Play.Menu();
			Assert.Equal(new[] { "StartView" }, Views());
			Assert.Contains("ButtonStart", Play.Line("buttons"));

			Play.Do("click ButtonStart");
			Assert.Equal(new[] { "DifficultySelectionView" }, Views());
			Assert.Contains("DifficultyNormal", Play.Line("buttons"));
			Assert.Contains("ButtonBack", Play.Line("buttons"));

			Play.Do("click ButtonBack");
			Assert.Equal(new[] { "StartView" }, Views());
		}

		// Job 2 and the difficulty rule: the choice is kept in PlayerPrefs "Difficulty" and rules the round: its
		// settings, the robots spawned (their spawn points are difficulty-controlled items) and the wishes needed.
		[Theory]
		[InlineData(EDifficulty.Practice, 0, 1)]
		[InlineData(EDifficulty.Easy, 1, 1)]
		[InlineData(EDifficulty.Normal, 2, 2)]
		[InlineData(EDifficulty.Hard, 3, 3)]
		public void ChosenDifficultyIsKeptAndRulesTheRound(EDifficulty difficulty, int robots, int wishesNeeded)
		{
			var director = Play.Round(difficulty.ToString());

			// PlayerPrefs keeps the enum's integer value.
			Assert.Equal((int)difficulty, PlayerPrefs.GetInt("Difficulty"));
			Assert.Equal(difficulty, director.Difficulty.Type);
			// Relies on the enum order Practice, Easy, Normal, Hard.
			Assert.Equal(difficulty >= EDifficulty.Normal, ItemActive("NormalAndHarder"));
			Assert.Equal(difficulty == EDifficulty.Hard, ItemActive("HardOnly"));
			Assert.Equal(robots, director.Difficulty.NumberOfRobots);
			Assert.Equal(robots, director.Enemies.Count);
			// Play.Screen() lists one "robot:" line for each spawned robot.
			Assert.Equal(robots, Play.Screen().Split('\n').Count(line => line.StartsWith("robot:")));
			Assert.Equal(wishesNeeded, director.MinWishesToFulfill);
			Assert.Contains("wishes 0 / " + wishesNeeded, Play.Line("hud"));
		}

		// The difficulty rule as the menu shows it: each choice names its robots and the share of wishes needed.
		[Fact]
		public void DifficultyChoicesShowTheirRobotsAndWishShare()
		{
			Play.Menu();
			Play.Do("click ButtonStart");
			string texts = Play.Line("texts");
			Assert.Contains("TextRobotsCounter \"0x\", TextGiftsCounter \"50%\"", texts);
			Assert.Contains("TextRobotsCounter \"1x\", TextGiftsCounter \"60%\"", texts);
			Assert.Contains("TextRobotsCounter \"2x\", TextGiftsCounter \"70%\"", texts);
			Assert.Contains("TextRobotsCounter \"3x\", TextGiftsCounter \"100%\"", texts);
		}

		// Job 3: Start shows the loading screen, then the level and its HUD with the "Go" view, then the player and
		// the robots spawn and the round runs (its play time counts).
		[Fact]
		public void StartLoadsTheLevelShowsGoAndRunsTheRound()
		{
			Play.Menu();
			Play.Do("click ButtonStart");
			Play.Do("click DifficultyNormal");
			Play.Do("click ButtonStart");
			Assert.Contains("LoadingScreen", Views());

			Assert.True(Play.WaitUntil(() => Play.Find<GameplayStartView>() != null, 5f));
			Assert.DoesNotContain("LoadingScreen", Views());
			Assert.Contains("ButtonPause", Play.Line("buttons"));
			var director = Play.Director;
			// "Go" shows until the player and the robots spawn and the round runs
			for (float waited = 0f; !director.IsGameRunning; waited += 0.1f)
			{
				Assert.True(waited < 3f, "the round did not start");
				Assert.Contains("TextStart \"Fulfil the wishes and get out unseen!\"", Play.Line("texts"));
				Assert.Contains("(not spawned)", Play.Line("player"));
				Play.Wait(0.1f);
			}
			Assert.True(Play.WaitUntil(() => Play.Find<GameplayStartView>() == null, 2f));
			Assert.Empty(Views());
			Assert.Equal("at (0.0, 0.0) facing 0°", Play.Line("player"));
			// Normal starts with 3 of at most 4 lives and needs 2 wishes.
			Assert.Equal("lives 3/4, wishes 0 / 2, coins 0", Play.Line("hud"));
			Assert.Equal(2, director.Enemies.Count);

			float playTime = director.PlayTime;
			Play.Wait(2f);
			Assert.True(director.IsGameRunning);
			// A 2 s wait runs in whole frames, so a tenth of a second either way is allowed.
			Assert.InRange(director.PlayTime - playTime, 1.9f, 2.1f);
		}

		private static bool ItemActive(string name)
		{
			// Includes inactive items, since the ones checked may be switched off; Single throws
			// unless exactly one item has that name.
			return Play.Director.GetComponentsInChildren<DifficultyControlledItem>(true).Single(item => item.name == name).gameObject.activeSelf;
		}

		// The open views, as Play.Screen() lists them.
		private static string[] Views()
		{
			// RemoveEmptyEntries turns an empty "views:" line into an empty array, which the
			// Assert.Empty below relies on.
			return Play.Line("views").Split(", ", StringSplitOptions.RemoveEmptyEntries);
		}

	}
}
