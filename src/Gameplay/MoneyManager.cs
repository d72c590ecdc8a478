/*
 * Creates money for a pickup by instantiating the prefab under this manager, activating the copy,
 * then placing it.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class MoneyManager : GameplayManager
	{
		[SerializeField]
		private Money m_Prefab;

		public void PlaceMoneyFor(Pickup pickup)
		{
			var money = Object.Instantiate(m_Prefab, transform);
			money.SetActive(true);
			money.Place(pickup);
		}
	}
}
