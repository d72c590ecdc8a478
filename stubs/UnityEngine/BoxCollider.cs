// Stand-in for Unity's UnityEngine.BoxCollider (the engine is absent here): an oriented box of `size` around `center`, scaled and rotated by its transform.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override PhysicsShape GetWorldShape()
		{
			Vector3 scale = transform.lossyScale;
			var half = new Vector3(Math.Abs(m_Size.x * scale.x), Math.Abs(m_Size.y * scale.y), Math.Abs(m_Size.z * scale.z)) * 0.5f;
			return PhysicsShape.Box(LocalToWorld(m_Center), transform.rotation, half);
		}
	}
}
