/*
 * Drops the height so vectors compare in the horizontal x–z plane.
 */
using UnityEngine;

public static class VectorExtensions
{
	public static Vector3 To2D(this Vector3 vector)
	{
		return new Vector3(vector.x, 0, vector.z);
	}
}
