/*
 * Exposes an IList<T> as IReadOnlyList<T> by forwarding enumeration, Count and the indexer to the
 * wrapped list. Changes made to that list elsewhere still show through.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Text
{
	/// <summary>
	/// This class provides a read only collection interface to an IList.
	/// </summary>
	public class ReadOnlyListWrapper<T>: IReadOnlyList<T>
	{
		private readonly IList<T> inner;

		public ReadOnlyListWrapper(IList<T> inner)
		{
			// Rejecting null here lets every member forward to inner without its own check.
			if(inner == null)
				throw new ArgumentNullException("inner");

			this.inner = inner;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return inner.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return inner.Count;
			}
		}

		public T this[int index]
		{
			get
			{
				return inner[index];
			}
		}
	}
}
