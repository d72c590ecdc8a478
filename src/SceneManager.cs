/*
 * Loads scenes through one loading screen. It is cloned on first use from a child template found
 * in Start, kept across scene loads and reused afterwards.
 */
using Game.GUI;
using UnityEngine;

namespace Game
{
	public class SceneManager : MonoBehaviour
	{
		LoadingScreen m_LoadingScreenPrefab;
		LoadingScreen m_LoadingScreen;

		void Start()
		{
			m_LoadingScreenPrefab = GetComponentInChildren<LoadingScreen>(true);
		}

		public void LoadScene(string sceneName)
		{
			if (m_LoadingScreen == null)
			{
				m_LoadingScreen = GameObject.Instantiate<LoadingScreen>(m_LoadingScreenPrefab);
				GameObject.DontDestroyOnLoad(m_LoadingScreen.gameObject);
			}
			m_LoadingScreen.LoadScene(sceneName);
		}
	}
}
