using System;
using System.Collections;
using System.Security;

namespace Zaldaren.Collections
{
	[Serializable]
	public abstract class SynchronizedCollectionBase : CollectionBase
	{
		public event SynchronizedCollectionEventHandler InsertComplete;
		public event SynchronizedCollectionEventHandler RemoveComplete;
		public event SynchronizedCollectionSetEventHandler SetComplete;
		public event EventHandler ClearComplete;

		/// <summary>
		/// Raised after a value has been set
		/// </summary>
		/// <param name="index"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			if (SetComplete != null) SetComplete(this, new SynchronizedCollectionSetEventArgs(index, oldValue, newValue));
		}

		/// <summary>
		/// Raised after a value has been inserted
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value)
		{
			if (InsertComplete != null) InsertComplete(this, new SynchronizedCollectionEventArgs(index, value));
		}

		/// <summary>
		/// Raised after a value has been removed
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value)
		{
			if (RemoveComplete != null) RemoveComplete(this, new SynchronizedCollectionEventArgs(index, value));
		}

		/// <summary>
		/// Raised after the collection is cleared
		/// </summary>
		protected override void OnClearComplete()
		{
			if (ClearComplete != null) ClearComplete(this, new EventArgs());
		}
	}
}
