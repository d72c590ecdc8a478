/*
 * Enums for AI command and target types. RotateTo is pinned to 3, so no command has value 2.
 */
namespace Game.Gameplay.AI
{
	public enum ECommandType
	{
		Idle,
		GoTo,
		RotateTo = 3,
		Interact,
		Wait,
		ActivateObject,
		DeactivateObject,
        Dead,
        Despawn,
	}

	public enum ETargetType
	{
		None,
		Agent,
		Object,
		Position,
	}
}
