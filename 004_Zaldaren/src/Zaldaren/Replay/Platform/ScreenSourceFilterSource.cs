/*
 * Screen capture filter source with fixed device id and name strings. Filter returns the held
 * pointer directly and never binds one.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.Replay.Platform {
	internal class ScreenSourceFilterSource : IFilterSource {
		private readonly ComPointerBase filter;

		public unsafe IBaseFilter* Filter {
			get { return filter.GetPointer(); }
		}

		public String DeviceId {
			get { return "Screen Capture Device"; }
		}

		public String Name {
			get { return "Screen Capture"; }
		}

		/// <summary>
		/// After this clears the pointer, Filter returns null, since nothing in this class rebinds
		/// it.
		/// </summary>
		public unsafe void ReleaseCachedFilter() {
			BaseFilterPointer tmpfilter = filter;
			tmpfilter.MemoryPressure = 0;
			filter.resetPtr(null);
		}

		#region IDisposable Members
		protected virtual void Dispose(Boolean disposing) {
			if (disposing) {
				try {
				} finally {
					filter.Dispose();
				}
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
