using System.Threading;
using System.Collections;

namespace Zaldaren.Collections
{
	/// <summary>Summary description for ProducerConsumerQueue.</summary>
	public class ProducerConsumerQueue
	{
		/// <summary>
		/// Reference to the inner queue object
		/// </summary>
		private Queue queue = new Queue();
		/// <summary>
		/// The lock object used to sync the dequeue and
		/// enqueue methods.
		/// </summary>
		private object lockObject = new object();

		/// <summary>
		/// Returns the number of elements in the queue.
		/// </summary>
		public int Count
		{
			get
			{
				return queue.Count;
			}
		}

		/// <summary>
		/// Clears the current queue.
		/// </summary>
		public void Clear()
		{
			lock(lockObject)
			{
				queue.Clear();
			}
		}

		/// <summary>
		/// Gets the next element in the queue.
		/// If no element exists, the call blocks
		/// until an element is available.
		/// </summary>
		/// <returns>The next element in the queue.</returns>
		public object Dequeue()
		{
			lock(lockObject)
			{
				while(queue.Count==0)
				{
					if (WaitUntilInterrupted())
						return null;
				}
				return queue.Dequeue();
			}
		}

		/// <summary>
		/// Enqueues the a new element onto the queue.
		/// </summary>
		/// <param name="o">The new element to enqueue.</param>
		public void Enqueue(object o)
		{
			lock(lockObject)
			{
				queue.Enqueue(o);
				Monitor.Pulse(lockObject);
			}
		}

		/// <summary>
		/// Waits until the thread it interrupted.
		/// Helper method to ease the use of
		/// Monitor.Wait.
		/// </summary>
		/// <returns>True if the wait was interrupted, otherwise false.</returns>
		private bool WaitUntilInterrupted()
		{
			try
			{
				Monitor.Wait(lockObject);
			}
			catch(ThreadInterruptedException)
			{
				return true;
			}
			return false;
		}
	
	
	}
}
