/*
 * Six wish priorities, from VeryLow at 0 up to Critical at 5.
 */
namespace Game.Settings
{
    public enum EWishPriority
	{
		VeryLow = 0,
		Low,
		Normal,
		High,
		VeryHigh,
		Critical
	}
}
