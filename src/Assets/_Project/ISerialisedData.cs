public interface ISerialisedData<T> where T : class
{
	string ID { get; }

	string NewID();

	void Apply();

	void Update();

	void CopyTo(T target);
}
