/*
 * Adds nothing to View; a view that has only base behaviour.
 */
namespace Game.GUI
{
	public class DummyView: View
	{
	}
}
