// Stand-in for Easy Touch Controls' ETCTouchPad (the plugin is absent here): the game only looks the component up, so it has no members.
using UnityEngine;

public class ETCTouchPad : MonoBehaviour
{
}
