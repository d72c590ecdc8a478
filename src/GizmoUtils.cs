/*
 * Gizmo helpers that draw an arrow as a shaft plus two head lines, and a colored wire sphere. Each
 * helper sets Gizmos.color and leaves it changed after drawing.
 */
using UnityEngine;

namespace Game
{
	public static class GizmoUtils
	{
		public static void DrawArrowForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle)
		{
			// This overload draws in whatever Gizmos color is current.
			DrawArrowForGizmo(pos, direction, Gizmos.color, arrowHeadLength, arrowHeadAngle);
		}

		public static void DrawArrowForGizmo(Vector3 pos, Vector3 direction, Color color, float arrowHeadLength, float arrowHeadAngle)
		{
			Gizmos.color = color;
			Gizmos.DrawLine(pos, pos + direction);

			// A zero direction leaves only the shaft, which is a point, because LookRotation needs
			// a non-zero direction.
			if (direction == Vector3.zero)
			{
				return;
			}

			var rotation = Quaternion.LookRotation(direction);
			// Each head line points back from the tip, swung by the angle either way about the
			// arrow's up axis. For example, an angle of 20 yaws by 200 and 160 degrees.
			var right = rotation * (Quaternion.Euler(0.0f, 180.0f + arrowHeadAngle, 0.0f) * Vector3.forward);
			var left = rotation * (Quaternion.Euler(0.0f, 180.0f - arrowHeadAngle, 0.0f) * Vector3.forward);

			Gizmos.DrawLine(pos + direction, pos + direction + right * arrowHeadLength);
			Gizmos.DrawLine(pos + direction, pos + direction + left * arrowHeadLength);
		}

		public static void DrawWireSphere(Vector3 center, float radius, Color color)
		{
			Gizmos.color = color;
			Gizmos.DrawWireSphere(center, radius);
		}
	}
}
