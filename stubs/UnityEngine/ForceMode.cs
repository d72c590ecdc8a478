// Stand-in for Unity's UnityEngine.ForceMode (the engine is absent here): how Rigidbody.AddForce applies its vector.
namespace UnityEngine
{
	/// <summary>
	/// Only Impulse and VelocityChange exist; Unity also has Force and Acceleration.
	/// </summary>
	public enum ForceMode
	{
		Impulse = 1,
		VelocityChange = 2
	}
}
