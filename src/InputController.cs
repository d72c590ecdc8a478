/*
 * On Start, caches the joystick and touch pad found on this object or its children, for movement
 * and look input.
 */
using UnityEngine;

namespace Game
{
	public class InputController : MonoBehaviour
	{
		ETCJoystick m_MovementControl;
		ETCTouchPad m_LookControl;

		// Use this for initialization
		void Start ()
		{
			m_MovementControl = GetComponentInChildren<ETCJoystick>();
			m_LookControl = GetComponentInChildren<ETCTouchPad>();
		}
	}
}
