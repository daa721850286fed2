using System;

[Serializable]
public abstract class Optional<T>
{
	public bool IsUsed;
	public T Value;
}
