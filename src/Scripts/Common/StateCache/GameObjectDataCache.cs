/// <summary>
/// Lets an ObjectStateCache save and restore this object's transform, active flag and pooled state.
/// </summary>
public class GameObjectDataCache : AdditionalStateCache<GameObjectDataCacheRecord>
{
}
