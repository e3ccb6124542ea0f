/*
 * Connects the engine's callbacks to ordinary .NET events on VideoGrabber. Each event accessor
 * keeps two fields: a multicast handler field that collects subscribers, and a callback delegate
 * field that is created on the first add and then passed, together with m_VideoGrabber, to the
 * matching _Set method. When the engine fires, it calls one of the private Cb methods. That method
 * returns at once if no handler is attached; otherwise it packs the engine's arguments into an
 * event-args object and invokes the handlers with this as the sender. Callbacks with ref
 * parameters copy the value into the args before the call and back out afterwards, so subscribers
 * can answer the engine.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	// Events
    partial class VideoGrabber
    {
        // EVENT REGISTRATION

        public event EventHandler OnPlayerEndOfStream
        {
            // Runs on every +=. The handler is combined first, and then the engine is registered.
            // The delegate field is filled only while it is null, so later adds pass the same
            // delegate instance to the setter.
            add
            {
                m_OnPlayerEndOfStreamHandler += value;
                // Storing the delegate in a field ties its lifetime to this VideoGrabber object
                // rather than to this accessor call, and lets every registration reuse one
                // instance.
                if (m_OnPlayerEndOfStreamCb == null)
                {
                    m_OnPlayerEndOfStreamCb = new TOnPlayerEndOfStreamCb(OnPlayerEndOfStreamCb);
                }
                // The setter is called even when handlers were already attached. Two += operations
                // therefore issue two registrations with the same delegate.
                _SetOnPlayerEndOfStream(m_VideoGrabber, m_OnPlayerEndOfStreamCb);
            }
            remove
            {
                // The engine's callback is cleared only after the last handler is detached. The stored
                // delegate field is never reset to null, so a later add registers that same
                // instance again.
                m_OnPlayerEndOfStreamHandler -= value;
                // Example: with two handlers attached, removing one leaves the list non-null and
                // the engine keeps calling back; removing the second makes it null and clears the
                // callback. A remove with no prior add also finds null and clears it.
                if (m_OnPlayerEndOfStreamHandler == null)
                    _SetOnPlayerEndOfStream(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same lazy-create-then-register scheme as OnPlayerEndOfStream. The delegate
        /// routes engine calls to OnPlayerOpenedCb, which raises the event with an empty EventArgs.
        /// </summary>
        public event EventHandler OnPlayerOpened
        {
            add
            {
                m_OnPlayerOpenedHandler += value;
                if (m_OnPlayerOpenedCb == null)
                {
                    m_OnPlayerOpenedCb = new TOnPlayerOpenedCb(OnPlayerOpenedCb);
                }
                _SetOnPlayerOpened(m_VideoGrabber, m_OnPlayerOpenedCb);
            }
            remove
            {
                m_OnPlayerOpenedHandler -= value;
                // Engine calls keep arriving at OnPlayerOpenedCb until this check sees an empty
                // handler list.
                if (m_OnPlayerOpenedHandler == null)
                    _SetOnPlayerOpened(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Subscribers receive TOnPlayerStateChangedEventArgs carrying both the old and the new
        /// state, as built by OnPlayerStateChangedCb.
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
                // Registering again with the stored delegate keeps one delegate instance for this
                // event, however many handlers are added.
                _SetOnPlayerStateChanged(m_VideoGrabber, m_OnPlayerStateChangedCb);
            }
            remove
            {
                m_OnPlayerStateChangedHandler -= value;
                if (m_OnPlayerStateChangedHandler == null)
                    _SetOnPlayerStateChanged(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Handlers of this event receive TOnFrameProgressEventArgs, filled by
        /// OnPlayerUpdateTrackbarPositionCb with the frame number, time and id.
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
                // Removing one of several handlers leaves the engine registration in place. Only
                // an empty list clears it.
                if (m_OnPlayerUpdateTrackbarPositionHandler == null)
                    _SetOnPlayerUpdateTrackbarPosition(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The delegate wraps OnPreviewStartedCb. Subscribers use the standard EventHandler
        /// signature.
        /// </summary>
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
                // The callback is cleared only when the handler list becomes null after removal.
                if (m_OnPreviewStartedHandler == null)
                    _SetOnPreviewStarted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same add and remove scheme as the other events, with a delegate wrapping
        /// OnRawAudioSampleCb.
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
                // Each add repeats this registration with the one stored delegate.
                _SetOnRawAudioSample(m_VideoGrabber, m_OnRawAudioSampleCb);
            }
            remove
            {
                m_OnRawAudioSampleHandler -= value;
                if (m_OnRawAudioSampleHandler == null)
                    _SetOnRawAudioSample(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same scheme, with a delegate wrapping OnRawVideoSampleCb.
        /// </summary>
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
                // The raw video callback stays registered while any handler remains attached.
                if (m_OnRawVideoSampleHandler == null)
                    _SetOnRawVideoSample(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The delegate wraps OnRecordingCompletedCb and is created at most once per VideoGrabber.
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
                if (m_OnRecordingCompletedHandler == null)
                    _SetOnRecordingCompleted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// This is an EventHandler event, so subscribers use the standard EventHandler signature.
        /// Registration follows the shared pattern.
        /// </summary>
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
                if (m_OnRecordingPausedHandler == null)
                    _SetOnRecordingPaused(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same lazy delegate creation, registration on every add, and clearing on the
        /// last removal.
        /// </summary>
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
                if (m_OnRecordingReadyToStartHandler == null)
                    _SetOnRecordingReadyToStart(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The delegate wraps OnRecordingStartedCb. Subscribers use the
        /// OnRecordingStartedEventHandler signature.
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
                if (m_OnRecordingStartedHandler == null)
                    _SetOnRecordingStarted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The re-encoding completion, progress and started events each keep their own handler list
        /// and their own delegate field, so attaching to one does not register the others.
        /// </summary>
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
                if (m_OnReencodingCompletedHandler == null)
                    _SetOnReencodingCompleted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Progress handlers are attached and detached independently of the completion and started
        /// events.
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
                if (m_OnReencodingProgressHandler == null)
                    _SetOnReencodingProgress(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The same scheme applies, with a delegate wrapping OnReencodingStartedCb.
        /// </summary>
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
                if (m_OnReencodingStartedHandler == null)
                    _SetOnReencodingStarted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// This is an EventHandler event. Registration follows the shared pattern with a delegate
        /// wrapping OnReinitializingCb.
        /// </summary>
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
                if (m_OnReinitializingHandler == null)
                    _SetOnReinitializing(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The delegate wraps OnResizeVideoCb, and subscribers use the OnResizeVideoEventHandler
        /// signature.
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
                if (m_OnResizeVideoHandler == null)
                    _SetOnResizeVideo(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same add and remove scheme, with a delegate wrapping
        /// OnTextOverlayScrollingCompletedCb.
        /// </summary>
        public event OnTextOverlayScrollingCompletedEventHandler OnTextOverlayScrollingCompleted
        {
            add
            {
                m_OnTextOverlayScrollingCompletedHandler += value;
                if (m_OnTextOverlayScrollingCompletedCb == null)
                {
                    m_OnTextOverlayScrollingCompletedCb = new TOnTextOverlayScrollingCompletedCb(OnTextOverlayScrollingCompletedCb);
                }
                _SetOnTextOverlayScrollingCompleted(m_VideoGrabber, m_OnTextOverlayScrollingCompletedCb);
            }
            remove
            {
                m_OnTextOverlayScrollingCompletedHandler -= value;
                if (m_OnTextOverlayScrollingCompletedHandler == null)
                    _SetOnTextOverlayScrollingCompleted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same add and remove scheme, with a delegate wrapping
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
                if (m_OnThirdPartyFilterConnectedHandler == null)
                    _SetOnThirdPartyFilterConnected(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// This is an EventHandler event, so subscribers use the standard EventHandler signature.
        /// Registration follows the shared pattern.
        /// </summary>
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
                if (m_OnTVChannelScanCompletedHandler == null)
                    _SetOnTVChannelScanCompleted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The scan-started and scan-completed events are registered separately, each with its own
        /// delegate field.
        /// </summary>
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
                if (m_OnTVChannelScanStartedHandler == null)
                    _SetOnTVChannelScanStarted(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// The delegate wraps OnTVChannelSelectedCb and is reused on every later add.
        /// </summary>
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
                if (m_OnTVChannelSelectedHandler == null)
                    _SetOnTVChannelSelected(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same scheme, with a delegate wrapping OnVideoCompressionSettingsCb.
        /// </summary>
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
                if (m_OnVideoCompressionSettingsHandler == null)
                    _SetOnVideoCompressionSettings(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// This is an EventHandler event. Registration follows the shared pattern with a delegate
        /// wrapping OnVideoDeviceSelectedCb.
        /// </summary>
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
                if (m_OnVideoDeviceSelectedHandler == null)
                    _SetOnVideoDeviceSelected(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Uses the same scheme, with a delegate wrapping OnVideoFromBitmapsNextFrameNeededCb.
        /// </summary>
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
                // As with every event here, clearing happens only when the last handler is
                // removed.
                if (m_OnVideoFromBitmapsNextFrameNeededHandler == null)
                    _SetOnVideoFromBitmapsNextFrameNeeded(m_VideoGrabber, null);
            }
        }


        // AUDIO

        private void OnAudioDeviceSelectedCb(Int32 Object, Int32 Sender)
        {
            // Subscribers get a fresh, empty EventArgs, so none of the engine's call arguments
            // reach them. With no subscriber the call does nothing.
            if(this.m_OnAudioDeviceSelectedHandler != null)
            {
				EventArgs e = new EventArgs();
                this.m_OnAudioDeviceSelectedHandler(this, e);
            }
        }

        /// <summary>
        /// Forwards the four level readings unchanged, left and right each as a percentage and as a
        /// decibel value, plus the engine's Sender. Nothing is computed here.
        /// </summary>
        private void OnAudioPeakCb(Int32 Object, Int32 Sender, Double Left_Percent, Double Left_DB, Double Right_Percent, Double Right_DB)
        {
            if(this.m_OnAudioPeakHandler != null)
            {
				TOnAudioPeakEventArgs e = new TOnAudioPeakEventArgs();
				e.sender = Sender;
				e.left_Percent = Left_Percent;
				e.left_DB = Left_DB;
				e.right_Percent = Right_Percent;
				e.right_DB = Right_DB;
                this.m_OnAudioPeakHandler(this, e);
            }
        }

        // AUTHENTICATION

        private void OnAuthenticationNeededCb(Int32 Object, Int32 Sender, TAuthenticationType AuthenticationType, String Realm, String Server, ref String Username, ref String Password)
        {
			// Username and Password travel both ways. They are copied into the args, handlers may
			// overwrite them, and the results are written back to the engine's ref parameters.
			// Without a subscriber the engine's values stay as they came in.
			if (this.m_OnAuthenticationNeededHandler != null)
			{
				TOnAuthenticationNeededEventArgs e = new TOnAuthenticationNeededEventArgs();
				e.sender = Sender;
				e.authenticationType = AuthenticationType;
				e.realm = Realm;
				e.server = Server;
				e.username = Username;
				e.password = Password;
				// Every handler in the multicast delegate shares this one args object. A later
				// handler therefore sees what an earlier one wrote, and the last write wins.
				this.m_OnAuthenticationNeededHandler(this, e);
				Username = e.username;
				Password = e.password;
			}
        }

        // AVI DURATION

        private void OnAVIDurationUpdatedCb(Int32 Object, Int32 Sender, String FileName, UInt32 Frames, ref Double FrameRate, ref Int64 Duration)
        {
			// Only FrameRate and Duration are written back. Changes a handler makes to e.fileName
			// or e.frames are not returned to the engine.
			if (this.m_OnAVIDurationUpdatedHandler != null)
			{
				TOnAVIDurationUpdatedEventArgs e = new TOnAVIDurationUpdatedEventArgs();
				e.sender = Sender;
				e.fileName = FileName;
				e.frames = Frames;
				e.frameRate = FrameRate;
				e.duration = Duration;
				// Example: the engine passes FrameRate 25 and a handler sets e.frameRate to 30.
				// The engine then reads 30 back through the ref parameter.
				this.m_OnAVIDurationUpdatedHandler(this, e);
				FrameRate = e.frameRate;
				Duration = e.duration;
			}
        }

        // BACKTIMED FRAMES

        private void OnBacktimedFramesCountReachedCb(Int32 Object, Int32 Sender)
        {
            // Signals the event with no payload. A new EventArgs is created on each call.
            if(this.m_OnBacktimedFramesCountReachedHandler != null)
            {
				EventArgs e = new EventArgs();
                this.m_OnBacktimedFramesCountReachedHandler(this, e);
            }
        }


        // BITMAPS

        private void OnBitmapsLoadingProgressCb(Int32 Object, Int32 Sender, Int32 Percent, Int64 Position, Int64 Duration, String Comment)
        {
            // Uses the commented progress args: the same percent, position and duration fields as
            // TOnProgressEventArgs, plus the engine's Comment string.
            if(this.m_OnBitmapsLoadingProgressHandler != null)
            {
				TOnProgressCommentedEventArgs e = new TOnProgressCommentedEventArgs();
				e.sender = Sender;
				e.percent = Percent;
				e.position = Position;
				e.duration = Duration;
				e.comment = Comment;
                this.m_OnBitmapsLoadingProgressHandler(this, e);
            }
        }


        // CLICK

        private void OnClickCb(Int32 Object, Int32 Sender)
        {
            // A click reaches subscribers as an empty EventArgs, so none of the engine's call
            // arguments are exposed.
            if(this.m_OnClickHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnClickHandler(this, e);
            }
        }


        // CLIENT CONNECTION

        private void OnClientConnectionCb(Int32 Object, Int32 Sender, Boolean Connected, String ClientInfo)
        {
            // The Connected flag and ClientInfo are passed through as given. This method does not
            // interpret either value.
            if(this.m_OnClientConnectionHandler != null)
            {
				TOnClientConnectionEventArgs e = new TOnClientConnectionEventArgs();
				e.sender = Sender;
				e.connected = Connected;
				e.clientInfo = ClientInfo;
                this.m_OnClientConnectionHandler(this, e);
            }
        }


        // COLOR KEY

        private void OnColorKeyChangeCb(Int32 Object, Int32 Sender, Int32 ColorKey)
        {
            // ColorKey reaches subscribers as the raw Int32 the engine delivered.
            if(this.m_OnColorKeyChangeHandler != null)
            {
				TOnColorKeyChangeEventArgs e = new TOnColorKeyChangeEventArgs();
				e.sender = Sender;
				e.colorKey = ColorKey;
                this.m_OnColorKeyChangeHandler(this, e);
            }
        }

        /// <summary>
        /// Reports both file paths and a Success flag. A false Success is passed on as data rather
        /// than turned into an exception.
        /// </summary>
        private void OnCopyPreallocDataCompletedCb(Int32 Object, Int32 Sender, String SourceFile, String DestFile, Boolean Success)
        {
            if(this.m_OnCopyPreallocDataCompletedHandler != null)
            {
				TOnSourceFileToDestFileCompletedEventArgs e = new TOnSourceFileToDestFileCompletedEventArgs();
				e.sender = Sender;
				e.sourceFile = SourceFile;
				e.destFile = DestFile;
				e.success = Success;
                this.m_OnCopyPreallocDataCompletedHandler(this, e);
            }
        }

        /// <summary>
        /// OnCreatePreallocFileProgressCb also fills TOnProgressEventArgs, so one handler method
        /// can serve both progress events.
        /// </summary>
        private void OnCopyPreallocDataProgressCb(Int32 Object, Int32 Sender, Int32 Percent, Int64 Position, Int64 Duration)
        {
            if(this.m_OnCopyPreallocDataProgressHandler != null)
            {
				TOnProgressEventArgs e = new TOnProgressEventArgs();
				e.sender = Sender;
				e.percent = Percent;
				e.position = Position;
				e.duration = Duration;
                this.m_OnCopyPreallocDataProgressHandler(this, e);
            }
        }

        /// <summary>
        /// Carries the source and destination names but no progress values.
        /// </summary>
        private void OnCopyPreallocDataStartedCb(Int32 Object, Int32 Sender, String SourceFile, String DestFile)
        {
            if(this.m_OnCopyPreallocDataStartedHandler != null)
            {
				TOnSourceFileToDestFileStartedEventArgs e = new TOnSourceFileToDestFileStartedEventArgs();
				e.sender = Sender;
				e.sourceFile = SourceFile;
				e.destFile = DestFile;
                this.m_OnCopyPreallocDataStartedHandler(this, e);
            }
        }

        /// <summary>
        /// Reports the file name and whether creation succeeded. As with the copy completion,
        /// failure is only a flag in the args.
        /// </summary>
        private void OnCreatePreallocFileCompletedCb(Int32 Object, Int32 Sender, String FileName, Boolean Success)
        {
            if(this.m_OnCreatePreallocFileCompletedHandler != null)
            {
				TOnCreatePreallocatedFileCompletedEventArgs e = new TOnCreatePreallocatedFileCompletedEventArgs();
				e.sender = Sender;
				e.fileName = FileName;
				e.success = Success;
                this.m_OnCreatePreallocFileCompletedHandler(this, e);
            }
        }

        /// <summary>
        /// Copies the fields one by one into the same TOnProgressEventArgs type as the
        /// copy-progress callback.
        /// </summary>
        private void OnCreatePreallocFileProgressCb(Int32 Object, Int32 Sender, Int32 Percent, Int64 Position, Int64 Duration)
        {
            if(this.m_OnCreatePreallocFileProgressHandler != null)
            {
				TOnProgressEventArgs e = new TOnProgressEventArgs();
				e.sender = Sender;
				e.percent = Percent;
				e.position = Position;
				e.duration = Duration;
                this.m_OnCreatePreallocFileProgressHandler(this, e);
            }
        }

        /// <summary>
        /// Carries only the file name, using the general file-notification args type.
        /// </summary>
        private void OnCreatePreallocFileStartedCb(Int32 Object, Int32 Sender, String FileName)
        {
            if(this.m_OnCreatePreallocFileStartedHandler != null)
            {
				TOnFileNotificationEventArgs e = new TOnFileNotificationEventArgs();
				e.sender = Sender;
				e.fileName = FileName;
                this.m_OnCreatePreallocFileStartedHandler(this, e);
            }
        }


        // DOUBLE CLICK

        private void OnDblClickCb(Int32 Object, Int32 Sender)
        {
            // A double click, like a single click, arrives as an empty EventArgs.
            if(this.m_OnDblClickHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnDblClickHandler(this, e);
            }
        }


        /// <summary>
        /// Two flags tell subscribers whether the device arrived or was removed and whether it is a
        /// video device. DeviceName and DeviceIndex are passed as the engine reports them.
        /// </summary>
        private void OnDeviceArrivalOrRemovalCb(Int32 Object, Int32 Sender, Boolean IsDeviceArrival, Boolean IsVideoDevice, String DeviceName, Int32 DeviceIndex)
        {
			if (this.m_OnDeviceArrivalOrRemovalHandler != null)
			{
				TOnDeviceArrivalOrRemovalEventArgs e = new TOnDeviceArrivalOrRemovalEventArgs();
				e.sender = Sender;
				e.isDeviceArrival = IsDeviceArrival;
				e.isVideoDevice = IsVideoDevice;
				e.deviceName = DeviceName;
				e.deviceIndex = DeviceIndex;
				this.m_OnDeviceArrivalOrRemovalHandler(this, e);
			}
		}

        /// <summary>
        /// Device loss is raised with an empty EventArgs, so the handler learns nothing beyond the
        /// fact itself.
        /// </summary>
        private void OnDeviceLostCb(Int32 Object, Int32 Sender)
        {
            if(this.m_OnDeviceLostHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnDeviceLostHandler(this, e);
            }
        }


        // DIRECT NETWORK STREAMING

        private void OnDirectNetworkStreamingHostUrlCb(Int32 Object, Int32 Sender, String HostUrl, String HostName, Int32 HostPort)
        {
            // HostUrl, HostName and HostPort are copied as separate fields. No parsing or
            // recombination happens here.
            if(this.m_OnDirectNetworkStreamingHostUrlHandler != null)
            {
				TOnDirectNetworkStreamingHostUrlEventArgs e = new TOnDirectNetworkStreamingHostUrlEventArgs();
				e.sender = Sender;
				e.hostUrl = HostUrl;
				e.hostName = HostName;
				e.hostPort = HostPort;
                this.m_OnDirectNetworkStreamingHostUrlHandler(this, e);
            }
        }


        // DISK FULL

        private void OnDiskFullCb(Int32 Object, Int32 Sender)
        {
            // Raised with an empty EventArgs and no payload.
            if(this.m_OnDiskFullHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnDiskFullHandler(this, e);
            }
        }


        // DRAG DROP

        private void OnDragDropCb(Int32 Object, Int32 Sender, Int32 Source, Int32 X, Int32 Y)
        {
            // The drop position X and Y and the Source value are passed on unconverted.
            if(this.m_OnDragDropHandler != null)
            {
				TOnDragDropNotificationEventArgs e = new TOnDragDropNotificationEventArgs();
				e.sender = Sender;
				e.source = Source;
				e.x = X;
				e.y = Y;
                this.m_OnDragDropHandler(this, e);
            }
        }


        // DRAG OVER

        private void OnDragOverCb(Int32 Object, Int32 Sender, Int32 Source, Int32 X, Int32 Y, TDragAction State, ref Boolean Accept)
        {
			// Accept is the only value returned to the engine. It starts as the engine's value,
			// handlers may change e.accept, and the final value is written back. Example: the
			// engine passes false, a handler sets true, and the engine receives true.
			if (this.m_OnDragOverHandler != null)
			{
				TOnDragOverNotificationEventArgs e = new TOnDragOverNotificationEventArgs();
				e.sender = Sender;
				e.source = Source;
				e.x = X;
				e.y = Y;
				e.state = State;
				e.accept = Accept;
				this.m_OnDragOverHandler(this, e);
				Accept = e.accept;
			}
		}


        // DV COMMAND

        private void OnDVCommandCompletedCb(Int32 Object, Int32 Sender, Int32 NewStateValue, String NewStateLabel)
        {
            // Forwards both the numeric new state and its text label, so subscribers can use
            // either one.
            if(this.m_OnDVCommandCompletedHandler != null)
            {
				TOnDVCommandCompletedEventArgs e = new TOnDVCommandCompletedEventArgs();
				e.sender = Sender;
				e.newStateValue = NewStateValue;
				e.newStateLabel = NewStateLabel;
                this.m_OnDVCommandCompletedHandler(this, e);
            }
        }


        // DV DISCONTINUITY

        private void OnDVDiscontinuityCb(Int32 Object, Int32 Sender, ref Boolean DeliverNewFrame)
        {
			// DeliverNewFrame makes the same round trip through the args as the other ref
			// parameters. With no subscriber the engine keeps its own value.
			if (this.m_OnDVDiscontinuityHandler != null)
			{
				TOnDVDiscontinuityEventArgs e = new TOnDVDiscontinuityEventArgs();
				e.sender = Sender;
				e.deliverNewFrame = DeliverNewFrame;
				this.m_OnDVDiscontinuityHandler(this, e);
				DeliverNewFrame = e.deliverNewFrame;
			}
        }


        // ENUMERATE WINDOWS

        private void OnEnumerateWindowsCb(Int32 Object, Int32 Sender, Int32 WindowHandle, String WindowName, String WindowClass)
        {
            // Forwards the window handle as an Int32, together with its name and class strings,
            // all unchanged.
            if(this.m_OnEnumerateWindowsHandler != null)
            {
				TOnEnumerateWindowsEventArgs e = new TOnEnumerateWindowsEventArgs();
				e.sender = Sender;
				e.windowHandle = WindowHandle;
				e.windowName = WindowName;
				e.windowClass = WindowClass;
                this.m_OnEnumerateWindowsHandler(this, e);
            }
        }


        // FILTER SELECTED

        private void OnFilterSelectedCb(Int32 Object, Int32 Sender, String FilterName, ref Boolean RejectFilter)
        {
            // RejectFilter is writable. A handler that sets e.rejectFilter to true returns true to
            // the engine for this FilterName. Edits to e.filterName are not written back.
            if(this.m_OnFilterSelectedHandler != null)
            {
				TOnFilterSelectedEventArgs e = new TOnFilterSelectedEventArgs();
				e.sender = Sender;
				e.filterName = FilterName;
				e.rejectFilter = RejectFilter;
                this.m_OnFilterSelectedHandler(this, e);
                RejectFilter = e.rejectFilter;
            }
        }


        // FIRST FRAME RECEIVED

        private void OnFirstFrameReceivedCb(Int32 Object, Int32 Sender)
        {
            // Raised with an empty EventArgs and no payload.
            if(this.m_OnFirstFrameReceivedHandler != null)
            {
				EventArgs e = new EventArgs();
                this.m_OnFirstFrameReceivedHandler(this, e);
            }
        }


        // FRAME BITMAP
        private void OnFrameBitmapCb(Int32 Object, Int32 Sender, UInt32 FrameInfo, UInt32 BitmapInfo)
        {
            // FrameInfo and BitmapInfo are UInt32 values passed through unopened. This method
            // neither dereferences nor interprets them.
            if(this.m_OnFrameBitmapHandler != null)
            {
				TOnFrameBitmapEventArgs e = new TOnFrameBitmapEventArgs();
				e.sender = Sender;
				e.frameInfo = FrameInfo;
				e.bitmapInfo = BitmapInfo;
                this.m_OnFrameBitmapHandler(this, e);
            }
        }


        // FRAME CAPTURE (DONE)

        private void OnFrameCaptureCompletedCb(Int32 Object, Int32 Sender, Int32 FrameBitmapHandle, Int32 BitmapWidth, Int32 BitmapHeight, UInt32 FrameNumber, Int64 FrameTime, TFrameCaptureDest DestType, String FileName, Boolean Success, Int32 FrameId)
        {
            // Copies the bitmap handle and size, the frame number, time and id, the destination
            // kind with FileName, and Success. Nothing is written back to the engine.
            if(this.m_OnFrameCaptureCompletedHandler != null)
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
                this.m_OnFrameCaptureCompletedHandler(this, e);
            }
        }


        /// <summary>
        /// The device context Dc is handed to subscribers as the raw Int32 the engine passed, along
        /// with the frame's number, time and id.
        /// </summary>
        private void OnFrameOverlayUsingDCCb(Int32 Object, Int32 Sender, Int32 Dc, UInt32 FrameNumber, Int64 FrameTime, Int32 FrameId)
        {
            if(this.m_OnFrameOverlayUsingDCHandler != null)
            {
				TOnFrameOverlayUsingDCEventArgs e = new TOnFrameOverlayUsingDCEventArgs();
				e.sender = Sender;
				e.dc = Dc;
				e.frameNumber = FrameNumber;
				e.frameTime = FrameTime;
				e.frameId = FrameId;
                this.m_OnFrameOverlayUsingDCHandler(this, e);
            }
        }

        /// <summary>
        /// Matches the DC overlay callback field for field, except that it passes a bitmap handle
        /// instead of a device context.
        /// </summary>
        private void OnFrameOverlayUsingDIBCb(Int32 Object, Int32 Sender, Int32 FrameBitmapHandle, UInt32 FrameNumber, Int64 FrameTime, Int32 FrameId)
        {
            if(this.m_OnFrameOverlayUsingDIBHandler != null)
            {
				TOnFrameOverlayUsingDIBEventArgs e = new TOnFrameOverlayUsingDIBEventArgs();
				e.sender = Sender;
				e.frameBitmapHandle = FrameBitmapHandle;
				e.frameNumber = FrameNumber;
				e.frameTime = FrameTime;
				e.frameId = FrameId;
                this.m_OnFrameOverlayUsingDIBHandler(this, e);
            }
        }


        // FRAME PROGRESS

        private void OnFrameProgressCb(Int32 Object, Int32 Sender, UInt32 FrameNumber, Int64 FrameTime, Int32 FrameId)
        {
            // Copies the frame number, time and id into TOnFrameProgressEventArgs, the same args
            // type that OnPlayerUpdateTrackbarPositionCb fills.
            if(this.m_OnFrameProgressHandler != null)
            {
				TOnFrameProgressEventArgs e = new TOnFrameProgressEventArgs();
				e.sender = Sender;
				e.frameNumber = FrameNumber;
				e.frameTime = FrameTime;
				e.frameId = FrameId;
                this.m_OnFrameProgressHandler(this, e);
            }
        }

        /// <summary>
        /// Passes a single FrameInfo value instead of a separate frame number, time and id.
        /// </summary>
        private void OnFrameProgress2Cb(Int32 Object, Int32 Sender, UInt32 FrameInfo)
        {
            if(this.m_OnFrameProgress2Handler != null)
            {
				TOnFrameProgress2EventArgs e = new TOnFrameProgress2EventArgs();
				e.sender = Sender;
				e.frameInfo = FrameInfo;
                this.m_OnFrameProgress2Handler(this, e);
            }
        }


        // GRAPH BUILT

        private void OnGraphBuiltCb(Int32 Object, Int32 Sender)
        {
            // Raised with an empty EventArgs and no payload.
            if(this.m_OnGraphBuiltHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnGraphBuiltHandler(this, e);
            }
        }


        /// <summary>
        /// Raised with an empty EventArgs and no payload.
        /// </summary>
        private void OnInactiveCb(Int32 Object, Int32 Sender)
        {
            if(this.m_OnInactiveHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnInactiveHandler(this, e);
            }
        }


        /// <summary>
        /// Key is a ref Char, so handlers may replace e.key and the result goes back to the engine.
        /// VideoWindow and PhysicalKey are not written back. Example: the engine passes 'a', a
        /// handler sets 'A', and the engine receives 'A'.
        /// </summary>
        private void OnKeyPressCb(Int32 Object, Int32 Sender, Int32 VideoWindow, ref Char Key, Int32 PhysicalKey)
        {
			if (this.m_OnKeyPressHandler != null)
			{
				TOnVideoKeyPressEventArgs e = new TOnVideoKeyPressEventArgs();
				e.sender = Sender;
				e.videoWindow = VideoWindow;
				e.key = Key;
				e.physicalKey = PhysicalKey;
				this.m_OnKeyPressHandler(this, e);
				Key = e.key;
			}
        }


        /// <summary>
        /// Raised with an empty EventArgs and no payload.
        /// </summary>
        private void OnLastCommandCompletedCb(Int32 Object, Int32 Sender)
        {
            if(this.m_OnLastCommandCompletedHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnLastCommandCompletedHandler(this, e);
            }
        }


        /// <summary>
        /// Severity arrives as a string alongside the TLogType value. Both are copied unchanged
        /// together with InfoMsg.
        /// </summary>
        private void OnLogCb(Int32 Object, Int32 Sender, TLogType LogType, String Severity, String InfoMsg)
        {
			if (this.m_OnLogHandler != null)
			{
				TOnLogEventArgs e = new TOnLogEventArgs();
				e.sender = Sender;
				e.logType = LogType;
				e.severity = Severity;
				e.infoMsg = InfoMsg;
				this.m_OnLogHandler(this, e);
			}
		}


        // MOTION DETECTED

        private void OnMotionDetectedCb(Int32 Object, Int32 Sender, Double GlobalMotionRatio, Int32 MaxMotionCellX, Int32 MaxMotionCellY, Int32 FrameBitmapHandle, UInt32 FrameNumber, Int64 FrameTime, Int32 FrameId, ref Boolean CaptureFrame)
        {
			// Copies the motion statistics and the frame's identity. Only CaptureFrame is sent
			// back, so subscribers decide per frame. Example: the engine passes false, a handler
			// sets e.captureFrame to true, and the engine receives true.
			if (this.m_OnMotionDetectedHandler != null)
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
				this.m_OnMotionDetectedHandler(this, e);
				CaptureFrame = e.captureFrame;
			}
		}


        // MOTION NOT DETECTED

        private void OnMotionNotDetectedCb(Int32 Object, Int32 Sender, Int32 FrameBitmapHandle, UInt32 FrameNumber, Int64 FrameTime, Int32 FrameId, ref Boolean CaptureFrame)
        {
			// Makes the same CaptureFrame round trip as the motion-detected callback, but without
			// the motion ratio and cell fields.
			if (this.m_OnMotionNotDetectedHandler != null)
			{
				TOnMotionNotDetectedEventArgs e = new TOnMotionNotDetectedEventArgs();
				e.sender = Sender;
				e.frameBitmapHandle = FrameBitmapHandle;
				e.frameNumber = FrameNumber;
				e.frameTime = FrameTime;
				e.frameId = FrameId;
				e.captureFrame = CaptureFrame;
				this.m_OnMotionNotDetectedHandler(this, e);
				CaptureFrame = e.captureFrame;
			}
		}


        /// <summary>
        /// Mouse down and mouse up share TOnVideoMouseUpDownEventArgs. Subscribers tell them apart
        /// by which event raised them, not by anything in the args.
        /// </summary>
        private void OnMouseDownCb(Int32 Object, Int32 Sender, Int32 VideoWindow, TMouseButton Button, Int32 X, Int32 Y)
        {
            if(this.m_OnMouseDownHandler != null)
            {
				TOnVideoMouseUpDownEventArgs e = new TOnVideoMouseUpDownEventArgs();
				e.sender = Sender;
				e.videoWindow = VideoWindow;
				e.button = Button;
				e.x = X;
				e.y = Y;
                this.m_OnMouseDownHandler(this, e);
            }
        }

        /// <summary>
        /// Move events carry no button, only the video window and the coordinates.
        /// </summary>
        private void OnMouseMoveCb(Int32 Object, Int32 Sender, Int32 VideoWindow, Int32 X, Int32 Y)
        {
            if(this.m_OnMouseMoveHandler != null)
            {
				TOnVideoMouseMoveEventArgs e = new TOnVideoMouseMoveEventArgs();
				e.sender = Sender;
				e.videoWindow = VideoWindow;
				e.x = X;
				e.y = Y;
                this.m_OnMouseMoveHandler(this, e);
            }
        }

        /// <summary>
        /// Fills the args exactly as OnMouseDownCb does, but raises the mouse-up handlers.
        /// </summary>
        private void OnMouseUpCb(Int32 Object, Int32 Sender, Int32 VideoWindow, TMouseButton Button, Int32 X, Int32 Y)
        {
            if(this.m_OnMouseUpHandler != null)
            {
				TOnVideoMouseUpDownEventArgs e = new TOnVideoMouseUpDownEventArgs();
				e.sender = Sender;
				e.videoWindow = VideoWindow;
				e.button = Button;
				e.x = X;
				e.y = Y;
                this.m_OnMouseUpHandler(this, e);
            }
        }

        /// <summary>
        /// Only a boolean direction and the position are passed; no wheel amount reaches
        /// subscribers.
        /// </summary>
        private void OnMouseWheelCb(Int32 Object, Int32 Sender, Int32 VideoWindow, Boolean DirectionUp, Int32 X, Int32 Y)
        {
            if(this.m_OnMouseWheelHandler != null)
            {
				TOnMouseWheelEventArgs e = new TOnMouseWheelEventArgs();
				e.sender = Sender;
				e.videoWindow = VideoWindow;
				e.directionUp = DirectionUp;
				e.x = X;
				e.y = Y;
                this.m_OnMouseWheelHandler(this, e);
            }
        }


        // NO VIDEO DEVICES

        private void OnNoVideoDevicesCb(Int32 Object, Int32 Sender)
        {
            // Raised with an empty EventArgs and no payload.
            if(this.m_OnNoVideoDevicesHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnNoVideoDevicesHandler(this, e);
            }
        }


        // PLAYER EVENTS

        private void OnPlayerBufferingDataCb(Int32 Object, Int32 Sender, Boolean StartingToBuffer)
        {
            // StartingToBuffer is forwarded as given, so one event serves both of its values.
            if(this.m_OnPlayerBufferingDataHandler != null)
            {
				TOnPlayerBufferingDataEventArgs e = new TOnPlayerBufferingDataEventArgs();
				e.sender = Sender;
				e.startingToBuffer = StartingToBuffer;
                this.m_OnPlayerBufferingDataHandler(this, e);
            }
        }

        /// <summary>
        /// Raised with an empty EventArgs and no payload.
        /// </summary>
        private void OnPlayerEndOfPlaylistCb(Int32 Object, Int32 Sender)
        {
            if(this.m_OnPlayerEndOfPlaylistHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnPlayerEndOfPlaylistHandler(this, e);
            }
        }

        /// <summary>
        /// Invoked through m_OnPlayerEndOfStreamCb. The null check covers a call that arrives while
        /// no handler is attached.
        /// </summary>
        private void OnPlayerEndOfStreamCb(Int32 Object, Int32 Sender)
        {
            if(this.m_OnPlayerEndOfStreamHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnPlayerEndOfStreamHandler(this, e);
            }
        }

        /// <summary>
        /// Invoked through m_OnPlayerOpenedCb. Like the other no-payload callbacks, it passes an
        /// empty EventArgs.
        /// </summary>
        private void OnPlayerOpenedCb(Int32 Object, Int32 Sender)
        {
            if(this.m_OnPlayerOpenedHandler != null)
            {
                EventArgs e = new EventArgs();
                this.m_OnPlayerOpenedHandler(this, e);
            }
        }

        /// <summary>
        /// Hands both the old and the new TPlayerState to subscribers, so they need not track the
        /// previous state themselves.
        /// </summary>
        private void OnPlayerStateChangedCb(Int32 Object, Int32 Sender, TPlayerState OldPlayerState, TPlayerState NewPlayerState)
        {
            if(this.m_OnPlayerStateChangedHandler != null)
            {
				TOnPlayerStateChangedEventArgs e = new TOnPlayerStateChangedEventArgs();
				e.sender = Sender;
				e.oldPlayerState = OldPlayerState;
				e.newPlayerState = NewPlayerState;
                this.m_OnPlayerStateChangedHandler(this, e);
            }
        }

        /// <summary>
        /// Reuses TOnFrameProgressEventArgs, so a handler written for the frame-progress args type
        /// can also be attached to OnPlayerUpdateTrackbarPosition.
        /// </summary>
        private void OnPlayerUpdateTrackbarPositionCb(Int32 Object, Int32 Sender, UInt32 FrameNumber, Int64 FrameTime, Int32 FrameId)
        {
            if(this.m_OnPlayerUpdateTrackbarPositionHandler != null)
            {
				TOnFrameProgressEventArgs e = new TOnFrameProgressEventArgs();
				e.sender = Sender;
				e.frameNumber = FrameNumber;
				e.frameTime = FrameTime;
				e.frameId = FrameId;
                this.m_OnPlayerUpdateTrackbarPositionHandler(this, e);
            }
        }
    }
}
