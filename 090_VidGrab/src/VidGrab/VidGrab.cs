/*
 * Declares the payload classes and handler delegate types for the library's events. Each payload
 * class derives from EventArgs and holds only public fields, with an int sender first and the
 * event data after it; none has constructors or methods. That int sender is separate from the
 * object sender parameter every delegate takes, so a handler receives both. Several delegates
 * share one payload class, so one handler method can be wired to events that carry the same data.
 */
using System;

namespace VidGrab
{
    /// <summary>
    /// Peak level for the left and right channels, each given twice: as a percentage and in
    /// decibels.
    /// </summary>
    public class TOnAudioPeakEventArgs : EventArgs { 
            public int sender;
            public double left_Percent;
            public double left_DB;
            public double right_Percent;
            public double right_DB;
        }
        /// <summary>
        /// The request source is a TAuthenticationType: publishing point, IP camera or streaming
        /// URL. It travels with realm and server strings; username and password are ordinary
        /// writable fields.
        /// </summary>
        public class TOnAuthenticationNeededEventArgs : EventArgs { 
            public int sender;
            public TAuthenticationType authenticationType;
            public string realm;
            public string server;
            public string username;
            public string password;
        }
        /// <summary>
        /// frames is unsigned, so it can't be negative, and frameRate is a double, so fractional
        /// rates are kept.
        /// </summary>
        public class TOnAVIDurationUpdatedEventArgs : EventArgs { 
            public int sender;
            public string fileName;
            public uint frames;
            public double frameRate;
            public long duration;
        }
        /// <summary>
        /// Same fields as TOnProgressEventArgs plus a comment string. It is the payload of the
        /// bitmaps-loading progress delegate.
        /// </summary>
        public class TOnProgressCommentedEventArgs : EventArgs { 
            public int sender;
            public int percent;
            public long position;
            public long duration;
            public string comment;
        }
        /// <summary>
        /// A single connected flag covers both connect and disconnect, with clientInfo describing
        /// the client.
        /// </summary>
        public class TOnClientConnectionEventArgs : EventArgs { 
            public int sender;
            public bool connected;
            public string clientInfo;
        }
        /// <summary>
        /// colorKey is a plain int, not a TColor32.
        /// </summary>
        public class TOnColorKeyChangeEventArgs : EventArgs { 
            public int sender;
            public int colorKey;
        }
        /// <summary>
        /// Shared by the copy-prealloc-data and reencoding completed delegates. success reports the
        /// outcome for the sourceFile to destFile pair.
        /// </summary>
        public class TOnSourceFileToDestFileCompletedEventArgs : EventArgs { 
            public int sender;
            public string sourceFile;
            public string destFile;
            public bool success;
        }
        /// <summary>
        /// Shared by the copy-prealloc-data, create-prealloc-file and reencoding progress
        /// delegates. percent, position and duration are independent fields. A position of 50 in a
        /// duration of 200 matches a percent of 25, but nothing here computes or checks that.
        /// </summary>
        public class TOnProgressEventArgs : EventArgs { 
            public int sender;
            public int percent;
            public long position;
            public long duration;
        }
        /// <summary>
        /// Started counterpart of the completed payload above. It is shared by the
        /// copy-prealloc-data and reencoding started delegates.
        /// </summary>
        public class TOnSourceFileToDestFileStartedEventArgs : EventArgs { 
            public int sender;
            public string sourceFile;
            public string destFile;
        }
        /// <summary>
        /// success reports whether the preallocated file was created.
        /// </summary>
        public class TOnCreatePreallocatedFileCompletedEventArgs : EventArgs { 
            public int sender;
            public string fileName;
            public bool success;
        }
        /// <summary>
        /// Carries only a file name. It is shared by the create-prealloc-file started and recording
        /// started delegates.
        /// </summary>
        public class TOnFileNotificationEventArgs : EventArgs { 
            public int sender;
            public string fileName;
        }
        /// <summary>
        /// One class serves both directions: isDeviceArrival false means a removal. The device is
        /// given both by name and by index.
        /// </summary>
        public class TOnDeviceArrivalOrRemovalEventArgs : EventArgs { 
            public int sender;
            public bool isDeviceArrival;
            public bool isVideoDevice;
            public string deviceName;
            public int deviceIndex;
        }
        /// <summary>
        /// The host is given both as a full URL and as a separate name and port.
        /// </summary>
        public class TOnDirectNetworkStreamingHostUrlEventArgs : EventArgs { 
            public int sender;
            public string hostUrl;
            public string hostName;
            public int hostPort;
        }
        /// <summary>
        /// Drop position x and y, plus an int source.
        /// </summary>
        public class TOnDragDropNotificationEventArgs : EventArgs { 
            public int sender;
            public int source;
            public int x;
            public int y;
        }
        /// <summary>
        /// Adds two fields to the drop payload's fields: the drag phase as a TDragAction (enter,
        /// leave or move) and a writable accept flag.
        /// </summary>
        public class TOnDragOverNotificationEventArgs : EventArgs { 
            public int sender;
            public int source;
            public int x;
            public int y;
            public TDragAction state;
            public bool accept;
        }
        /// <summary>
        /// The new state is given both as a number and as a text label.
        /// </summary>
        public class TOnDVCommandCompletedEventArgs : EventArgs { 
            public int sender;
            public int newStateValue;
            public string newStateLabel;
        }
        /// <summary>
        /// A single flag, deliverNewFrame, is the only data besides sender.
        /// </summary>
        public class TOnDVDiscontinuityEventArgs : EventArgs { 
            public int sender;
            public bool deliverNewFrame;
        }
        /// <summary>
        /// Reports one window per event, by int handle, name and class.
        /// </summary>
        public class TOnEnumerateWindowsEventArgs : EventArgs { 
            public int sender;
            public int windowHandle;
            public string windowName;
            public string windowClass;
        }
        /// <summary>
        /// One shape covers every TFrameCaptureDest target. destType tells which target was used,
        /// alongside both a bitmap handle with size and a fileName.
        /// </summary>
        public class TOnFrameCaptureCompletedEventArgs : EventArgs { 
            public int sender;
            public int frameBitmapHandle;
            public int bitmapWidth;
            public int bitmapHeight;
            /// <summary>
            /// frameNumber is unsigned and frameTime is a long. The same pair, with frameId, recurs
            /// in the overlay, progress and motion payloads.
            /// </summary>
            public uint frameNumber;
            public long frameTime;
            public TFrameCaptureDest destType;
            public string fileName;
            public bool success;
            public int frameId;
        }
        /// <summary>
        /// Overlay variant that passes an int dc instead of the bitmap handle used by the DIB
        /// variant below.
        /// </summary>
        public class TOnFrameOverlayUsingDCEventArgs : EventArgs { 
            public int sender;
            public int dc;
            public uint frameNumber;
            public long frameTime;
            public int frameId;
        }
        public class TOnFrameOverlayUsingDIBEventArgs : EventArgs { 
            public int sender;
            public int frameBitmapHandle;
            public uint frameNumber;
            public long frameTime;
            public int frameId;
        }
        /// <summary>
        /// Shared by the frame progress and trackbar-position delegates.
        /// </summary>
        public class TOnFrameProgressEventArgs : EventArgs { 
            public int sender;
            public uint frameNumber;
            public long frameTime;
            public int frameId;
        }
        /// <summary>
        /// The key is given twice: as a Char and as an int physicalKey, together with the int
        /// videoWindow it came from.
        /// </summary>
        public class TOnVideoKeyPressEventArgs : EventArgs { 
            public int sender;
            public int videoWindow;
            public Char key;
            public int physicalKey;
        }
        /// <summary>
        /// severity is a free string, not an enum, while logType is a TLogType: application,
        /// security or system.
        /// </summary>
        public class TOnLogEventArgs : EventArgs { 
            public int sender;
            public TLogType logType;
            public string severity;
            public string infoMsg;
        }
        /// <summary>
        /// globalMotionRatio is a double for the whole frame. maxMotionCellX and maxMotionCellY are
        /// cell coordinates, and captureFrame is a writable flag.
        /// </summary>
        public class TOnMotionDetectedEventArgs : EventArgs { 
            public int sender;
            public double globalMotionRatio;
            public int maxMotionCellX;
            public int maxMotionCellY;
            public int frameBitmapHandle;
            public uint frameNumber;
            public long frameTime;
            public int frameId;
            public bool captureFrame;
        }
        /// <summary>
        /// Same as the detected payload without the ratio and cell fields. It keeps the frame
        /// fields and captureFrame.
        /// </summary>
        public class TOnMotionNotDetectedEventArgs : EventArgs { 
            public int sender;
            public int frameBitmapHandle;
            public uint frameNumber;
            public long frameTime;
            public int frameId;
            public bool captureFrame;
        }
        /// <summary>
        /// Shared by the mouse down and mouse up delegates. button is a TMouseButton: left, right
        /// or middle.
        /// </summary>
        public class TOnVideoMouseUpDownEventArgs : EventArgs { 
            public int sender;
            public int videoWindow;
            public TMouseButton button;
            public int x;
            public int y;
        }
        public class TOnVideoMouseMoveEventArgs : EventArgs { 
            public int sender;
            public int videoWindow;
            public int x;
            public int y;
        }
        /// <summary>
        /// directionUp true means the wheel turned up and false means down. x and y give the
        /// position.
        /// </summary>
        public class TOnMouseWheelEventArgs : EventArgs { 
            public int sender;
            public int videoWindow;
            public bool directionUp;
            public int x;
            public int y;
        }
        /// <summary>
        /// startingToBuffer true marks the start of buffering and false its end.
        /// </summary>
        public class TOnPlayerBufferingDataEventArgs : EventArgs { 
            public int sender;
            public bool startingToBuffer;
        }
        /// <summary>
        /// TPlayerState members are distinct powers of two, so testing a state with &amp; works
        /// whether or not the value combines several flags.
        /// </summary>
        public class TOnPlayerStateChangedEventArgs : EventArgs { 
            public int sender;
            public TPlayerState oldPlayerState;
            public TPlayerState newPlayerState;
        }
        /// <summary>
        /// sampleBufferSize and sampleDataLength are separate fields. formatType is a TFormatType,
        /// and pFormat and pWaveFormatEx are int values. Start and stop times are longs.
        /// </summary>
        public class TOnRawAudioSampleEventArgs : EventArgs { 
            public int sender;
            public int pSampleBuffer;
            public int sampleBufferSize;
            public int sampleDataLength;
            public TFormatType formatType;
            public int pFormat;
            public int pWaveFormatEx;
            public long sampleStartTime;
            public long sampleStopTime;
        }
        /// <summary>
        /// Video counterpart of the raw audio payload, with pBitmapInfoHeader in place of
        /// pWaveFormatEx.
        /// </summary>
        public class TOnRawVideoSampleEventArgs : EventArgs { 
            public int sender;
            public int pSampleBuffer;
            public int sampleBufferSize;
            public int sampleDataLength;
            public TFormatType formatType;
            public int pFormat;
            public int pBitmapInfoHeader;
            public long sampleStartTime;
            public long sampleStopTime;
        }
        public class TOnRecordingCompletedEventArgs : EventArgs { 
            public int sender;
            public string fileName;
            public bool success;
        }
        /// <summary>
        /// sourceWidth and sourceHeight describe the source, not the display area.
        /// </summary>
        public class TOnResizeVideoEventArgs : EventArgs { 
            public int sender;
            public int sourceWidth;
            public int sourceHeight;
        }        
        /// <summary>
        /// Gives the channel range as minChannel and maxChannel.
        /// </summary>
        public class TOnTVChannelScanStartedEventArgs : EventArgs { 
            public int sender;
            public int minChannel;
            public int maxChannel;
        }
        /// <summary>
        /// Reports four frequencies side by side: default video, overridden video, and the tuner's
        /// video and audio. locked is a separate flag.
        /// </summary>
        public class TOnTVChannelSelectedEventArgs : EventArgs { 
            public int sender;
            public int channel;
            public bool locked;
            public int defaultVideoFrequency;
            public int overriddenVideoFrequency;
            public int tunerVideoFrequency;
            public int tunerAudioFrequency;
        }
        /// <summary>
        /// Each can* flag is paired with a default* value. defaultQuality is a double and the other
        /// defaults are ints.
        /// </summary>
        public class TOnVideoCompressionSettingsEventArgs : EventArgs  { 
            public int sender;
            public bool canKeyFrameRate;
            public bool canPFramesPerKeyFrame;
            public bool canQuality;
            public bool canWindowSize;
            public bool canSpecifyDataRate;
            public int defaultFrameRate;
            public int defaultPFramesPerKey;
            public double defaultQuality;
            public int defaultWindowSize;
            public int defaultDataRate;
        }
        /// <summary>
        /// firstSample tells the first request apart from later ones.
        /// </summary>
        public class TOnVideoFromBitmapsNextFrameNeededEventArgs : EventArgs { 
            public int sender;
            public bool firstSample;
        }

