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
		/// is told on every add and cleared on every remove.
		/// </summary>
		public event EventHandler OnAudioDeviceSelected {
			add {
				// Adding null leaves the handler list unchanged, but the steps below still run and
				// register the callback with the engine.
				a += value;
				// The callback delegate is created once per instance and then reused, so every
				// add, including a re-add after a removal, hands the engine the same delegate.
				// Keeping it in a field keeps it reachable for as long as this object lives, which
				// covers the time the engine may still call it.
				if (m_OnAudioDeviceSelectedCb == null)
					m_OnAudioDeviceSelectedCb = OnAudioDeviceSelectedCb;
				// This runs on every add, not only the first, so an add also restores the callback
				// after a removal has cleared it.
				_SetOnAudioDeviceSelected(m_VideoGrabber, m_OnAudioDeviceSelectedCb);
			}
			remove {
				// The engine is cleared before the handler leaves the list. Removing any one
				// handler clears it, whatever other handlers are still subscribed. The engine then
				// raises nothing for this event until the next add.
				_SetOnAudioDeviceSelected(m_VideoGrabber, null);
				// Removing a handler that was never added leaves the list unchanged, but the
				// engine callback has already been cleared above.
				a -= value;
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
				_SetOnAudioPeak(m_VideoGrabber, null);
				b -= value;
			}
		}

		public event OnAuthenticationNeededEventHandler OnAuthenticationNeeded {
			add {
				c += value;
				if (m_OnAuthenticationNeededCb == null)
					m_OnAuthenticationNeededCb = OnAuthenticationNeededCb;
				_SetOnAuthenticationNeeded(m_VideoGrabber, m_OnAuthenticationNeededCb);
			}
			remove {
				_SetOnAuthenticationNeeded(m_VideoGrabber, null);
				c -= value;
			}
		}

		public event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated {
			add {
				d += value;
				if (m_OnAVIDurationUpdatedCb == null)
					m_OnAVIDurationUpdatedCb = OnAVIDurationUpdatedCb;
				_SetOnAVIDurationUpdated(m_VideoGrabber, m_OnAVIDurationUpdatedCb);
			}
			remove {
				_SetOnAVIDurationUpdated(m_VideoGrabber, null);
				d -= value;
			}
		}

		public event EventHandler OnBacktimedFramesCountReached {
			add {
				f += value;
				if (m_OnBacktimedFramesCountReachedCb == null)
					m_OnBacktimedFramesCountReachedCb = OnBacktimedFramesCountReachedCb;
				_SetOnBacktimedFramesCountReached(m_VideoGrabber, m_OnBacktimedFramesCountReachedCb);
			}
			remove {
				_SetOnBacktimedFramesCountReached(m_VideoGrabber, null);
				f -= value;
			}
		}

		public event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress {
			add {
				g += value;
				if (m_OnBitmapsLoadingProgressCb == null)
					m_OnBitmapsLoadingProgressCb = OnBitmapsLoadingProgressCb;
				_SetOnBitmapsLoadingProgress(m_VideoGrabber, m_OnBitmapsLoadingProgressCb);
			}
			remove {
				_SetOnBitmapsLoadingProgress(m_VideoGrabber, null);
				g -= value;
			}
		}

		public event OnClientConnectionEventHandler OnClientConnection {
			add {
				h += value;
				if (m_OnClientConnectionCb == null)
					m_OnClientConnectionCb = OnClientConnectionCb;
				_SetOnClientConnection(m_VideoGrabber, m_OnClientConnectionCb);
			}
			remove {
				_SetOnClientConnection(m_VideoGrabber, null);
				h -= value;
			}
		}

		public event OnColorKeyChangeEventHandler OnColorKeyChange {
			add {
				i += value;
				if (m_OnColorKeyChangeCb == null)
					m_OnColorKeyChangeCb = OnColorKeyChangeCb;
				_SetOnColorKeyChange(m_VideoGrabber, m_OnColorKeyChangeCb);
			}
			remove {
				_SetOnColorKeyChange(m_VideoGrabber, null);
				i -= value;
			}
		}

		public event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted {
			add {
				j += value;
				if (m_OnCopyPreallocDataCompletedCb == null)
					m_OnCopyPreallocDataCompletedCb = OnCopyPreallocDataCompletedCb;
				_SetOnCopyPreallocDataCompleted(m_VideoGrabber, m_OnCopyPreallocDataCompletedCb);
			}
			remove {
				_SetOnCopyPreallocDataCompleted(m_VideoGrabber, null);
				j -= value;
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
				_SetOnCopyPreallocDataProgress(m_VideoGrabber, null);
				k -= value;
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
				_SetOnCopyPreallocDataStarted(m_VideoGrabber, null);
				l -= value;
			}
		}

		public event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted {
			add {
				m += value;
				if (m_OnCreatePreallocFileCompletedCb == null)
					m_OnCreatePreallocFileCompletedCb = OnCreatePreallocFileCompletedCb;
				_SetOnCreatePreallocFileCompleted(m_VideoGrabber, m_OnCreatePreallocFileCompletedCb);
			}
			remove {
				_SetOnCreatePreallocFileCompleted(m_VideoGrabber, null);
				m -= value;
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
				_SetOnCreatePreallocFileProgress(m_VideoGrabber, null);
				n -= value;
			}
		}

		public event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted {
			add {
				o += value;
				if (m_OnCreatePreallocFileStartedCb == null)
					m_OnCreatePreallocFileStartedCb = OnCreatePreallocFileStartedCb;
				_SetOnCreatePreallocFileStarted(m_VideoGrabber, m_OnCreatePreallocFileStartedCb);
			}
			remove {
				_SetOnCreatePreallocFileStarted(m_VideoGrabber, null);
				o -= value;
			}
		}

		public event EventHandler OnDblClick {
			add {
				p += value;
				if (m_OnDblClickCb == null)
					m_OnDblClickCb = OnDblClickCb;
				_SetOnDblClick(m_VideoGrabber, m_OnDblClickCb);
			}
			remove {
				_SetOnDblClick(m_VideoGrabber, null);
				p -= value;
			}
		}

		public event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval {
			add {
				q += value;
				if (m_OnDeviceArrivalOrRemovalCb == null)
					m_OnDeviceArrivalOrRemovalCb = OnDeviceArrivalOrRemovalCb;
				_SetOnDeviceArrivalOrRemoval(m_VideoGrabber, m_OnDeviceArrivalOrRemovalCb);
			}
			remove {
				_SetOnDeviceArrivalOrRemoval(m_VideoGrabber, null);
				q -= value;
			}
		}

		public event EventHandler OnDeviceLost {
			add {
				r += value;
				if (m_OnDeviceLostCb == null)
					m_OnDeviceLostCb = OnDeviceLostCb;
				_SetOnDeviceLost(m_VideoGrabber, m_OnDeviceLostCb);
			}
			remove {
				_SetOnDeviceLost(m_VideoGrabber, null);
				r -= value;
			}
		}

		public event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl {
			add {
				s += value;
				if (m_OnDirectNetworkStreamingHostUrlCb == null)
					m_OnDirectNetworkStreamingHostUrlCb = OnDirectNetworkStreamingHostUrlCb;
				_SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, m_OnDirectNetworkStreamingHostUrlCb);
			}
			remove {
				_SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, null);
				s -= value;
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
				_SetOnDiskFull(m_VideoGrabber, null);
				t -= value;
			}
		}

		public event OnDVCommandCompletedEventHandler OnDVCommandCompleted {
			add {
				u += value;
				if (m_OnDVCommandCompletedCb == null)
					m_OnDVCommandCompletedCb = OnDVCommandCompletedCb;
				_SetOnDVCommandCompleted(m_VideoGrabber, m_OnDVCommandCompletedCb);
			}
			remove {
				_SetOnDVCommandCompleted(m_VideoGrabber, null);
				u -= value;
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
				_SetOnDVDiscontinuity(m_VideoGrabber, null);
				v -= value;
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
				_SetOnEnumerateWindows(m_VideoGrabber, null);
				w -= value;
			}
		}

		public event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted {
			add {
				z += value;
				if (m_OnFrameCaptureCompletedCb == null)
					m_OnFrameCaptureCompletedCb = OnFrameCaptureCompletedCb;
				_SetOnFrameCaptureCompleted(m_VideoGrabber, m_OnFrameCaptureCompletedCb);
			}
			remove {
				_SetOnFrameCaptureCompleted(m_VideoGrabber, null);
				z -= value;
			}
		}

		public event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC {
			add {
				aa += value;
				if (m_OnFrameOverlayUsingDCCb == null)
					m_OnFrameOverlayUsingDCCb = OnFrameOverlayUsingDCCb;
				_SetOnFrameOverlayUsingDC(m_VideoGrabber, m_OnFrameOverlayUsingDCCb);
			}
			remove {
				_SetOnFrameOverlayUsingDC(m_VideoGrabber, null);
				aa -= value;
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
				_SetOnFrameOverlayUsingDIB(m_VideoGrabber, null);
				ab -= value;
			}
		}

		public event OnFrameProgressEventHandler OnFrameProgress {
			add {
				ac += value;
				if (m_OnFrameProgressCb == null)
					m_OnFrameProgressCb = OnFrameProgressCb;
				_SetOnFrameProgress(m_VideoGrabber, m_OnFrameProgressCb);
			}
			remove {
				_SetOnFrameProgress(m_VideoGrabber, null);
				ac -= value;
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
				_SetOnGraphBuilt(m_VideoGrabber, null);
				ad -= value;
			}
		}

		public event EventHandler OnInactive {
			add {
				ae += value;
				if (m_OnInactiveCb == null)
					m_OnInactiveCb = OnInactiveCb;
				_SetOnInactive(m_VideoGrabber, m_OnInactiveCb);
			}
			remove {
				_SetOnInactive(m_VideoGrabber, null);
				ae -= value;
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
				_SetOnLastCommandCompleted(m_VideoGrabber, null);
				af -= value;
			}
		}

		public event OnLogEventHandler OnLog {
			add {
				ag += value;
				if (m_OnLogCb == null)
					m_OnLogCb = OnLogCb;
				_SetOnLog(m_VideoGrabber, m_OnLogCb);
			}
			remove {
				_SetOnLog(m_VideoGrabber, null);
				ag -= value;
			}
		}

		/// <summary>
		/// The field ah is shared with the private OnMotionDetected_ event. Handlers added through
		/// either one sit in the same list, and a removal here clears the engine callback for both.
		/// </summary>
		public event OnMotionDetectedEventHandler OnMotionDetected {
			add {
				ah += value;
				if (m_OnMotionDetectedCb == null)
					m_OnMotionDetectedCb = OnMotionDetectedCb;
				_SetOnMotionDetected(m_VideoGrabber, m_OnMotionDetectedCb);
			}
			remove {
				_SetOnMotionDetected(m_VideoGrabber, null);
				ah -= value;
			}
		}

		/// <summary>
		/// The field ai is shared with OnMotionNotDetected_, so the same rules as OnMotionDetected
		/// apply.
		/// </summary>
		public event OnMotionNotDetectedEventHandler OnMotionNotDetected {
			add {
				ai += value;
				if (m_OnMotionNotDetectedCb == null)
					m_OnMotionNotDetectedCb = OnMotionNotDetectedCb;
				_SetOnMotionNotDetected(m_VideoGrabber, m_OnMotionNotDetectedCb);
			}
			remove {
				_SetOnMotionNotDetected(m_VideoGrabber, null);
				ai -= value;
			}
		}

		/// <summary>
		/// The field aj is shared with OnMouseWheel_, so the same rules as OnMotionDetected apply.
		/// </summary>
		public event OnMouseWheelEventHandler OnMouseWheel {
			add {
				aj += value;
				if (m_OnMouseWheelCb == null)
					m_OnMouseWheelCb = OnMouseWheelCb;
				_SetOnMouseWheel(m_VideoGrabber, m_OnMouseWheelCb);
			}
			remove {
				_SetOnMouseWheel(m_VideoGrabber, null);
				aj -= value;
			}
		}

		/// <summary>
		/// The field ak is shared with OnNoVideoDevices_, so the same rules as OnMotionDetected
		/// apply.
		/// </summary>
		public event EventHandler OnNoVideoDevices {
			add {
				ak += value;
				if (m_OnNoVideoDevicesCb == null)
					m_OnNoVideoDevicesCb = OnNoVideoDevicesCb;
				_SetOnNoVideoDevices(m_VideoGrabber, m_OnNoVideoDevicesCb);
			}
			remove {
				_SetOnNoVideoDevices(m_VideoGrabber, null);
				ak -= value;
			}
		}

		/// <summary>
		/// The field al is shared with OnPlayerBufferingData_, so the same rules as
		/// OnMotionDetected apply.
		/// </summary>
		public event OnPlayerBufferingDataEventHandler OnPlayerBufferingData {
			add {
				al += value;
				if (m_OnPlayerBufferingDataCb == null)
					m_OnPlayerBufferingDataCb = OnPlayerBufferingDataCb;
				_SetOnPlayerBufferingData(m_VideoGrabber, m_OnPlayerBufferingDataCb);
			}
			remove {
				_SetOnPlayerBufferingData(m_VideoGrabber, null);
				al -= value;
			}
		}

		/// <summary>
		/// The field am is shared with OnPlayerEndOfPlaylist_, so the same rules as
		/// OnMotionDetected apply.
		/// </summary>
		public event EventHandler OnPlayerEndOfPlaylist {
			add {
				am += value;
				if (m_OnPlayerEndOfPlaylistCb == null)
					m_OnPlayerEndOfPlaylistCb = OnPlayerEndOfPlaylistCb;
				_SetOnPlayerEndOfPlaylist(m_VideoGrabber, m_OnPlayerEndOfPlaylistCb);
			}
			remove {
				_SetOnPlayerEndOfPlaylist(m_VideoGrabber, null);
				am -= value;
			}
		}

		/// <summary>
		/// The field an is shared with OnPlayerEndOfStream_, so the same rules as OnMotionDetected
		/// apply.
		/// </summary>
		public event EventHandler OnPlayerEndOfStream {
			add {
				an += value;
				if (m_OnPlayerEndOfStreamCb == null)
					m_OnPlayerEndOfStreamCb = OnPlayerEndOfStreamCb;
				_SetOnPlayerEndOfStream(m_VideoGrabber, m_OnPlayerEndOfStreamCb);
			}
			remove {
				_SetOnPlayerEndOfStream(m_VideoGrabber, null);
				an -= value;
			}
		}

		/// <summary>
		/// These private events change only the handler field and never pass anything to the
		/// engine. A handler added here therefore runs only while the public OnMotionDetected has
		/// set the engine callback.
		/// </summary>
		private event OnMotionDetectedEventHandler OnMotionDetected_ {
			// Synchronized on an instance accessor holds a lock on this object for the length of
			// the call. Changes made through these private accessors therefore do not interleave
			// with each other.
			[MethodImpl(MethodImplOptions.Synchronized)] add { ah += value; }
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
		/// This accessor and the ones after it change their handler field only under the instance
		/// lock, and they send nothing to the engine.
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

		private event OnRawAudioSampleEventHandler OnRawAudioSample_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { at += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { at -= value; }
		}

		private event OnRawVideoSampleEventHandler OnRawVideoSample_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { au += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { au -= value; }
		}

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

		private event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded_ {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bk += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bk -= value; }
		}
	}
}
