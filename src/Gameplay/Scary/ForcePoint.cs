/*
 * Marks a target point for a physical push. In the editor it is drawn as a magenta sphere and,
 * when it has a parent, as an arrow from the parent to this point.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class ForcePoint : BaseBehaviour
    {
        private void OnDrawGizmos()
        {
            GizmoUtils.DrawWireSphere(transform.position, 0.05f, Color.magenta);

            var parent = transform.parent;

            if (parent == null)
                return;

            GizmoUtils.DrawWireSphere(parent.position, 0.05f, Color.magenta);
            GizmoUtils.DrawArrowForGizmo(parent.position, transform.position - parent.position, Color.magenta, 0.25f, 20f);
        }
    }
}
