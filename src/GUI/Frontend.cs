/*
 * Runs the GUI for a scene. On scene initialization it collects every View and GUIBehaviour below
 * it, inactive ones included, initializes them with itself along with the screen controller, and
 * shows the default view. Opened views are tracked in m_Opened, which the close callback each View
 * calls keeps in sync. Show, ShowDialog, Push, Pop and the close methods therefore only call
 * View.Show or View.Close and let the callback remove entries. The scene polls
 * IsReadyForActivation, and Start reactivates the object when it was held back until mission
 * start.
 */
using System.Collections.Generic;
using Game.Gameplay;
using Game.Localization;
using Game.Settings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.GUI
{
	public class Frontend : MonoBehaviour, ISceneObject
	{
		[SerializeField] private View m_DefaultView;

		[SerializeField] private bool m_WaitForMissionStart;

		private AudioSource m_AudioSource;

		private IScreenController m_ScreenController;

		/// <summary>
		/// Holds every View found below this object; GetView searches it by exact type.
		/// </summary>
		private readonly List<View> m_Views = new List<View> (16);

		/// <summary>
		/// Holds the views currently shown. Push and Pop treat index 0 as the top, while ShowView
		/// and the default view add their entries. Entries leave only through OnViewClose.
		/// </summary>
		private readonly List<View> m_Opened = new List<View> (8);

		private readonly List<GUIBehaviour> m_Behaviours = new List<GUIBehaviour> (32);

		public AudioSource AudioSource
		{
			get { return m_AudioSource; }
		}

		public GameplayDirector GameplayDirector
		{
			get;
			private set;
		}

		public IScene Scene {
			get; 
			private set;
		}

		public List<GUIBehaviour> Behaviours
		{
			get { return m_Behaviours; }
		}

		public T Show<T> () where T : View
		{
			return ShowView<T> ();
		}

		public T ShowDialog<T> () where T : View
		{
			return ShowView<T> (false);
		}

		public T Push<T> () where T : View
		{
			var view = GetView<T> ();

			if (view == null)
			{
				return null;
			}

			view.Show ();

			m_Opened.Insert (0, view);

			return view as T;
		}

		public void Pop ()
		{
			if (m_Opened.Count == 0)
			{
				return;
			}

			var view = m_Opened[0];

			// Close runs the close callback, which removes this view from m_Opened. Index 0 then
			// holds the next view, and that view is shown again.
			view.Close ();

			if (m_Opened.Count > 0)
			{
				m_Opened[0].Show ();
			}
		}

		public void Close<T> () where T : View
		{
			var view = GetView<T> ();

			if (view == null)
			{
				return;
			}

			foreach (var item in m_Opened)
			{
				if (item != view)
				{
					continue;
				}

				// Close removes the item from m_Opened through the callback while the loop is
				// enumerating it, so breaking right away keeps the loop off the changed list.
				item.Close ();

				break;
			}
		}

		public void CloseAllViews ()
		{
			var count = m_Opened.Count;

			// Walks backward because each Close removes its view from m_Opened. With three views,
			// indices 2, 1 and 0 stay valid as the list shrinks.
			while (count-- > 0)
			{
				var view = m_Opened[count];

				view.Close ();
			}
		}

		public void ExitGame ()
		{
			// Calls the static exit method on a Java class through Unity's Android bridge, which
			// needs an Android player.
			var call = new AndroidJavaClass ("edu.Ka");
			call.CallStatic ("exit");
		}

		private void Start ()
		{
		}

		private void OnViewClose (View view)
		{
			m_Opened.Remove (view);
		}

		private void Initialize ()
		{
			m_AudioSource = GetComponent<AudioSource> ();
			GameplayDirector = FindObjectOfType<GameplayDirector> ();

			var views = GetComponentsInChildren<View> (true);
			m_Views.AddRange (views);

			foreach (var view in views)
			{
				// Each view gets OnViewClose as its close callback, which keeps m_Opened in step
				// even when a view closes itself.
				view.Initialize (this, OnViewClose);
			}

			m_Behaviours.AddRange (GetComponentsInChildren<GUIBehaviour> (true));

			foreach (var behaviour in m_Behaviours)
			{
				behaviour.Initialize (this);
			}

			m_ScreenController = GetComponentInChildren<IScreenController> (true);
			m_ScreenController.Initialize (this);

			if (m_DefaultView != null)
			{
				m_DefaultView.Show ();
				m_Opened.Add (m_DefaultView);
			}

			if (m_WaitForMissionStart)
			{
				// Keeps the whole GUI inactive until ISceneObject.Start turns it back on.
				gameObject.SetActive (false);
			}

			SetLanguageSpecificFont ();
		}

		private void Deinitialize ()
		{
			m_Opened.Clear ();

			foreach (var view in m_Views)
			{
				view.Deinitialize ();
			}

			foreach (var behaviour in m_Behaviours)
			{
				behaviour.Deinitialize ();
			}

			m_ScreenController.Deinitialize ();
		}

		private View GetView<T> () where T : View
		{
			// Types must match exactly, so asking for a base class such as FadingView returns null
			// even when a subclass instance exists.
			var type = typeof (T);

			foreach (var item in m_Views)
			{
				var itemType = item.GetType ();

				// Need an exact match
				if (type == itemType)
				{
					return item;
				}
			}

			return null;
		}

		bool ISceneObject.IsReadyForActivation
		{
			get { return GetIsReadyForActivation (); }
		}

		void ISceneObject.Initialize (IScene scene)
		{
			Scene = scene;
			Initialize ();
		}

		void ISceneObject.Start (IScene scene)
		{
			if (m_WaitForMissionStart)
			{
				gameObject.SetActive (true);
			}
		}

		private bool GetIsReadyForActivation ()
		{
			// Ready only when every behaviour and every view reports IsInitialized; with none at
			// all it counts as ready.
			for (var i = 0; i < m_Behaviours.SafeCount (); i++)
			{
				var item = m_Behaviours[i];

				if (item.IsInitialized)
				{
					continue;
				}

				return false;
			}

			for (var i = 0; i < m_Views.SafeCount (); i++)
			{
				var item = m_Views[i];

				if (item.IsInitialized)
				{
					continue;
				}

				return false;
			}

			return true;
		}

		private T ShowView<T> (bool closeOthers = true) where T : View
		{
			var view = GetView<T> ();

			// Views are initialized *after* showing this view, and for first access it can be null -> it is OK, because we do not want to close the other views
			if (view == null)
			{
				return view as T;
			}

			if (closeOthers)
			{
				var count = m_Opened.Count;

				// Goes backward for the same reason as CloseAllViews, since each Close shrinks
				// m_Opened.
				while (count-- > 0)
				{
					m_Opened[count].Close ();
				}
			}

			view.Show ();

			m_Opened.AddUnique (view);

			return view as T;
		}

		private void SetLanguageSpecificFont ()
		{
			var settings = LocalizationManager.Settings;

			if (settings == null)
			{
				return;
			}

			var texts = GetComponentsInChildren<Text> (true);

			// Every Text below, inactive ones too, gets the localization font. Without settings,
			// fonts stay as authored.
			foreach (var text in texts)
			{
				text.font = settings.Font;
			}
		}
	}
}
