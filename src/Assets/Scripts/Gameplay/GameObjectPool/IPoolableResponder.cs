public interface IPoolableResponder
{
	void OnReturnedToPool();
}
