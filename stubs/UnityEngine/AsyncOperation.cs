// Stand-in for Unity's UnityEngine.AsyncOperation (the engine is absent here): progress of a scene load
// driven by SceneManager at frame starts (0.9 while waiting for allowSceneActivation, then done).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal float m_Progress;
		internal bool m_IsDone;

		public AsyncOperation()
		{
			allowSceneActivation = true;
		}

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}

		public bool allowSceneActivation { get; set; }
	}
}
