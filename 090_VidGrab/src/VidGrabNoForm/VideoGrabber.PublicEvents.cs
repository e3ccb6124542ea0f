// ReSharper disable InconsistentNaming
// ReSharper disable RedundantDefaultMemberInitializer

using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace VidGrabNoForm
{
	public partial class VideoGrabber : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Each public event below follows one pattern. The handler joins a private multicast
		/// field, and the engine is given a single callback that stands for that event. The engine
		/// is told on every add and cleared on the remove that leaves no handler.
		/// </summary>
		public event EventHandler OnAudioDeviceSelected {
			add {
				a += value;
				if (m_OnAudioDeviceSelectedCb == null)
					m_OnAudioDeviceSelectedCb = OnAudioDeviceSelectedCb;
				_SetOnAudioDeviceSelected(m_VideoGrabber, m_OnAudioDeviceSelectedCb);
			}
			remove {
				// The handler leaves the list first. The engine is cleared only when no handler is
				// left, so the remaining subscribers keep receiving the event.
				a -= value;
				if (a == null)
					_SetOnAudioDeviceSelected(m_VideoGrabber, null);
			}
		}

		public event OnAudioPeakEventHandler OnAudioPeak {
			add {
				b += value;
				if (m_OnAudioPeakCb == null)
					m_OnAudioPeakCb = OnAudioPeakCb;
				_SetOnAudioPeak(m_VideoGrabber, m_OnAudioPeakCb);
			}
			remove {
				b -= value;
				if (b == null)
					_SetOnAudioPeak(m_VideoGrabber, null);
			}
		}

		public event OnAuthenticationNeededEventHandler OnAuthenticationNeeded {
			add {
				c += value;
				if (m_OnAuthenticationNeededCb == null)
					m_OnAuthenticationNeededCb = OnAuthenticationNeededCb;
				// The cached field is never reset to null by a remove, so a later subscription
				// reuses the delegate built on the first add instead of creating another one.
				_SetOnAuthenticationNeeded(m_VideoGrabber, m_OnAuthenticationNeededCb);
			}
			remove {
				c -= value;
				// Removing a handler that was never added leaves c unchanged; if c was already
				// null, the engine is told to clear again, and otherwise nothing is sent.
				if (c == null)
					_SetOnAuthenticationNeeded(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// OnAVIDurationUpdated has its own field d, its own cached callback and its own setter, so
		/// it is registered and cleared independently of every other event here.
		/// </summary>
		public event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated {
			add {
				d += value;
				// The cache is assigned before the setter call, so the add path never passes null
				// to the engine; only the remove path sends null.
				if (m_OnAVIDurationUpdatedCb == null)
					m_OnAVIDurationUpdatedCb = OnAVIDurationUpdatedCb;
				_SetOnAVIDurationUpdated(m_VideoGrabber, m_OnAVIDurationUpdatedCb);
			}
			remove {
				d -= value;
				if (d == null)
					_SetOnAVIDurationUpdated(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The engine never receives the subscriber delegates themselves, only the single cached
		/// callback, so adding or removing handlers changes f and leaves the engine's view at
		/// registered or cleared.
		/// </summary>
		public event EventHandler OnBacktimedFramesCountReached {
			add {
				f += value;
				if (m_OnBacktimedFramesCountReachedCb == null)
					m_OnBacktimedFramesCountReachedCb = OnBacktimedFramesCountReachedCb;
				// Re-sending the same cached instance on every add means the engine sees one
				// callback no matter how many handlers f holds; two subscribers still mean one
				// registration.
				_SetOnBacktimedFramesCountReached(m_VideoGrabber, m_OnBacktimedFramesCountReachedCb);
			}
			remove {
				f -= value;
				if (f == null)
					_SetOnBacktimedFramesCountReached(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// Subscribing here registers only this event's callback; the engine gets no callback for
		/// events that have no handlers, and an event that has never been subscribed was never
		/// registered.
		/// </summary>
		public event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress {
			add {
				g += value;
				if (m_OnBitmapsLoadingProgressCb == null)
					m_OnBitmapsLoadingProgressCb = OnBitmapsLoadingProgressCb;
				_SetOnBitmapsLoadingProgress(m_VideoGrabber, m_OnBitmapsLoadingProgressCb);
			}
			remove {
				g -= value;
				// After the last handler leaves g, m_OnBitmapsLoadingProgressCb still holds its
				// delegate; only the engine's registration is dropped.
				if (g == null)
					_SetOnBitmapsLoadingProgress(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// OnClientConnection follows the same add and remove steps with field h; its handler type
		/// is the custom OnClientConnectionEventHandler rather than EventHandler, so its signature
		/// comes from that delegate type.
		/// </summary>
		public event OnClientConnectionEventHandler OnClientConnection {
			add {
				h += value;
				if (m_OnClientConnectionCb == null)
					m_OnClientConnectionCb = OnClientConnectionCb;
				_SetOnClientConnection(m_VideoGrabber, m_OnClientConnectionCb);
			}
			remove {
				h -= value;
				if (h == null)
					_SetOnClientConnection(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// Each event pairs one list field with one cached-callback field and one setter; mixing up
		/// any of the three would register or clear the wrong engine callback.
		/// </summary>
		public event OnColorKeyChangeEventHandler OnColorKeyChange {
			add {
				i += value;
				if (m_OnColorKeyChangeCb == null)
					m_OnColorKeyChangeCb = OnColorKeyChangeCb;
				_SetOnColorKeyChange(m_VideoGrabber, m_OnColorKeyChangeCb);
			}
			remove {
				i -= value;
				if (i == null)
					_SetOnColorKeyChange(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The copy-prealloc events (started, progress, completed) are separate subscriptions;
		/// handling only progress registers only m_OnCopyPreallocDataProgressCb and leaves the
		/// other two unset.
		/// </summary>
		public event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted {
			add {
				j += value;
				if (m_OnCopyPreallocDataCompletedCb == null)
					m_OnCopyPreallocDataCompletedCb = OnCopyPreallocDataCompletedCb;
				_SetOnCopyPreallocDataCompleted(m_VideoGrabber, m_OnCopyPreallocDataCompletedCb);
			}
			remove {
				j -= value;
				if (j == null)
					_SetOnCopyPreallocDataCompleted(m_VideoGrabber, null);
			}
		}

		public event OnCopyPreallocDataProgressEventHandler OnCopyPreallocDataProgress {
			add {
				k += value;
				if (m_OnCopyPreallocDataProgressCb == null)
					m_OnCopyPreallocDataProgressCb = OnCopyPreallocDataProgressCb;
				_SetOnCopyPreallocDataProgress(m_VideoGrabber, m_OnCopyPreallocDataProgressCb);
			}
			remove {
				k -= value;
				// Clearing k clears only the progress callback; the started and completed
				// callbacks keep whatever registration their own lists require.
				if (k == null)
					_SetOnCopyPreallocDataProgress(m_VideoGrabber, null);
			}
		}

		public event OnCopyPreallocDataStartedEventHandler OnCopyPreallocDataStarted {
			add {
				l += value;
				if (m_OnCopyPreallocDataStartedCb == null)
					m_OnCopyPreallocDataStartedCb = OnCopyPreallocDataStartedCb;
				_SetOnCopyPreallocDataStarted(m_VideoGrabber, m_OnCopyPreallocDataStartedCb);
			}
			remove {
				l -= value;
				if (l == null)
					_SetOnCopyPreallocDataStarted(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The create-prealloc file events mirror the copy set, each with its own field m, n or o
		/// and its own setter call.
		/// </summary>
		public event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted {
			add {
				m += value;
				if (m_OnCreatePreallocFileCompletedCb == null)
					m_OnCreatePreallocFileCompletedCb = OnCreatePreallocFileCompletedCb;
				_SetOnCreatePreallocFileCompleted(m_VideoGrabber, m_OnCreatePreallocFileCompletedCb);
			}
			remove {
				m -= value;
				if (m == null)
					_SetOnCreatePreallocFileCompleted(m_VideoGrabber, null);
			}
		}

		public event OnCreatePreallocFileProgressEventHandler OnCreatePreallocFileProgress {
			add {
				n += value;
				if (m_OnCreatePreallocFileProgressCb == null)
					m_OnCreatePreallocFileProgressCb = OnCreatePreallocFileProgressCb;
				_SetOnCreatePreallocFileProgress(m_VideoGrabber, m_OnCreatePreallocFileProgressCb);
			}
			remove {
				n -= value;
				if (n == null)
					_SetOnCreatePreallocFileProgress(m_VideoGrabber, null);
			}
		}

		public event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted {
			add {
				// Two adds of the same handler put it into o twice; the callback is registered
				// once per add, and one remove leaves a copy, so the engine stays registered.
				o += value;
				if (m_OnCreatePreallocFileStartedCb == null)
					m_OnCreatePreallocFileStartedCb = OnCreatePreallocFileStartedCb;
				_SetOnCreatePreallocFileStarted(m_VideoGrabber, m_OnCreatePreallocFileStartedCb);
			}
			remove {
				o -= value;
				if (o == null)
					_SetOnCreatePreallocFileStarted(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// OnDblClick uses the plain EventHandler shape; the engine is given m_OnDblClickCb, never
		/// a subscriber delegate.
		/// </summary>
		public event EventHandler OnDblClick {
			add {
				p += value;
				if (m_OnDblClickCb == null)
					m_OnDblClickCb = OnDblClickCb;
				_SetOnDblClick(m_VideoGrabber, m_OnDblClickCb);
			}
			remove {
				p -= value;
				if (p == null)
					_SetOnDblClick(m_VideoGrabber, null);
			}
		}

		public event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval {
			add {
				q += value;
				if (m_OnDeviceArrivalOrRemovalCb == null)
					m_OnDeviceArrivalOrRemovalCb = OnDeviceArrivalOrRemovalCb;
				// Each add re-registers the cached device arrival or removal callback even when it
				// is already registered, so a handler added after an engine clear starts receiving
				// calls again.
				_SetOnDeviceArrivalOrRemoval(m_VideoGrabber, m_OnDeviceArrivalOrRemovalCb);
			}
			remove {
				q -= value;
				if (q == null)
					_SetOnDeviceArrivalOrRemoval(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// Removing the last device-lost handler sends null to the engine; the pattern keeps no
		/// separate registered flag, and r being null is the only condition tested.
		/// </summary>
		public event EventHandler OnDeviceLost {
			add {
				r += value;
				if (m_OnDeviceLostCb == null)
					m_OnDeviceLostCb = OnDeviceLostCb;
				_SetOnDeviceLost(m_VideoGrabber, m_OnDeviceLostCb);
			}
			remove {
				r -= value;
				if (r == null)
					_SetOnDeviceLost(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// This event's handlers receive whatever its delegate type defines; the add and remove
		/// steps match the pattern used by the other events, with field s.
		/// </summary>
		public event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl {
			add {
				s += value;
				if (m_OnDirectNetworkStreamingHostUrlCb == null)
					m_OnDirectNetworkStreamingHostUrlCb = OnDirectNetworkStreamingHostUrlCb;
				_SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, m_OnDirectNetworkStreamingHostUrlCb);
			}
			remove {
				s -= value;
				if (s == null)
					_SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, null);
			}
		}

		public event EventHandler OnDiskFull {
			add {
				t += value;
				if (m_OnDiskFullCb == null)
					m_OnDiskFullCb = OnDiskFullCb;
				_SetOnDiskFull(m_VideoGrabber, m_OnDiskFullCb);
			}
			remove {
				t -= value;
				if (t == null)
					_SetOnDiskFull(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The DV events, command completed and discontinuity, use fields u and v and have their
		/// own setters, so each can be subscribed without the other.
		/// </summary>
		public event OnDVCommandCompletedEventHandler OnDVCommandCompleted {
			add {
				u += value;
				if (m_OnDVCommandCompletedCb == null)
					m_OnDVCommandCompletedCb = OnDVCommandCompletedCb;
				_SetOnDVCommandCompleted(m_VideoGrabber, m_OnDVCommandCompletedCb);
			}
			remove {
				u -= value;
				if (u == null)
					_SetOnDVCommandCompleted(m_VideoGrabber, null);
			}
		}

		public event OnDVDiscontinuityEventHandler OnDVDiscontinuity {
			add {
				v += value;
				if (m_OnDVDiscontinuityCb == null)
					m_OnDVDiscontinuityCb = OnDVDiscontinuityCb;
				_SetOnDVDiscontinuity(m_VideoGrabber, m_OnDVDiscontinuityCb);
			}
			remove {
				v -= value;
				if (v == null)
					_SetOnDVDiscontinuity(m_VideoGrabber, null);
			}
		}

		public event OnEnumerateWindowsEventHandler OnEnumerateWindows {
			add {
				w += value;
				if (m_OnEnumerateWindowsCb == null)
					m_OnEnumerateWindowsCb = OnEnumerateWindowsCb;
				_SetOnEnumerateWindows(m_VideoGrabber, m_OnEnumerateWindowsCb);
			}
			remove {
				w -= value;
				if (w == null)
					_SetOnEnumerateWindows(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// Trace: add H1 to an empty z, then remove H1; z becomes null, the engine is cleared, and
		/// m_OnFrameCaptureCompletedCb is kept for the next add.
		/// </summary>
		public event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted {
			add {
				z += value;
				if (m_OnFrameCaptureCompletedCb == null)
					m_OnFrameCaptureCompletedCb = OnFrameCaptureCompletedCb;
				_SetOnFrameCaptureCompleted(m_VideoGrabber, m_OnFrameCaptureCompletedCb);
			}
			remove {
				z -= value;
				if (z == null)
					_SetOnFrameCaptureCompleted(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The two frame-overlay events, DC and DIB, are registered with separate setters and
		/// fields, aa and ab; subscribing to one does not register the other.
		/// </summary>
		public event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC {
			add {
				aa += value;
				if (m_OnFrameOverlayUsingDCCb == null)
					m_OnFrameOverlayUsingDCCb = OnFrameOverlayUsingDCCb;
				_SetOnFrameOverlayUsingDC(m_VideoGrabber, m_OnFrameOverlayUsingDCCb);
			}
			remove {
				aa -= value;
				if (aa == null)
					_SetOnFrameOverlayUsingDC(m_VideoGrabber, null);
			}
		}

		public event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB {
			add {
				ab += value;
				if (m_OnFrameOverlayUsingDIBCb == null)
					m_OnFrameOverlayUsingDIBCb = OnFrameOverlayUsingDIBCb;
				_SetOnFrameOverlayUsingDIB(m_VideoGrabber, m_OnFrameOverlayUsingDIBCb);
			}
			remove {
				ab -= value;
				if (ab == null)
					_SetOnFrameOverlayUsingDIB(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The frame-progress event shares nothing with the overlay events above; clearing ac
		/// affects only the frame-progress engine callback.
		/// </summary>
		public event OnFrameProgressEventHandler OnFrameProgress {
			add {
				ac += value;
				if (m_OnFrameProgressCb == null)
					m_OnFrameProgressCb = OnFrameProgressCb;
				_SetOnFrameProgress(m_VideoGrabber, m_OnFrameProgressCb);
			}
			remove {
				ac -= value;
				if (ac == null)
					_SetOnFrameProgress(m_VideoGrabber, null);
			}
		}

		public event EventHandler OnGraphBuilt {
			add {
				ad += value;
				if (m_OnGraphBuiltCb == null)
					m_OnGraphBuiltCb = OnGraphBuiltCb;
				_SetOnGraphBuilt(m_VideoGrabber, m_OnGraphBuiltCb);
			}
			remove {
				ad -= value;
				if (ad == null)
					_SetOnGraphBuilt(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// A remove that finds ae already null still passes null to the setter, so repeated removes
		/// after the last handler each send another clear.
		/// </summary>
		public event EventHandler OnInactive {
			add {
				ae += value;
				if (m_OnInactiveCb == null)
					m_OnInactiveCb = OnInactiveCb;
				_SetOnInactive(m_VideoGrabber, m_OnInactiveCb);
			}
			remove {
				ae -= value;
				if (ae == null)
					_SetOnInactive(m_VideoGrabber, null);
			}
		}

		public event EventHandler OnLastCommandCompleted {
			add {
				af += value;
				if (m_OnLastCommandCompletedCb == null)
					m_OnLastCommandCompletedCb = OnLastCommandCompletedCb;
				_SetOnLastCommandCompleted(m_VideoGrabber, m_OnLastCommandCompletedCb);
			}
			remove {
				af -= value;
				if (af == null)
					_SetOnLastCommandCompleted(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// OnLog follows the same steps with field ag; each add sends m_OnLogCb again, including
		/// adds made while other log handlers are already present.
		/// </summary>
		public event OnLogEventHandler OnLog {
			add {
				ag += value;
				if (m_OnLogCb == null)
					m_OnLogCb = OnLogCb;
				_SetOnLog(m_VideoGrabber, m_OnLogCb);
			}
			remove {
				ag -= value;
				if (ag == null)
					_SetOnLog(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The field ah is shared with the private OnMotionDetected_ event. Handlers added through
		/// either one sit in the same list, and a removal here that empties it clears the engine
		/// callback for both.
		/// </summary>
		public event OnMotionDetectedEventHandler OnMotionDetected {
			add {
				ah += value;
				// This is the only accessor shown that hands the motion-detected callback to the
				// engine; a handler added through OnMotionDetected_ joins ah but registers
				// nothing.
				if (m_OnMotionDetectedCb == null)
					m_OnMotionDetectedCb = OnMotionDetectedCb;
				_SetOnMotionDetected(m_VideoGrabber, m_OnMotionDetectedCb);
			}
			remove {
				ah -= value;
				if (ah == null)
					_SetOnMotionDetected(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// ai is shared with the private OnMotionNotDetected_ event in the same way ah is, but only
		/// this public add sends m_OnMotionNotDetectedCb to the engine.
		/// </summary>
		public event OnMotionNotDetectedEventHandler OnMotionNotDetected {
			add {
				ai += value;
				if (m_OnMotionNotDetectedCb == null)
					m_OnMotionNotDetectedCb = OnMotionNotDetectedCb;
				_SetOnMotionNotDetected(m_VideoGrabber, m_OnMotionNotDetectedCb);
			}
			remove {
				ai -= value;
				if (ai == null)
					_SetOnMotionNotDetected(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// aj is also reached by OnMouseWheel_; this public remove clears the engine when aj ends
		/// up null, including when the remaining handlers had been added privately.
		/// </summary>
		public event OnMouseWheelEventHandler OnMouseWheel {
			add {
				aj += value;
				if (m_OnMouseWheelCb == null)
					m_OnMouseWheelCb = OnMouseWheelCb;
				_SetOnMouseWheel(m_VideoGrabber, m_OnMouseWheelCb);
			}
			remove {
				aj -= value;
				if (aj == null)
					_SetOnMouseWheel(m_VideoGrabber, null);
			}
		}

		public event EventHandler OnNoVideoDevices {
			add {
				ak += value;
				if (m_OnNoVideoDevicesCb == null)
					m_OnNoVideoDevicesCb = OnNoVideoDevicesCb;
				_SetOnNoVideoDevices(m_VideoGrabber, m_OnNoVideoDevicesCb);
			}
			remove {
				ak -= value;
				if (ak == null)
					_SetOnNoVideoDevices(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// al backs both this event and OnPlayerBufferingData_; a handler added privately is kept
		/// in al across public removes until the list is empty.
		/// </summary>
		public event OnPlayerBufferingDataEventHandler OnPlayerBufferingData {
			add {
				al += value;
				if (m_OnPlayerBufferingDataCb == null)
					m_OnPlayerBufferingDataCb = OnPlayerBufferingDataCb;
				_SetOnPlayerBufferingData(m_VideoGrabber, m_OnPlayerBufferingDataCb);
			}
			remove {
				al -= value;
				if (al == null)
					_SetOnPlayerBufferingData(m_VideoGrabber, null);
			}
		}

		public event EventHandler OnPlayerEndOfPlaylist {
			add {
				am += value;
				if (m_OnPlayerEndOfPlaylistCb == null)
					m_OnPlayerEndOfPlaylistCb = OnPlayerEndOfPlaylistCb;
				_SetOnPlayerEndOfPlaylist(m_VideoGrabber, m_OnPlayerEndOfPlaylistCb);
			}
			remove {
				am -= value;
				if (am == null)
					_SetOnPlayerEndOfPlaylist(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// an is shared with OnPlayerEndOfStream_; each add here re-registers
		/// m_OnPlayerEndOfStreamCb, whichever accessor added the existing handlers.
		/// </summary>
		public event EventHandler OnPlayerEndOfStream {
			add {
				an += value;
				if (m_OnPlayerEndOfStreamCb == null)
					m_OnPlayerEndOfStreamCb = OnPlayerEndOfStreamCb;
				_SetOnPlayerEndOfStream(m_VideoGrabber, m_OnPlayerEndOfStreamCb);
			}
			remove {
				an -= value;
				if (an == null)
					_SetOnPlayerEndOfStream(m_VideoGrabber, null);
			}
		}

		/// <summary>
		/// The private accessors only change the list field; none calls a setter, so adding a
		/// handler here does not register any engine callback and removing one never clears it.
		/// </summary>
		private event OnMotionDetectedEventHandler OnMotionDetected_ {
			// MethodImplOptions.Synchronized on an instance accessor locks on this object while
			// the body runs, so adds and removes made through these private accessors run one at a
			// time.
			[MethodImpl(MethodImplOptions.Synchronized)] add { ah += value; }
			// A removal here can leave ah null while the engine is still registered; the
			// registration is cleared only by a public remove that leaves ah null.
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ah -= value; }
		}

		private event OnMotionNotDetectedEventHandler OnMotionNotDetected_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ai += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ai -= value; }
		}

		private event OnMouseWheelEventHandler OnMouseWheel_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { aj += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { aj -= value; }
		}

		/// <summary>
		/// Removing a null handler leaves ak unchanged; subtraction ignores null values, just as
		/// combining does.
		/// </summary>
		private event EventHandler OnNoVideoDevices_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ak += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ak -= value; }
		}

		private event OnPlayerBufferingDataEventHandler OnPlayerBufferingData_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { al += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { al -= value; }
		}

		private event EventHandler OnPlayerEndOfPlaylist_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { am += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { am -= value; }
		}

		private event EventHandler OnPlayerEndOfStream_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { an += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { an -= value; }
		}

		/// <summary>
		/// The OnPlayerOpened_ accessor changes ao and calls no setter; its handlers depend on a
		/// callback registration made somewhere other than this accessor.
		/// </summary>
		private event EventHandler OnPlayerOpened_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ao += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ao -= value; }
		}

		private event OnPlayerStateChangedEventHandler OnPlayerStateChanged_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ap += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ap -= value; }
		}

		private event OnPlayerUpdateTrackbarPositionEventHandler OnPlayerUpdateTrackbarPosition_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { aq += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { aq -= value; }
		}

		private event EventHandler OnPreviewStarted_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ar += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ar -= value; }
		}

		/// <summary>
		/// The raw sample events at and au take separate delegate types for audio and video; the
		/// field and the event type must match, or the combine will not compile.
		/// </summary>
		private event OnRawAudioSampleEventHandler OnRawAudioSample_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { at += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { at -= value; }
		}

		private event OnRawVideoSampleEventHandler OnRawVideoSample_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { au += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { au -= value; }
		}

		/// <summary>
		/// The recording events (completed, paused, ready to start, started) use fields av through
		/// ay, and each private accessor takes the same instance lock.
		/// </summary>
		private event OnRecordingCompletedEventHandler OnRecordingCompleted_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { av += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { av -= value; }
		}

		private event EventHandler OnRecordingPaused_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { aw += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { aw -= value; }
		}

		private event EventHandler OnRecordingReadyToStart_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ax += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ax -= value; }
		}

		private event OnRecordingStartedEventHandler OnRecordingStarted_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ay += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ay -= value; }
		}

		/// <summary>
		/// The re-encoding started, progress and completed lists bb, ba and az are separate, so a
		/// handler added to one is never invoked through another.
		/// </summary>
		private event OnReencodingCompletedEventHandler OnReencodingCompleted_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { az += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { az -= value; }
		}

		private event OnReencodingProgressEventHandler OnReencodingProgress_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { ba += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { ba -= value; }
		}

		private event OnReencodingStartedEventHandler OnReencodingStarted_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bb += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bb -= value; }
		}

		private event EventHandler OnReinitializing_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bc += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bc -= value; }
		}

		/// <summary>
		/// OnResizeVideo_ changes bd only; like the other private events it leaves the engine
		/// registration as it is.
		/// </summary>
		private event OnResizeVideoEventHandler OnResizeVideo_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bd += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bd -= value; }
		}

		private event OnThirdPartyFilterConnectedEventHandler OnThirdPartyFilterConnected_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { be += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { be -= value; }
		}

		private event EventHandler OnTVChannelScanCompleted_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bf += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bf -= value; }
		}

		/// <summary>
		/// The TV channel events use fields bf, bg and bh; adding the same handler twice stores it
		/// twice, and each remove takes away one entry.
		/// </summary>
		private event OnTVChannelScanStartedEventHandler OnTVChannelScanStarted_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bg += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bg -= value; }
		}

		private event OnTVChannelSelectedEventHandler OnTVChannelSelected_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bh += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bh -= value; }
		}

		private event OnVideoCompressionSettingsEventHandler OnVideoCompressionSettings_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bi += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bi -= value; }
		}

		private event EventHandler OnVideoDeviceSelected_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bj += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bj -= value; }
		}

		/// <summary>
		/// OnVideoFromBitmapsNextFrameNeeded_ changes bk under the instance lock; it sends nothing
		/// to the engine on add or remove.
		/// </summary>
		private event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bk += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bk -= value; }
		}
	}
}
