/*
 * Boots the start menu. It loads the system language, settings and the purchase manager, then
 * hands itself to every ISceneObject below it, including inactive ones. StartGame asks the parent
 * SceneManager to load the configured gameplay scene, which defaults to "Vankovka".
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Localization;
using Game.Marketing;
using Game.Settings;

namespace Game.Gameplay
{
	public class StartScene : BaseBehaviour, IScene
	{
		SceneManager m_SceneManager;

		[SerializeField] string m_SceneName = "Vankovka";

		List<ISceneObject> m_SceneObjects = new List<ISceneObject>(32);

		public void StartGame()
		{
			m_SceneManager.LoadScene(m_SceneName);
		}
		
		void Start() { Initialize_Internal(); }

		#region IScene
		/// <summary>
		/// The menu needs no waiting, so it always reports ready and its IScene.Start does nothing.
		/// </summary>
		bool IScene.IsReady { get { return true; } }
		void IScene.Initialize() { Initialize_Internal(); }
		void IScene.Start() { }
		#endregion

		void Initialize_Internal()
		{
			LocalizationManager.LoadSystemLanguage();
			SettingsManager.Initialize();
			InAppPurchaseManager.Instance.Initialize();

			m_SceneObjects.AddRange(GetComponentsInChildren<ISceneObject>(true));

			m_SceneManager = GetComponentInParent<SceneManager>();
			
			foreach(var sceneObj in m_SceneObjects) {
				sceneObj.Initialize(this);
			}
		}
	}
}
