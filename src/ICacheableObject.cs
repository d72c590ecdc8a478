/*
 * An object a cache stores by ID, with a callback it receives for returning itself.
 */
namespace Game
{
	public interface ICacheableObject
	{
		string ID { get; }
		ReturnToCacheDelegate ReturnToCache { set; }
	}
}
