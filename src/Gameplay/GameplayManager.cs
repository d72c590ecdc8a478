/*
 * Initialize stores the director, runs the subclass hook and only then sets IsInitialized, so the
 * flag is still false inside OnInitialize.
 */
namespace Game.Gameplay
{
	public abstract class GameplayManager : BaseBehaviour
	{
		public GameplayDirector GameplayDirector { get; private set; }

		public bool IsInitialized { get; private set; }

		#region Virtual

		protected virtual void OnInitialize(GameplayDirector director) { }

		#endregion

		#region Interface

		public void Initialize(GameplayDirector director)
		{
			GameplayDirector = director;

			OnInitialize(director);

			IsInitialized = true;
		}

		#endregion
	}
}
