/*
 * A scene that is initialized, then started, and that reports when it is ready.
 */
namespace Game.Gameplay
{
	public interface IScene
	{
		bool IsReady { get; }
		void Initialize();
		void Start();
	}
}
