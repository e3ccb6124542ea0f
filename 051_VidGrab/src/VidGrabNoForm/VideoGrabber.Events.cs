/*
 * Exposes the grabber's notifications as .NET events whose add and remove accessors connect or
 * disconnect a matching callback through m_VideoGrabber. Each public event keeps its subscribers
 * in a private backing event with the same name plus a trailing underscore. It keeps one callback
 * delegate in an m_...Cb field that is created on the first subscription and then reused. Every
 * add passes that delegate to the matching _SetOn... call, even if it was passed before, while
 * remove passes null only once the subscriber list has become empty.
 */
using System;

namespace VidGrabNoForm
{
  public partial class VideoGrabber : MarshalByRefObject, IDisposable
  {
    /// <summary>
    /// These private field-like events hold subscriber lists. Inside the class they behave as
    /// delegate fields, so the accessors below can combine handlers into them with += and -= and
    /// test them against null to see whether anyone still listens.
    /// </summary>
    private event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted_;
    private event EventHandler OnDblClick_;
    private event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval_;
    private event EventHandler OnDeviceLost_;
    private event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl_;
    private event EventHandler OnDiskFull_;
    private event OnDVCommandCompletedEventHandler OnDVCommandCompleted_;
    private event OnDVDiscontinuityEventHandler OnDVDiscontinuity_;
    private event OnEnumerateWindowsEventHandler OnEnumerateWindows_;
    private event OnFilterSelectedEventHandler OnFilterSelected_;
    private event EventHandler OnFirstFrameReceived_;
    private event OnFrameBitmapEventHandler OnFrameBitmap_;
    private event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted_;
    private event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC_;
    private event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB_;
    private event OnFrameProgressEventHandler OnFrameProgress_;
    private event OnFrameProgress2EventHandler OnFrameProgress2_;
    private event EventHandler OnGraphBuilt_;
    private event EventHandler OnInactive_;
    private event EventHandler OnLastCommandCompleted_;
    private event OnLogEventHandler OnLog_;
    private event OnMotionDetectedEventHandler OnMotionDetected_;
    private event OnMotionNotDetectedEventHandler OnMotionNotDetected_;
    private event OnMouseWheelEventHandler OnMouseWheel_;
    private event EventHandler OnNoVideoDevices_;
    private event OnPlayerBufferingDataEventHandler OnPlayerBufferingData_;
    private event EventHandler OnPlayerEndOfPlaylist_;
    private event EventHandler OnPlayerEndOfStream_;
    private event EventHandler OnPlayerOpened_;
    private event OnPlayerStateChangedEventHandler OnPlayerStateChanged_;
    private event OnPlayerUpdateTrackbarPositionEventHandler OnPlayerUpdateTrackbarPosition_;
    private event EventHandler OnPreviewStarted_;
    private event OnRawAudioSampleEventHandler OnRawAudioSample_;
    private event OnRawVideoSampleEventHandler OnRawVideoSample_;
    private event OnRecordingCompletedEventHandler OnRecordingCompleted_;
    private event EventHandler OnRecordingPaused_;
    private event EventHandler OnRecordingReadyToStart_;
    private event OnRecordingStartedEventHandler OnRecordingStarted_;
    private event OnReencodingCompletedEventHandler OnReencodingCompleted_;
    private event OnReencodingProgressEventHandler OnReencodingProgress_;
    private event OnReencodingStartedEventHandler OnReencodingStarted_;
    private event EventHandler OnReinitializing_;
    private event OnResizeVideoEventHandler OnResizeVideo_;
    private event OnTextOverlayScrollingCompletedEventHandler OnTextOverlayScrollingCompleted_;
    private event OnThirdPartyFilterConnectedEventHandler OnThirdPartyFilterConnected_;
    private event EventHandler OnTVChannelScanCompleted_;
    private event OnTVChannelScanStartedEventHandler OnTVChannelScanStarted_;
    private event OnTVChannelSelectedEventHandler OnTVChannelSelected_;
    private event OnVideoCompressionSettingsEventHandler OnVideoCompressionSettings_;
    private event EventHandler OnVideoDeviceSelected_;
    private event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded_;

