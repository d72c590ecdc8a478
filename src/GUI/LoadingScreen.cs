/*
 * Loading overlay that activates itself, loads a scene asynchronously while showing progress, then
 * initializes and starts it. LoadScene_Coroutine drives the flow: hold activation until loading
 * reaches 0.9, let Unity activate the scene, poll InitializeScene each frame until the scene's
 * IScene reports ready, and finally StartGame calls Start on it and hides the overlay.
 */
namespace Game.GUI
{
	using System;
	using System.Collections;
	using Game.Attributes;
	using Game.Gameplay;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine.SceneManagement;

	public class LoadingScreen: MonoBehaviour, IPointerClickHandler
	{
		// Fields

		[LocalizeID, SerializeField]
		private int m_DescriptionID;
		private float m_LoadingProgress;

		private bool m_IsSceneReady;
		private bool m_IsSceneInitialized;

		private bool m_IsWaitingForPlayerStart;

		private string m_SceneName;
		private Image m_ProgressBar;
		private Text m_TextTouchToStart;
		private Image m_ImageTouchToStart;
		private Text m_TextProgress;

		private IScene m_Scene;
		private Scene m_SceneToDestroy;
		private RectTransform m_ProgressPanel;

		// Methods

		public void LoadScene(string sceneName)
		{
			this.gameObject.SetActive(true);

			m_SceneName = sceneName;

			m_SceneToDestroy = SceneManager.GetActiveScene();

			this.StartCoroutine(this.LoadScene_Coroutine(sceneName));
		}

		private void Start()
		{
			m_TextTouchToStart = this.GetComponentInChildren<Text>("TextTouchToStart", true);
			m_ImageTouchToStart = this.GetComponentInChildren<Image>("ImageTouchToStart", true);
			m_TextProgress = this.GetComponentInChildren<Text>("TextProgress", true);
			m_ProgressBar = this.GetComponentInChildren<Image>("ImageProgressBar", true);
			m_ProgressPanel = this.GetComponentInChildren<RectTransform>("ProgressPanel", true);
			
			m_TextTouchToStart.gameObject.SetActive(false);
			m_ImageTouchToStart.gameObject.SetActive(false);
			m_ProgressPanel.gameObject.SetActive(true);
		}

		private IEnumerator LoadScene_Coroutine(string sceneName)
		{
			// Waiting one frame lets Start, which runs once the overlay is active, cache the UI
			// references that SetProgress uses.
			yield return null;

			m_IsSceneReady = false;
			this.SetProgress(0f);

			yield return new WaitForSeconds(0.5f);

			var async = SceneManager.LoadSceneAsync(sceneName);
			async.allowSceneActivation = false;

			// With activation held off, Unity's progress stops at 0.9; allowing activation then
			// lets it reach isDone. The label pads to two digits, e.g. 0.05 shows as 05 %.
			while (!async.isDone)
			{
				this.SetProgress(async.progress);

				if (async.progress >= 0.9f)
				{
					async.allowSceneActivation = true;
				}

				yield return null;
			}

			// InitializeScene does work only until it has found the scene; later calls return at
			// once while this loop waits for IsReady.
			while (!(m_Scene != null && m_Scene.IsReady))
			{
				this.InitializeScene();
				yield return null;
			}

			this.StartGame();
		}

		private void SetProgress(float progress)
		{
			m_LoadingProgress = progress;
			m_TextProgress.text = "{0:00} %".FormatWith(progress * 100f);

			m_ProgressBar.fillAmount = progress;
		}

		private void InitializeScene()
		{
			if (m_IsSceneInitialized)
			{
				return;
			}

			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				var scene = SceneManager.GetSceneAt(i);
				if (scene.name != m_SceneName)
				{
					continue;
				}

				var rootObjects = scene.GetRootGameObjects();
				// The root object named scene in any letter case must carry the IScene component;
				// without it the search stops and is retried next frame.
				var sceneObject = Array.Find(rootObjects, obj => obj.name.ToLower() == "scene");
				if (sceneObject == null)
				{
					break;
				}

				var iscene = sceneObject.GetComponent<IScene>();
				iscene.Initialize();

				m_IsSceneInitialized = true;
				m_Scene = iscene;
				break;
			}
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (!m_IsWaitingForPlayerStart)
			{
				return;
			}

			m_Scene.Start();

			this.gameObject.SetActive(false);

			m_IsWaitingForPlayerStart = false;

		}

		private void StartGame()
		{
			m_Scene.Start();
			this.gameObject.SetActive(false);

			m_IsWaitingForPlayerStart = false;
		}
	}
}
