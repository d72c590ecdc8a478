/*
 * Marks a teleport destination in the editor with a magenta sphere and an arrow along its forward
 * axis; the sphere grows from 0.25 to 0.35 while the object is selected.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class TeleportPoint : BaseBehaviour
    {
        private void OnDrawGizmos()
        {
            DrawGizmos(Color.magenta, 0.25f);
        }
        private void OnDrawGizmosSelected()
        {
            DrawGizmos(Color.magenta, 0.35f);
        }

        private void DrawGizmos(Color color, float radius)
        {
            Gizmos.color = color;
            Gizmos.DrawSphere(transform.position, radius);

            GizmoUtils.DrawArrowForGizmo(transform.position, transform.forward, 0.25f, 20f);
        }
    }
}
