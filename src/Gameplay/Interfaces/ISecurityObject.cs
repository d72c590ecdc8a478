/*
 * A security object that can be switched off for a given duration.
 */
namespace Game.Gameplay
{
	public interface ISecurityObject
	{
		void Deactivate(float duration);
	}
}
