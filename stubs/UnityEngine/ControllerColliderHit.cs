// Stand-in for Unity's UnityEngine.ControllerColliderHit (the engine is absent here): the collider a CharacterController.Move ran into, sent with OnControllerColliderHit.
namespace UnityEngine
{
	public class ControllerColliderHit
	{
		private readonly Collider m_Collider;
		private readonly Vector3 m_MoveDirection;

		internal ControllerColliderHit(Collider collider, Vector3 moveDirection)
		{
			m_Collider = collider;
			m_MoveDirection = moveDirection;
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public GameObject gameObject
		{
			get { return m_Collider.gameObject; }
		}

		public Vector3 moveDirection
		{
			get { return m_MoveDirection; }
		}
	}
}
