/*
 * Runs the gameplay scene's lifecycle. It loads the in-game screen additively, moves that screen
 * under this object, and collects and initializes every ISceneObject below it. Once all of them
 * report ready, it enables the controls and starts them. When the scene is opened directly, Start
 * drives this itself; otherwise the IScene members do it. FinishGame returns to the start scene,
 * either at once or after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Localization;
using Game.Marketing;
using Game.RPG;
using UnityEngine;
using UnityEngine.SceneManagement;

using Game.GUI;

namespace Game.Gameplay
{
	public class GameScene : BaseBehaviour, IScene
	{
		[SerializeField] GameObject m_Controls;

		/// <summary>
		/// Filled by Initialize_Internal; while it is still empty, GetIsReady reports false.
		/// </summary>
		List<ISceneObject> m_SceneObjects = new List<ISceneObject>(32);
		bool m_IsGUILoaded;

		public Frontend Frontend { get; private set; }

		public void FinishGame(EExitGameReason reason, bool immediately = false)
		{
			// Only a success or a voluntary exit arms the rate-us check; any other reason clears
			// it.
			RateUsManager.CheckRateUsState = reason == EExitGameReason.Succes || reason == EExitGameReason.Exit;
			
			if (immediately) {
				ExitToMainMenu();
			} else {
				StartCoroutine(ExitToMainMenu_Coroutine());
			}
		}

		void Start()
		{
			Messages.Initialize();

			var loadingScreen = FindObjectOfType<LoadingScreen>();
			// No loading screen means the scene was opened on its own, so it boots itself with
			// debug difficulty.
			if (loadingScreen == null) {
				StartCoroutine(StartScene_Coroutine());

				UserSettings.SetDifficulty(EDifficulty.DEBUG);
			}
		}

		void OnDestroy()
		{
			Messages.Deinitialize();
		}

		#region IScene
		bool IScene.IsReady { get { return GetIsReady(); } }
		void IScene.Initialize() { StartCoroutine(InitializeScene_Coroutine()); }
		void IScene.Start() { StartScene_Internal(); }
		#endregion
		private void Initialize_Internal()
		{
			ActivateControls(false);
			// The true flag includes inactive children. The screen reparented in
			// InitializeScene_Coroutine is already below this object, so its objects are collected
			// too.
			m_SceneObjects.AddRange(GetComponentsInChildren<ISceneObject>(true));
			foreach (var sceneObj in m_SceneObjects) {
				sceneObj.Initialize(this);

				// If more than one child is a Frontend, the last one in the list is kept.
				var frontend = sceneObj as Frontend;
				if (frontend != null) {
					Frontend = frontend;
				}
			}
		}

		IEnumerator InitializeScene_Coroutine()
		{
			Application.targetFrameRate = 60;
			
			LocalizationManager.LoadSystemLanguage();

			//preload screens
			var loading = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("InGameScreen", LoadSceneMode.Additive);
			while (!loading.isDone) {
				yield return null;
			}
			
			var screen = GameObject.Find("Screen");
			// This must run before Initialize_Internal, or the screen's scene objects would not be
			// among this object's children.
			screen.transform.SetParent (this.transform);
			
			Initialize_Internal();
		}
		
		void StartScene_Internal()
		{
			ActivateControls(true);
			foreach (var sceneObj in m_SceneObjects)
				sceneObj.Start(this);
		}
		
		IEnumerator StartScene_Coroutine()
		{
			yield return StartCoroutine(InitializeScene_Coroutine());
			// Waits until every collected object reports IsReadyForActivation before enabling
			// controls and starting them.
			while (!GetIsReady()) {
				yield return null;
			}
			StartScene_Internal();
		}

		bool GetIsReady()
		{
			if (m_SceneObjects.Count == 0)
				return false;

			for (int i = 0; i < m_SceneObjects.Count; i++) {
				var sceneObj = m_SceneObjects[i];
				if (!sceneObj.IsReadyForActivation)
					return false;
			}
			return true;
		}

		IEnumerator ExitToMainMenu_Coroutine(float waitBeforeFinish = 5.0f)
		{
			yield return new WaitForSeconds(waitBeforeFinish);
			ExitToMainMenu();
		}

		void ExitToMainMenu()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
		}

		void ActivateControls(bool isActive)
		{
			if (m_Controls == null)
				return;

			m_Controls.SetActive(isActive);
		}
	}
}
