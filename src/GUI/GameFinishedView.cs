/*
 * Adds nothing to View; a view that relies on base behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class GameFinishedView: View
	{
	}
}
