/*
 * A place the player can use and leave, with flags for visibility, movement and availability.
 */
namespace Game.Gameplay
{
    public interface IHidingPlace
    {
        bool IsInvisibleAfterEnter { get; }
        bool CanMove { get; }
        bool CanUse { get; }
        Player Player { get; }

        void Use();
		void Leave();
    }
}
