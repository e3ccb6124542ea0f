/*
 * Wraps a COM moniker as a filter source whose filter pointer, device id and name are each fetched
 * lazily on first access and cached in fields. Create probes the moniker by reading Filter once.
 * On success it releases the bound filter before returning, so the caller's next Filter access
 * binds again. On any managed exception it disposes the source and returns null.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.Replay.Platform {
	internal partial class MonikerFilterSource : IFilterSource {
		private readonly MonikerPointerWrapper moniker;
		private readonly MonikerContext properties;
		private readonly ComPointerBase filter;
		private String deviceId;
		private String name;

		[SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers", Justification = "I really want to catch all managed exceptions here, but not unmanaged ones")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "There is no clean set of exceptions here, and this code is best-effort")]
		public static unsafe IFilterSource Create(IMoniker* moniker) {
			IFilterSource filterSource = new MonikerFilterSource(moniker);
			try {
				try {
					// The value is discarded; reading Filter here only tests whether binding
					// succeeds.
					IBaseFilter* firstTryFilter = filterSource.Filter;
					return filterSource;
				} catch (Exception) {
					String name;
					try {
						name = filterSource.Name;
					} catch (Exception ex) {
						name = "Could not get filter name: " + ex.Message;
					}
					((IDisposable)filterSource).Dispose();
					filterSource = null;
					return null;
				}
			} finally {
				// This also runs after the successful return. On failure filterSource is already
				// null, so only a source that is being returned gets its filter released here.
				if (filterSource != null)
					filterSource.ReleaseCachedFilter();
			}
		}

		public unsafe IBaseFilter* Filter {
			get {
				// A null cached pointer, whether never bound or cleared by ReleaseCachedFilter,
				// triggers a new bind.
				if (filter.GetPointer() == null)
					BindFilter();
				return filter.GetPointer();
			}
		}

		public String DeviceId {
			get {
				if (deviceId == null)
					GetProperties();
				return deviceId;
			}
		}

		public String Name {
			get {
				if (name == null)
					ReadName();
				return name;
			}
		}

		public unsafe void ReleaseCachedFilter() {
			BaseFilterPointer tmpfilter = filter;
			tmpfilter.MemoryPressure = 0;
			filter.resetPtr(0);
		}

		#region IDisposable Members
		protected virtual void Dispose(Boolean disposing) {
			if (disposing) {
				// The empty try puts all cleanup in finally blocks, so a thread abort cannot cut
				// it short.
				try {
				} finally {
					// Nested finally blocks make sure properties and then moniker are still
					// disposed after the filter, even when an earlier Dispose throws.
					try {
						filter.Dispose();
					} finally {
						try {
							properties.Dispose();
						} finally {
							moniker.Dispose();
						}
					}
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
