/*
 * Delegate shapes for creating a cacheable object by id and returning it to its cache.
 */
namespace Game
{
    public delegate ICacheableObject CreateItemDelegate(string id);
    public delegate void ReturnToCacheDelegate(ICacheableObject item);
}
