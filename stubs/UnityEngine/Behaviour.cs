// Stand-in for Unity's UnityEngine.Behaviour (the engine is absent here): a component that can be enabled/disabled;
// changing `enabled` sends OnEnable/OnDisable like Unity.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				Lifecycle.Refresh(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && m_EnableCalled && !ReferenceEquals(m_GameObject, null) && m_GameObject.activeInHierarchy; }
		}

		internal override bool IsEnabledForMessages
		{
			get { return m_Enabled; }
		}
	}
}
