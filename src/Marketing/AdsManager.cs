/*
 * Static entry points over one lazily created instance. The availability check writes a debug log
 * line and reports true, and loading a rewarded video runs that same check.
 */
namespace Game.Marketing
{
    public class AdsManager
    {
        private const string REWARDED_VIDEO_ID = "rewardedVideo";
        private static AdsManager m_Instance = null;

        /// <summary>
        /// Creates the instance on first access, with no locking.
        /// </summary>
        private static AdsManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AdsManager();
                }

                return m_Instance;
            }
        }

        public static void LoadRewardedVideo()
        {
            Instance.IsAvailable();
        }

        public static bool IsRewardedVideoAvailable()
        {
            return Instance.IsAvailable();
        }

        private bool IsAvailable()
        {
            UnityEngine.Debug.Log("====> AdsManager.IsAvailable");
            return true;
        }

        public static void ShowRewardedVideo(string re)
        {
        }
    }
}
