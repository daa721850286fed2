public interface IComponentMatch<TComponent>
{
	bool Match(TComponent component);
}
