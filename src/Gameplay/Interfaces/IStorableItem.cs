/*
 * Declares an empty interface; implementing types get no members from it.
 */
namespace Game.Gameplay
{
	public interface IStorableItem
	{
	}
}
