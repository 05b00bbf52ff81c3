/*
 * Marks an entity whose version can be raised through IncrementVersion.
 */
namespace QuateLio
{
    public interface IVersionedEntity
	{
        void IncrementVersion();
	}
}
