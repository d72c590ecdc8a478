/*
 * Something hidden that reports whether it has been discovered.
 */
namespace Game.Gameplay
{
	public interface ISecret
	{
		bool IsDiscovered { get; }
	}
}
