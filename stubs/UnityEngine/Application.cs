// Stand-in for Unity's UnityEngine.Application (the engine is absent here): app facts the code reads, OpenURL
// (logged only), and RunFrame, the one host-facing member Unity lacks: it runs one frame of the player loop.
namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; }

		// the Android package name, as the ad shim's class name (com.garrara.ShoppingMadness.vivo.a) suggests
		public static string identifier
		{
			get { return "com.garrara.ShoppingMadness"; }
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL(" + url + ")");
		}

		// Host-facing: runs one frame of the given length, in Unity's order.
		public static void RunFrame(float deltaTime)
		{
			Lifecycle.s_Deferred = false;
			Input.BeginFrame();
			SceneManagement.SceneManager.ProcessPendingLoads();
			Time.Advance(deltaTime);
			Lifecycle.ActivationPass();
			Lifecycle.StartPass();
			Lifecycle.UpdatePass("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Lifecycle.StartPass();
			Lifecycle.UpdatePass("Update");
			Coroutines.RunPhase();
			Lifecycle.UpdatePass("LateUpdate");
			Lifecycle.ProcessPendingDestroys();
			Input.EndFrame();
		}
	}
}
