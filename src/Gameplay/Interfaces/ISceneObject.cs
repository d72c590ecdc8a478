/*
 * A scene object that is initialized and started with its scene and that reports when it can be
 * activated.
 */
namespace Game.Gameplay
{
	public interface ISceneObject
	{
		void Initialize(IScene scene);
		void Start(IScene scene);

		bool IsReadyForActivation { get; }
	}
}
