/*
 * Connects the callbacks of the grabber instance held in m_VideoGrabber to ordinary .NET events on
 * VideoGrabber. Each event pairs a multicast subscriber field (m_XHandler) with one callback
 * delegate (m_XCb). The delegate is created on first subscription and handed to the matching
 * _SetOnX call, and removing the last subscriber passes null there instead. When a callback fires,
 * its private XCb method builds an args object from the raw parameters and raises the subscriber
 * field with this VideoGrabber as sender. Callbacks with ref parameters copy the values the
 * handlers leave behind back out through those parameters, which is how subscribers answer the
 * caller.
 */
using VidGrab;
namespace VidGrabNoForm {
    using System;
    using System.Drawing.Design;
    
    public partial class VideoGrabber : MarshalByRefObject, System.IDisposable
    {
        /// <summary>
        /// A plain EventHandler: OnPlayerOpenedCb raises it with an empty EventArgs, so subscribers
        /// learn that the player opened but not the Sender value.
        /// </summary>
        public event EventHandler OnPlayerOpened
        {
            add
            {
                // The subscriber is added before the callback is attached. A callback that arrives
                // right after _SetOnPlayerOpened therefore already finds a non-null handler to
                // raise.
                m_OnPlayerOpenedHandler += value;
                // The delegate is built once and kept in this field. Every later add and the final
                // remove then refer to the same instance, and it stays referenced for as long as
                // this object does.
                if (m_OnPlayerOpenedCb == null)
                {
                    m_OnPlayerOpenedCb = new TOnPlayerOpenedCb(OnPlayerOpenedCb);
                }
                // Runs on every add, not only the first, so the same stored delegate is handed
                // over again with each new subscriber. That single delegate raises all of them.
                _SetOnPlayerOpened(m_VideoGrabber, m_OnPlayerOpenedCb);
            }
            // Remove detaches the engine callback only once no subscribers remain. A later add
            // registers the callback again.
            remove
            {
                m_OnPlayerOpenedHandler -= value;
                if (m_OnPlayerOpenedHandler == null) _SetOnPlayerOpened(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Subscribers get both the old and the new state, so a change from Buffering to Playing
        /// can be told apart from Paused to Playing.
        /// </summary>
        public event OnPlayerStateChangedEventHandler OnPlayerStateChanged
        {
            add
            {
                m_OnPlayerStateChangedHandler += value;
                if (m_OnPlayerStateChangedCb == null)
                {
                    m_OnPlayerStateChangedCb = new TOnPlayerStateChangedCb(OnPlayerStateChangedCb);
                }
                _SetOnPlayerStateChanged(m_VideoGrabber, m_OnPlayerStateChangedCb);
            }
            remove
            {
                m_OnPlayerStateChangedHandler -= value;
                // Removing a handler that was never added leaves the field unchanged. If the field
                // was already null, null is passed to _SetOnPlayerStateChanged again.
                if (m_OnPlayerStateChangedHandler == null) _SetOnPlayerStateChanged(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Uses the frame-progress args type, so a subscriber receives frame number, frame time and
        /// frame id for each position update.
        /// </summary>
        public event OnPlayerUpdateTrackbarPositionEventHandler OnPlayerUpdateTrackbarPosition
        {
            add
            {
                m_OnPlayerUpdateTrackbarPositionHandler += value;
                if (m_OnPlayerUpdateTrackbarPositionCb == null)
                {
                    m_OnPlayerUpdateTrackbarPositionCb = new TOnPlayerUpdateTrackbarPositionCb(OnPlayerUpdateTrackbarPositionCb);
                }
                _SetOnPlayerUpdateTrackbarPosition(m_VideoGrabber, m_OnPlayerUpdateTrackbarPositionCb);
            }
            remove
            {
                m_OnPlayerUpdateTrackbarPositionHandler -= value;
                if (m_OnPlayerUpdateTrackbarPositionHandler == null) _SetOnPlayerUpdateTrackbarPosition(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnPreviewStarted
        {
            add
            {
                m_OnPreviewStartedHandler += value;
                if (m_OnPreviewStartedCb == null)
                {
                    m_OnPreviewStartedCb = new TOnPreviewStartedCb(OnPreviewStartedCb);
                }
                _SetOnPreviewStarted(m_VideoGrabber, m_OnPreviewStartedCb);
            }
            remove
            {
                m_OnPreviewStartedHandler -= value;
                if (m_OnPreviewStartedHandler == null) _SetOnPreviewStarted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Subscribers receive the sample buffer and format pointers as ints through
        /// OnRawAudioSampleCb; the data behind them is not copied on the way.
        /// </summary>
        public event OnRawAudioSampleEventHandler OnRawAudioSample
        {
            add
            {
                m_OnRawAudioSampleHandler += value;
                if (m_OnRawAudioSampleCb == null)
                {
                    m_OnRawAudioSampleCb = new TOnRawAudioSampleCb(OnRawAudioSampleCb);
                }
                _SetOnRawAudioSample(m_VideoGrabber, m_OnRawAudioSampleCb);
            }
            remove
            {
                m_OnRawAudioSampleHandler -= value;
                if (m_OnRawAudioSampleHandler == null) _SetOnRawAudioSample(m_VideoGrabber, null);
            }
        }
        public event OnRawVideoSampleEventHandler OnRawVideoSample
        {
            add
            {
                m_OnRawVideoSampleHandler += value;
                if (m_OnRawVideoSampleCb == null)
                {
                    m_OnRawVideoSampleCb = new TOnRawVideoSampleCb(OnRawVideoSampleCb);
                }
                _SetOnRawVideoSample(m_VideoGrabber, m_OnRawVideoSampleCb);
            }
            remove
            {
                m_OnRawVideoSampleHandler -= value;
                if (m_OnRawVideoSampleHandler == null) _SetOnRawVideoSample(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Carries the file name and a Success flag, so a failed recording is reported through this
        /// same event.
        /// </summary>
        public event OnRecordingCompletedEventHandler OnRecordingCompleted
        {
            add
            {
                m_OnRecordingCompletedHandler += value;
                if (m_OnRecordingCompletedCb == null)
                {
                    m_OnRecordingCompletedCb = new TOnRecordingCompletedCb(OnRecordingCompletedCb);
                }
                _SetOnRecordingCompleted(m_VideoGrabber, m_OnRecordingCompletedCb);
            }
            remove
            {
                m_OnRecordingCompletedHandler -= value;
                if (m_OnRecordingCompletedHandler == null) _SetOnRecordingCompleted(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnRecordingPaused
        {
            add
            {
                m_OnRecordingPausedHandler += value;
                if (m_OnRecordingPausedCb == null)
                {
                    m_OnRecordingPausedCb = new TOnRecordingPausedCb(OnRecordingPausedCb);
                }
                _SetOnRecordingPaused(m_VideoGrabber, m_OnRecordingPausedCb);
            }
            remove
            {
                m_OnRecordingPausedHandler -= value;
                if (m_OnRecordingPausedHandler == null) _SetOnRecordingPaused(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnRecordingReadyToStart
        {
            add
            {
                m_OnRecordingReadyToStartHandler += value;
                if (m_OnRecordingReadyToStartCb == null)
                {
                    m_OnRecordingReadyToStartCb = new TOnRecordingReadyToStartCb(OnRecordingReadyToStartCb);
                }
                _SetOnRecordingReadyToStart(m_VideoGrabber, m_OnRecordingReadyToStartCb);
            }
            remove
            {
                m_OnRecordingReadyToStartHandler -= value;
                if (m_OnRecordingReadyToStartHandler == null) _SetOnRecordingReadyToStart(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The args carry only the file name and Sender, through TOnFileNotificationEventArgs.
        /// </summary>
        public event OnRecordingStartedEventHandler OnRecordingStarted
        {
            add
            {
                m_OnRecordingStartedHandler += value;
                if (m_OnRecordingStartedCb == null)
                {
                    m_OnRecordingStartedCb = new TOnRecordingStartedCb(OnRecordingStartedCb);
                }
                _SetOnRecordingStarted(m_VideoGrabber, m_OnRecordingStartedCb);
            }
            remove
            {
                m_OnRecordingStartedHandler -= value;
                if (m_OnRecordingStartedHandler == null) _SetOnRecordingStarted(m_VideoGrabber, null);
            }
        }
        public event OnReencodingCompletedEventHandler OnReencodingCompleted
        {
            add
            {
                m_OnReencodingCompletedHandler += value;
                if (m_OnReencodingCompletedCb == null)
                {
                    m_OnReencodingCompletedCb = new TOnReencodingCompletedCb(OnReencodingCompletedCb);
                }
                _SetOnReencodingCompleted(m_VideoGrabber, m_OnReencodingCompletedCb);
            }
            remove
            {
                m_OnReencodingCompletedHandler -= value;
                if (m_OnReencodingCompletedHandler == null) _SetOnReencodingCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Progress arrives as a percent plus position and duration as longs, forwarded as received
        /// with no check that the three agree.
        /// </summary>
        public event OnReencodingProgressEventHandler OnReencodingProgress
        {
            add
            {
                m_OnReencodingProgressHandler += value;
                if (m_OnReencodingProgressCb == null)
                {
                    m_OnReencodingProgressCb = new TOnReencodingProgressCb(OnReencodingProgressCb);
                }
                _SetOnReencodingProgress(m_VideoGrabber, m_OnReencodingProgressCb);
            }
            remove
            {
                m_OnReencodingProgressHandler -= value;
                if (m_OnReencodingProgressHandler == null) _SetOnReencodingProgress(m_VideoGrabber, null);
            }
        }
        public event OnReencodingStartedEventHandler OnReencodingStarted
        {
            add
            {
                m_OnReencodingStartedHandler += value;
                if (m_OnReencodingStartedCb == null)
                {
                    m_OnReencodingStartedCb = new TOnReencodingStartedCb(OnReencodingStartedCb);
                }
                _SetOnReencodingStarted(m_VideoGrabber, m_OnReencodingStartedCb);
            }
            remove
            {
                m_OnReencodingStartedHandler -= value;
                if (m_OnReencodingStartedHandler == null) _SetOnReencodingStarted(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnReinitializing
        {
            add
            {
                m_OnReinitializingHandler += value;
                if (m_OnReinitializingCb == null)
                {
                    m_OnReinitializingCb = new TOnReinitializingCb(OnReinitializingCb);
                }
                _SetOnReinitializing(m_VideoGrabber, m_OnReinitializingCb);
            }
            remove
            {
                m_OnReinitializingHandler -= value;
                if (m_OnReinitializingHandler == null) _SetOnReinitializing(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Subscribers get only the source width and height.
        /// </summary>
        public event OnResizeVideoEventHandler OnResizeVideo
        {
            add
            {
                m_OnResizeVideoHandler += value;
                if (m_OnResizeVideoCb == null)
                {
                    m_OnResizeVideoCb = new TOnResizeVideoCb(OnResizeVideoCb);
                }
                _SetOnResizeVideo(m_VideoGrabber, m_OnResizeVideoCb);
            }
            remove
            {
                m_OnResizeVideoHandler -= value;
                if (m_OnResizeVideoHandler == null) _SetOnResizeVideo(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Location, Index and the UInt32 Intf value are passed to subscribers as they arrive in
        /// OnThirdPartyFilterConnectedCb.
        /// </summary>
        public event OnThirdPartyFilterConnectedEventHandler OnThirdPartyFilterConnected
        {
            add
            {
                m_OnThirdPartyFilterConnectedHandler += value;
                if (m_OnThirdPartyFilterConnectedCb == null)
                {
                    m_OnThirdPartyFilterConnectedCb = new TOnThirdPartyFilterConnectedCb(OnThirdPartyFilterConnectedCb);
                }
                _SetOnThirdPartyFilterConnected(m_VideoGrabber, m_OnThirdPartyFilterConnectedCb);
            }
            remove
            {
                m_OnThirdPartyFilterConnectedHandler -= value;
                if (m_OnThirdPartyFilterConnectedHandler == null) _SetOnThirdPartyFilterConnected(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnTVChannelScanCompleted
        {
            add
            {
                m_OnTVChannelScanCompletedHandler += value;
                if (m_OnTVChannelScanCompletedCb == null)
                {
                    m_OnTVChannelScanCompletedCb = new TOnTVChannelScanCompletedCb(OnTVChannelScanCompletedCb);
                }
                _SetOnTVChannelScanCompleted(m_VideoGrabber, m_OnTVChannelScanCompletedCb);
            }
            remove
            {
                m_OnTVChannelScanCompletedHandler -= value;
                if (m_OnTVChannelScanCompletedHandler == null) _SetOnTVChannelScanCompleted(m_VideoGrabber, null);
            }
        }
        public event OnTVChannelScanStartedEventHandler OnTVChannelScanStarted
        {
            add
            {
                m_OnTVChannelScanStartedHandler += value;
                if (m_OnTVChannelScanStartedCb == null)
                {
                    m_OnTVChannelScanStartedCb = new TOnTVChannelScanStartedCb(OnTVChannelScanStartedCb);
                }
                _SetOnTVChannelScanStarted(m_VideoGrabber, m_OnTVChannelScanStartedCb);
            }
            remove
            {
                m_OnTVChannelScanStartedHandler -= value;
                if (m_OnTVChannelScanStartedHandler == null) _SetOnTVChannelScanStarted(m_VideoGrabber, null);
            }
        }
        public event OnTVChannelSelectedEventHandler OnTVChannelSelected
        {
            add
            {
                m_OnTVChannelSelectedHandler += value;
                if (m_OnTVChannelSelectedCb == null)
                {
                    m_OnTVChannelSelectedCb = new TOnTVChannelSelectedCb(OnTVChannelSelectedCb);
                }
                _SetOnTVChannelSelected(m_VideoGrabber, m_OnTVChannelSelectedCb);
            }
            remove
            {
                m_OnTVChannelSelectedHandler -= value;
                if (m_OnTVChannelSelectedHandler == null) _SetOnTVChannelSelected(m_VideoGrabber, null);
            }
        }
        public event OnVideoCompressionSettingsEventHandler OnVideoCompressionSettings
        {
            add
            {
                m_OnVideoCompressionSettingsHandler += value;
                if (m_OnVideoCompressionSettingsCb == null)
                {
                    m_OnVideoCompressionSettingsCb = new TOnVideoCompressionSettingsCb(OnVideoCompressionSettingsCb);
                }
                _SetOnVideoCompressionSettings(m_VideoGrabber, m_OnVideoCompressionSettingsCb);
            }
            remove
            {
                m_OnVideoCompressionSettingsHandler -= value;
                if (m_OnVideoCompressionSettingsHandler == null) _SetOnVideoCompressionSettings(m_VideoGrabber, null);
            }
        }
        public event EventHandler OnVideoDeviceSelected
        {
            add
            {
                m_OnVideoDeviceSelectedHandler += value;
                if (m_OnVideoDeviceSelectedCb == null)
                {
                    m_OnVideoDeviceSelectedCb = new TOnVideoDeviceSelectedCb(OnVideoDeviceSelectedCb);
                }
                _SetOnVideoDeviceSelected(m_VideoGrabber, m_OnVideoDeviceSelectedCb);
            }
            remove
            {
                m_OnVideoDeviceSelectedHandler -= value;
                if (m_OnVideoDeviceSelectedHandler == null) _SetOnVideoDeviceSelected(m_VideoGrabber, null);
            }
        }
        public event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded
        {
            add
            {
                m_OnVideoFromBitmapsNextFrameNeededHandler += value;
                if (m_OnVideoFromBitmapsNextFrameNeededCb == null)
                {
                    m_OnVideoFromBitmapsNextFrameNeededCb = new TOnVideoFromBitmapsNextFrameNeededCb(OnVideoFromBitmapsNextFrameNeededCb);
                }
                _SetOnVideoFromBitmapsNextFrameNeeded(m_VideoGrabber, m_OnVideoFromBitmapsNextFrameNeededCb);
            }
            remove
            {
                m_OnVideoFromBitmapsNextFrameNeededHandler -= value;
                if (m_OnVideoFromBitmapsNextFrameNeededHandler == null) _SetOnVideoFromBitmapsNextFrameNeeded(m_VideoGrabber, null);
            }
        }

	    /// <summary>
	    /// Every Cb method below has the same shape: a leading Object parameter that none of them
	    /// reads, the Sender value, then event-specific data. Those raised with plain EventArgs,
	    /// like this one, drop Sender as well.
	    /// </summary>
	    private void OnAudioDeviceSelectedCb(int Object, int Sender)
	    {
		    // Without a subscriber nothing is built or raised, and the callback returns at once.
		    if(m_OnAudioDeviceSelectedHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnAudioDeviceSelectedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Each channel arrives twice, as a percentage and in decibels. The four doubles are copied
	    /// without conversion or range checks.
	    /// </summary>
	    private void OnAudioPeakCb(int Object, int Sender, double Left_Percent, double Left_DB, double Right_Percent, double Right_DB)
	    {
		    if(m_OnAudioPeakHandler != null)
		    {
                TOnAudioPeakEventArgs e = new TOnAudioPeakEventArgs();
			    // The raw Sender is kept in the args, while the event's own sender argument is
			    // this VideoGrabber in every callback here.
			    e.sender = Sender;
			    e.left_Percent = Left_Percent;
			    e.left_DB = Left_DB;
			    e.right_Percent = Right_Percent;
			    e.right_DB = Right_DB;
			    m_OnAudioPeakHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Username and Password are ref parameters. Their incoming values seed the args, and
	    /// whatever the subscribers leave in e.username and e.password goes back to the caller.
	    /// </summary>
	    private void OnAuthenticationNeededCb(int Object, int Sender, TAuthenticationType AuthenticationType, string Realm, string Server, ref string Username, ref string Password)
	    {
		    if(m_OnAuthenticationNeededHandler != null)
		    {
                TOnAuthenticationNeededEventArgs e = new TOnAuthenticationNeededEventArgs();
			    e.sender = Sender;
			    e.authenticationType = AuthenticationType;
			    e.realm = Realm;
			    e.server = Server;
			    e.username = Username;
			    e.password = Password;
			    // All subscribers share one args object, so each sees what the ones before it
			    // wrote, and the last write is the one returned.
			    m_OnAuthenticationNeededHandler(this, e);
			    // Write-back happens only inside this branch. With no subscriber, Username and
			    // Password return exactly as they came in.
			    Username = e.username;
			    Password = e.password;
		    }
	    }
	    /// <summary>
	    /// Frames is input only, but FrameRate and Duration are ref. For example, FrameRate enters
	    /// as 25.0, a handler sets e.frameRate to 30.0, and the caller reads 30.0 after return.
	    /// </summary>
	    private void OnAVIDurationUpdatedCb(int Object, int Sender, string FileName, UInt32 Frames, ref double FrameRate, ref long Duration)
	    {
		    if(m_OnAVIDurationUpdatedHandler != null)
		    {
                TOnAVIDurationUpdatedEventArgs e = new TOnAVIDurationUpdatedEventArgs();
			    e.sender = Sender;
			    e.fileName = FileName;
			    e.frames = Frames;
			    e.frameRate = FrameRate;
			    e.duration = Duration;
			    m_OnAVIDurationUpdatedHandler(this, e);
			    FrameRate = e.frameRate;
			    Duration = e.duration;
		    }
	    }
	    private void OnBacktimedFramesCountReachedCb(int Object, int Sender)
	    {
		    if(m_OnBacktimedFramesCountReachedHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnBacktimedFramesCountReachedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Carries the usual progress values plus a Comment string, hence
	    /// TOnProgressCommentedEventArgs rather than TOnProgressEventArgs.
	    /// </summary>
	    private void OnBitmapsLoadingProgressCb(int Object, int Sender, int Percent, long Position, long Duration, string Comment)
	    {
		    if(m_OnBitmapsLoadingProgressHandler != null)
		    {
                TOnProgressCommentedEventArgs e = new TOnProgressCommentedEventArgs();
			    e.sender = Sender;
			    e.percent = Percent;
			    e.position = Position;
			    e.duration = Duration;
			    e.comment = Comment;
			    m_OnBitmapsLoadingProgressHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// One callback covers both connects and disconnects, told apart by Connected, with
	    /// ClientInfo forwarded in either case.
	    /// </summary>
	    private void OnClientConnectionCb(int Object, int Sender, bool Connected, string ClientInfo)
	    {
		    if(m_OnClientConnectionHandler != null)
		    {
                TOnClientConnectionEventArgs e = new TOnClientConnectionEventArgs();
			    e.sender = Sender;
			    e.connected = Connected;
			    e.clientInfo = ClientInfo;
			    m_OnClientConnectionHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// The colour key arrives as an int and is forwarded without conversion to a colour type.
	    /// </summary>
	    private void OnColorKeyChangeCb(int Object, int Sender, int ColorKey)
	    {
		    if(m_OnColorKeyChangeHandler != null)
		    {
                TOnColorKeyChangeEventArgs e = new TOnColorKeyChangeEventArgs();
			    e.sender = Sender;
			    e.colorKey = ColorKey;
			    m_OnColorKeyChangeHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Shares TOnSourceFileToDestFileCompletedEventArgs with OnReencodingCompletedCb, so the
	    /// two are told apart only by which event was raised.
	    /// </summary>
	    private void OnCopyPreallocDataCompletedCb(int Object, int Sender, string SourceFile, string DestFile, bool Success)
	    {
		    if(m_OnCopyPreallocDataCompletedHandler != null)
		    {
                TOnSourceFileToDestFileCompletedEventArgs e = new TOnSourceFileToDestFileCompletedEventArgs();
			    e.sender = Sender;
			    e.sourceFile = SourceFile;
			    e.destFile = DestFile;
			    e.success = Success;
			    m_OnCopyPreallocDataCompletedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Copy progress uses the same TOnProgressEventArgs as reencoding and preallocated-file
	    /// progress.
	    /// </summary>
	    private void OnCopyPreallocDataProgressCb(int Object, int Sender, int Percent, long Position, long Duration)
	    {
		    if(m_OnCopyPreallocDataProgressHandler != null)
		    {
                TOnProgressEventArgs e = new TOnProgressEventArgs();
			    e.sender = Sender;
			    e.percent = Percent;
			    e.position = Position;
			    e.duration = Duration;
			    m_OnCopyPreallocDataProgressHandler(this, e);
		    }
	    }
	    private void OnCopyPreallocDataStartedCb(int Object, int Sender, string SourceFile, string DestFile)
	    {
		    if(m_OnCopyPreallocDataStartedHandler != null)
		    {
                TOnSourceFileToDestFileStartedEventArgs e = new TOnSourceFileToDestFileStartedEventArgs();
			    e.sender = Sender;
			    e.sourceFile = SourceFile;
			    e.destFile = DestFile;
			    m_OnCopyPreallocDataStartedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Reports the preallocated file's name and a Success flag. Unlike the copy-completed
	    /// callback, there is no destination file.
	    /// </summary>
	    private void OnCreatePreallocFileCompletedCb(int Object, int Sender, string FileName, bool Success)
	    {
		    if(m_OnCreatePreallocFileCompletedHandler != null)
		    {
                TOnCreatePreallocatedFileCompletedEventArgs e = new TOnCreatePreallocatedFileCompletedEventArgs();
			    e.sender = Sender;
			    e.fileName = FileName;
			    e.success = Success;
			    m_OnCreatePreallocFileCompletedHandler(this, e);
		    }
	    }
	    private void OnCreatePreallocFileProgressCb(int Object, int Sender, int Percent, long Position, long Duration)
	    {
		    if(m_OnCreatePreallocFileProgressHandler != null)
		    {
                TOnProgressEventArgs e = new TOnProgressEventArgs();
			    e.sender = Sender;
			    e.percent = Percent;
			    e.position = Position;
			    e.duration = Duration;
			    m_OnCreatePreallocFileProgressHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Reuses TOnFileNotificationEventArgs, the same args type raised when a recording starts.
	    /// </summary>
	    private void OnCreatePreallocFileStartedCb(int Object, int Sender, string FileName)
	    {
		    if(m_OnCreatePreallocFileStartedHandler != null)
		    {
                TOnFileNotificationEventArgs e = new TOnFileNotificationEventArgs();
			    e.sender = Sender;
			    e.fileName = FileName;
			    m_OnCreatePreallocFileStartedHandler(this, e);
		    }
	    }
	    private void OnDblClickCb(int Object, int Sender)
	    {
		    if(m_OnDblClickHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnDblClickHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Two flags classify the change: IsDeviceArrival separates arrival from removal, and
	    /// IsVideoDevice separates video devices from others. The name and index are forwarded with
	    /// them.
	    /// </summary>
	    private void OnDeviceArrivalOrRemovalCb(int Object, int Sender, bool IsDeviceArrival, bool IsVideoDevice, string DeviceName, int DeviceIndex)
	    {
		    if(m_OnDeviceArrivalOrRemovalHandler != null)
		    {
                TOnDeviceArrivalOrRemovalEventArgs e = new TOnDeviceArrivalOrRemovalEventArgs();
			    e.sender = Sender;
			    e.isDeviceArrival = IsDeviceArrival;
			    e.isVideoDevice = IsVideoDevice;
			    e.deviceName = DeviceName;
			    e.deviceIndex = DeviceIndex;
			    m_OnDeviceArrivalOrRemovalHandler(this, e);
		    }
	    }
	    private void OnDeviceLostCb(int Object, int Sender)
	    {
		    if(m_OnDeviceLostHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnDeviceLostHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// HostUrl, HostName and HostPort are copied separately; nothing here derives one from
	    /// another or checks that they match.
	    /// </summary>
	    private void OnDirectNetworkStreamingHostUrlCb(int Object, int Sender, string HostUrl, string HostName, int HostPort)
	    {
		    if(m_OnDirectNetworkStreamingHostUrlHandler != null)
		    {
                TOnDirectNetworkStreamingHostUrlEventArgs e = new TOnDirectNetworkStreamingHostUrlEventArgs();
			    e.sender = Sender;
			    e.hostUrl = HostUrl;
			    e.hostName = HostName;
			    e.hostPort = HostPort;
			    m_OnDirectNetworkStreamingHostUrlHandler(this, e);
		    }
	    }
	    private void OnDiskFullCb(int Object, int Sender)
	    {
		    if(m_OnDiskFullHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnDiskFullHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// The new state arrives both as a number and as a text label, and both are forwarded as
	    /// given.
	    /// </summary>
	    private void OnDVCommandCompletedCb(int Object, int Sender, int NewStateValue, string NewStateLabel)
	    {
		    if(m_OnDVCommandCompletedHandler != null)
		    {
                TOnDVCommandCompletedEventArgs e = new TOnDVCommandCompletedEventArgs();
			    e.sender = Sender;
			    e.newStateValue = NewStateValue;
			    e.newStateLabel = NewStateLabel;
			    m_OnDVCommandCompletedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// DeliverNewFrame is an in/out flag. A subscriber can change e.deliverNewFrame, and that
	    /// value goes back through the ref parameter.
	    /// </summary>
	    private void OnDVDiscontinuityCb(int Object, int Sender, ref bool DeliverNewFrame)
	    {
		    if(m_OnDVDiscontinuityHandler != null)
		    {
                TOnDVDiscontinuityEventArgs e = new TOnDVDiscontinuityEventArgs();
			    e.sender = Sender;
			    e.deliverNewFrame = DeliverNewFrame;
			    m_OnDVDiscontinuityHandler(this, e);
			    // Copied back only when a subscriber exists; otherwise the caller's value is left
			    // untouched.
			    DeliverNewFrame = e.deliverNewFrame;
		    }
	    }
	    /// <summary>
	    /// The window handle is an int, and the name and class strings are forwarded as received.
	    /// </summary>
	    private void OnEnumerateWindowsCb(int Object, int Sender, int WindowHandle, string WindowName, string WindowClass)
	    {
		    if(m_OnEnumerateWindowsHandler != null)
		    {
                TOnEnumerateWindowsEventArgs e = new TOnEnumerateWindowsEventArgs();
			    e.sender = Sender;
			    e.windowHandle = WindowHandle;
			    e.windowName = WindowName;
			    e.windowClass = WindowClass;
			    m_OnEnumerateWindowsHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// The widest callback: bitmap handle and size, frame number and time, destination kind,
	    /// file name, success and frame id all go into one args object. The bitmap handle is only
	    /// passed along as an int; nothing here takes or releases it.
	    /// </summary>
	    private void OnFrameCaptureCompletedCb(int Object, int Sender, int FrameBitmapHandle, int BitmapWidth, int BitmapHeight, UInt32 FrameNumber, long FrameTime, TFrameCaptureDest DestType, string FileName, bool Success, int FrameId)
	    {
		    if(m_OnFrameCaptureCompletedHandler != null)
		    {
                TOnFrameCaptureCompletedEventArgs e = new TOnFrameCaptureCompletedEventArgs();
			    e.sender = Sender;
			    e.frameBitmapHandle = FrameBitmapHandle;
			    e.bitmapWidth = BitmapWidth;
			    e.bitmapHeight = BitmapHeight;
			    e.frameNumber = FrameNumber;
			    e.frameTime = FrameTime;
			    e.destType = DestType;
			    e.fileName = FileName;
			    e.success = Success;
			    e.frameId = FrameId;
			    m_OnFrameCaptureCompletedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// The device context value Dc is forwarded as an int with the frame's number, time and id.
	    /// Any drawing on it happens in the subscriber.
	    /// </summary>
	    private void OnFrameOverlayUsingDCCb(int Object, int Sender, int Dc, UInt32 FrameNumber, long FrameTime, int FrameId)
	    {
		    if(m_OnFrameOverlayUsingDCHandler != null)
		    {
                TOnFrameOverlayUsingDCEventArgs e = new TOnFrameOverlayUsingDCEventArgs();
			    e.sender = Sender;
			    e.dc = Dc;
			    e.frameNumber = FrameNumber;
			    e.frameTime = FrameTime;
			    e.frameId = FrameId;
			    m_OnFrameOverlayUsingDCHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Like the DC overlay callback, but it hands over a bitmap handle instead of a device
	    /// context.
	    /// </summary>
	    private void OnFrameOverlayUsingDIBCb(int Object, int Sender, int FrameBitmapHandle, UInt32 FrameNumber, long FrameTime, int FrameId)
	    {
		    if(m_OnFrameOverlayUsingDIBHandler != null)
		    {
                TOnFrameOverlayUsingDIBEventArgs e = new TOnFrameOverlayUsingDIBEventArgs();
			    e.sender = Sender;
			    e.frameBitmapHandle = FrameBitmapHandle;
			    e.frameNumber = FrameNumber;
			    e.frameTime = FrameTime;
			    e.frameId = FrameId;
			    m_OnFrameOverlayUsingDIBHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Frame number is a UInt32 and frame time a long, both copied unchanged along with
	    /// FrameId.
	    /// </summary>
	    private void OnFrameProgressCb(int Object, int Sender, UInt32 FrameNumber, long FrameTime, int FrameId)
	    {
		    if(m_OnFrameProgressHandler != null)
		    {
                TOnFrameProgressEventArgs e = new TOnFrameProgressEventArgs();
			    e.sender = Sender;
			    e.frameNumber = FrameNumber;
			    e.frameTime = FrameTime;
			    e.frameId = FrameId;
			    m_OnFrameProgressHandler(this, e);
		    }
	    }
	    private void OnGraphBuiltCb(int Object, int Sender)
	    {
		    if(m_OnGraphBuiltHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnGraphBuiltHandler(this, e);
		    }
	    }
	    private void OnInactiveCb(int Object, int Sender)
	    {
		    if(m_OnInactiveHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnInactiveHandler(this, e);
		    }
	    }
	    private void OnLastCommandCompletedCb(int Object, int Sender)
	    {
		    if(m_OnLastCommandCompletedHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnLastCommandCompletedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Severity is a free string rather than an enum, so filtering by level means comparing
	    /// text.
	    /// </summary>
	    private void OnLogCb(int Object, int Sender, TLogType LogType, string Severity, string InfoMsg)
	    {
		    if(m_OnLogHandler != null)
		    {
                TOnLogEventArgs e = new TOnLogEventArgs();
			    e.sender = Sender;
			    e.logType = LogType;
			    e.severity = Severity;
			    e.infoMsg = InfoMsg;
			    m_OnLogHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// GlobalMotionRatio and the MaxMotionCellX/Y pair describe the motion. CaptureFrame is
	    /// ref, so a subscriber that changes e.captureFrame changes what the caller gets back.
	    /// </summary>
	    private void OnMotionDetectedCb(int Object, int Sender, double GlobalMotionRatio, int MaxMotionCellX, int MaxMotionCellY, int FrameBitmapHandle, UInt32 FrameNumber, long FrameTime, int FrameId, ref bool CaptureFrame)
	    {
		    if(m_OnMotionDetectedHandler != null)
		    {
                TOnMotionDetectedEventArgs e = new TOnMotionDetectedEventArgs();
			    e.sender = Sender;
			    e.globalMotionRatio = GlobalMotionRatio;
			    e.maxMotionCellX = MaxMotionCellX;
			    e.maxMotionCellY = MaxMotionCellY;
			    e.frameBitmapHandle = FrameBitmapHandle;
			    e.frameNumber = FrameNumber;
			    e.frameTime = FrameTime;
			    e.frameId = FrameId;
			    e.captureFrame = CaptureFrame;
			    m_OnMotionDetectedHandler(this, e);
			    // Only the CaptureFrame flag is copied back; changes to any other args field are
			    // discarded when the method returns.
			    CaptureFrame = e.captureFrame;
		    }
	    }
	    /// <summary>
	    /// Mirrors the motion-detected callback without the ratio and cell values, and CaptureFrame
	    /// is returned the same way.
	    /// </summary>
	    private void OnMotionNotDetectedCb(int Object, int Sender, int FrameBitmapHandle, UInt32 FrameNumber, long FrameTime, int FrameId, ref bool CaptureFrame)
	    {
		    if(m_OnMotionNotDetectedHandler != null)
		    {
                TOnMotionNotDetectedEventArgs e = new TOnMotionNotDetectedEventArgs();
			    e.sender = Sender;
			    e.frameBitmapHandle = FrameBitmapHandle;
			    e.frameNumber = FrameNumber;
			    e.frameTime = FrameTime;
			    e.frameId = FrameId;
			    e.captureFrame = CaptureFrame;
			    m_OnMotionNotDetectedHandler(this, e);
			    CaptureFrame = e.captureFrame;
		    }
	    }
	    /// <summary>
	    /// VideoWindow, DirectionUp and the X, Y position are forwarded as received.
	    /// </summary>
	    private void OnMouseWheelCb(int Object, int Sender, int VideoWindow, bool DirectionUp, int X, int Y)
	    {
		    if(m_OnMouseWheelHandler != null)
		    {
                TOnMouseWheelEventArgs e = new TOnMouseWheelEventArgs();
			    e.sender = Sender;
			    e.videoWindow = VideoWindow;
			    e.directionUp = DirectionUp;
			    e.x = X;
			    e.y = Y;
			    m_OnMouseWheelHandler(this, e);
		    }
	    }
	    private void OnNoVideoDevicesCb(int Object, int Sender)
	    {
		    if(m_OnNoVideoDevicesHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnNoVideoDevicesHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Only Sender and the StartingToBuffer flag reach subscribers.
	    /// </summary>
	    private void OnPlayerBufferingDataCb(int Object, int Sender, bool StartingToBuffer)
	    {
		    if(m_OnPlayerBufferingDataHandler != null)
		    {
                TOnPlayerBufferingDataEventArgs e = new TOnPlayerBufferingDataEventArgs();
			    e.sender = Sender;
			    e.startingToBuffer = StartingToBuffer;
			    m_OnPlayerBufferingDataHandler(this, e);
		    }
	    }
	    private void OnPlayerEndOfPlaylistCb(int Object, int Sender)
	    {
		    if(m_OnPlayerEndOfPlaylistHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnPlayerEndOfPlaylistHandler(this, e);
		    }
	    }
	    private void OnPlayerEndOfStreamCb(int Object, int Sender)
	    {
		    if(m_OnPlayerEndOfStreamHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnPlayerEndOfStreamHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// This is the method stored in m_OnPlayerOpenedCb when the first OnPlayerOpened subscriber
	    /// is added.
	    /// </summary>
	    private void OnPlayerOpenedCb(int Object, int Sender)
	    {
		    if(m_OnPlayerOpenedHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnPlayerOpenedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Both states are forwarded, so a subscriber can react to the transition rather than only
	    /// to the new state.
	    /// </summary>
	    private void OnPlayerStateChangedCb(int Object, int Sender, TPlayerState OldPlayerState, TPlayerState NewPlayerState)
	    {
		    if(m_OnPlayerStateChangedHandler != null)
		    {
                TOnPlayerStateChangedEventArgs e = new TOnPlayerStateChangedEventArgs();
			    e.sender = Sender;
			    e.oldPlayerState = OldPlayerState;
			    e.newPlayerState = NewPlayerState;
			    m_OnPlayerStateChangedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Same parameters and args type as OnFrameProgressCb, but raised through its own event, so
	    /// trackbar updates can be subscribed to on their own.
	    /// </summary>
	    private void OnPlayerUpdateTrackbarPositionCb(int Object, int Sender, UInt32 FrameNumber, long FrameTime, int FrameId)
	    {
		    if(m_OnPlayerUpdateTrackbarPositionHandler != null)
		    {
                TOnFrameProgressEventArgs e = new TOnFrameProgressEventArgs();
			    e.sender = Sender;
			    e.frameNumber = FrameNumber;
			    e.frameTime = FrameTime;
			    e.frameId = FrameId;
			    m_OnPlayerUpdateTrackbarPositionHandler(this, e);
		    }
	    }
	    private void OnPreviewStartedCb(int Object, int Sender)
	    {
		    if(m_OnPreviewStartedHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnPreviewStartedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// The buffer, format and WaveFormatEx pointers are forwarded as ints without copying the
	    /// data. SampleBufferSize and SampleDataLength are passed as separate values, and any
	    /// reading of the buffer happens in the subscriber.
	    /// </summary>
	    private void OnRawAudioSampleCb(int Object, int Sender, int pSampleBuffer, int SampleBufferSize, int SampleDataLength, TFormatType FormatType, int pFormat, int pWaveFormatEx, long SampleStartTime, long SampleStopTime)
	    {
		    if(m_OnRawAudioSampleHandler != null)
		    {
                TOnRawAudioSampleEventArgs e = new TOnRawAudioSampleEventArgs();
			    e.sender = Sender;
			    e.pSampleBuffer = pSampleBuffer;
			    e.sampleBufferSize = SampleBufferSize;
			    e.sampleDataLength = SampleDataLength;
			    e.formatType = FormatType;
			    e.pFormat = pFormat;
			    e.pWaveFormatEx = pWaveFormatEx;
			    e.sampleStartTime = SampleStartTime;
			    e.sampleStopTime = SampleStopTime;
			    m_OnRawAudioSampleHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Same as the audio callback, with pBitmapInfoHeader in place of pWaveFormatEx; start and
	    /// stop times are longs.
	    /// </summary>
	    private void OnRawVideoSampleCb(int Object, int Sender, int pSampleBuffer, int SampleBufferSize, int SampleDataLength, TFormatType FormatType, int pFormat, int pBitmapInfoHeader, long SampleStartTime, long SampleStopTime)
	    {
		    if(m_OnRawVideoSampleHandler != null)
		    {
                TOnRawVideoSampleEventArgs e = new TOnRawVideoSampleEventArgs();
			    e.sender = Sender;
			    e.pSampleBuffer = pSampleBuffer;
			    e.sampleBufferSize = SampleBufferSize;
			    e.sampleDataLength = SampleDataLength;
			    e.formatType = FormatType;
			    e.pFormat = pFormat;
			    e.pBitmapInfoHeader = pBitmapInfoHeader;
			    e.sampleStartTime = SampleStartTime;
			    e.sampleStopTime = SampleStopTime;
			    m_OnRawVideoSampleHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// The file name and Success flag are forwarded together, so one event reports both
	    /// outcomes.
	    /// </summary>
	    private void OnRecordingCompletedCb(int Object, int Sender, string FileName, bool Success)
	    {
		    if(m_OnRecordingCompletedHandler != null)
		    {
                TOnRecordingCompletedEventArgs e = new TOnRecordingCompletedEventArgs();
			    e.sender = Sender;
			    e.fileName = FileName;
			    e.success = Success;
			    m_OnRecordingCompletedHandler(this, e);
		    }
	    }
	    private void OnRecordingPausedCb(int Object, int Sender)
	    {
		    if(m_OnRecordingPausedHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnRecordingPausedHandler(this, e);
		    }
	    }
	    private void OnRecordingReadyToStartCb(int Object, int Sender)
	    {
		    if(m_OnRecordingReadyToStartHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnRecordingReadyToStartHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Only the file name and Sender reach subscribers.
	    /// </summary>
	    private void OnRecordingStartedCb(int Object, int Sender, string FileName)
	    {
		    if(m_OnRecordingStartedHandler != null)
		    {
                TOnFileNotificationEventArgs e = new TOnFileNotificationEventArgs();
			    e.sender = Sender;
			    e.fileName = FileName;
			    m_OnRecordingStartedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Source file, destination file and Success are forwarded. OnCopyPreallocDataCompletedCb
	    /// builds the same args type.
	    /// </summary>
	    private void OnReencodingCompletedCb(int Object, int Sender, string SourceFile, string DestFile, bool Success)
	    {
		    if(m_OnReencodingCompletedHandler != null)
		    {
                TOnSourceFileToDestFileCompletedEventArgs e = new TOnSourceFileToDestFileCompletedEventArgs();
			    e.sender = Sender;
			    e.sourceFile = SourceFile;
			    e.destFile = DestFile;
			    e.success = Success;
			    m_OnReencodingCompletedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Percent, position and duration are copied as received; no percent is recomputed from
	    /// position and duration here.
	    /// </summary>
	    private void OnReencodingProgressCb(int Object, int Sender, int Percent, long Position, long Duration)
	    {
		    if(m_OnReencodingProgressHandler != null)
		    {
                TOnProgressEventArgs e = new TOnProgressEventArgs();
			    e.sender = Sender;
			    e.percent = Percent;
			    e.position = Position;
			    e.duration = Duration;
			    m_OnReencodingProgressHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Builds the same args type as OnCopyPreallocDataStartedCb from the source and destination
	    /// file names.
	    /// </summary>
	    private void OnReencodingStartedCb(int Object, int Sender, string SourceFile, string DestFile)
	    {
		    if(m_OnReencodingStartedHandler != null)
		    {
                TOnSourceFileToDestFileStartedEventArgs e = new TOnSourceFileToDestFileStartedEventArgs();
			    e.sender = Sender;
			    e.sourceFile = SourceFile;
			    e.destFile = DestFile;
			    m_OnReencodingStartedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Raised with an empty EventArgs, so subscribers get no details about the
	    /// reinitialisation.
	    /// </summary>
	    private void OnReinitializingCb(int Object, int Sender)
	    {
		    if(m_OnReinitializingHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnReinitializingHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Only the source dimensions are forwarded; no display size is reported here.
	    /// </summary>
	    private void OnResizeVideoCb(int Object, int Sender, int SourceWidth, int SourceHeight)
	    {
		    if(m_OnResizeVideoHandler != null)
		    {
                TOnResizeVideoEventArgs e = new TOnResizeVideoEventArgs();
			    e.sender = Sender;
			    e.sourceWidth = SourceWidth;
			    e.sourceHeight = SourceHeight;
			    m_OnResizeVideoHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Location and Index are forwarded together with the UInt32 Intf value, none of them
	    /// interpreted here.
	    /// </summary>
	    private void OnThirdPartyFilterConnectedCb(int Object, int Sender, TThirdPartyFilterList Location, int Index, UInt32 Intf)
	    {
		    if(m_OnThirdPartyFilterConnectedHandler != null)
		    {
                TOnThirdPartyFilterConnectedEventArgs e = new TOnThirdPartyFilterConnectedEventArgs();
			    e.sender = Sender;
			    e.location = Location;
			    e.index = Index;
			    e.intf = Intf;
			    m_OnThirdPartyFilterConnectedHandler(this, e);
		    }
	    }
	    /// <summary>
	    /// Raised with an empty EventArgs; subscribers get no results of the scan through this
	    /// event.
	    /// </summary>
	    private void OnTVChannelScanCompletedCb(int Object, int Sender)
	    {
		    if(m_OnTVChannelScanCompletedHandler != null)
		    {
                EventArgs e = new EventArgs();
			    m_OnTVChannelScanCompletedHandler(this, e);
		    }
	    }
    }
}
