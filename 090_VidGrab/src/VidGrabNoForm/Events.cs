/*
 * Declares the delegate signatures for the library's events. Most take an object sender with
 * either plain EventArgs or a dedicated args class. The click handler and the desktop-window
 * handlers are typed to TVideoWindow and TDesktopWindow instead. Some args classes are shared
 * between delegates, so two events can deliver the same shape of data.
 */
namespace VidGrabNoForm {
    using System;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    
    public delegate void OnBacktimedFramesCountReachedEventHandler(object sender, TOnBacktimedFramesCountReachedEventArgs e);	

    public delegate void OnCleanupCompletedEventHandler(object sender, EventArgs e);	

    public delegate void OnCleanupStartedEventHandler(object sender, EventArgs e);	

    /// <summary>
    /// The sender is typed as TVideoWindow, so a subscriber gets the window itself without casting
    /// from object.
    /// </summary>
    public delegate void OnClickEventHandler(TVideoWindow sender, EventArgs e);	

    public delegate void OnDesktopWindowClosedEventHandler(TDesktopWindow sender, EventArgs e);	

    public delegate void OnDesktopWindowPositionedEventHandler(TDesktopWindow sender, TOnDesktopWindowPositionedEventArgs e);

    public delegate void OnInactiveEventHandler(object sender, EventArgs e);	
    
    public delegate void OnLastCommandCompletedEventHandler(object sender, EventArgs e);	

    public delegate void OnNoVideoDevicesEventHandler(object sender, EventArgs e);	

    public delegate void OnPlayerBufferingDataEventHandler(object sender, TOnPlayerBufferingDataEventArgs e);

    public delegate void OnPlayerEndOfPlaylistEventHandler(object sender, EventArgs e);

    public delegate void OnPlayerEndOfStreamEventHandler(object sender, EventArgs e);

    public delegate void OnPlayerOpenedEventHandler(object sender, EventArgs e);	

    public delegate void OnPlayerStateChangedEventHandler(object sender, TOnPlayerStateChangedEventArgs e);

    /// <summary>
    /// Reuses TOnFrameProgressEventArgs, the same frame number, time and id that OnFrameProgressCb
    /// builds.
    /// </summary>
    public delegate void OnPlayerUpdateTrackbarPositionEventHandler(object sender, TOnFrameProgressEventArgs e);

    public delegate void OnPreviewStartedEventHandler(object sender, EventArgs e);	

    public delegate void OnRecordingCompletedEventHandler(object sender, TOnRecordingCompletedEventArgs e);

    public delegate void OnRecordingPausedEventHandler(object sender, EventArgs e);	

    public delegate void OnRecordingReadyToStartEventHandler(object sender, EventArgs e);	

    /// <summary>
    /// Reuses TOnFileNotificationEventArgs, the args type also raised when creation of a
    /// preallocated file starts.
    /// </summary>
    public delegate void OnRecordingStartedEventHandler(object sender, TOnFileNotificationEventArgs e);

    /// <summary>
    /// The source/destination args classes are shared with the preallocated-data copy callbacks in
    /// VideoGrabber, so only the event raised tells the two operations apart.
    /// </summary>
    public delegate void OnReencodingCompletedEventHandler(object sender, TOnSourceFileToDestFileCompletedEventArgs e);

    public delegate void OnReencodingStartedEventHandler(object sender, TOnSourceFileToDestFileStartedEventArgs e);

    public delegate void OnReinitializingEventHandler(object sender, EventArgs e);	

    public delegate void OnThirdPartyFilterConnectedEventHandler(object sender, TOnThirdPartyFilterConnectedEventArgs e);

    public delegate void OnTVChannelScanCompletedEventHandler(object sender, EventArgs e);
}
