// Stand-in for Unity's UnityEngine.Renderer (the engine is absent here): nothing is drawn; keeps enabled and the shared material.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		// a blank material, as a renderer in a scene has one
		public Material sharedMaterial = new Material();

		internal override bool IsEnabledForMessages
		{
			get { return enabled; }
		}
	}
}
