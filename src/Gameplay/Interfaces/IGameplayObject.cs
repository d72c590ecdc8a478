/*
 * An object bound to a GameplayDirector that can be initialized, deinitialized and reset.
 */
namespace Game.Gameplay
{
	public interface IGameplayObject
	{
		bool IsInitialized { get; }
		GameplayDirector GameplayDirector { get; }

		void Initialize(GameplayDirector director);
		void Deinitialize();

		void Reset();
	}
}
