/*
 * Reference-counts the users of a media source and hands the loading and unloading of its demux to
 * one background thread that all pumps share. Load and Unload act only when the count moves
 * between 0 and 1. They place the pump's single Request in a static load or unload queue, or
 * withdraw it if it is still waiting. The loader thread takes unloads before loads, does the work
 * under the request's lock, and skips any request cleared after it was queued.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
	abstract partial class DemuxPump : IPump
	{
		#region Fields

		readonly MediaFileReference m_information;
		/// <summary>
		/// Reset while this pump's request waits in a queue, and set again when that request is
		/// cleared or replaced.
		/// </summary>
		readonly ManualResetEvent m_ready;
		readonly DemuxRef m_demuxContainer;
		/// <summary>
		/// The pump's only request slot, also used as the lock that guards the reference count, the
		/// demux container and the request.
		/// </summary>
		Request request_;
		/// <summary>
		/// Number of Load calls not yet matched by an Unload.
		/// </summary>
		int references;

		#endregion

		#region Private Static Fields

		/// <summary>
		/// Static field initializers run before this body, so the queues and event already exist
		/// when the loader thread starts; as a background thread it does not keep the process
		/// alive.
		/// </summary>
		static DemuxPump()
		{
			// Construct the static demux loader

			m_demuxLoader = new Thread(Run);
			m_demuxLoader.Name = "DemuxPump Loader";
			m_demuxLoader.IsBackground = true;
			m_demuxLoader.Start();
		}

		#endregion

		#region Private Methods

		private void Clear()
		{
			lock (request_) request_.Clear();
		}
		#endregion

		#region Public Methods

		public virtual void Load()
		{
			lock (request_)
			{
				int newValue = ++references;

				// Only the move from 0 to 1 does work; a second Load just raises the count to 2.
				if (newValue != 1)
					return;

				// A request still waiting in a queue is withdrawn instead of a new load being
				// queued, so a pending unload is cancelled and the loaded demux is kept.
				if (request_.Pump != null)
					request_.Clear();

				else
				{
					request_.Set(this, true);

					Enqueue(request_);
				}
			}
		}

		public virtual void Unload()
		{
			lock (request_)
			{
				int newValue = --references;

				// Only the move from 1 to 0 acts: a request still waiting is withdrawn, and an
				// unload is queued only when a demux is actually held.
				if (newValue != 0)
					return;

				if (request_.Pump != null)
					request_.Clear();

				else if (m_demuxContainer.Get() != null)
				{
					request_.Set(this, false);

					Enqueue(request_);
				}
			}
		}

		public unsafe virtual void Seek(RationalTime position, void* abortHandle)
		{
			using (DemuxRef reference = new DemuxRef())
			{
				GetDemux(reference, abortHandle);

				// Seek in file

				IDemux demux = reference.Get();

				// Nothing is sought when no demux could be obtained.
				if (demux != null)
					demux.Seek(position, abortHandle);
			}
		}
		#endregion

		#region Overrides

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanSetInline(IPump other)
		{
			DemuxPump typed = other as DemuxPump;
			if (typed == null)
				return false;

			// Compares the whole media references, while Equals compares only their SourceId.
			return m_information.Get().Equals(typed.m_information.Get());
		}

		public virtual void SetInline(IPump other)
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Equals(DemuxPump other)
		{
			return other != null && other.m_information.Get().SourceId.Equals(this.m_information.Get().SourceId) ? true : false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj)
		{
			return Equals(obj as DemuxPump);
		}

		public override int GetHashCode()
		{
			// Hashes the same SourceId that Equals compares, so the two agree.
			return this.m_information.Get().SourceId.GetHashCode();
		}

		#endregion

		class Request
		{
			public DemuxPump Pump { get { return __demux; } }

			public bool Load
			{
				[return: MarshalAs(UnmanagedType.U1)]
				get { return __load; }
			}

			/// <summary>
			/// Releases anything waiting on the attached pump's m_ready before detaching it, so a
			/// cancelled request never leaves waiters blocked; the load flag is left as it was.
			/// </summary>
			public void Clear()
			{
				DemuxPump pump = __demux;

				if (pump != null)
				{
					pump.m_ready.Set();
				}

				__demux = null;
			}

			/// <summary>
			/// Releases the previously attached pump, then attaches the new one and resets its
			/// m_ready until the request runs or is cancelled.
			/// </summary>
			public void Set(DemuxPump pump, [MarshalAs(UnmanagedType.U1)] bool load)
			{
				DemuxPump oldPump = __demux;

				if (oldPump != null)
					oldPump.m_ready.Set();

				__demux = pump;

				__load = load;

				if (pump != null)
					pump.m_ready.Reset();
			}

			DemuxPump __demux;
			bool __load;
		}

		/// <summary>
		/// One Request can sit in a queue more than once; Run drops entries whose pump was cleared,
		/// so stale entries do nothing.
		/// </summary>
		static void Enqueue(Request request)
		{
			lock (__queueReady)
			{
				if (request.Load)
					__loadQueue.Enqueue(request);
				else
					__unloadQueue.Enqueue(request);

				__queueReady.Set();
			}
		}

		static void Run()
		{
			while (__queueReady.WaitOne())
			{
				Request request;

				lock (__queueReady)
				{
					// Unloads are served first. The auto-reset event wakes the thread once per
					// Set, so it is set again while either queue still holds work.
					if (__unloadQueue.Count > 0)
						request = __unloadQueue.Dequeue();
					else if (__loadQueue.Count > 0)
						request = __loadQueue.Dequeue();

					else
						continue;
					// No more requests, go to sleep.

					if (__unloadQueue.Count > 0 || __loadQueue.Count > 0)
						__queueReady.Set();
				}
				DemuxPump pump;

				lock (request)
				{
					pump = request.Pump;

					// The request was withdrawn by Load or Unload after it was queued.
					if (pump == null)
						continue;

					// Clearing before the work releases m_ready and lets a later Load or Unload
					// see nothing pending; Load can still be read because Clear keeps the flag.
					request.Clear();

					if (request.Load)
						pump.TryLoading();
					else
						lock (pump.request_) pump.m_demuxContainer.Reset((IDemux)null);
				}
			}
		}

		void TryLoading()
		{
			lock (request_)
			{
				try
				{

					m_information.Get().GetDemux(m_demuxContainer);

				}
				catch (InvalidMediaException)
				{
					// Invalid media ends loading with no retry, and the container stays empty.
					return;
				}

				// An empty container queues the same load again, so the loader thread retries
				// until a demux arrives, the media proves invalid or the request is withdrawn.
				if (m_demuxContainer.Get() == null)
				{
					request_.Set(this, true);

					Enqueue(request_);
				}

				else
					SetActiveStreams(m_demuxContainer.Get());
			}
		}


		private void TryUnloading()
		{
			lock (request_)
				m_demuxContainer.Reset();
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// The nested finally blocks run each disposal even if an earlier one throws; Clear
			// first releases anything waiting on m_ready before that event is disposed.
			if (disposing)
			{
				try
				{
					Clear();
				}
				finally
				{
					try
					{
						this.m_demuxContainer.Dispose();
					}
					finally
					{
						try
						{
							this.m_ready.Dispose();
						}
						finally
						{
							this.m_information.Dispose();
						}
					}
				}
			}
		}


		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Runs on the loader thread, under the request lock, once a demux has been loaded.
		/// </summary>
		protected abstract void SetActiveStreams(IDemux demux);

		#endregion

		static Thread m_demuxLoader;
		static ManualResetEvent __sharedEvent = new ManualResetEvent(false);
		static AutoResetEvent __queueReady = new AutoResetEvent(false);
		static Queue<Request> __loadQueue = new Queue<Request>();
		static Queue<Request> __unloadQueue = new Queue<Request>();

	}
}
