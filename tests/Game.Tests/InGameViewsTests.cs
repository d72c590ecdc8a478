/*
 * xUnit tests that play a round through the Play helper and check the dumped screen,
 * Time.timeScale and PlayerPrefs: the blocked exit and the success view, the pause menu's options,
 * the level's timed messages and the wish-list panel. Time, PlayerPrefs and
 * SettingsManager.Instance are static and outlive each test, so a test that changes shared
 * settings puts them back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 11-13: the exit and the success view; the pause button and the options; the wish-list panel.
	public class InGameViewsTests
	{
		// Job 11
		[Fact]
		public void ExitIsBlockedUntilEnoughWishesThenSucceeds()
		{
			Play.Round();
			Play.Face(8f, 4f);
			Play.Do("click ButtonInteract");
			Assert.DoesNotContain("GameSuccessView", Play.Line("views"));
			Assert.Contains("Text \"2\"", Play.Screen()); // the hint: wishes still needed

			// Two pickups, as many as the hint asked for, from the spots at x = 0 and x = -4.
			foreach (float x in new[] { 0f, -4f })
			{
				Play.Face(x, 4f);
				Play.Do("click ButtonPickup");
			}
			Play.Face(8f, 4f);
			Play.Do("click ButtonInteract");
			Play.Wait(0.5f);
			string screen = Play.Screen();
			Assert.Contains("GameSuccessView", screen);
			Assert.Contains("TextPlayTime", screen);
			Assert.Contains("TextCounter", screen);

			// From the success view this button leads back to the start view, checked after 5.5 s
			// of waiting.
			Play.Do("click Button");
			Play.Wait(5.5f);
			Assert.Contains("StartView", Play.Line("views"));
		}

		// Job 12
		[Fact]
		public void PauseOpensOptionsThatKeepSettings()
		{
			var director = Play.Round();
			Play.Do("click ButtonPause");
			Assert.Contains("OptionsView", Play.Line("views"));
			// Pausing stops game time; resuming below must set timeScale back to 1.
			Assert.Equal(0f, Time.timeScale);

			float music = director.MusicVolume;
			float sensitivity = director.LookSensitivity;
			Play.Do("click ButtonMusicUp");
			Play.Do("click ButtonSensitivityUp");
			// One step up adds 0.1 to the saved "Music" value, compared to 3 decimal places.
			Assert.Equal(music + 0.1f, PlayerPrefs.GetFloat("Music"), 3);
			Assert.True(director.LookSensitivity > sensitivity);
			// Either sensitivity key may hold the new value; a key that is absent reads as -1.
			Assert.Contains(new[] { "TouchLookSensitivity", "MouseLookSensitivity" }, key => PlayerPrefs.GetFloat(key, -1f) == director.LookSensitivity);

			Play.Do("click ButtonResume");
			Assert.DoesNotContain("OptionsView", Play.Line("views"));
			Assert.Equal(1f, Time.timeScale);

			Play.Do("click ButtonPause");
			Play.Do("click ButtonExitGame");
			Assert.Contains("ExitGameView", Play.Line("views"));
			Play.Do("click ButtonExit");
			Play.Wait(1f);
			Assert.Contains("StartView", Play.Line("views"));
		}

		// The level's timed messages: each shows on the HUD's message line its delay after the round starts or after
		// the one before.
		[Fact]
		public void TimedMessagesShowOnTheMessageLine()
		{
			Play.Menu();
			var settings = Game.Settings.SettingsManager.Instance.GameSettings;
			var kept = settings.Messages;
			// With delays of 2 s and 3 s, each WaitUntil below allows one second more than its
			// message's delay.
			settings.Messages = new[] { new Game.Settings.MessageSettings { TextID = 4030, Delay = 2f }, new Game.Settings.MessageSettings { TextID = 4130, Delay = 3f } };
			try
			{
				Play.Round();
				Assert.DoesNotContain("TextMessage", Play.Line("texts"));
				Assert.True(Play.WaitUntil(() => Play.Line("texts").Contains("TextMessage \"Speed boost\""), 3f), "no first message");
				Assert.True(Play.WaitUntil(() => Play.Line("texts").Contains("TextMessage \"Move faster for a while.\""), 4f), "no second message");
			}
			finally
			{
				// Restored even when an assertion fails, since later tests share this settings
				// object.
				settings.Messages = kept;
			}
		}

		// Job 13
		[Fact]
		public void WishCounterOpensWishListAndInventory()
		{
			Play.Round();
			Play.Do("click HUDWishCounter");
			Assert.Contains("PauseView", Play.Line("views"));
			// This round's panel is expected to hold exactly three wish-list items, shown next to
			// the inventory.
			Assert.Equal(3, Object.FindObjectsOfType<Game.GUI.WishListItemControl>().Length);
			Assert.NotNull(Play.Find<Game.GUI.InventoryControl>());
			Play.Do("click ButtonClose");
			Assert.DoesNotContain("PauseView", Play.Line("views"));
		}
	}
}
