// Stand-in for Unity's UnityEngine.Camera (the engine is absent here): no rendering; keeps the field of view,
// finds the main camera and projects world points to the Screen stand-in's pixels.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first enabled camera tagged "MainCamera" in the loaded scenes (Unity's rule).
		public static Camera main
		{
			get
			{
				foreach (GameObject go in SceneManager.AllLoadedGameObjects())
				{
					if (!go.CompareTag("MainCamera") || !go.activeInHierarchy)
					{
						continue;
					}
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		// Perspective projection: x, y in pixels from the bottom-left corner, z = distance along the view direction.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float depth = view.z == 0f ? 1e-6f : view.z;
			float ndcX = view.x / (depth * tanHalf * aspect);
			float ndcY = view.y / (depth * tanHalf);
			return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, view.z);
		}
	}
}
