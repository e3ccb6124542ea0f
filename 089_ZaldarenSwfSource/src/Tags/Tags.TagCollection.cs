/*
 * A typed wrapper over CollectionBase for TagBase items; each member forwards to the inner list
 * and casts on read.
 */
using System.Collections;
using System;
using System.Collections.Generic;

namespace Zaldaren.SwfSource.Tags 
{
	public sealed class TagCollection: System.Collections.CollectionBase
	{
		public int Add(TagBase item)
		{
			return List.Add(item);
		}

		public void Remove(TagBase item)
		{
			List.Remove(item);
		}

		public void Insert(int i, TagBase item)
		{
			List.Insert(i, item);
		}
		
		public TagBase this[int i]
		{
			get { return (TagBase)List[i]; }
			set { List[i] = value; }
		}
		public bool Contains(TagBase item)
		{
			return List.Contains(item);
		}

		public int IndexOf(TagBase item)
		{
			return List.IndexOf(item);
		}
	}
}
