/*
 * Abstract base of every spawn point that draws its editor gizmos. It draws a sphere in the editor
 * color, sized by GizmoRadius, which subclasses may override, and a forward arrow. Selecting the
 * point adds a sphere 1.5 times larger.
 */
using UnityEngine;

namespace Game.Gameplay
{	
	public abstract class SpawnPoint : BaseBehaviour 
	{
		// FIELDS: --------------------------------------------------------------------
		private const float RADIUS = 0.2f;

		// INSPECTOR: -----------------------------------------------------------------
		[Header("Editor")]
		[SerializeField] private Color m_EditorColor = Color.white;
		
		// PROPERTIES: ----------------------------------------------------------------
		
		/// <summary>
		/// Radius used in gizmos.
		/// </summary>
		protected virtual float GizmoRadius => RADIUS;

		// MonoBehaviour METHODS: -----------------------------------------------------

		private void OnDrawGizmos()
		{
			Gizmos.color = m_EditorColor;
			Gizmos.DrawSphere(transform.position, GizmoRadius);
			// The color is reset so that the arrow is drawn white.
			Gizmos.color = Color.white;

			GizmoUtils.DrawArrowForGizmo(Position, Forward * 0.5f, 0.25f, 20f);
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.color = m_EditorColor;
			Gizmos.DrawSphere(transform.position, GizmoRadius * 1.5f);
		}
	}
}
