/*
 * Static getters and setters that keep player preferences in PlayerPrefs under fixed keys, plus
 * one key for each in-app item ID. A key that was never written reads as 0. Difficulty therefore
 * starts at Practice, the rate-us state at NotSet, flags at false and look sensitivity at 0, while
 * only music volume has its own default of 0.5. Setters that call PlayerPrefs.Save write to disk
 * at once; the difficulty and sensitivity setters do not save.
 */
using UnityEngine;
using Game.Settings;

namespace Game
{
	public class UserSettings
	{
		public static EDifficulty GetDifficulty()
		{
			// The cast does not check the range, so a stored 5 yields an EDifficulty with no named
			// member.
			int index = PlayerPrefs.GetInt("Difficulty");
			return (EDifficulty)index;
		}

		public static void SetDifficulty(EDifficulty difficulty)
		{
			PlayerPrefs.SetInt("Difficulty", (int)difficulty);
		}

		public static float GetLookSensitivity(EControlType controlType)
		{
			switch (controlType)
			{
				case EControlType.KeyboardMouse:
					return PlayerPrefs.GetFloat("MouseLookSensitivity");
				case EControlType.Touch:
					return PlayerPrefs.GetFloat("TouchLookSensitivity");
			}

            // Reached only for a control type outside the two cases, which falls back to the mouse
            // key like the setter's default branch.
            return PlayerPrefs.GetFloat("MouseLookSensitivity");
		}

		public static void SetLookSensitivity(EControlType controlType, float value)
		{
			switch (controlType)
			{
				case EControlType.KeyboardMouse:
					PlayerPrefs.SetFloat("MouseLookSensitivity", value);
					break;
				case EControlType.Touch:
					PlayerPrefs.SetFloat("TouchLookSensitivity", value);
					break;
				default:
					PlayerPrefs.SetFloat("MouseLookSensitivity", value);
					break;
			}
		}

		public static void SetMusicVolume(float value)
		{
			PlayerPrefs.SetFloat("Music", value);
			PlayerPrefs.Save();
		}

		public static float GetMusicVolume()
		{
			return PlayerPrefs.GetFloat("Music", 0.5f);
		}

		public static int GetRateUsAttemptsLimit()
		{
			return PlayerPrefs.GetInt("RateUs");
		}

		public static void SetRateUsAttemptsLimit(int attempts)
		{
			// The stored value adds the current Attempts count: with Attempts at 3 and attempts at
			// 5, RateUs becomes 8, and the state is set to Completed.
			int currentAttempts = GetAttempts();
			PlayerPrefs.SetInt("RateUs", currentAttempts + attempts);
			PlayerPrefs.SetInt("RateUsState", (int)ERateUsState.Completed);
			PlayerPrefs.Save();
		}

		public static void SetAttempts(int attempts)
		{
			// Adds to the stored count rather than replacing it: a stored 2 plus an argument of 1
			// saves 3, and a negative argument subtracts.
			int currentAttempts = GetAttempts();
			PlayerPrefs.SetInt("Attempts", currentAttempts + attempts);
			PlayerPrefs.Save();
		}

		public static int GetAttempts()
		{
			return PlayerPrefs.GetInt("Attempts");
		}

		public static ERateUsState GetRateUsState()
		{
			return (ERateUsState)PlayerPrefs.GetInt("RateUsState");
		}

		public static void SetRateUsState(ERateUsState state)
		{
			PlayerPrefs.SetInt("RateUsState", (int)state);
			PlayerPrefs.Save();
		}

		public static bool GetHasPremiumExtraLife()
		{
			int value = PlayerPrefs.GetInt("PremiumExtraLife");
			// Any nonzero stored int reads as true.
			bool isTrue = System.Convert.ToBoolean(value);
			return isTrue;
		}

		public static void SetHasPremiumExtraLife(bool value)
		{
			int number = System.Convert.ToInt32(value);
			PlayerPrefs.SetInt("PremiumExtraLife", number);
			PlayerPrefs.Save();
		}

		public static void SetIsInventoryTutorialDone(bool isDone)
		{
			int number = System.Convert.ToInt32(isDone);
			PlayerPrefs.SetInt("InventoryTutorial", number);
			PlayerPrefs.Save();
		}

		public static bool GetIsInventoryTutorialDone()
		{
			int value = PlayerPrefs.GetInt("InventoryTutorial");
			return System.Convert.ToBoolean(value);
		}

		public static void SetIAP(IAPItemSettings settings, bool owned)
		{
			// The item's ID is the key itself, so an ID equal to another key used here would share
			// that slot.
			PlayerPrefs.SetInt(settings.ID, System.Convert.ToInt32(owned));
			PlayerPrefs.Save();
		}

		public static bool GetHasIAP(IAPItemSettings settings)
		{
			int value = PlayerPrefs.GetInt(settings.ID);
			return System.Convert.ToBoolean(value);
		}

		#region Enums
        /// <summary>
        /// These are stored as ints, so changing the numbers changes how saved states read back.
        /// </summary>
        public enum ERateUsState
		{
			NotSet = 0,
			Set = 1,
			Postponed = 2,
			Completed = 3,
		}
        #endregion
    }	
}
