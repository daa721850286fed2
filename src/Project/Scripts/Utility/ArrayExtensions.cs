/// <summary>
/// Linear Contains that calls Equals on each element, so a null element throws; IsNullOrEmpty
/// treats null and zero length alike.
/// </summary>
public static class ArrayExtensions
{
	public static bool Contains<T>(this T[] array, T value)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			if (array[i].Equals(value))
				return true;
		}

		return false;
	}

	public static bool IsNullOrEmpty<T>(this T[] array)
	{
		return (array == null || array.Length == 0);
	}
}
