// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) (the engine is absent here):
// scenes are built by builders that the host registers by name; a single load destroys the other scenes'
// objects except DontDestroyOnLoad ones; loads complete at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	// The engine-side record of a scene (Scene is a handle to it, as in Unity).
	internal sealed class SceneData
	{
		internal readonly string m_Name;
		internal readonly List<GameObject> m_Roots = new List<GameObject>();
		internal bool isLoaded = true;

		internal SceneData(string name)
		{
			m_Name = name;
		}
	}

	public struct Scene
	{
		internal readonly SceneData m_Data;

		internal Scene(SceneData data)
		{
			m_Data = data;
		}

		public string name
		{
			get { return m_Data == null ? null : m_Data.m_Name; }
		}

		public GameObject[] GetRootGameObjects()
		{
			if (m_Data == null || !m_Data.isLoaded)
			{
				return new GameObject[0];
			}
			return m_Data.m_Roots.ToArray();
		}
	}

	public static class SceneManager
	{
		private sealed class PendingLoad
		{
			internal string m_Name;
			internal LoadSceneMode m_Mode;
			internal AsyncOperation m_Operation;
		}

		private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		private static readonly List<SceneData> s_Loaded = new List<SceneData>();
		private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
		private static SceneData s_DontDestroyOnLoad;
		private static SceneData s_Active;
		private static SceneData s_Building;

		#region Host-facing

		// LoadScene/LoadSceneAsync of this name create a new scene and run build(); every root GameObject created
		// during build() belongs to that scene.
		public static void RegisterBuilder(string sceneName, Action build)
		{
			s_Builders[sceneName] = build;
		}

		#endregion

		#region Unity API

		public static int sceneCount
		{
			get { return s_Loaded.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(ActiveScene());
		}

		public static Scene GetSceneAt(int index)
		{
			if (index < 0 || index >= s_Loaded.Count)
			{
				throw new ArgumentException("Invalid scene index " + index);
			}
			return new Scene(s_Loaded[index]);
		}

		// The load completes at the start of the next frame.
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Enqueue(sceneName, mode, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		// Progress goes to 0.9 at the next frame; the scene is built at the first frame start at which
		// allowSceneActivation is true, and then isDone becomes true.
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation operation = new AsyncOperation();
			return Enqueue(sceneName, mode, operation) ? operation : null;
		}

		#endregion

		#region Engine glue

		private static bool Enqueue(string sceneName, LoadSceneMode mode, AsyncOperation operation)
		{
			if (sceneName == null || !s_Builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return false;
			}
			s_Pending.Add(new PendingLoad { m_Name = sceneName, m_Mode = mode, m_Operation = operation });
			return true;
		}

		// Called by Application.RunFrame at the start of a frame.
		internal static void ProcessPendingLoads()
		{
			PendingLoad[] pending = s_Pending.ToArray();
			foreach (PendingLoad load in pending)
			{
				AsyncOperation operation = load.m_Operation;
				if (operation != null)
				{
					if (operation.m_Progress < 0.9f)
					{
						operation.m_Progress = 0.9f;
					}
					if (!operation.allowSceneActivation)
					{
						continue;
					}
				}
				s_Pending.Remove(load);
				Build(load.m_Name, load.m_Mode);
				if (operation != null)
				{
					operation.m_Progress = 1f;
					operation.m_IsDone = true;
				}
			}
		}

		private static void Build(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in s_Loaded.ToArray())
				{
					Unload(old);
				}
				Time.ResetLevelTime();
			}
			SceneData scene = new SceneData(sceneName);
			s_Loaded.Add(scene);
			if (mode == LoadSceneMode.Single || s_Active == null)
			{
				s_Active = scene;
			}

			SceneData previousBuilding = s_Building;
			bool previousDeferred = Lifecycle.s_Deferred;
			s_Building = scene;
			Lifecycle.s_Deferred = true;
			try
			{
				s_Builders[sceneName]();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Building = previousBuilding;
				Lifecycle.s_Deferred = previousDeferred;
			}

			// Unity: Awake and OnEnable of the new scene's objects when the load completes
			foreach (GameObject root in scene.m_Roots.ToArray())
			{
				Lifecycle.RefreshHierarchy(root);
			}
		}

		private static void Unload(SceneData scene)
		{
			foreach (GameObject root in scene.m_Roots.ToArray())
			{
				Lifecycle.DestroyNow(root);
			}
			scene.m_Roots.Clear();
			scene.isLoaded = false;
			s_Loaded.Remove(scene);
			if (s_Active == scene)
			{
				s_Active = null;
			}
		}

		// Before any load, Unity has an untitled active scene; objects created outside builders go to the active scene.
		private static SceneData ActiveScene()
		{
			if (s_Active == null)
			{
				s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
				if (s_Active == null)
				{
					s_Active = new SceneData(string.Empty);
					s_Loaded.Add(s_Active);
				}
			}
			return s_Active;
		}

		internal static SceneData SceneForNewObject()
		{
			return s_Building ?? ActiveScene();
		}

		internal static SceneData SceneOf(GameObject go)
		{
			if (ReferenceEquals(go, null))
			{
				return null;
			}
			return go.m_Transform.root.m_GameObject.m_Scene;
		}

		internal static void AddRoot(GameObject go, SceneData scene)
		{
			go.m_Scene = scene;
			if (scene != null && !scene.m_Roots.Contains(go))
			{
				scene.m_Roots.Add(go);
			}
		}

		internal static void RemoveRoot(GameObject go)
		{
			if (go.m_Scene != null)
			{
				go.m_Scene.m_Roots.Remove(go);
			}
			go.m_Scene = null;
		}

		internal static void MoveToDontDestroyOnLoad(GameObject go)
		{
			if (s_DontDestroyOnLoad == null)
			{
				s_DontDestroyOnLoad = new SceneData("DontDestroyOnLoad");
			}
			if (go.m_Scene == s_DontDestroyOnLoad)
			{
				return;
			}
			RemoveRoot(go);
			AddRoot(go, s_DontDestroyOnLoad);
		}

		// Loaded scenes followed by the DontDestroyOnLoad scene.
		private static List<SceneData> AllLoadedScenes()
		{
			List<SceneData> scenes = new List<SceneData>(s_Loaded);
			if (s_DontDestroyOnLoad != null)
			{
				scenes.Add(s_DontDestroyOnLoad);
			}
			return scenes;
		}

		internal static List<GameObject> AllLoadedRoots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (SceneData scene in AllLoadedScenes())
			{
				roots.AddRange(scene.m_Roots);
			}
			return roots;
		}

		// Every live GameObject of the loaded scenes, in hierarchy order.
		internal static List<GameObject> AllLoadedGameObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject root in AllLoadedRoots())
			{
				Collect(root.m_Transform, result);
			}
			return result;
		}

		private static void Collect(Transform node, List<GameObject> result)
		{
			if (!Object.IsAlive(node.m_GameObject))
			{
				return;
			}
			result.Add(node.m_GameObject);
			foreach (Transform child in node.m_Children)
			{
				Collect(child, result);
			}
		}

		#endregion
	}
}
