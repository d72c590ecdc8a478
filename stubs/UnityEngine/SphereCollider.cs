// Stand-in for Unity's UnityEngine.SphereCollider (the engine is absent here): a sphere of `radius` around `center`, the radius scaled by the largest axis of the transform's scale.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		internal override PhysicsShape GetWorldShape()
		{
			Vector3 scale = transform.lossyScale;
			Vector3 c = LocalToWorld(m_Center);
			return PhysicsShape.Capsule(c, c, m_Radius * MaxAbs(scale.x, MaxAbs(scale.y, scale.z)));
		}
	}
}
