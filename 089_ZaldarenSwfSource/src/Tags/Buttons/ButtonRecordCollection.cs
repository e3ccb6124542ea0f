/*
 * Typed wrapper over CollectionBase that stores ButtonRecord entries and casts them on indexed
 * reads. DefineButton reads and writes its records in this list's order.
 */
using System;
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Buttons
{
	public sealed class ButtonRecordCollection : CollectionBase
	{
		public int Add(ButtonRecord r)
		{
			return List.Add(r);
		}

		public void Insert(int i, ButtonRecord r)
		{
			List.Insert(i, r);
		}

		public void Remove(ButtonRecord r)
		{
			List.Remove(r);
		}

		public int IndexOf(ButtonRecord r)
		{
			return List.IndexOf(r);
		}

		public ButtonRecord this[int i]
		{
			get
			{
				return ((ButtonRecord)(List[i]));
			}
			set
			{
				List[i] = value;
			}
		}
	}
}
