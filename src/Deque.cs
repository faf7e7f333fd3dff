using UnityEngine;

/// <summary>
/// A double-ended queue on a ring buffer that doubles when full. Index 0 is the head; reading by
/// index is O(1), as the level grid is read all the time.
/// </summary>
public class Deque<T>
{
	T[] items = new T[16];
	int head;
	int count;

	public int Count
	{
		get { return count; }
	}

	public T this[int index]
	{
		get
		{
			if (index < 0 || index >= count)
			{
				throw new System.ArgumentOutOfRangeException("index");
			}
			return items[(head + index) % items.Length];
		}
	}

	public void AddToHead(T item)
	{
		grow();
		head = (head + items.Length - 1) % items.Length;
		items[head] = item;
		count++;
	}

	public void AddToTail(T item)
	{
		grow();
		items[(head + count) % items.Length] = item;
		count++;
	}

	public void Add(T item)
	{
		AddToTail(item);
	}

	public T RemoveFromHead()
	{
		T item = this[0];
		items[head] = default(T);
		head = (head + 1) % items.Length;
		count--;
		return item;
	}

	public T RemoveFromTail()
	{
		T item = this[count - 1];
		items[(head + count - 1) % items.Length] = default(T);
		count--;
		return item;
	}

	void grow()
	{
		if (count < items.Length)
		{
			return;
		}
		T[] bigger = new T[items.Length * 2];
		for (int i = 0; i < count; i++)
		{
			bigger[i] = this[i];
		}
		items = bigger;
		head = 0;
	}
}
