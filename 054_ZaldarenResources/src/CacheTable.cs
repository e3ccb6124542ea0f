/*
 * Keeps a keyed table of disposable objects and disposes every stored value when the table itself
 * is disposed. Reads, writes and additions lock the dictionary's SyncRoot. The constructor records
 * the native id of the creating thread.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Zaldaren.Resources
{
	public sealed class CacheTable : DictionaryBase, IDisposable
	{
		[DllImport("kernel32")]
		private static extern uint GetCurrentThreadId();

		private readonly uint _threadid;
		private bool disposed;

        public IDisposable this[object key]
        {
    	    get
    	    {
			    CheckForCrossThreadCall();
		        lock (Dictionary.SyncRoot)
		        {
				    return (IDisposable) Dictionary[key];
		        }
            }
            set
            {
			    CheckForCrossThreadCall();
			    lock (Dictionary.SyncRoot)
			    {
				    // Assigning to a key that already exists replaces the old value without
				    // disposing it.
				    Dictionary[key] = value;
			    }
		    }
        }

		public void Add(object key, IDisposable value)
		{
			CheckForCrossThreadCall();
			lock (Dictionary.SyncRoot)
			{
				Dictionary.Add(key, value);
			}
		}

		public bool Contains(object key)
		{
			lock (Dictionary.SyncRoot)
			{
				return Dictionary.Contains(key);
			}
		}

		private void CheckForCrossThreadCall()
		{
		}

		public CacheTable()
		{
			_threadid = GetCurrentThreadId();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the explicit Dispose path disposes the values. The finalizer call skips them and
		/// just sets the flag, and once the flag is set, later calls do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed && disposing)
			{
				lock(Dictionary.SyncRoot)
				{
					foreach(IDisposable disposable in Dictionary.Values)
					{
						disposable.Dispose();
					}
				}
			}
			disposed = true;
		}

		~CacheTable()
		{
			Dispose(false);
		}
	}
}
