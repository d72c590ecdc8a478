using System;
using System.Linq;
using Game.GUI;
using Game.Gameplay;
using Game.Marketing;
using Game.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Lives: the HUD's hearts, respawn, game over, and the extra-life purchase that decides the starting lives
	// (jobs 10, 26, 27; the rules of lives and respawn and of the unpaid billing answer).
	public class LivesTests
	{
		/// <summary>
		/// The PlayerPrefs key for the extra life: 1 once owned, and GetInt gives 0 while the key
		/// is missing.
		/// </summary>
		private const string ExtraLifeKey = "IAP.ExtraLife";

		// Job 26 and the respawn rule: the HUD's filled lives follow the lives kept; a lost life respawns the player
		// at the spawn point with one life less.
		[Fact]
		public void HudLivesFollowTheLivesKept()
		{
			var director = Play.Round("Easy");
			Assert.Equal(3, director.Lives);
			// Filled lives out of the maximum of 4, which the premium lives reach.
			Assert.StartsWith("lives 3/4,", Play.Line("hud"));

			GetCaught(director);
			Assert.Equal(2, director.Lives);
			Assert.StartsWith("lives 2/4,", Play.Line("hud"));
			// The respawn puts the player back at the spawn point, facing 0°.
			Assert.Equal("at (0.0, 0.0) facing 0°", Play.Line("player"));
		}

		// Job 10 and the last-life rule: when the lives run out the game is over (no respawn), and its button leads
		// back to the start screen.
		[Fact]
		public void LosingTheLastLifeEndsTheGameAndReturnsToTheStartScreen()
		{
			var director = Play.Round("Easy");
			GetCaught(director);
			GetCaught(director);
			Assert.Equal(1, director.Lives);
			GetCaught(director);

			Assert.Equal(0, director.Lives);
			Assert.Equal("GameOverView", Play.Line("views"));
			Assert.False(director.IsGameRunning);
			Assert.EndsWith("caught", Play.Line("player"));

			Play.Do("click Button");
			Play.Wait(5.5f);
			// Back on the start screen the level is gone, and the director with it.
			Assert.Null(Play.Director);
			Assert.Equal("StartView", Play.Line("views"));
		}

		// Job 27 and the unpaid billing rule: the store answers unpaid, so a purchase reports failure through the
		// game's own manager, nothing becomes owned and the round starts with the basic lives, not the premium ones.
		[Fact]
		public void UnpaidExtraLifeWithholdsThePremiumLives()
		{
			Play.Menu();
			var settings = SettingsManager.GetSettings<IAPItemSettings>(SettingsManager.Instance.GameSettings.InAppPurchases.ExtraLife);
			IAPOperationStatus? reported = null;
			IAPData reportedItem = null;
			// The callback is hooked before buying and removed in finally, since the manager
			// outlives this test.
			InAppPurchaseManager.Instance.ItemBought = (item, status) => { reportedItem = item; reported = status; };
			try
			{
				InAppPurchaseManager.Instance.BuyItem(settings);
			}
			finally
			{
				InAppPurchaseManager.Instance.ItemBought = null;
			}
			Assert.Equal(IAPOperationStatus.Fail, reported);
			Assert.Null(reportedItem);
			Assert.False(InAppPurchaseManager.Instance.IsItemBought(settings));
			Assert.Equal(0, PlayerPrefs.GetInt(ExtraLifeKey));

			var director = StartRound();
			Assert.Equal(director.GameSettings.BasicStartLives, director.Lives);
			Assert.Equal(3, director.Lives);
			Assert.StartsWith("lives 3/4,", Play.Line("hud"));
		}

		// Job 27, owned: once the store account owns the extra life (the test says so) the game's own restore keeps
		// it in PlayerPrefs and the round starts with the premium lives.
		[Fact]
		public void OwnedExtraLifeGivesThePremiumLives()
		{
			Play.Menu();
			// Ownership must be set before the refresh, which is what writes the key.
			IAPManager.Instance.SetOwnedForTest(ShopProductNames.ExtraLife);
			InAppPurchaseManager.Instance.RefreshPurchases();
			Assert.Equal(1, PlayerPrefs.GetInt(ExtraLifeKey));

			var director = StartRound();
			Assert.Equal(director.GameSettings.PremiumStartLives, director.Lives);
			Assert.Equal(4, director.Lives);
			Assert.StartsWith("lives 4/4,", Play.Line("hud"));
		}

		// Play, Normal, Start from the start screen as it is (Play.Round would open fresh PlayerPrefs).
		private static GameplayDirector StartRound()
		{
			Play.Do("click ButtonStart");
			Play.Do("click DifficultyNormal");
			Play.Do("click ButtonStart");
			Assert.True(Play.WaitUntil(() => Play.Director != null && Play.Director.IsGameRunning, 6f));
			return Play.Director;
		}

		// Steps in front of the robot at (0,34), is busted, and waits for the respawn or the game over.
		private static void GetCaught(GameplayDirector director)
		{
			int lives = director.Lives;
			// Three metres in front of the robot at (0, 34), in its view.
			Play.Teleport(0f, 31f);
			Assert.True(Play.WaitUntil(() => !director.IsGameRunning, 3f));
			Assert.Contains("BustedView", Play.Line("views"));
			// Up to 5 s for either outcome: the round runs again after a respawn, or the game over
			// view opens.
			Assert.True(Play.WaitUntil(() => director.IsGameRunning || Play.Find<GameOverView>() != null, 5f));
			Assert.Equal(lives - 1, director.Lives);
		}

	}
}