    /// <summary>
    /// Each delegate has the (object, args) shape of EventHandler&lt;T&gt;, so the args type, not
    /// the delegate name, decides which payload a handler reads.
    /// </summary>
    public delegate void OnAVIDurationUpdatedEventHandler(object sender, TOnAVIDurationUpdatedEventArgs e);
    public delegate void OnAudioPeakEventHandler(object sender, TOnAudioPeakEventArgs e);
    public delegate void OnAuthenticationNeededEventHandler(object sender, TOnAuthenticationNeededEventArgs e);
    public delegate void OnBitmapsLoadingProgressEventHandler(object sender, TOnProgressCommentedEventArgs e);
    public delegate void OnClientConnectionEventHandler(object sender, TOnClientConnectionEventArgs e);
    public delegate void OnColorKeyChangeEventHandler(object sender, TOnColorKeyChangeEventArgs e);
    public delegate void OnCopyPreallocDataCompletedEventHandler(object sender, TOnSourceFileToDestFileCompletedEventArgs e);
    /// <summary>
    /// This and the two other progress delegates share TOnProgressEventArgs, so one handler method
    /// fits all three.
    /// </summary>
    public delegate void OnCopyPreallocDataProgressEventHandler(object sender, TOnProgressEventArgs e);
    public delegate void OnCopyPreallocDataStartedEventHandler(object sender, TOnSourceFileToDestFileStartedEventArgs e);
    public delegate void OnCreatePreallocFileCompletedEventHandler(object sender, TOnCreatePreallocatedFileCompletedEventArgs e);
    public delegate void OnCreatePreallocFileProgressEventHandler(object sender, TOnProgressEventArgs e);
    public delegate void OnCreatePreallocFileStartedEventHandler(object sender, TOnFileNotificationEventArgs e);
    public delegate void OnDVCommandCompletedEventHandler(object sender, TOnDVCommandCompletedEventArgs e);
    public delegate void OnDVDiscontinuityEventHandler(object sender, TOnDVDiscontinuityEventArgs e);
    public delegate void OnDeviceArrivalOrRemovalEventHandler(object sender, TOnDeviceArrivalOrRemovalEventArgs e);
    public delegate void OnDirectNetworkStreamingHostUrlEventHandler(object sender, TOnDirectNetworkStreamingHostUrlEventArgs e);
    public delegate void OnDragDropEventHandler(object sender, TOnDragDropNotificationEventArgs e);
    public delegate void OnDragOverEventHandler(object sender, TOnDragOverNotificationEventArgs e);
    public delegate void OnEnumerateWindowsEventHandler(object sender, TOnEnumerateWindowsEventArgs e);
    public delegate void OnFrameCaptureCompletedEventHandler(object sender, TOnFrameCaptureCompletedEventArgs e);
    public delegate void OnFrameOverlayUsingDCEventHandler(object sender, TOnFrameOverlayUsingDCEventArgs e);
    public delegate void OnFrameOverlayUsingDIBEventHandler(object sender, TOnFrameOverlayUsingDIBEventArgs e);
    public delegate void OnFrameProgressEventHandler(object sender, TOnFrameProgressEventArgs e);
    public delegate void OnKeyPressEventHandler(object sender, TOnVideoKeyPressEventArgs e);
    public delegate void OnLogEventHandler(object sender, TOnLogEventArgs e);
    public delegate void OnMotionDetectedEventHandler(object sender, TOnMotionDetectedEventArgs e);
    public delegate void OnMotionNotDetectedEventHandler(object sender, TOnMotionNotDetectedEventArgs e);
    /// <summary>
    /// Mouse down and mouse up share TOnVideoMouseUpDownEventArgs; only the event a handler is
    /// attached to tells them apart.
    /// </summary>
    public delegate void OnMouseDownEventHandler(object sender, TOnVideoMouseUpDownEventArgs e);
    public delegate void OnMouseMoveEventHandler(object sender, TOnVideoMouseMoveEventArgs e);
    public delegate void OnMouseUpEventHandler(object sender, TOnVideoMouseUpDownEventArgs e);
    public delegate void OnMouseWheelEventHandler(object sender, TOnMouseWheelEventArgs e);
    public delegate void OnPlayerBufferingDataEventHandler(object sender, TOnPlayerBufferingDataEventArgs e);
    public delegate void OnPlayerStateChangedEventHandler(object sender, TOnPlayerStateChangedEventArgs e);
    /// <summary>
    /// Uses the frame progress payload, not a trackbar-specific class.
    /// </summary>
    public delegate void OnPlayerUpdateTrackbarPositionEventHandler(object sender, TOnFrameProgressEventArgs e);
    public delegate void OnRawAudioSampleEventHandler(object sender, TOnRawAudioSampleEventArgs e);
    public delegate void OnRawVideoSampleEventHandler(object sender, TOnRawVideoSampleEventArgs e);
    public delegate void OnRecordingCompletedEventHandler(object sender, TOnRecordingCompletedEventArgs e);
    public delegate void OnRecordingStartedEventHandler(object sender, TOnFileNotificationEventArgs e);
    public delegate void OnReencodingCompletedEventHandler(object sender, TOnSourceFileToDestFileCompletedEventArgs e);
    public delegate void OnReencodingProgressEventHandler(object sender, TOnProgressEventArgs e);
    public delegate void OnReencodingStartedEventHandler(object sender, TOnSourceFileToDestFileStartedEventArgs e);
    public delegate void OnResizeVideoEventHandler(object sender, TOnResizeVideoEventArgs e);
    public delegate void OnTVChannelScanStartedEventHandler(object sender, TOnTVChannelScanStartedEventArgs e);
    public delegate void OnTVChannelSelectedEventHandler(object sender, TOnTVChannelSelectedEventArgs e);
    public delegate void OnThirdPartyFilterConnectedEventHandler(object sender, TOnThirdPartyFilterConnectedEventArgs e);
    public delegate void OnVideoCompressionSettingsEventHandler(object sender, TOnVideoCompressionSettingsEventArgs e);
    public delegate void OnVideoFromBitmapsNextFrameNeededEventHandler(object sender, TOnVideoFromBitmapsNextFrameNeededEventArgs e);
}
