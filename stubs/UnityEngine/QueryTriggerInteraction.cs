// Stand-in for Unity's UnityEngine.QueryTriggerInteraction (the engine is absent here): whether a Physics query sees trigger colliders.
namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		Ignore = 1,
		Collide = 2
	}
}
