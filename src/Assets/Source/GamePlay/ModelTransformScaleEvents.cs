/// <summary>
/// Event payloads for a model transform scale being added or removed, each carrying the overrider,
/// the hook ID and the scale asset involved.
/// </summary>
public class ModelTransformScaleAddedEvent : EventParams
{
    public ModelTransformScaleOverrider ModelTransformScaleOverrrider;
    public ModelHookID ModelHookID;
    public ModelTransformScale ModelTransformScale;
}

public class ModelTransformScaleRemovedEvent : EventParams
{
    public ModelTransformScaleOverrider ModelTransformScaleOverrrider;
    public ModelHookID ModelHookID;
    public ModelTransformScale ModelTransformScale;
}
