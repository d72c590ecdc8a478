// Stand-in for Unity's asset types Sprite, AudioClip, Font, Flare and Material (the engine is absent here):
// blank placeholders that only carry a name (Resources.Load resolves asset references to them by name).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}

	public sealed class AudioClip : Object
	{
		// placeholders have no samples
		public float length
		{
			get { return 0f; }
		}
	}

	public class Font : Object
	{
	}

	public sealed class Flare : Object
	{
	}

	public class Material : Object
	{
		// nothing is drawn here, so a texture offset has no effect
		public void SetTextureOffset(string name, Vector2 value)
		{
		}
	}
}
