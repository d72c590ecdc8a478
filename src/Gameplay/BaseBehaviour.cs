/*
 * MonoBehaviour base that turns Unity's Start and Update messages into overridable OnStart and
 * OnUpdate hooks, and gives short access to the transform's position, its forward and GameObject
 * activation.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class BaseBehaviour : MonoBehaviour
	{
		#region Properties

		public Vector3 Position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Vector3 Forward
		{
			get { return transform.forward; }
			set { transform.forward = value; }
		}

		#endregion

		#region Virtual

		protected virtual void OnStart() { }

		protected virtual void OnUpdate() { }

		#endregion

		#region Interface

		public void SetActive(bool value)
		{
			gameObject.SetActive(value);
		}

		public void SetPositionAndRotation(Vector3 position, Vector3 forward)
		{
			Position = position;
			Forward = forward;
		}

		#endregion

		#region Internal

		private void Start()
		{
			OnStart();
		}

		private void Update()
		{
			OnUpdate();
		}

		#endregion
	}
}
