/*
 * A component that is initialized once against the GameplayDirector.
 */
namespace Game.Gameplay
{
	public interface IGameplayComponent
	{
		void Initialize(GameplayDirector director);
	}
}
