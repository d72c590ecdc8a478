// Stand-in for Unity's UnityEngine.ParticleSystem (the engine is absent here): particles are only drawn, never read back, so Play and Stop have nothing to do.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
