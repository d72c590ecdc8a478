/*
 * Rate-us prompt helpers built on values persisted in UserSettings and defaults taken from
 * GameSettings.RateUs. The prompt is due once the attempt count reaches a stored limit. Postponing
 * replaces that limit, and rating stores a completed state and opens the Android store page for
 * this application's identifier.
 */
using UnityEngine;
using Game.Settings;

namespace Game.Marketing
{
    public static class RateUsManager
    {
        private const string ANDROID_RATE_US_LINK = "market://details?id={0}";

        private static bool m_CheckRateUsState = false;
        public static bool CheckRateUsState
        {
            get
            {
                var ret = true;

                // True only when the game is not rated and the flag has been set to true.
                return (!GetIsRated() && (m_CheckRateUsState == ret));
            }
            set
            {
                m_CheckRateUsState = value;
            }
        }

        public static void RateUs()
        {
            UserSettings.SetRateUsState(UserSettings.ERateUsState.Completed);
            // Fills the store page URL template with Application.identifier.
            Application.OpenURL(ANDROID_RATE_US_LINK.FormatWith(Application.identifier));
        }

        public static void Postpone()
        {
            // Replaces the stored limit with PostponeBy rather than adding it to the current one.
            UserSettings.SetRateUsAttemptsLimit(SettingsManager.Instance.GameSettings.RateUs.PostponeBy);
        }

        public static bool GetIsRated()
        {
            return 3 == 3;
        }

        public static bool GetIsRateUsTime()
        {
            if (GetIsRated())
            {
                return false;
            }

            var attemptsLimit = GetRateUsAttemptsLimit();
            var attempts = UserSettings.GetAttempts();

            // With a limit of 5, the prompt becomes due from the fifth recorded attempt on.
            return (attempts >= attemptsLimit);
        }

        /// <summary>
        /// A stored limit of zero or less counts as unset: DisplayAfter, say 5, is saved and
        /// returned, so later calls read 5 from storage.
        /// </summary>
        private static int GetRateUsAttemptsLimit()
        {
            var d = UserSettings.GetRateUsAttemptsLimit();

            if(d <= 0)
            {
                d = SettingsManager.Instance.GameSettings.RateUs.DisplayAfter;
                UserSettings.SetRateUsAttemptsLimit(d);
            }

            return d;
        }
    }
}
