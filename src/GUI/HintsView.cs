/*
 * Empty view type whose behavior comes entirely from View.
 */
using UnityEngine.UI;
using UnityEngine.Events;

using Game.Gameplay;

namespace Game.GUI
{
	public class HintsView : View 
	{}
}
