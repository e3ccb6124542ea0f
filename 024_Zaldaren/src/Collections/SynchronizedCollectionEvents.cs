/*
 * Event data for collection notifications: one type carries the index and item of an insert or
 * remove, the other the index with the replaced and replacing values of a set. Each type's
 * constructor fills its fields, and they are read-only afterwards.
 */
using System;

namespace Zaldaren.Collections
{
	public class SynchronizedCollectionEventArgs : EventArgs
	{
		private int index;
		private object value;

		public SynchronizedCollectionEventArgs(int index, object value) : base()
		{
			this.index = index;
			this.value = value;
		}

		public int Index
		{
			get { return index; }
		}

		public object Value
		{
			get { return value; }
		}
	}

	public class SynchronizedCollectionSetEventArgs : EventArgs
	{
		private int index;
		private object oldvalue;
		private object newvalue;

		public SynchronizedCollectionSetEventArgs(int index, object oldvalue, object newvalue) : base()
		{
			this.index = index;
			this.oldvalue = oldvalue;
			this.newvalue = newvalue;
		}

		public int Index
		{
			get { return index; }
		}

		public object OldValue
		{
			get { return oldvalue; }
		}

		public object NewValue
		{
			get { return newvalue; }
		}
	}
}
