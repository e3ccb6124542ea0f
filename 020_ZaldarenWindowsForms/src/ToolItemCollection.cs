/*
 * Keeps a typed, duplicate-free list of ToolItems for one Toolbox. Each item added through Add or
 * Insert, and each item stored through the indexer, gets its Toolbox set to the owner. Add returns
 * the existing index of a duplicate, and Insert moves an existing item to the new index.
 */
using System;
using System.Collections;

namespace Zaldaren.Windows.Forms
{
	public class ToolItemCollection : CollectionBase
	{
		private Toolbox toolbox;

		public int Add(ToolItem item)
		{
			if(Contains(item)) 
				return IndexOf(item);
			else 
				return List.Add(item);
		}
		public void Insert(int index, ToolItem item)
		{
			if(Contains(item)) 
				Remove(item);
			List.Insert(index, item);
		}
		public void Remove(ToolItem item)
		{
			List.Remove(item);
		}
		public ToolItem this[int index]
		{
			get { return (ToolItem) List[index]; } 
			set { List[index] = value; value.Toolbox = toolbox; }
		}
		public int IndexOf(ToolItem item)
		{
			return List.IndexOf(item);
		}
		public bool Contains(ToolItem item)
		{
			return List.Contains(item);
		}
		public void CopyTo(ToolItem[] array, int index)
		{
			List.CopyTo(array, index);
		}

		protected override void OnInsertComplete (int index, object value)
		{
			base.OnInsertComplete (index, value);
			ToolItem item = value as ToolItem;
			item.Toolbox = toolbox;
		}

		public ToolItemCollection(Toolbox toolBox) 
		{
			toolbox = toolBox;
		}
	}
}
