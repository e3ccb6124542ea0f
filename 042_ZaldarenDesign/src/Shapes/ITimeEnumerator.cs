using System.Collections;
using Zaldaren.Timeline.Interfaces.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Walks the list by index with no version check, so changes to the list during a foreach are not
/// detected.
/// </summary>
[Serializable]
internal struct ITimeEnumerator(IReadOnlyList<ITime> list) : IEnumerator<ITime>
{
	private int index;

	private ITime? current;

	/// <summary>
	/// Dispose is called when the foreach loop finishes.
	/// </summary>
	public void Dispose()
	{
	}

	/// <summary>
	/// Route the current item through the foreach loop.
	/// </summary>
	public bool MoveNext()
	{
		// The uint cast folds a negative index into the same bounds test as one past the end.
		if ((uint)index < (uint)list.Count)
		{
			current = list[index];
			index++;
			return true;
		}

		return MoveNextRare();
	}

	/// <summary>
	/// Rare path for MoveNext
	/// </summary>
	private bool MoveNextRare()
	{
		// Count + 1 marks the finished state, which the non-generic Current uses to throw.
		index = list.Count + 1;
		current = null;
		return false;
	}

	/// <summary>
	/// The current item in the collection.
	/// </summary>
	public ITime Current => current!;

	object IEnumerator.Current
	{
		get
		{
			// Throws before the first MoveNext and after the end, matching the usual enumerator
			// contract.
			if (index is 0 || index == list.Count + 1)
			{
				throw new InvalidOperationException();
			}

			return Current;
		}
	}

	/// <summary>
	/// Reset the iterator.  Required by the interface.
	/// </summary>
	void IEnumerator.Reset()
	{
		index = 0;
		current = null;
	}
}
