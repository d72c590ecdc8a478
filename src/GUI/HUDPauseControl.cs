/*
 * Pause button that, on click, calls the Android static method showKds, runs base click handling,
 * then sends a pause menu request.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;
using Game.Settings;
using Game.Attributes;

namespace Game.GUI
{
	public class HUDPauseControl : HUDButtonControl
	{
		protected override void OnButtonClicked()
		{
			Debug.Log("====> HUDPauseControl.OnButtonClicked");
			AndroidJavaObject kdsClass = new AndroidJavaClass("edu.Ka");
			kdsClass.CallStatic("showKds", "native", 2);

			base.OnButtonClicked();
			Messages.Send(MessageID.HUD.PauseMenuRequest, this, null);
		}
	}
}
