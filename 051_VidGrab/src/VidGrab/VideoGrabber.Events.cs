/*
 * Exposes the control's notifications as public events whose add and remove accessors keep a
 * managed handler list in step with a callback registered on the engine handle m_VideoGrabber.
 * Each add appends the handler to a private multicast field, builds the bound callback delegate
 * from the matching XxxCb method on first use, caches it in an m_XxxCb field, and passes that
 * cached delegate to the matching _SetXxx call. Each remove takes the handler out and, once no
 * handlers remain, passes null instead. The cached delegate is never reset, so later adds reuse
 * the same instance.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Cryptography;

namespace VidGrab
{
    public partial class VideoGrabber : UserControl, IDisposable 
    {
        /// <summary>
        /// Declared without an access modifier, these field-like events are private to
        /// VideoGrabber. Only code inside the class can raise them or test them for null, and
        /// outside code cannot subscribe to them directly.
        /// </summary>
        event OnRawVideoSampleEventHandler OnRawVideoSample_;
        event OnRecordingCompletedEventHandler OnRecordingCompleted_;
        event EventHandler OnRecordingPaused_;
        event EventHandler OnRecordingReadyToStart_;
        event OnRecordingStartedEventHandler OnRecordingStarted_;
        event OnReencodingCompletedEventHandler OnReencodingCompleted_;
        event OnReencodingProgressEventHandler OnReencodingProgress_;
        event OnReencodingStartedEventHandler OnReencodingStarted_;
        event EventHandler OnReinitializing_;
        event OnResizeVideoEventHandler OnResizeVideo_;
        event OnTextOverlayScrollingCompletedEventHandler OnTextOverlayScrollingCompleted_;
        event OnThirdPartyFilterConnectedEventHandler OnThirdPartyFilterConnected_;
        event EventHandler OnTVChannelScanCompleted_;
        event OnTVChannelScanStartedEventHandler OnTVChannelScanStarted_;
        event OnTVChannelSelectedEventHandler OnTVChannelSelected_;
        event OnVideoCompressionSettingsEventHandler OnVideoCompressionSettings_;
        event EventHandler OnVideoDeviceSelected_;                      
        event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded_;

        /// <summary>
        /// Worked trace: adding handler A makes the list [A], creates m_OnAudioDeviceSelectedCb and
        /// registers it. Adding B gives [A, B] and registers the same delegate again. Removing A
        /// leaves [B], so the engine keeps the callback. Removing B empties the list, and the
        /// engine is sent null.
        /// </summary>
        public event EventHandler OnAudioDeviceSelected
        {
            add
            {
                // The handler is appended before the engine call, so the list is already non-empty
                // whenever this accessor hands the engine a callback.
                OnAudioDeviceSelected_ += value;
                // Binding this.OnAudioDeviceSelectedCb creates a new delegate object each time it
                // is evaluated. Caching it in the field means every registration passes the same
                // instance, including one made after a full remove.
                if (m_OnAudioDeviceSelectedCb == null)
                    m_OnAudioDeviceSelectedCb = this.OnAudioDeviceSelectedCb;
                // This runs on every add, not only the first, so the engine is re-registered with
                // the same delegate once per subscriber.
                _SetOnAudioDeviceSelected(m_VideoGrabber, m_OnAudioDeviceSelectedCb);
            }
            remove
            {
                OnAudioDeviceSelected_ -= value;
                // The engine callback is cleared only once the handler list is empty.
                if (OnAudioDeviceSelected_ == null)
                    _SetOnAudioDeviceSelected(m_VideoGrabber, null);
            }
        }
        public event OnAudioPeakEventHandler OnAudioPeak
        {
            // Adding the same handler twice stores it twice in the multicast list, and each copy
            // counts separately. One remove then takes out only the last copy, so the list stays
            // non-null and the callback stays registered.
            add
            {
                OnAudioPeak_ += value;
                if (m_OnAudioPeakCb == null)
                    m_OnAudioPeakCb = this.OnAudioPeakCb;
                // m_VideoGrabber is read at the moment of each add, so the registration goes to
                // whatever engine handle the field holds at that time.
                _SetOnAudioPeak(m_VideoGrabber, m_OnAudioPeakCb);
            }
            remove
            {
                // As with every remove accessor here, the engine stops getting a callback only
                // once the list is empty.
                OnAudioPeak_ -= value;
                if (OnAudioPeak_ == null)
                    _SetOnAudioPeak(m_VideoGrabber, null);
            }
        }
        public event OnAuthenticationNeededEventHandler OnAuthenticationNeeded
        {
            add
            {
                OnAuthenticationNeeded_ += value;
                if (m_OnAuthenticationNeededCb == null)
                    m_OnAuthenticationNeededCb = this.OnAuthenticationNeededCb;
                _SetOnAuthenticationNeeded(m_VideoGrabber, m_OnAuthenticationNeededCb);
            }
            remove
            {
                // Removing a handler that was never added leaves the list unchanged. If the list
                // was already null, the engine is simply sent null again.
                OnAuthenticationNeeded_ -= value;
                if (OnAuthenticationNeeded_ == null)
                    _SetOnAuthenticationNeeded(m_VideoGrabber, null);
            }
        }
        public event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated
        {
            add
            {
                OnAVIDurationUpdated_ += value;
                // This null test checks the cached callback, not the handler list. It is true only
                // before the first add ever made on this instance.
                if (m_OnAVIDurationUpdatedCb == null)
                    m_OnAVIDurationUpdatedCb = this.OnAVIDurationUpdatedCb;
                _SetOnAVIDurationUpdated(m_VideoGrabber, m_OnAVIDurationUpdatedCb);
            }
            remove
            {
                OnAVIDurationUpdated_ -= value;
                if (OnAVIDurationUpdated_ == null)
                    _SetOnAVIDurationUpdated(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnBacktimedFramesCountReached
        {
            add
            {
                OnBacktimedFramesCountReached_ += value;
                if (m_OnBacktimedFramesCountReachedCb == null)
                    m_OnBacktimedFramesCountReachedCb = this.OnBacktimedFramesCountReachedCb;
                _SetOnBacktimedFramesCountReached(m_VideoGrabber, m_OnBacktimedFramesCountReachedCb);
            }
            remove
            {
                // Delegate removal matches by target and method. A separately written lambda with
                // the same body is a different delegate, so passing it here leaves the original
                // handler in place and the engine registered.
                OnBacktimedFramesCountReached_ -= value;
                if (OnBacktimedFramesCountReached_ == null)
                    _SetOnBacktimedFramesCountReached(m_VideoGrabber, null);
            }
        }
        public event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress
        {
            add
            {
                OnBitmapsLoadingProgress_ += value;
                if (m_OnBitmapsLoadingProgressCb == null)
                    m_OnBitmapsLoadingProgressCb = this.OnBitmapsLoadingProgressCb;
                // The cached m_OnBitmapsLoadingProgressCb is what the engine receives, never the
                // subscriber's own delegate. Subscribers can therefore come and go without the
                // engine seeing their delegates.
                _SetOnBitmapsLoadingProgress(m_VideoGrabber, m_OnBitmapsLoadingProgressCb);
            }
            remove
            {
                OnBitmapsLoadingProgress_ -= value;
                if (OnBitmapsLoadingProgress_ == null)
                    _SetOnBitmapsLoadingProgress(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This event is separate from the Click event inherited from Control. Handlers added here
        /// are registered with the engine through _SetOnClick, not with Windows Forms click
        /// handling.
        /// </summary>
        public event EventHandler OnClick
        {
            add
            {
                OnClick_ += value;
                if (m_OnClickCb == null)
                    m_OnClickCb = this.OnClickCb;
                _SetOnClick(m_VideoGrabber, m_OnClickCb);
            }
            remove
            {
                OnClick_ -= value;
                if (OnClick_ == null)
                    _SetOnClick(m_VideoGrabber, null);
            }
        }
        public event OnClientConnectionEventHandler OnClientConnection
        {
            add
            {
                OnClientConnection_ += value;
                if (m_OnClientConnectionCb == null)
                    m_OnClientConnectionCb = this.OnClientConnectionCb;
                // If _SetOnClientConnection throws, the handler has already been added to
                // OnClientConnection_ and stays there.
                _SetOnClientConnection(m_VideoGrabber, m_OnClientConnectionCb);
            }
            remove
            {
                OnClientConnection_ -= value;
                if (OnClientConnection_ == null)
                    _SetOnClientConnection(m_VideoGrabber, null);
            }
        }
        public event OnColorKeyChangeEventHandler OnColorKeyChange
        {
            add
            {
                OnColorKeyChange_ += value;
                if (m_OnColorKeyChangeCb == null)
                    m_OnColorKeyChangeCb = this.OnColorKeyChangeCb;
                // As with the other events, the engine is handed only m_OnColorKeyChangeCb. Which
                // subscribers run is decided by the contents of OnColorKeyChange_, not by the
                // engine.
                _SetOnColorKeyChange(m_VideoGrabber, m_OnColorKeyChangeCb);
            }
            remove
            {
                OnColorKeyChange_ -= value;
                if (OnColorKeyChange_ == null)
                    _SetOnColorKeyChange(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The three copy events and the three create events below each have their own list, cached
        /// callback and setter. Subscribing to a completed event alone registers nothing for the
        /// matching started or progress event.
        /// </summary>
        public event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted
        {
            add
            {
                OnCopyPreallocDataCompleted_ += value;
                if (m_OnCopyPreallocDataCompletedCb == null)
                    m_OnCopyPreallocDataCompletedCb = this.OnCopyPreallocDataCompletedCb;
                _SetOnCopyPreallocDataCompleted(m_VideoGrabber, m_OnCopyPreallocDataCompletedCb);
            }
            remove
            {
                OnCopyPreallocDataCompleted_ -= value;
                if (OnCopyPreallocDataCompleted_ == null)
                    _SetOnCopyPreallocDataCompleted(m_VideoGrabber, null);
            }
        }
        public event OnCopyPreallocDataProgressEventHandler OnCopyPreallocDataProgress
        {
            add
            {
                OnCopyPreallocDataProgress_ += value;
                if (m_OnCopyPreallocDataProgressCb == null)
                    m_OnCopyPreallocDataProgressCb = this.OnCopyPreallocDataProgressCb;
                // Progress notifications reach the engine through the same single cached delegate
                // however many handlers are attached. Adding a second progress handler
                // re-registers the engine callback rather than adding a second one.
                _SetOnCopyPreallocDataProgress(m_VideoGrabber, m_OnCopyPreallocDataProgressCb);
            }
            remove
            {
                OnCopyPreallocDataProgress_ -= value;
                if (OnCopyPreallocDataProgress_ == null)
                    _SetOnCopyPreallocDataProgress(m_VideoGrabber, null);
            }
        }
        public event OnCopyPreallocDataStartedEventHandler OnCopyPreallocDataStarted
        {
            add
            {
                OnCopyPreallocDataStarted_ += value;
                if (m_OnCopyPreallocDataStartedCb == null)
                    m_OnCopyPreallocDataStartedCb = this.OnCopyPreallocDataStartedCb;
                _SetOnCopyPreallocDataStarted(m_VideoGrabber, m_OnCopyPreallocDataStartedCb);
            }
            remove
            {
                OnCopyPreallocDataStarted_ -= value;
                // Only an empty list clears the engine callback. While any handler remains for the
                // started event, removing another leaves the engine registration untouched.
                if (OnCopyPreallocDataStarted_ == null)
                    _SetOnCopyPreallocDataStarted(m_VideoGrabber, null);
            }
        }
        public event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted
        {
            add
            {
                OnCreatePreallocFileCompleted_ += value;
                if (m_OnCreatePreallocFileCompletedCb == null)
                    m_OnCreatePreallocFileCompletedCb = this.OnCreatePreallocFileCompletedCb;
                _SetOnCreatePreallocFileCompleted(m_VideoGrabber, m_OnCreatePreallocFileCompletedCb);
            }
            remove
            {
                OnCreatePreallocFileCompleted_ -= value;
                if (OnCreatePreallocFileCompleted_ == null)
                    _SetOnCreatePreallocFileCompleted(m_VideoGrabber, null);
            }
        }
        public event OnCreatePreallocFileProgressEventHandler OnCreatePreallocFileProgress
        {
            add
            {
                OnCreatePreallocFileProgress_ += value;
                if (m_OnCreatePreallocFileProgressCb == null)
                    m_OnCreatePreallocFileProgressCb = this.OnCreatePreallocFileProgressCb;
                // The field is filled once on the first add and then kept. After a full remove,
                // the next add skips creating a delegate and passes the stored one.
                _SetOnCreatePreallocFileProgress(m_VideoGrabber, m_OnCreatePreallocFileProgressCb);
            }
            remove
            {
                OnCreatePreallocFileProgress_ -= value;
                if (OnCreatePreallocFileProgress_ == null)
                    _SetOnCreatePreallocFileProgress(m_VideoGrabber, null);
            }
        }
        public event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted
        {
            add
            {
                OnCreatePreallocFileStarted_ += value;
                if (m_OnCreatePreallocFileStartedCb == null)
                    m_OnCreatePreallocFileStartedCb = this.OnCreatePreallocFileStartedCb;
                _SetOnCreatePreallocFileStarted(m_VideoGrabber, m_OnCreatePreallocFileStartedCb);
            }
            remove
            {
                OnCreatePreallocFileStarted_ -= value;
                if (OnCreatePreallocFileStarted_ == null)
                    _SetOnCreatePreallocFileStarted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Separate from the DoubleClick event inherited from Control. Subscribing here goes
        /// through _SetOnDblClick to the engine.
        /// </summary>
        public event EventHandler OnDblClick
        {
            add
            {
                OnDblClick_ += value;
                if (m_OnDblClickCb == null)
                    m_OnDblClickCb = this.OnDblClickCb;
                _SetOnDblClick(m_VideoGrabber, m_OnDblClickCb);
            }
            remove
            {
                OnDblClick_ -= value;
                if (OnDblClick_ == null)
                    _SetOnDblClick(m_VideoGrabber, null);
            }
        }
        public event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval
        {
            add
            {
                OnDeviceArrivalOrRemoval_ += value;
                if (m_OnDeviceArrivalOrRemovalCb == null)
                    m_OnDeviceArrivalOrRemovalCb = this.OnDeviceArrivalOrRemovalCb;
                _SetOnDeviceArrivalOrRemoval(m_VideoGrabber, m_OnDeviceArrivalOrRemovalCb);
            }
            remove
            {
                // Delegate subtraction yields null only when the last entry is removed. That null
                // result is the signal used to unregister the engine callback.
                OnDeviceArrivalOrRemoval_ -= value;
                if (OnDeviceArrivalOrRemoval_ == null)
                    _SetOnDeviceArrivalOrRemoval(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnDeviceLost
        {
            add
            {
                OnDeviceLost_ += value;
                if (m_OnDeviceLostCb == null)
                    m_OnDeviceLostCb = this.OnDeviceLostCb;
                _SetOnDeviceLost(m_VideoGrabber, m_OnDeviceLostCb);
            }
            remove
            {
                // After the last remove, m_OnDeviceLostCb stays set. A later add reuses it rather
                // than binding OnDeviceLostCb again.
                OnDeviceLost_ -= value;
                if (OnDeviceLost_ == null)
                    _SetOnDeviceLost(m_VideoGrabber, null);
            }
        }
        public event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl
        {
            add
            {
                // When the list is invoked as a multicast delegate, handlers run in the order they
                // were added. A handler added later is appended after the existing ones.
                OnDirectNetworkStreamingHostUrl_ += value;
                if (m_OnDirectNetworkStreamingHostUrlCb == null)
                    m_OnDirectNetworkStreamingHostUrlCb = this.OnDirectNetworkStreamingHostUrlCb;
                _SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, m_OnDirectNetworkStreamingHostUrlCb);
            }
            remove
            {
                OnDirectNetworkStreamingHostUrl_ -= value;
                if (OnDirectNetworkStreamingHostUrl_ == null)
                    _SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnDiskFull
        {
            add
            {
                OnDiskFull_ += value;
                if (m_OnDiskFullCb == null)
                    m_OnDiskFullCb = this.OnDiskFullCb;
                // Like every add here, this re-registers unconditionally. Attaching another
                // disk-full handler while one is already present sends the same delegate to the
                // engine again.
                _SetOnDiskFull(m_VideoGrabber, m_OnDiskFullCb);
            }
            remove
            {
                OnDiskFull_ -= value;
                if (OnDiskFull_ == null)
                    _SetOnDiskFull(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This event is separate from the DragDrop event inherited from Control. Its handlers take
        /// the custom OnDragDropEventHandler signature and are registered with the engine.
        /// </summary>
        public event OnDragDropEventHandler OnDragDrop
        {
            add
            {
                OnDragDrop_ += value;
                if (m_OnDragDropCb == null)
                    m_OnDragDropCb = this.OnDragDropCb;
                _SetOnDragDrop(m_VideoGrabber, m_OnDragDropCb);
            }
            remove
            {
                OnDragDrop_ -= value;
                if (OnDragDrop_ == null)
                    _SetOnDragDrop(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Likewise separate from the inherited DragOver event. Only handlers added through this
        /// accessor are reached via m_OnDragOverCb.
        /// </summary>
        public event OnDragOverEventHandler OnDragOver
        {
            add
            {
                OnDragOver_ += value;
                if (m_OnDragOverCb == null)
                    m_OnDragOverCb = this.OnDragOverCb;
                _SetOnDragOver(m_VideoGrabber, m_OnDragOverCb);
            }
            remove
            {
                OnDragOver_ -= value;
                if (OnDragOver_ == null)
                    _SetOnDragOver(m_VideoGrabber, null);
            }
        }
        public event OnDVCommandCompletedEventHandler OnDVCommandCompleted
        {
            add
            {
                OnDVCommandCompleted_ += value;
                if (m_OnDVCommandCompletedCb == null)
                    m_OnDVCommandCompletedCb = this.OnDVCommandCompletedCb;
                // The engine handle and the cached delegate are the only things passed. The
                // handler list itself never leaves this object.
                _SetOnDVCommandCompleted(m_VideoGrabber, m_OnDVCommandCompletedCb);
            }
            remove
            {
                OnDVCommandCompleted_ -= value;
                if (OnDVCommandCompleted_ == null)
                    _SetOnDVCommandCompleted(m_VideoGrabber, null);
            }
        }
        public event OnDVDiscontinuityEventHandler OnDVDiscontinuity
        {
            add
            {
                OnDVDiscontinuity_ += value;
                if (m_OnDVDiscontinuityCb == null)
                    m_OnDVDiscontinuityCb = this.OnDVDiscontinuityCb;
                _SetOnDVDiscontinuity(m_VideoGrabber, m_OnDVDiscontinuityCb);
            }
            remove
            {
                OnDVDiscontinuity_ -= value;
                // Removing a DV discontinuity handler while others remain keeps the engine
                // callback alive. Only the final removal sends null.
                if (OnDVDiscontinuity_ == null)
                    _SetOnDVDiscontinuity(m_VideoGrabber, null);
            }
        }
        public event OnEnumerateWindowsEventHandler OnEnumerateWindows
        {
            add
            {
                OnEnumerateWindows_ += value;
                if (m_OnEnumerateWindowsCb == null)
                    m_OnEnumerateWindowsCb = this.OnEnumerateWindowsCb;
                // Each enumeration notification from the engine comes through
                // m_OnEnumerateWindowsCb. Attaching more handlers does not multiply the
                // engine-side registrations, because the same instance is passed each time.
                _SetOnEnumerateWindows(m_VideoGrabber, m_OnEnumerateWindowsCb);
            }
            remove
            {
                OnEnumerateWindows_ -= value;
                if (OnEnumerateWindows_ == null)
                    _SetOnEnumerateWindows(m_VideoGrabber, null);
            }
        }
        public event OnFilterSelectedEventHandler OnFilterSelected
        {
            add
            {
                OnFilterSelected_ += value;
                if (m_OnFilterSelectedCb == null)
                    m_OnFilterSelectedCb = this.OnFilterSelectedCb;
                _SetOnFilterSelected(m_VideoGrabber, m_OnFilterSelectedCb);
            }
            remove
            {
                OnFilterSelected_ -= value;
                // The null comparison works on the delegate field itself: an empty multicast list
                // is represented as null, not as an empty delegate.
                if (OnFilterSelected_ == null)
                    _SetOnFilterSelected(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnFirstFrameReceived
        {
            add
            {
                OnFirstFrameReceived_ += value;
                if (m_OnFirstFrameReceivedCb == null)
                    m_OnFirstFrameReceivedCb = this.OnFirstFrameReceivedCb;
                // Registration happens at add time, so a handler attached after the engine has
                // already signalled the first frame sees only later signals routed through the
                // callback.
                _SetOnFirstFrameReceived(m_VideoGrabber, m_OnFirstFrameReceivedCb);
            }
            remove
            {
                OnFirstFrameReceived_ -= value;
                if (OnFirstFrameReceived_ == null)
                    _SetOnFirstFrameReceived(m_VideoGrabber, null);
            }
        }
        public event OnFrameBitmapEventHandler OnFrameBitmap
        {
            add
            {
                OnFrameBitmap_ += value;
                if (m_OnFrameBitmapCb == null)
                    m_OnFrameBitmapCb = this.OnFrameBitmapCb;
                // Because add always re-registers, attaching a handler while frames are already
                // flowing simply reissues _SetOnFrameBitmap with the same cached delegate.
                _SetOnFrameBitmap(m_VideoGrabber, m_OnFrameBitmapCb);
            }
            remove
            {
                OnFrameBitmap_ -= value;
                if (OnFrameBitmap_ == null)
                    _SetOnFrameBitmap(m_VideoGrabber, null);
            }
        }
        public event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted
        {
            add
            {
                OnFrameCaptureCompleted_ += value;
                if (m_OnFrameCaptureCompletedCb == null)
                    m_OnFrameCaptureCompletedCb = this.OnFrameCaptureCompletedCb;
                // A frame-capture handler added twice is stored twice. Removing it once leaves one
                // copy, and the engine stays registered.
                _SetOnFrameCaptureCompleted(m_VideoGrabber, m_OnFrameCaptureCompletedCb);
            }
            remove
            {
                OnFrameCaptureCompleted_ -= value;
                if (OnFrameCaptureCompleted_ == null)
                    _SetOnFrameCaptureCompleted(m_VideoGrabber, null);
            }
        }
        public event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC
        {
            add
            {
                OnFrameOverlayUsingDC_ += value;
                if (m_OnFrameOverlayUsingDCCb == null)
                    m_OnFrameOverlayUsingDCCb = this.OnFrameOverlayUsingDCCb;
                // OnFrameOverlayUsingDC and OnFrameOverlayUsingDIB are independent. Each has its
                // own list, cached delegate and setter, so clearing one leaves the other
                // registered.
                _SetOnFrameOverlayUsingDC(m_VideoGrabber, m_OnFrameOverlayUsingDCCb);
            }
            remove
            {
                OnFrameOverlayUsingDC_ -= value;
                if (OnFrameOverlayUsingDC_ == null)
                    _SetOnFrameOverlayUsingDC(m_VideoGrabber, null);
            }
        }
        public event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB
        {
            add
            {
                OnFrameOverlayUsingDIB_ += value;
                if (m_OnFrameOverlayUsingDIBCb == null)
                    m_OnFrameOverlayUsingDIBCb = this.OnFrameOverlayUsingDIBCb;
                _SetOnFrameOverlayUsingDIB(m_VideoGrabber, m_OnFrameOverlayUsingDIBCb);
            }
            remove
            {
                OnFrameOverlayUsingDIB_ -= value;
                if (OnFrameOverlayUsingDIB_ == null)
                    _SetOnFrameOverlayUsingDIB(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnFrameProgress and OnFrameProgress2 are likewise separate. Subscribing to one does not
        /// register the engine callback for the other.
        /// </summary>
        public event OnFrameProgressEventHandler OnFrameProgress
        {
            add
            {
                OnFrameProgress_ += value;
                if (m_OnFrameProgressCb == null)
                    m_OnFrameProgressCb = this.OnFrameProgressCb;
                _SetOnFrameProgress(m_VideoGrabber, m_OnFrameProgressCb);
            }
            remove
            {
                OnFrameProgress_ -= value;
                if (OnFrameProgress_ == null)
                    _SetOnFrameProgress(m_VideoGrabber, null);
            }
        }
        public event OnFrameProgress2EventHandler OnFrameProgress2
        {
            add
            {
                OnFrameProgress2_ += value;
                if (m_OnFrameProgress2Cb == null)
                    m_OnFrameProgress2Cb = this.OnFrameProgress2Cb;
                _SetOnFrameProgress2(m_VideoGrabber, m_OnFrameProgress2Cb);
            }
            remove
            {
                OnFrameProgress2_ -= value;
                if (OnFrameProgress2_ == null)
                    _SetOnFrameProgress2(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnGraphBuilt
        {
            add
            {
                // Order within the add matters: the list is updated, the delegate is ensured, and
                // only then is the engine given a non-null callback.
                OnGraphBuilt_ += value;
                if (m_OnGraphBuiltCb == null)
                    m_OnGraphBuiltCb = this.OnGraphBuiltCb;
                _SetOnGraphBuilt(m_VideoGrabber, m_OnGraphBuiltCb);
            }
            remove
            {
                OnGraphBuilt_ -= value;
                if (OnGraphBuilt_ == null)
                    _SetOnGraphBuilt(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnInactive
        {
            add
            {
                OnInactive_ += value;
                if (m_OnInactiveCb == null)
                    m_OnInactiveCb = this.OnInactiveCb;
                _SetOnInactive(m_VideoGrabber, m_OnInactiveCb);
            }
            remove
            {
                OnInactive_ -= value;
                // The list is read immediately after the subtraction. A handler added between
                // these two steps from another thread is not covered by anything in this accessor.
                if (OnInactive_ == null)
                    _SetOnInactive(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This event is separate from the KeyPress event inherited from Control. Handlers use
        /// OnKeyPressEventHandler and are registered with the engine via _SetOnKeyPress.
        /// </summary>
        public event OnKeyPressEventHandler OnKeyPress
        {
            add
            {
                OnKeyPress_ += value;
                if (m_OnKeyPressCb == null)
                    m_OnKeyPressCb = this.OnKeyPressCb;
                _SetOnKeyPress(m_VideoGrabber, m_OnKeyPressCb);
            }
            remove
            {
                OnKeyPress_ -= value;
                if (OnKeyPress_ == null)
                    _SetOnKeyPress(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnLastCommandCompleted
        {
            add
            {
                OnLastCommandCompleted_ += value;
                if (m_OnLastCommandCompletedCb == null)
                    m_OnLastCommandCompletedCb = this.OnLastCommandCompletedCb;
                // Every add reaches the engine, even when OnLastCommandCompleted_ already held
                // handlers before this one.
                _SetOnLastCommandCompleted(m_VideoGrabber, m_OnLastCommandCompletedCb);
            }
            remove
            {
                OnLastCommandCompleted_ -= value;
                if (OnLastCommandCompleted_ == null)
                    _SetOnLastCommandCompleted(m_VideoGrabber, null);
            }
        }
        public event OnLogEventHandler OnLog
        {
            // Adding a log handler registers m_OnLogCb at once. Any log output the engine delivers
            // through the callback after this point reaches the list, including the new handler.
            add
            {
                OnLog_ += value;
                if (m_OnLogCb == null)
                    m_OnLogCb = this.OnLogCb;
                _SetOnLog(m_VideoGrabber, m_OnLogCb);
            }
            remove
            {
                // Logging is routed the same way as the other notifications. Once the last handler
                // is removed, the engine has no log callback until the next add.
                OnLog_ -= value;
                if (OnLog_ == null)
                    _SetOnLog(m_VideoGrabber, null);
            }
        }
        public event OnMotionDetectedEventHandler OnMotionDetected
        {
            add
            {
                // Motion detected and motion not detected are wired separately. A subscriber to
                // one gets nothing from the other unless it subscribes to both.
                OnMotionDetected_ += value;
                if (m_OnMotionDetectedCb == null)
                    m_OnMotionDetectedCb = this.OnMotionDetectedCb;
                _SetOnMotionDetected(m_VideoGrabber, m_OnMotionDetectedCb);
            }
            remove
            {
                OnMotionDetected_ -= value;
                if (OnMotionDetected_ == null)
                    _SetOnMotionDetected(m_VideoGrabber, null);
            }
        }
        public event OnMotionNotDetectedEventHandler OnMotionNotDetected
        {
            add
            {
                OnMotionNotDetected_ += value;
                if (m_OnMotionNotDetectedCb == null)
                    m_OnMotionNotDetectedCb = this.OnMotionNotDetectedCb;
                _SetOnMotionNotDetected(m_VideoGrabber, m_OnMotionNotDetectedCb);
            }
            remove
            {
                OnMotionNotDetected_ -= value;
                // Once the last not-detected handler is removed, the engine is sent null for this
                // notification alone. The detected callback is unaffected.
                if (OnMotionNotDetected_ == null)
                    _SetOnMotionNotDetected(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This event is separate from the MouseDown event inherited from Control. The same holds
        /// for OnMouseMove, OnMouseUp and OnMouseWheel below, each with its own custom handler type
        /// and engine setter.
        /// </summary>
        public event OnMouseDownEventHandler OnMouseDown
        {
            add
            {
                OnMouseDown_ += value;
                if (m_OnMouseDownCb == null)
                    m_OnMouseDownCb = this.OnMouseDownCb;
                _SetOnMouseDown(m_VideoGrabber, m_OnMouseDownCb);
            }
            remove
            {
                OnMouseDown_ -= value;
                if (OnMouseDown_ == null)
                    _SetOnMouseDown(m_VideoGrabber, null);
            }
        }
        public event OnMouseMoveEventHandler OnMouseMove
        {
            add
            {
                OnMouseMove_ += value;
                if (m_OnMouseMoveCb == null)
                    m_OnMouseMoveCb = this.OnMouseMoveCb;
                // Every added mouse-move handler triggers a _SetOnMouseMove call. Subscribing many
                // handlers therefore re-registers the same delegate that many times.
                _SetOnMouseMove(m_VideoGrabber, m_OnMouseMoveCb);
            }
            remove
            {
                OnMouseMove_ -= value;
                if (OnMouseMove_ == null)
                    _SetOnMouseMove(m_VideoGrabber, null);
            }
        }
        public event OnMouseUpEventHandler OnMouseUp
        {
            add
            {
                OnMouseUp_ += value;
                if (m_OnMouseUpCb == null)
                    m_OnMouseUpCb = this.OnMouseUpCb;
                _SetOnMouseUp(m_VideoGrabber, m_OnMouseUpCb);
            }
            remove
            {
                OnMouseUp_ -= value;
                if (OnMouseUp_ == null)
                    _SetOnMouseUp(m_VideoGrabber, null);
            }
        }
        public event OnMouseWheelEventHandler OnMouseWheel
        {
            add
            {
                OnMouseWheel_ += value;
                if (m_OnMouseWheelCb == null)
                    m_OnMouseWheelCb = this.OnMouseWheelCb;
                // The cached m_OnMouseWheelCb is created on the first add only. Removing and
                // re-adding handlers reuses it.
                _SetOnMouseWheel(m_VideoGrabber, m_OnMouseWheelCb);
            }
            remove
            {
                OnMouseWheel_ -= value;
                if (OnMouseWheel_ == null)
                    _SetOnMouseWheel(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnNoVideoDevices
        {
            add
            {
                OnNoVideoDevices_ += value;
                if (m_OnNoVideoDevicesCb == null)
                    m_OnNoVideoDevicesCb = this.OnNoVideoDevicesCb;
                // If no handler is ever added, m_OnNoVideoDevicesCb stays null and the engine is
                // never given a callback for this notification by this accessor.
                _SetOnNoVideoDevices(m_VideoGrabber, m_OnNoVideoDevicesCb);
            }
            remove
            {
                OnNoVideoDevices_ -= value;
                if (OnNoVideoDevices_ == null)
                    _SetOnNoVideoDevices(m_VideoGrabber, null);
            }
        }
        public event OnPlayerBufferingDataEventHandler OnPlayerBufferingData
        {
            add
            {
                OnPlayerBufferingData_ += value;
                if (m_OnPlayerBufferingDataCb == null)
                    m_OnPlayerBufferingDataCb = this.OnPlayerBufferingDataCb;
                _SetOnPlayerBufferingData(m_VideoGrabber, m_OnPlayerBufferingDataCb);
            }
            remove
            {
                OnPlayerBufferingData_ -= value;
                // Removing the last buffering handler sends null, while m_OnPlayerBufferingDataCb
                // keeps its delegate for the next add.
                if (OnPlayerBufferingData_ == null)
                    _SetOnPlayerBufferingData(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Last of the public events here, built on the same add/remove pairing: append and
        /// register on add, subtract and clear the engine callback on remove once the list is
        /// empty.
        /// </summary>
        public event EventHandler OnPlayerEndOfPlaylist
        {
            add
            {
                OnPlayerEndOfPlaylist_ += value;
                if (m_OnPlayerEndOfPlaylistCb == null)
                    m_OnPlayerEndOfPlaylistCb = this.OnPlayerEndOfPlaylistCb;
                _SetOnPlayerEndOfPlaylist(m_VideoGrabber, m_OnPlayerEndOfPlaylistCb);
            }
            remove
            {
                OnPlayerEndOfPlaylist_ -= value;
                if (OnPlayerEndOfPlaylist_ == null)
                    _SetOnPlayerEndOfPlaylist(m_VideoGrabber, null);
            }
        }
    }
}