    public event EventHandler OnAudioDeviceSelected
    {
      // Trace of the first subscription: m_OnAudioDeviceSelectedCb is null, so a delegate bound to
      // OnAudioDeviceSelectedCb is built, stored and handed to _SetOnAudioDeviceSelected together
      // with m_VideoGrabber. A second subscription finds the field already set and hands over the
      // same instance again.
      add
      {
        OnAudioDeviceSelected_ += value;
        // The delegate is created at most once and kept in a field of this object, so every
        // _SetOnAudioDeviceSelected call receives the same instance, and this object keeps a
        // reference to it for as long as the object itself is reachable.
        if (m_OnAudioDeviceSelectedCb == null)
          m_OnAudioDeviceSelectedCb = new VideoGrabber.TOnAudioDeviceSelectedCb(OnAudioDeviceSelectedCb);
        // Runs on every add rather than only the first one, so subscribing again after the last
        // handler was removed reinstalls the callback that the remove accessor cleared.
        _SetOnAudioDeviceSelected(m_VideoGrabber, m_OnAudioDeviceSelectedCb);
      }
      remove
      {
        // Removing a handler that was never added leaves the list unchanged. The native
        // callback is cleared only once no handler is left.
        OnAudioDeviceSelected_ -= value;
        // Adding handler h twice and removing it once leaves one h in the list, so the list is not
        // null and the callback stays installed. The second removal empties the list and passes
        // null.
        if (OnAudioDeviceSelected_ == null)
          _SetOnAudioDeviceSelected(m_VideoGrabber, null);
      }
    }

    public event OnAudioPeakEventHandler OnAudioPeak
    {
      add
      {
        // The handler joins OnAudioPeak_ before _SetOnAudioPeak runs, so the list already contains
        // it by the time the callback is installed.
        OnAudioPeak_ += value;
        if (m_OnAudioPeakCb == null)
          m_OnAudioPeakCb = new VideoGrabber.TOnAudioPeakCb(OnAudioPeakCb);
        _SetOnAudioPeak(m_VideoGrabber, m_OnAudioPeakCb);
      }
      remove
      {
        // The list must be updated before the null test, because the test has to see the removed
        // handler gone. Testing first would leave the callback installed after the last subscriber
        // leaves.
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
        // Subscribing, unsubscribing, then subscribing again: the second add finds
        // m_OnAuthenticationNeededCb still set from the first, because remove only passes null to
        // _SetOnAuthenticationNeeded and never resets the field. That same delegate is therefore
        // installed again.
        if (m_OnAuthenticationNeededCb == null)
          m_OnAuthenticationNeededCb = new VideoGrabber.TOnAuthenticationNeededCb(OnAuthenticationNeededCb);
        _SetOnAuthenticationNeeded(m_VideoGrabber, m_OnAuthenticationNeededCb);
      }
      remove
      {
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
        if (m_OnAVIDurationUpdatedCb == null)
          m_OnAVIDurationUpdatedCb = new VideoGrabber.TOnAVIDurationUpdatedCb(OnAVIDurationUpdatedCb);
        _SetOnAVIDurationUpdated(m_VideoGrabber, m_OnAVIDurationUpdatedCb);
      }
      remove
      {
        OnAVIDurationUpdated_ -= value;
        // Calling remove when OnAVIDurationUpdated_ is already null keeps it null, so null is
        // passed to _SetOnAVIDurationUpdated once more.
        if (OnAVIDurationUpdated_ == null)
          _SetOnAVIDurationUpdated(m_VideoGrabber, null);
      }
    }

    /// <summary>
    /// Uses the plain EventHandler signature, so subscribers receive a sender and EventArgs rather
    /// than a dedicated argument type. The wiring is otherwise identical to the typed events.
    /// </summary>
    public event EventHandler OnBacktimedFramesCountReached
    {
      add
      {
        OnBacktimedFramesCountReached_ += value;
        if (m_OnBacktimedFramesCountReachedCb == null)
          m_OnBacktimedFramesCountReachedCb = new VideoGrabber.TOnBacktimedFramesCountReachedCb(OnBacktimedFramesCountReachedCb);
        _SetOnBacktimedFramesCountReached(m_VideoGrabber, m_OnBacktimedFramesCountReachedCb);
      }
      remove
      {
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
          m_OnBitmapsLoadingProgressCb = new VideoGrabber.TOnBitmapsLoadingProgressCb(OnBitmapsLoadingProgressCb);
        // The value in m_VideoGrabber is passed alongside the delegate. Each VideoGrabber instance
        // therefore installs its own delegate through its own m_VideoGrabber, and separate
        // instances do not share callbacks.
        _SetOnBitmapsLoadingProgress(m_VideoGrabber, m_OnBitmapsLoadingProgressCb);
      }
      remove
      {
        OnBitmapsLoadingProgress_ -= value;
        if (OnBitmapsLoadingProgress_ == null)
          _SetOnBitmapsLoadingProgress(m_VideoGrabber, null);
      }
    }

