using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zaldaren.Collections
{
	[Serializable]
	public class SerializedCollectionBase : SynchronizedCollectionBase, ISerializable, IDeserializationCallback, IDisposable
	{
		#region Events
		private static readonly object EventDisposed = new object();
		private static readonly object EventDeserialized = new object();

		/// <summary>
		/// Occurs after Deserialization
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public event EventHandler Deserialized
		{
			add { Events.AddHandler(EventDeserialized, value); }
			remove { Events.RemoveHandler(EventDeserialized, value); }
		}

		/// <summary>
		/// Notification for deserialization
		/// </summary>
		internal void NotifyDeserialized()
		{
			OnDeserialized(EventArgs.Empty);	
		}

		/// <summary>
		/// Called when deserialization is complete
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDeserialized(EventArgs e)
		{
			if (events != null)
			{
				EventHandler handler = (EventHandler)events[EventDeserialized];
                if (handler != null) handler(this, e);
			}
		}
		#endregion Events

		private int version;

		/// <summary>
		/// Use this to determine if the collection is dirty
		/// </summary>
		public int Version
		{
			get 
			{
				return version;
			}
		}
		public virtual void MakeDirty()
		{
			System.Threading.Interlocked.Increment(ref version);
		}

		public CollectionItem this[int index]
		{
			get
			{
				return (CollectionItem) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		public int Add(CollectionItem item)
		{
			return InternalAdd(item);
		}
		
	

		private bool allowdups = false;
		[DefaultValue(false)]
		public bool AllowDups 
		{
			get 
			{
				return allowdups;
			}
			set 
			{
				allowdups = value;
			}
		}


		///	<summary>
		///		Checks the duplicates and if AllowsDups equals False, it adds the 
		///		item if it does not exist already. Otherwise it adds anyway.
		///	</summary>
		///		<param name="item">The item to add to the collection</param>
		protected internal virtual int InternalAdd(CollectionItem item)
		{
			if (item == null) return -1;

			if (this.AllowDups || !this.List.Contains(item))
			{
				return this.List.Add(item);
			}
			return this.List.IndexOf(item);
		}

		///	<summary>
		///		Checks the duplicates and if AllowsDups equals False, it Insert the 
		///		item at index if it does not exist already. Otherwise it inserts anyway.
		///	</summary>
		///		<param name="index">The index where the item will be inserted</param>
		///		<param name="item">The item to insert to the collection</param>
		protected void InternalInsert(int index, CollectionItem item)
		{
			if (item == null) return;

			if (this.AllowDups || !this.List.Contains(item))
			{
				this.List.Insert(index, item);
			}
		}

		///	<summary>
		///		Removes the existing item without calling clear on it
		///  </summary>
		///		<param name="item">The item to remove from the collection</param>
		protected internal void InternalRemove(CollectionItem item)
		{
			//removes a collection item
			//when this is called by a owned object it should not call clear.
			if (!this.IsDisposing)
			{
				if (this.List.Contains(item))
				{
					this.List.Remove(item);
				}
           }
		}
		
		///	<summary>
		///		Returns the index of item in the collection or -1 if the item is not found.
		///	</summary>
		///		<param name="item">The item to find in the collection</param>
		///	<returns>The index of the item found or -1 otherwise.</returns>
		protected internal virtual int InternalIndexOf(CollectionItem item)
		{
			return this.List.IndexOf(item);
		}

		/// <summary>
		/// A map to help with sync up of the collection
		/// </summary>
		private Hashtable collectionindex = new Hashtable();

		public virtual int IndexOf(Guid guid)
		{
			CollectionItem item = GetItem(guid);
			return (item != null) ? item.Index : -1;
		}
		

		protected CollectionItem GetItem(Guid guid)
		{
			if (collectionindex.Contains(guid))
			{
				return (CollectionItem) collectionindex[guid];
			}
			return null;
		}

		///	<summary>
		///		Moves an object already in the collection to the given index.
		///	</summary>
		///		<param name="index">The index where value will be moved to in the collection</param>
		///		<param name="value">The object to move in the collection</param>
		protected internal virtual void InternalMove(int index, object value)
		{
			
			int idx = this.InnerList.IndexOf(value);
			if (idx >= 0)
			{
				OnMoving(idx, value);
				this.InnerList.RemoveAt(idx);
				this.InnerList.Insert(index, value);
				OnMoveComplete(index, value);
			}

			this.MakeDirty();			
		}

		/// <summary>
		/// Called before the item is moved
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected virtual void OnMoving(int index, object value)
		{
				
		}
			
		/// <summary>
		/// Called after the item is finished moving
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected virtual void OnMoveComplete(int index, object value)
		{
			this.MakeDirty();
		}
		

		protected override void OnInsertComplete(int index, object value)
		{
			MakeDirty();
			CollectionItem item = (CollectionItem)value;
			if ((item.owner != null) && (item.owner != this))
			{
				item.owner.InternalRemove(item);
			}
			item.owner = this;
			collectionindex[item.Guid] = item;
			
			item.NotifyAdded();
			base.OnInsertComplete (index, value);
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			MakeDirty();			
			CollectionItem item = (CollectionItem)value;
			if (collectionindex.Contains(item.Guid))
			{
				collectionindex.Remove(item.Guid);
			}
			if (item.owner == this)
			{
				item.owner = null;
			}
			item.NotifyRemoved();
			base.OnRemoveComplete (index, value);
		}

		protected override void OnClearComplete()
		{
			MakeDirty();			
			collectionindex.Clear();
			base.OnClearComplete ();
		}



		/// <summary>
		/// Called before an item is removed
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected virtual void OnRemoving(int index, object value)
		{
			
		}

		protected override void OnClear()
		{
			MakeDirty();			
			if (OwnsItems)
			{
				while (this.List.Count>0)
				{
					(this.List[0] as CollectionItem).Dispose();
				}
			}
			base.OnClear ();
		}

		/// <summary>
		/// Called when the collection changes
		/// </summary>
		protected virtual void OnChanging()
		{
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			MakeDirty();			
			if (updatecount==0) OnChanging();
			base.OnSet (index, oldValue, newValue);
		}
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			CollectionItem olditem = (CollectionItem)oldValue;
			if (collectionindex[olditem.Guid] == olditem) collectionindex.Remove(olditem.Guid);
			if (olditem.owner == this) olditem.owner = null;
			olditem.NotifyRemoved();
			CollectionItem item = (CollectionItem)newValue;
			if ((item.owner != null) && (item.owner != this)) item.owner.InternalRemove(item);
			item.owner = this;
			collectionindex[item.Guid] = item;
			item.NotifyAdded();
			base.OnSetComplete (index, oldValue, newValue);
		}
		protected override void OnInsert(int index, object value)
		{
			MakeDirty();			
			if (updatecount==0) OnChanging();
			base.OnInsert (index, value);
		}
		protected override void OnRemove(int index, object value)
		{
			MakeDirty();			
			if (updatecount==0) OnChanging();
			OnRemoving(index,value);
			base.OnRemove (index, value);
		}
	
				
		private int updatecount;

		public virtual void BeginUpdate()
		{
			System.Threading.Interlocked.Increment(ref updatecount);
		}
		public virtual void EndUpdate()
		{
			int val = System.Threading.Interlocked.Decrement(ref updatecount);
			if (val<0) throw new InvalidOperationException("Unpaired BeginUpdate - EndUpdate");
		}
		protected bool Updating
		{
			get
			{
				return updatecount>0;
			}
		}
		

		/// <summary>
		/// Sorts the collection.
		/// </summary>
		/// <param name="comparer"></param>
		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
			MakeDirty();			
		}
		public void Sort()
		{
			InnerList.Sort();
			MakeDirty();			
		}

		internal void UpdateCollectionItemGuid(CollectionItem item, Guid oldid, Guid newid)
		{
			if (item != null)
			{
				if (collectionindex.Contains(oldid))
				{
					collectionindex.Remove(oldid);
					if (!collectionindex.Contains(newid))
					{
						collectionindex.Add(newid, item);
					}
				}
			}
		}

		#region serialization
		/// <summary>
		/// The current serialized state of the collection
		/// </summary>
		StreamingContextStates streamingstate = StreamingContextStates.Other;

		public SerializedCollectionBase()
		{
		}

		protected SerializedCollectionBase(SerializationInfo info, StreamingContext context)
		{
			this.SetObjectData(info, context);
		}

		/// <summary>
		/// Returns the array list to persist the collection.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		protected virtual ArrayList GetListToPersist(StreamingContext context)
		{
			return (ArrayList)InnerList.Clone();
		}

		protected virtual void PersistList(SerializationInfo info, StreamingContext context, ArrayList list)
		{
			SerializationBinder binder = null;
			if (context.Context is FileContext)
			{
				binder = ((FileContext)(context.Context)).Binder;
			}

			using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
			{
				BinaryFormatter ser = new BinaryFormatter(null, context);
				ser.Binder = binder;
				ser.TypeFormat |= FormatterTypeStyle.XsdString;
				ser.Serialize(stream, list);
				stream.Seek(0, System.IO.SeekOrigin.Begin);
				byte [] buffer = new byte[stream.Length];
				int len = stream.Read(buffer, 0, buffer.Length);
				info.AddValue("binarylist", buffer);
				ser = null;
			}
		}
	
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			ArrayList list = GetListToPersist(context);

			if (context.State == StreamingContextStates.File)
			{
				PersistList(info, context, list);
			}
			else
			{
				info.AddValue("list", list);
			}
		}
	
		/// <summary>
		/// Used when serializing to a file, this loads the
		/// list of items that need to be restored. When
		/// DeSerializing this collection the derived class
		/// must call this method to get the list of persisted
		/// items to deserialize itself.
		/// </summary>
		protected virtual ArrayList LoadPersistedList(SerializationInfo info, StreamingContext context)
		{
			try
			{
				byte [] buffer = (byte [])Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "binarylist", typeof(byte[]));
				if ((buffer!=null) && (buffer.Length>0))
				{
					SerializationBinder binder = null;
					if (context.Context is FileContext)
					{
						binder = ((FileContext)(context.Context)).Binder;
					}
					
					using (System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer))
					{
						stream.Write(buffer,0,buffer.Length);
						stream.Seek(0, System.IO.SeekOrigin.Begin);
						BinaryFormatter ser = new BinaryFormatter();
						ser.Context = context;
						ser.TypeFormat |= FormatterTypeStyle.XsdString;
						ser.Binder = binder;
						return (ArrayList)ser.Deserialize(stream);
					}
				}
				else
				{
					return null;
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The list of values loaded from serialization
		/// </summary>
		private ArrayList serializedlist = null;

		public virtual void SetObjectData(SerializationInfo info, StreamingContext context)
		{
			streamingstate = context.State;
			if (context.State == StreamingContextStates.File)
			{
				serializedlist = LoadPersistedList(info, context);
			}
		 
			IFormatterConverter converter = Zaldaren.Runtime.Serialization.Serialization.GetConverter(info);
			SerializationInfoEnumerator e = info.GetEnumerator();
			while(e.MoveNext())
			{
				SetObjectData(e.Current, converter, context);
			}
		}
		protected virtual bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			object val;
			if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "list"))!=null)
			{
				serializedlist = (ArrayList)val;
				return true;
			}
			
			
			return false;
		}
		
		public virtual void OnDeserialization(object sender)
		{
			lock(List.SyncRoot)
			{
				//wire up the list
				InnerList.Clear();
				InnerList.AddRange(serializedlist);

				//set the owner group on each of the collection item
				foreach(CollectionItem item in this.List)
				{
					if (item.owner!=this)
					{
						item.owner = this;
						item.NotifyOwnerChanged(true);
					}
				}

				serializedlist = null;

				Zaldaren.Runtime.Serialization.IDeserializationContext deserializationContext = sender as Zaldaren.Runtime.Serialization.IDeserializationContext;
				if (deserializationContext == null)
				{
					// If we don't have a context then synthesize one
					deserializationContext = new DeserializationContext(streamingstate);
				}

				foreach(CollectionItem item in this.List)
				{
					if (!this.collectionindex.Contains(item.Guid))
					{
						this.collectionindex.Add(item.Guid, item);
					}
					//allow the item to be pass on to the object
					if (item is IDeserializationCallback)
					{
						((IDeserializationCallback)item).OnDeserialization(deserializationContext);
					}
				}

				NotifyDeserialized();
			}
		}



		#endregion serialization

		#region IDisposable Members
		private bool disposed;
		private bool disposing;

		protected bool IsDisposing 
		{
			get 
			{
				return disposing;
			}
		}

		/// <summary>
		/// Releases all resources held by the collection.
		/// </summary>
		public void Dispose()
		{
			// Calls the Dispose(bool) method which will do all the work.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This method does the work of releasing all the resources.
		/// </summary>
		/// <param name="disposing">Flag indicating whether we explicitly calling this method.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				lock(this)
				{
					this.disposing = disposing;
					if (disposing)
					{
						// Calls the DisposeManagedResources() method
						DisposeManagedResources();
						NotifyDisposed();
						if (events!=null)
						{
							events.Dispose();
							events = null;
						}
					}

					// Calls the DisposeUnmanagedResources() method
					DisposeUnmanagedResources();
				}
			}
			disposed = true;
		}
		
		#region Destructor
		~SerializedCollectionBase()
		{
			Dispose(false);
		}
		#endregion Destructor
		#endregion IDisposable Members


		public static implicit operator ArrayList(SerializedCollectionBase c)
		{
			return c.InnerList;
		}

		#region helpers methods
		/// <summary>
		/// This method should be called at the beginning of all public methods.
		/// </summary>
		/// <exception cref="ObjectDisposedException" />
		public void CheckDisposed()
		{
			if(this.disposed)
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
		}

		/// <summary>
		/// Convience property to get the disposed state of an object
		/// </summary>
		protected bool IsDisposed 
		{
			get 
			{
				return this.disposed;
			}
		}
		#endregion helper methods

		/// <summary>
		/// Override this method to dispose of any managed resources you hold.
		/// </summary>
		protected virtual void DisposeManagedResources()
		{
			if (OwnsItems)
			{
				this.Clear();
			}
		}

		/// <summary>
		/// Override this method to dispose of any unmanaged resources you hold.
		/// </summary>
		protected virtual void DisposeUnmanagedResources()
		{
		}

		private EventHandlerList events;

		protected EventHandlerList Events 
		{
			get 
			{
				if (events == null) 
				{
					events = new EventHandlerList();	
				}
				return events;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public event EventHandler Disposed
		{
			add { Events.AddHandler(EventDisposed, value); }
			remove { Events.RemoveHandler(EventDisposed, value); }
		}

		/// <summary>
		/// Notify when disposed
		/// </summary>
		private void NotifyDisposed()
		{
			OnDisposed(EventArgs.Empty);	
		}


		protected virtual void OnDisposed(EventArgs e) 
		{
			if (events != null) 
			{
				EventHandler handler = (EventHandler)events[EventDisposed];
                if (handler != null) handler(this, e);
			}
		}

		private bool ownsitems = false;

		[DefaultValue(false)]
		public bool OwnsItems 
		{
			get 
			{
				return ownsitems;
			}
			set 
			{
				ownsitems = value;
			}
		}


	}
}
