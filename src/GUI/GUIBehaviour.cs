/*
 * Base for GUI pieces owned by Frontend, which calls Initialize with itself; subclasses fill in
 * the On hooks. Show and Hide switch the object's active state and then call the matching hook.
 */
using UnityEngine;

namespace Game.GUI
{
	public abstract class GUIBehaviour : MonoBehaviour
	{
		public bool IsInitialized { get; protected set; }
		protected Frontend Frontend { get; private set; }

		#region Virtual

		protected virtual void OnInitialize () { }

		protected virtual void OnUpdate () { }

		protected virtual void OnDeinitialize () { }

		protected virtual void OnShow () { }

		protected virtual void OnHide () { }

		#endregion

		#region Interface

		public void Show ()
		{
			SetActive (true);
			OnShow ();
		}

		public void Hide ()
		{
			SetActive (false);
			OnHide ();
		}

		#endregion

		#region Internal

		public void Initialize (Frontend frontend)
		{
			Frontend = frontend;

			// The hook runs before IsInitialized turns true, so overrides still see it false.
			OnInitialize ();

			IsInitialized = true;
		}

		public void Deinitialize ()
		{
			OnDeinitialize ();

			IsInitialized = false;
		}

		private void Update ()
		{
			// Unity calls Update whenever the object is active, even before Initialize, which is
			// why some overrides check IsInitialized.
			OnUpdate ();
		}

		private void OnDestroy ()
		{
			// OnDeinitialize also runs on destroy, so after Deinitialize it can run a second time
			// for the same object.
			OnDeinitialize ();
		}

		protected void SetActive (bool isActive)
		{
			gameObject.SetActive (isActive);
		}

		#endregion
	}
}
