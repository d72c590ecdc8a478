// Stand-in for Unity's UnityEngine.QueryTriggerInteraction (the engine is absent here): whether a Physics query sees trigger colliders (UseGlobal = yes, Unity's default queriesHitTriggers).
namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}
}