    public event OnClientConnectionEventHandler OnClientConnection
    {
      add
      {
        OnClientConnection_ += value;
        if (m_OnClientConnectionCb == null)
          m_OnClientConnectionCb = new VideoGrabber.TOnClientConnectionCb(OnClientConnectionCb);
        _SetOnClientConnection(m_VideoGrabber, m_OnClientConnectionCb);
      }
      remove
      {
        OnClientConnection_ -= value;
        // With handlers A and B subscribed, removing A leaves B in OnClientConnection_. The null
        // test fails and the callback stays installed for B.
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
          m_OnColorKeyChangeCb = new VideoGrabber.TOnColorKeyChangeCb(OnColorKeyChangeCb);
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
    /// The three OnCopyPreallocData events (Started, Progress, Completed) each have their own list,
    /// delegate field and _Set call. Subscribing to one does not install the callbacks of the other
    /// two.
    /// </summary>
    public event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted
    {
      add
      {
        OnCopyPreallocDataCompleted_ += value;
        if (m_OnCopyPreallocDataCompletedCb == null)
          m_OnCopyPreallocDataCompletedCb = new VideoGrabber.TOnCopyPreallocDataCompletedCb(OnCopyPreallocDataCompletedCb);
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
          m_OnCopyPreallocDataProgressCb = new VideoGrabber.TOnCopyPreallocDataProgressCb(OnCopyPreallocDataProgressCb);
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
          m_OnCopyPreallocDataStartedCb = new VideoGrabber.TOnCopyPreallocDataStartedCb(OnCopyPreallocDataStartedCb);
        _SetOnCopyPreallocDataStarted(m_VideoGrabber, m_OnCopyPreallocDataStartedCb);
      }
      remove
      {
        OnCopyPreallocDataStarted_ -= value;
        if (OnCopyPreallocDataStarted_ == null)
          _SetOnCopyPreallocDataStarted(m_VideoGrabber, null);
      }
    }

    /// <summary>
    /// Like the copy events, the OnCreatePreallocFile Started, Progress and Completed events are
    /// wired independently. A caller that wants all three stages must subscribe to each one.
    /// </summary>
    public event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted
    {
      add
      {
        OnCreatePreallocFileCompleted_ += value;
        if (m_OnCreatePreallocFileCompletedCb == null)
          m_OnCreatePreallocFileCompletedCb = new VideoGrabber.TOnCreatePreallocFileCompletedCb(OnCreatePreallocFileCompletedCb);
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
          m_OnCreatePreallocFileProgressCb = new VideoGrabber.TOnCreatePreallocFileProgressCb(OnCreatePreallocFileProgressCb);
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
        // OnCreatePreallocFileStarted_ is one of the private events declared at the top of the
        // class. The public and private names differ only by the trailing underscore, so renaming
        // either one means changing both.
        OnCreatePreallocFileStarted_ += value;
        if (m_OnCreatePreallocFileStartedCb == null)
          m_OnCreatePreallocFileStartedCb = new VideoGrabber.TOnCreatePreallocFileStartedCb(OnCreatePreallocFileStartedCb);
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
    /// A plain EventHandler event wired by the same add and remove pattern as the typed ones.
    /// </summary>
    public event EventHandler OnDblClick
    {
      add
      {
        OnDblClick_ += value;
        if (m_OnDblClickCb == null)
          m_OnDblClickCb = new VideoGrabber.TOnDblClickCb(OnDblClickCb);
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
          m_OnDeviceArrivalOrRemovalCb = new VideoGrabber.TOnDeviceArrivalOrRemovalCb(OnDeviceArrivalOrRemovalCb);
        _SetOnDeviceArrivalOrRemoval(m_VideoGrabber, m_OnDeviceArrivalOrRemovalCb);
      }
      remove
      {
        OnDeviceArrivalOrRemoval_ -= value;
        // Only an empty list clears the callback. Removing a handler that was never added leaves
        // the list non-null, so the callback stays installed.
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
          m_OnDeviceLostCb = new VideoGrabber.TOnDeviceLostCb(OnDeviceLostCb);
        _SetOnDeviceLost(m_VideoGrabber, m_OnDeviceLostCb);
      }
      remove
      {
        OnDeviceLost_ -= value;
        if (OnDeviceLost_ == null)
          _SetOnDeviceLost(m_VideoGrabber, null);
      }
    }

    public event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl
    {
      add
      {
        OnDirectNetworkStreamingHostUrl_ += value;
        if (m_OnDirectNetworkStreamingHostUrlCb == null)
          m_OnDirectNetworkStreamingHostUrlCb = new VideoGrabber.TOnDirectNetworkStreamingHostUrlCb(OnDirectNetworkStreamingHostUrlCb);
        // m_OnDirectNetworkStreamingHostUrlCb is passed here even when the delegate was reused
        // from an earlier subscription rather than just created.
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
          m_OnDiskFullCb = new VideoGrabber.TOnDiskFullCb(OnDiskFullCb);
        _SetOnDiskFull(m_VideoGrabber, m_OnDiskFullCb);
      }
      remove
      {
        // As in every remove accessor here, m_OnDiskFullCb keeps its delegate after the callback
        // is cleared, ready for the next add to reinstall it.
        OnDiskFull_ -= value;
        if (OnDiskFull_ == null)
          _SetOnDiskFull(m_VideoGrabber, null);
      }
    }
  }
}
