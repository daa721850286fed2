/*
 * Fixed-size ring buffer where Add overwrites the oldest value once full and Count stops at
 * MaximumSize.
 */
using UnityEngine;

public class CircularArray<T>
{
	public int Count;
	public int MaximumSize;
	T[] mQueue;
	int mInsertionIndex;

	public CircularArray(int maximumSize)
	{
		MaximumSize = maximumSize;

		Reset();
		mQueue = new T[MaximumSize];
	}

	public void Add(T value)
	{
		mQueue[mInsertionIndex] = value;
		mInsertionIndex = (mInsertionIndex + 1) % MaximumSize;
		Count = Mathf.Min(Count + 1, MaximumSize);
	}

	public T IndexFromTail(int index)
	{
		// Tail counts from the oldest value: size 3 after adding a,b,c,d holds [d,b,c] with
		// insertion index 1, so IndexFromTail(0) = (1+3−3)%3 = 1 → b, and IndexFromHead(0) =
		// (1+3−1)%3 = 0 → d.
		int actualIndex = (((mInsertionIndex + MaximumSize) - Count) + index) % MaximumSize;
		return mQueue[actualIndex];
	}

	public T IndexFromHead(int index)
	{
		int actualIndex = (((mInsertionIndex + MaximumSize) - 1) - index) % MaximumSize;
		return mQueue[actualIndex];
	}

	public void Reset()
	{
		Count = 0;
		mInsertionIndex = 0;
	}
}
