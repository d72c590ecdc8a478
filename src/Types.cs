/*
 * Shared enums for price tiers, abilities, movement modes, difficulty, control scheme and reason
 * for leaving a game.
 */
namespace Game
{
    public enum EPriceType
    {
        Low,
        Normal,
        High,
        Luxury,
    }

    public enum EAbility
    {
        Unknown,
        Scan,
        Decoy
    }

    public enum EMovementType
    {
        None,
        Walk,
        Run,
        Stealth
    }

    public enum EDifficulty
    {
        Practice,
        Easy,
        Normal,
        Hard,

        /// <summary>
        /// Pinned at 99, so it stays clear of any values added after Hard.
        /// </summary>
        DEBUG = 99,
    }

    public enum EControlType
    {
        KeyboardMouse,
        Touch
    }

    public enum EExitGameReason
    {
        Succes,
        GameOver,
        Exit,
    }
}
