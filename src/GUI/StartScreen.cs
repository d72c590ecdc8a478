/*
 * Screen controller whose Initialize stores the frontend, caches its AudioSource and marks itself
 * initialized; Deinitialize does nothing.
 */
namespace Game.GUI
{
	using Game.Attributes;
	using UnityEngine;
	using Game.Gameplay;

	internal sealed class StartScreen: MonoBehaviour, IScreenController
	{
		private bool m_IsInitialized;
		private AudioSource m_Audio;
		Frontend m_Frontend;

		void IScreenController.Initialize(Frontend frontend)
		{
			m_Frontend = frontend;
			m_Audio = this.GetComponent<AudioSource>();
			m_IsInitialized = true;
		}

		void IScreenController.Deinitialize()
		{
		}
	}
}
