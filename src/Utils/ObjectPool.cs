using System;

/// <summary>
/// A pool of plain objects made with their parameterless constructor.
/// </summary>
public class ObjectPool<T> : Pool<T> where T : class, new()
{
    public ObjectPool(int poolSize)
        : base(poolSize)
    {
    }

    public ObjectPool(int poolSize, Action<T> resetFunction)
        : base(poolSize, resetFunction)
    {
    }

    protected override T GetNew()
    {
        return new T();
    }
}
