/*
 * Declares the argument classes for a set of events, one class per event kind. Each is a plain bag
 * of public fields with no constructors or logic, and each starts with an int sender field
 * followed by that event's payload. Several classes come in pairs that share most of their fields,
 * with one member of the pair adding a few more. With no constructors, a new instance holds
 * default values (0, false, null) until its fields are assigned, and any code holding the instance
 * can change them.
 */
namespace VidGrabNoForm
{
	using System;
          
	/// <summary>
	/// The percent and decibel readings for each channel are independent doubles. Nothing in this
	/// class converts one into the other or keeps the two consistent.
	/// </summary>
	public class TOnAudioPeakEventArgs : System.EventArgs
	{
	      /// <summary>
	      /// Every class in this namespace begins with this int sender field. Being a value type,
	      /// it reads 0 if never assigned.
	      /// </summary>
	      public int sender;
	      public System.Double left_Percent;
	      public System.Double left_DB;
	      public System.Double right_Percent;
	      public System.Double right_DB;
	}
  

	/// <summary>
	/// realm, server, username and password are ordinary mutable strings that stay null until set.
	/// authenticationType is the only non-string payload.
	/// </summary>
	public class TOnAuthenticationNeededEventArgs : System.EventArgs
	{
	      public int sender;
	      public TAuthenticationType authenticationType;
	      public System.String realm;
	      public System.String server;
	      public System.String username;
	      public System.String password;
	}
  

	public class TOnAVIDurationUpdatedEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String fileName;
	      public System.UInt32 frames;
	      public System.Double frameRate;
	      public System.Int64 duration;
	}
  

	/// <summary>
	/// Has the same fields as TOnProgressEventArgs plus comment. percent is stored, not derived: a
	/// position of 50 with a duration of 200 does not make percent 25 unless whoever fills the
	/// instance sets it so.
	/// </summary>
	public class TOnProgressCommentedEventArgs : System.EventArgs
	{
	      public int sender;
	      public int percent;
	      public System.Int64 position;
	      public System.Int64 duration;
	      public System.String comment;
	}
  

	public class TOnClientConnectionEventArgs : System.EventArgs
	{
	      public int sender;
	      public bool connected;
	      public System.String clientInfo;
	}
  

	public class TOnColorKeyChangeEventArgs : System.EventArgs
	{
	      public int sender;
	      public int colorKey;
	}
  

	/// <summary>
	/// Pairs with TOnSourceFileToDestFileStartedEventArgs on sourceFile and destFile. Only this
	/// class reports success, which defaults to false.
	/// </summary>
	public class TOnSourceFileToDestFileCompletedEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String sourceFile;
	      public System.String destFile;
	      public bool success;
	}
  

	/// <summary>
	/// percent, position and duration are set independently, so this class does not check that they
	/// agree.
	/// </summary>
	public class TOnProgressEventArgs : System.EventArgs
	{
	      public int sender;
	      public int percent;
	      public System.Int64 position;
	      public System.Int64 duration;
	}
  

	public class TOnSourceFileToDestFileStartedEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String sourceFile;
	      public System.String destFile;
	}
  

	public class TOnCreatePreallocatedFileCompletedEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String fileName;
	      public bool success;
	}
  

	public class TOnFileNotificationEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String fileName;
	}
  

	/// <summary>
	/// Two bools describe the event: isDeviceArrival separates arrival from removal, and
	/// isVideoDevice separates video from other devices. Both default to false if left unset.
	/// </summary>
	public class TOnDeviceArrivalOrRemovalEventArgs : System.EventArgs
	{
	      public int sender;
	      public bool isDeviceArrival;
	      public bool isVideoDevice;
	      public System.String deviceName;
	      public int deviceIndex;
	}
  

	public class TOnDirectNetworkStreamingHostUrlEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String hostUrl;
	      public System.String hostName;
	      public int hostPort;
	}
  

	/// <summary>
	/// Shares source, x and y with TOnDragOverNotificationEventArgs. That class adds state and a
	/// writable accept flag.
	/// </summary>
	public class TOnDragDropNotificationEventArgs : System.EventArgs
	{
	      public int sender;
	      public int source;
	      public int x;
	      public int y;
	}
  

	public class TOnDragOverNotificationEventArgs : System.EventArgs
	{
	      public int sender;
	      public int source;
	      public int x;
	      public int y;
	      public TDragAction state;
	      /// <summary>
	      /// A public writable bool, false on a new instance, so a handler can set it on the shared
	      /// object.
	      /// </summary>
	      public bool accept;
	}
  

	public class TOnDVCommandCompletedEventArgs : System.EventArgs
	{
	      public int sender;
	      public int newStateValue;
	      public System.String newStateLabel;
	}

  
	public class TOnDVDiscontinuityEventArgs : System.EventArgs
	{
	      public int sender;
	      public bool deliverNewFrame;
	}
  

	public class TOnEnumerateWindowsEventArgs : System.EventArgs
	{
	      public int sender;
	      public int windowHandle;
	      public System.String windowName;
	      public System.String windowClass;
	}
  

	public class TOnFilterSelectedEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String filterName;
	      /// <summary>
	      /// A writable flag that starts as false, like accept and captureFrame elsewhere in this
	      /// file.
	      /// </summary>
	      public bool rejectFilter;
	}
  

	/// <summary>
	/// frameInfo and bitmapInfo are bare 32-bit unsigned values rather than typed structures. This
	/// class gives them no further meaning.
	/// </summary>
	public class TOnFrameBitmapEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.UInt32 frameInfo;
	      public System.UInt32 bitmapInfo;
	}
  

	/// <summary>
	/// Carries the frame identity (frameNumber, frameTime, frameId), the bitmap size, the
	/// destination kind and file name, and a success flag. success defaults to false and fileName
	/// to null.
	/// </summary>
	public class TOnFrameCaptureCompletedEventArgs : System.EventArgs
	{
	      public int sender;
	      public int frameBitmapHandle;
	      public int bitmapWidth;
	      public int bitmapHeight;
	      public System.UInt32 frameNumber;
	      public System.Int64 frameTime;
	      public TFrameCaptureDest destType;
	      public System.String fileName;
	      public bool success;
	      public int frameId;
	}
  

	/// <summary>
	/// Matches TOnFrameOverlayUsingDIBEventArgs except that it carries dc where that class carries
	/// frameBitmapHandle.
	/// </summary>
	public class TOnFrameOverlayUsingDCEventArgs : System.EventArgs
	{
	      public int sender;
	      public int dc;
	      public System.UInt32 frameNumber;
	      public System.Int64 frameTime;
	      public int frameId;
	}
  

	public class TOnFrameOverlayUsingDIBEventArgs : System.EventArgs
	{
	      public int sender;
	      public int frameBitmapHandle;
	      public System.UInt32 frameNumber;
	      public System.Int64 frameTime;
	      public int frameId;
	}
  

	public class TOnFrameProgressEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.UInt32 frameNumber;
	      public System.Int64 frameTime;
	      public int frameId;
	}
  
	/// <summary>
	/// Holds only a single frameInfo value. TOnFrameProgressEventArgs instead splits the frame into
	/// number, time and id.
	/// </summary>
	public class TOnFrameProgress2EventArgs : System.EventArgs
	{
	      public int sender;
	      public System.UInt32 frameInfo;
	}
  

	public class TOnVideoKeyPressEventArgs : System.EventArgs
	{
	      public int sender;
	      public int videoWindow;
	      public char key;
	      public int physicalKey;
	}

  
	/// <summary>
	/// severity is a string, not an enum, so its values are not constrained by this type. logType
	/// is the typed field.
	/// </summary>
	public class TOnLogEventArgs : System.EventArgs
	{
	      public int sender;
	      public TLogType logType;
	      public System.String severity;
	      public System.String infoMsg;
	}
  

	/// <summary>
	/// Shares the bitmap handle, frame identity and captureFrame with
	/// TOnMotionNotDetectedEventArgs. It adds the global ratio and the coordinates of one cell.
	/// </summary>
	public class TOnMotionDetectedEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.Double globalMotionRatio;
	      public int maxMotionCellX;
	      public int maxMotionCellY;
	      public int frameBitmapHandle;
	      public System.UInt32 frameNumber;
	      public System.Int64 frameTime;
	      public int frameId;
	      public bool captureFrame;
	}
  

	public class TOnMotionNotDetectedEventArgs : System.EventArgs
	{
	      public int sender;
	      public int frameBitmapHandle;
	      public System.UInt32 frameNumber;
	      public System.Int64 frameTime;
	      public int frameId;
	      public bool captureFrame;
	}
  

	public class TOnVideoMouseUpDownEventArgs : System.EventArgs
	{
	      public int sender;
	      public int videoWindow;
	      public TMouseButton button;
	      public int x;
	      public int y;
	}
  

	public class TOnVideoMouseMoveEventArgs : System.EventArgs
	{
	      public int sender;
	      public int videoWindow;
	      public int x;
	      public int y;
	}
  

	public class TOnMouseWheelEventArgs : System.EventArgs
	{
	      public int sender;
	      public int videoWindow;
	      public bool directionUp;
	      public int x;
	      public int y;
	}
  

	public class TOnPlayerBufferingDataEventArgs : System.EventArgs
	{
	      public int sender;
	      public bool startingToBuffer;
	}
  

	public class TOnPlayerStateChangedEventArgs : System.EventArgs
	{
	      public int sender;
	      public TPlayerState oldPlayerState;
	      public TPlayerState newPlayerState;
	}
  

	/// <summary>
	/// Same layout as TOnRawVideoSampleEventArgs except for the last format field, which is
	/// pWaveFormatEx here and pBitmapInfoHeader there. Buffer and format locations are held as int.
	/// </summary>
	public class TOnRawAudioSampleEventArgs : System.EventArgs
	{
	      public int sender;
	      public int pSampleBuffer;
	      public int sampleBufferSize;
	      /// <summary>
	      /// sampleDataLength and sampleBufferSize are separate values. The class does not check
	      /// that one stays within the other.
	      /// </summary>
	      public int sampleDataLength;
	      public TFormatType formatType;
	      public int pFormat;
	      public int pWaveFormatEx;
	      public System.Int64 sampleStartTime;
	      public System.Int64 sampleStopTime;
	}
  

	public class TOnRawVideoSampleEventArgs : System.EventArgs
	{
	      public int sender;
	      public int pSampleBuffer;
	      public int sampleBufferSize;
	      public int sampleDataLength;
	      public TFormatType formatType;
	      public int pFormat;
	      public int pBitmapInfoHeader;
	      public System.Int64 sampleStartTime;
	      public System.Int64 sampleStopTime;
	}
  

	public class TOnRecordingCompletedEventArgs : System.EventArgs
	{
	      public int sender;
	      public System.String fileName;
	      public bool success;
	}
  

	public class TOnResizeVideoEventArgs : System.EventArgs
	{
	      public int sender;
	      public int sourceWidth;
	      public int sourceHeight;
	}
  

	public class TOnTextOverlayScrollingCompletedEventArgs : System.EventArgs
	{
	      public int sender;
	      public int textOverlayIndex;
	}
  

	/// <summary>
	/// intf is typed as object, so a consumer must cast it to whatever interface it expects.
	/// </summary>
	public class TOnThirdPartyFilterConnectedEventArgs : System.EventArgs
	{
	      public int sender;
	      public TThirdPartyFilterList location;
	      public object intf;
	}
  

	public class TOnTVChannelScanStartedEventArgs : System.EventArgs
	{
	      public int sender;
	      public int minChannel;
	      public int maxChannel;
	}
  

	/// <summary>
	/// Four frequency fields are kept side by side (default, overridden, tuner video, tuner audio).
	/// None of them is computed from the others here.
	/// </summary>
	public class TOnTVChannelSelectedEventArgs : System.EventArgs
	{
	      public int sender;
	      public int channel;
	      public bool locked;
	      public int defaultVideoFrequency;
	      public int overriddenVideoFrequency;
	      public int tunerVideoFrequency;
	      public int tunerAudioFrequency;
	}
  

	/// <summary>
	/// Each can* flag sits beside a default* value. A default is stored whether or not its matching
	/// flag is true.
	/// </summary>
	public class TOnVideoCompressionSettingsEventArgs : System.EventArgs
	{
	      public int sender;
	      public bool canKeyFrameRate;
	      public bool canPFramesPerKeyFrame;
	      public bool canQuality;
	      public bool canWindowSize;
	      public bool canSpecifyDataRate;
	      public int defaultFrameRate;
	      public int defaultPFramesPerKey;
	      public System.Double defaultQuality;
	      public int defaultWindowSize;
	      public int defaultDataRate;
	}
  

	/// <summary>
	/// firstSample defaults to false on a new instance. It is the only payload beside sender.
	/// </summary>
	public class TOnVideoFromBitmapsNextFrameNeededEventArgs : System.EventArgs
	{
	      public int sender;
	      public bool firstSample;
	}
}
