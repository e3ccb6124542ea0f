namespace VidGrabNoForm
{
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using VidGrab;

// ==================================================================================

public class TOnAudioPeakEventArgs: System.EventArgs
{
	/// <summary>
	/// sender carries the native Sender value as a 32-bit integer, not a reference to the managed
	/// component, so compare it as a number. Every args class below repeats this field the same
	/// way.
	/// </summary>
	public int sender;
	/// <summary>
	/// Left channel value in percentage.
	/// </summary>
	public double left_Percent;
	/// <summary>
	/// Left channel value in deciBels.
	/// </summary>
	public double left_DB;
	/// <summary>
	/// Right channel value in percentage.
	/// </summary>
	public double right_Percent;
	/// <summary>
	/// Right channel value in deciBels.
	/// </summary>
	public double right_DB;
};

/// <summary>
/// Event arguments class for the OnAuthenticationNeeded event.
/// </summary>
public class TOnAuthenticationNeededEventArgs: System.EventArgs
{
	/// <summary>
	/// The fields are public and writable, so a handler can fill username and password into this
	/// same instance rather than only reading them.
	/// </summary>
	public int sender;
	public TAuthenticationType authenticationType;
	public string realm;
	public string server;
	public string username;
	public string password;
};

/// <summary>
/// Event arguments class for the OnAVIDurationUpdated event.
/// </summary>
public class TOnAVIDurationUpdatedEventArgs: System.EventArgs
{
	public int sender;
	public string fileName;
	public uint frames;
	public double frameRate;
	public long duration;
};

/// <summary>
/// Event arguments class for the OnProgressCommented event.
/// </summary>
public class TOnProgressCommentedEventArgs: System.EventArgs
{
	public int sender;
	public int percent;
	public long position;
	public long duration;
	public string comment;
};

/// <summary>
/// Event arguments class for the OnClientConnection event.
/// </summary>
public class TOnClientConnectionEventArgs: System.EventArgs
{
	public int sender;
	public bool connected;
	public string clientInfo;
};

/// <summary>
/// Event arguments class for the OnColorKeyChange event.
/// </summary>
public class TOnColorKeyChangeEventArgs: System.EventArgs
{
	/// <summary>
	/// colorKey is a packed int rather than a Color, so it must be converted before use with any
	/// property that expects a Color.
	/// </summary>
	public int sender;

	/// <summary>
	/// The new color key. This is an RGB value. In C#, red is expressed as 255, green and blue are 0.
	/// To convert this value to a Color instance use Color.FromArgb(). To convert this value to a 
	/// .NET color value usable in the MaskColor property use Color.FromArgb(colorKey).
	/// </summary>
	public int colorKey;
};

/// <summary>
/// Event arguments class for the OnSourceFileToDestFileAndComplete event.
/// The event is fired when the specified action (decoding or encoding) has been completed.
/// </summary>
public class TOnSourceFileToDestFileCompletedEventArgs: System.EventArgs
{
	public int sender;
	public string sourceFile;
	/// <summary>
	/// The name of the destination file (which can be an MPEG-2, AVI, or other type of 
	/// file).
	/// </summary>
	public string destFile;
	/// <summary>
	/// Specifies whether the encoding or decoding operation was successful.
	/// </summary>
	public bool success;
};

/// <summary>
/// Event arguments class for the OnProgress event.
/// </summary>
public class TOnProgressEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// The current position expressed in percentage of the total duration.
	/// </summary>
	public int percent;
	/// <summary>
	/// percent is position as a share of duration. For example, position 30,000,000 of duration
	/// 120,000,000 gives 25.
	/// </summary>
	public long position;
	public long duration;
};

/// <summary>
/// Event arguments class for the OnSourceFileToDestFileAndStart event.
/// The event is fired when the specified action (decoding or encoding) is started.
/// </summary>
public class TOnSourceFileToDestFileStartedEventArgs: System.EventArgs
{
	public int sender;
	public string sourceFile;
	/// <summary>
	/// The name of the destination file (which can be an MPEG-2, AVI, or other type of 
	/// file).
	/// </summary>
	public string destFile;
};

/// <summary>
/// Event arguments class for the OnCreatePreallocatedFileCompleted event.
/// </summary>
public class TOnCreatePreallocatedFileCompletedEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// The output file name.
	/// </summary>
	public string fileName;
	/// <summary>
	/// Specifies whether the encoding operation was successful.
	/// </summary>
	public bool success;
};

/// <summary>
/// Event arguments class for the OnFileNotification event.
/// </summary>
public class TOnFileNotificationEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// Indicates the file name of the video that has finished playing.
	/// </summary>
	public string fileName;
};

/// <summary>
/// Event arguments class for the OnDeviceArrivalOrRemoval event.
/// </summary>
public class TOnDeviceArrivalOrRemovalEventArgs: System.EventArgs
{
	/// <summary>
	/// deviceIndex is only meaningful when isVideoDevice is true. Check that flag before using the
	/// index to select from the video device list.
	/// </summary>
	public int sender;
	/// <summary>
	/// A boolean that indicates the nature of the event: a device arrival (true) 
	/// or a device removal (false).
	/// </summary>
	public bool isDeviceArrival;
	/// <summary>
	/// A boolean that indicates if the device is a video or an audio device.
	/// </summary>
	public bool isVideoDevice;
	/// <summary>
	/// The name of the device.
	/// </summary>
	public string deviceName;
	/// <summary>
	/// The zero-based index representing the device order in the whole
	/// list of video devices. If the device is an audio device the value 
	/// is meaningless.
	/// </summary>
	public int deviceIndex;
};

/// <summary>
/// Event arguments class for the OnDirectNetworkStreamingHostUrl event.
/// </summary>
public class TOnDirectNetworkStreamingHostUrlEventArgs: System.EventArgs
{
	public int sender;
	public string hostUrl;
	public string hostName;
	public int hostPort;
};

/// <summary>
/// Event arguments class for the OnDVCommandCompleted event.
/// </summary>
public class TOnDVCommandCompletedEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// New transport state value.
	/// </summary>
	public int newStateValue;
	/// <summary>
	/// New transport state label. The value corresponds to the value of
	/// the NewTransportState variable in the xxx_DVBase3.xml service descriptor (or 
	/// the equivalent variable name in the xxx_DVBase1394 service).
	/// </summary>
	public string newStateLabel;
};

/// <summary>
/// Event arguments class for the OnDVDiscontinuity event.
/// </summary>
public class TOnDVDiscontinuityEventArgs: System.EventArgs
{
	public int sender;
	public bool deliverNewFrame;
};

/// <summary>
/// Event arguments class for the OnEnumerateWindows event.
/// </summary>
public class TOnEnumerateWindowsEventArgs: System.EventArgs
{
	public int sender;
	public int windowHandle;
	public string windowName;
	public string windowClass;
};

/// <summary>
/// Event arguments class for the OnFrameCaptureCompleted event.
/// </summary>
public class TOnFrameCaptureCompletedEventArgs: System.EventArgs
{
	/// <summary>
	/// frameBitmapHandle is a 32-bit int, not an IntPtr. Convert it with new
	/// IntPtr(frameBitmapHandle) before passing it to Image.FromHbitmap or any other API taking a
	/// handle. fileName only applies when destType is fcdFile.
	/// </summary>
	public int sender;
	/// <summary>
	/// The unmanaged 32-bit int handle of the captured bitmap. Read the event 
	/// handler description for more information about using this value.
	/// </summary>
	public int frameBitmapHandle;
	/// <summary>
	/// Width of the captured bitmap in pixels.
	/// </summary>
	public int bitmapWidth;
	/// <summary>
	/// Height of the captured bitmap in pixels.
	/// </summary>
	public int bitmapHeight;
	/// <summary>
	/// Frame number (starting at zero) of the captured video frame.
	/// </summary>
	public uint frameNumber;
	/// <summary>
	/// Frame starting time (expressed in 100-nanosecond units) of the captured 
	/// video frame.
	/// </summary>
	public long frameTime;
	/// <summary>
	/// Indicates if the current frame has been saved to a file or copied to a 
	/// Bitmap.
	/// </summary>
	public TFrameCaptureDest destType;
	/// <summary>
	/// The name of the output file (in the case of a grab-to-file, i.e. if the 
	/// value of destType is fcdFile)
	/// </summary>
	public string fileName;
	/// <summary>
	/// Indicates whether the grabbing operation has been completed successfully.
	/// </summary>
	public bool success;
	public int frameId;
};

/// <summary>
/// Event arguments class for the OnFrameOverlayUsingDC event.
/// </summary>
public class TOnFrameOverlayUsingDCEventArgs: System.EventArgs
{
	/// <summary>
	/// dc is a device-context handle carried as a 32-bit int. Convert it with new IntPtr(dc) before
	/// passing it to Graphics.FromHdc.
	/// </summary>
	public int sender;
	public int dc;
	/// <summary>
	/// Frame number (starting at zero) of the captured video frame.
	/// </summary>
	public uint frameNumber;
	/// <summary>
	/// Frame starting time (expressed in 100-nanosecond units) of the captured 
	/// video frame.
	/// </summary>
	public long frameTime;
	public int frameId;
};

/// <summary>
/// Event arguments class for the OnFrameOverlayUsingDIB event.
/// </summary>
public class TOnFrameOverlayUsingDIBEventArgs: System.EventArgs
{
	/// <summary>
	/// The same 32-bit handle conversion applies here, and frameTime uses the 100-nanosecond unit
	/// described above.
	/// </summary>
	public int sender;
	/// <summary>
	/// The unmanaged 32-bit int handle of the captured bitmap.
	/// </summary>
	public int frameBitmapHandle;
	/// <summary>
	/// Frame number (starting at zero) of the captured video frame.
	/// </summary>
	public uint frameNumber;
	/// <summary>
	/// Frame starting time (expressed in 100-nanosecond units) of the captured 
	/// video frame.
	/// </summary>
	public long frameTime;
	public int frameId;
};

/// <summary>
/// Event arguments class for the OnFrameProgress event.
/// </summary>
public class TOnFrameProgressEventArgs: System.EventArgs
{
	/// <summary>
	/// frameTime counts 100-nanosecond units, so 10,000,000 is one second into the stream and
	/// frameTime / 10,000 gives milliseconds. A TimeSpan built from frameTime ticks uses the same
	/// unit.
	/// </summary>
	public int sender;
	/// <summary>
	/// Frame number (starting at zero) of the captured video frame.
	/// </summary>
	public uint frameNumber;
	/// <summary>
	/// Frame starting time (expressed in 100-nanosecond units) of the captured 
	/// video frame.
	/// </summary>
	public long frameTime;
	public int frameId;
};

/// <summary>
/// Event arguments class for the OnLog event.
/// </summary>
public class TOnLogEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// The log type.
	/// </summary>
	public TLogType logType;
	/// <summary>
	/// Contains the severity of the error. The possible severity strings are: LOG, WARNING, 
	/// ERROR, FATAL, SMTP_ERROR, TODO, and ASSERT.
	/// </summary>
	public string severity;
	/// <summary>
	/// Contains a succinct message that indicates the nature of the problem. Consider 
	/// a generic (and more succinct) error message rather than the ‘infoMsg’ value ie. 
	/// instead of the ‘sender’ reporting "Failed loading xxx.mpg", the ‘sender’ can report 
	/// "Failed to open the file specified. the file may be corrupted or the stream being 
	/// received may be of an unknown format" (in both cases, ‘severity’ can be set to ‘Error’).
	/// </summary>
	public string infoMsg;
};

/// <summary>
/// Event arguments class for the OnMotionDetected event.
/// </summary>
public class TOnMotionDetectedEventArgs: System.EventArgs
{
	/// <summary>
	/// All fields are public and writable. captureFrame is the one a handler is expected to change.
	/// Because the args object is a reference type, a value set in the handler is visible to the
	/// code that raised the event once the handler returns. globalMotionRatio runs from 0.0 to 1.0,
	/// so 0.125 means 12.5% of the frame.
	/// </summary>
	public int sender;
	/// <summary>
	/// Global motion ratio in the whole video frame (from 0.0 to 1.0).
	/// </summary>
	public double globalMotionRatio;
	/// <summary>
	/// Zero-based index of the 'motion cell' that registered the most non-zero 
	/// pixels. This can help visualize where the most motion occurred in the 
	/// video frame. 
	/// </summary>
	public int maxMotionCellX;
	/// <summary>
	/// Zero-based index of the 'motion cell' that registered the most non-zero 
	/// pixels. This can help visualize where the most motion occurred in the 
	/// video frame. 
	/// </summary>
	public int maxMotionCellY;
	/// <summary>
	/// Is only valid when motion detection is done through the 3rd-party codec. 
	/// The unmanaged 32-bit int handle of the captured bitmap. 
	/// </summary>
	public int frameBitmapHandle;
	/// <summary>
	/// Frame number (starting at zero) of the captured video frame.
	/// </summary>
	public uint frameNumber;
	/// <summary>
	/// Frame starting time (expressed in 100-nanosecond units) of the captured 
	/// video frame.
	/// </summary>
	public long frameTime;
	public int frameId;
	/// <summary>
	/// Allows indicating if the image that had motion is to be saved as a file. Only
	/// valid with the grabber. If the MotionDetectedSaveDest property was set to messageOneTime
	/// then changing captureFrame to true in the handler will result in the frame being saved.
	/// The filename will be: (MotionDetectedSavePath) (media filename)_(frame 
	/// number)_( frame time).bmp.
	/// </summary>
	public bool captureFrame;
};

/// <summary>
/// Event arguments class for the OnMotionNotDetected event.
/// </summary>
public class TOnMotionNotDetectedEventArgs: System.EventArgs
{
	/// <summary>
	/// As with the motion-detected args, captureFrame is written by the handler on this same
	/// instance and read back after it returns. Assigning a new args object inside the handler
	/// would lose the change.
	/// </summary>
	public int sender;
	/// <summary>
	/// Is only valid when motion detection is done through the 3rd-party codec. The 
	/// unmanaged 32-bit int handle of the captured bitmap.
	/// </summary>
	public int frameBitmapHandle;
	/// <summary>
	/// Frame number (starting at zero) of the captured video frame.
	/// </summary>
	public uint frameNumber;
	/// <summary>
	/// Frame starting time (expressed in 100-nanosecond units) of the captured 
	/// video frame.
	/// </summary>
	public long frameTime;
	public int frameId;
	/// <summary>
	/// Allows indicating if the image that had motion is to be saved as a file. Only
	/// valid with the grabber. If the MotionDetectedSaveDest property was set to messageOneTime
	/// then changing captureFrame to true in the handler will result in the frame being saved.
	/// The filename will be: (MotionDetectedSavePath) (media filename)_(frame 
	/// number)_( frame time).bmp.
	/// </summary>
	public bool captureFrame;
};

/// <summary>
/// Event arguments class for the OnMouseWheel event.
/// </summary>
public class TOnMouseWheelEventArgs: System.EventArgs
{
	/// <summary>
	/// videoWindow, x and y are plain ints. videoWindow is zero when no video is displayed, so test
	/// for zero before treating it as a window handle.
	/// </summary>
	public int sender;
	/// <summary>
	/// Contains the unmanaged IntPtr handler of the video window (or the internal 
	/// 'floating' window in video IP output mode). Will contain zero if the video 
	/// is not displayed.
	/// </summary>
	public int videoWindow;
	public bool directionUp;
	public int x;
	public int y;
};

/// <summary>
/// Event arguments class for the OnPlayerBufferingData event.
/// </summary>
public class TOnPlayerBufferingDataEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// When the event is called with startingToBuffer = true that indicates that 
	/// buffering of data has begun. When the event is called with startingToBuffer = 
	/// false that indicates that the player has completed buffering and will auto-resume 
	/// play.
	/// </summary>
	public bool startingToBuffer;
};

/// <summary>
/// Event arguments class for the OnPlayerStateChanged event.
/// </summary>
public class TOnPlayerStateChangedEventArgs: System.EventArgs
{
	/// <summary>
	/// Both states are delivered together, so a handler can react to a specific transition rather
	/// than only to the new state.
	/// </summary>
	public int sender;
	/// <summary>
	/// The old state.
	/// </summary>
	public TPlayerState oldPlayerState;
	/// <summary>
	/// The new state.
	/// </summary>
	public TPlayerState newPlayerState;
};

/// <summary>
/// Event arguments class for the OnRawAudioSample event.
/// </summary>
public class TOnRawAudioSampleEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// A pointer to the sample's data.
	/// </summary>
	public int pSampleBuffer;
	/// <summary>
	/// The maximum size of the sample's data in bytes.
	/// </summary>
	public int sampleBufferSize;
	/// <summary>
	/// This is the count of bytes of sample data actually present, as opposed to sampleBufferSize,
	/// which is the buffer's capacity. Copy with Marshal.Copy(new IntPtr(pSampleBuffer), dest, 0,
	/// sampleDataLength).
	/// </summary>
	public int sampleDataLength;
	/// <summary>
	/// The format type of the the pFormat pointer.
	/// </summary>
	public TFormatType formatType;
	public int pFormat;
	/// <summary>
	/// Points to an instance of a WAVEFORMATEX structure (see Query IBasicAudio Interface 
	/// in the DirectX docs for more information about this structure).
	/// </summary>
	public int pWaveFormatEx;
	/// <summary>
	/// The sample's start time.
	/// </summary>
	public long sampleStartTime;
	/// <summary>
	/// sampleStopTime minus sampleStartTime gives the span of this sample in the same units as the
	/// two times.
	/// </summary>
	public long sampleStopTime;
};

/// <summary>
/// Event arguments class for the OnRawVideoSample event.
/// </summary>
public class TOnRawVideoSampleEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// A pointer to the sample's data.
	/// </summary>
	public int pSampleBuffer;
	/// <summary>
	/// The maximum size of the sample's data in bytes.
	/// </summary>
	public int sampleBufferSize;
	/// <summary>
	/// As for audio, copy sampleDataLength bytes from pSampleBuffer, not sampleBufferSize.
	/// pBitmapInfoHeader is a 32-bit address, so wrap it in an IntPtr before reading the structure.
	/// </summary>
	public int sampleDataLength;
	/// <summary>
	/// The format type of the the pFormat pointer.
	/// </summary>
	public TFormatType formatType;
	public int pFormat;
	/// <summary>
	/// Points to an instance of a BITMAPINFOHEADER structure.
	/// </summary>
	public int pBitmapInfoHeader;
	/// <summary>
	/// The sample's start time.
	/// </summary>
	public long sampleStartTime;
	/// <summary>
	/// The stop time minus the start time gives the span of this video sample.
	/// </summary>
	public long sampleStopTime;
};

/// <summary>
/// Event arguments class for the OnRecordingCompleted event.
/// </summary>
public class TOnRecordingCompletedEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// Name and path of the file successfully recorded.
	/// </summary>
	public string fileName;
	/// <summary>
	/// Indicates if recording completed successfully.
	/// </summary>
	public bool success;
};

/// <summary>
/// Event arguments class for the OnResizeVideo event.
/// </summary>
public class TOnResizeVideoEventArgs: System.EventArgs
{
	public int sender;
	/// <summary>
	/// Indicates the native size of the video before a call to resize() was made. Only set 
	/// when OnResizeVideo is fired.
	/// </summary>
	public int sourceWidth;
	/// <summary>
	/// Indicates the native size of the video before a call to resize() was made. Only set 
	/// when OnResizeVideo is fired.
	/// </summary>
	public int sourceHeight;
};

/// <summary>
/// Event arguments class for the OnTVChannelScanStarted event.
/// </summary>
public class TOnTVChannelScanStartedEventArgs: System.EventArgs
{
	public int sender;
	public int minChannel;
	public int maxChannel;
};

/// <summary>
/// Event arguments class for the OnTVChannelSelected event.
/// </summary>
public class TOnTVChannelSelectedEventArgs: System.EventArgs
{
	public int sender;
	public int channel;
	public bool locked;
	public int defaultVideoFrequency;
	public int overriddenVideoFrequency;
	public int tunerVideoFrequency;
	public int tunerAudioFrequency;
};

/// <summary>
/// Event arguments class for the OnVideoCompressionSettings event.
/// </summary>
public class TOnVideoCompressionSettingsEventArgs: System.EventArgs
{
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
};

/// <summary>
/// Event arguments class for the OnVideoFromBitmapsNextFrameNeeded event.
/// </summary>
public class TOnVideoFromBitmapsNextFrameNeededEventArgs: System.EventArgs
{
	public int sender;
	public bool firstSample;
};

/// <summary>
/// Class declaration for VidGrabNoForm.VideoGrabber
/// </summary>
public partial class VideoGrabber: MarshalByRefObject, IDisposable
{
#region Event delegates prototypes (do not use directly in your applications)

	/// <summary>
	/// Native code keeps a raw pointer to each delegate instance it is given, so every instance
	/// handed to it must stay referenced from a managed field for as long as the callback can fire.
	/// Otherwise the garbage collector may reclaim it and the next native call jumps into freed
	/// memory. StdCall must match the native declaration, because the callee pops the arguments and
	/// any mismatch leaves the stack unbalanced.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnRawAudioSampleCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.I4)] int pSampleBuffer, 
		[In, MarshalAs(UnmanagedType.I4)] int SampleBufferSize, 
		[In, MarshalAs(UnmanagedType.I4)] int SampleDataLength, 
		TFormatType FormatType, 
		[In, MarshalAs(UnmanagedType.I4)] int pFormat, 
		[In, MarshalAs(UnmanagedType.I4)] int pWaveFormatEx, 
		[In, MarshalAs(UnmanagedType.I8)] long SampleStartTime, 
		[In, MarshalAs(UnmanagedType.I8)] long SampleStopTime);
	/// <summary>
	/// Pointer arguments such as pSampleBuffer, pFormat and pBitmapInfoHeader arrive as plain
	/// 32-bit I4 integers. Wrap one with new IntPtr(value) before reading through Marshal.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnRawVideoSampleCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.I4)] int pSampleBuffer, 
		[In, MarshalAs(UnmanagedType.I4)] int SampleBufferSize, 
		[In, MarshalAs(UnmanagedType.I4)] int SampleDataLength, 
		TFormatType FormatType, 
		[In, MarshalAs(UnmanagedType.I4)] int pFormat, 
		[In, MarshalAs(UnmanagedType.I4)] int pBitmapInfoHeader, 
		[In, MarshalAs(UnmanagedType.I8)] long SampleStartTime, 
		[In, MarshalAs(UnmanagedType.I8)] long SampleStopTime);
	/// <summary>
	/// LPStr marshals FileName as a null-terminated ANSI string in the system code page, so
	/// characters outside that code page do not come through unchanged. Bool is the 4-byte Win32
	/// BOOL, where any nonzero value reads as true.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnRecordingCompletedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.LPStr)] string FileName, 
		[In, MarshalAs(UnmanagedType.Bool)] bool Success);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnRecordingPausedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnRecordingReadyToStartCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnRecordingStartedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.LPStr)] string FileName);
	/// <summary>
	/// Both file names use the same ANSI LPStr marshalling as the recording callbacks, and
	/// SourceFile must stay before DestFile to match the native order.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnReencodingCompletedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.LPStr)] string SourceFile, 
		[In, MarshalAs(UnmanagedType.LPStr)] string DestFile, 
		[In, MarshalAs(UnmanagedType.Bool)] bool Success);
	/// <summary>
	/// Position and Duration are 8-byte I8 values. Declaring either as int would misplace the
	/// arguments after it in the same way.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnReencodingProgressCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.I4)] int Percent, 
		[In, MarshalAs(UnmanagedType.I8)] long Position, 
		[In, MarshalAs(UnmanagedType.I8)] long Duration);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnReencodingStartedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.LPStr)] string SourceFile, 
		[In, MarshalAs(UnmanagedType.LPStr)] string DestFile);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnReinitializingCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnResizeVideoCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.I4)] int SourceWidth, 
		[In, MarshalAs(UnmanagedType.I4)] int SourceHeight);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnTVChannelScanCompletedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnTVChannelScanStartedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.I4)] int MinChannel, 
		[In, MarshalAs(UnmanagedType.I4)] int MaxChannel);
	/// <summary>
	/// Arguments are matched by position only. Swapping two of the int frequencies here still
	/// compiles, but their values are silently exchanged, so keep this order identical to the
	/// native caller.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnTVChannelSelectedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.I4)] int Channel, 
		[In, MarshalAs(UnmanagedType.Bool)] bool Locked, 
		[In, MarshalAs(UnmanagedType.I4)] int DefaultVideoFrequency, 
		[In, MarshalAs(UnmanagedType.I4)] int OverriddenVideoFrequency, 
		[In, MarshalAs(UnmanagedType.I4)] int TunerVideoFrequency, 
		[In, MarshalAs(UnmanagedType.I4)] int TunerAudioFrequency);	
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnThirdPartyFilterConnectedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		TThirdPartyFilterList Location, 
		[In, MarshalAs(UnmanagedType.I4)] int Index, 
		[In, MarshalAs(UnmanagedType.U4)] uint Intf);	
	/// <summary>
	/// DefaultQuality is the one 8-byte R8 argument in this list. Declaring it float or int would
	/// shift every argument after it and unbalance the stdcall frame.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnVideoCompressionSettingsCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.Bool)] bool CanKeyFrameRate, 
		[In, MarshalAs(UnmanagedType.Bool)] bool CanPFramesPerKeyFrame, 
		[In, MarshalAs(UnmanagedType.Bool)] bool CanQuality, 
		[In, MarshalAs(UnmanagedType.Bool)] bool CanWindowSize, 
		[In, MarshalAs(UnmanagedType.Bool)] bool CanSpecifyDataRate, 
		[In, MarshalAs(UnmanagedType.I4)] int DefaultFrameRate, 
		[In, MarshalAs(UnmanagedType.I4)] int DefaultPFramesPerKey, 
		[In, MarshalAs(UnmanagedType.R8)] double DefaultQuality, 
		[In, MarshalAs(UnmanagedType.I4)] int DefaultWindowSize, 
		[In, MarshalAs(UnmanagedType.I4)] int DefaultDataRate);	
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnVideoDeviceSelectedCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender);	
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void TOnVideoFromBitmapsNextFrameNeededCb(
		[In, MarshalAs(UnmanagedType.I4)] int Object, 
		[In, MarshalAs(UnmanagedType.I4)] int Sender, 
		[In, MarshalAs(UnmanagedType.Bool)] bool FirstSample);	
#endregion
}

}

namespace VidGrab.Properties 
{
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	// This class was auto-generated by the StronglyTypedResourceBuilder
	// class via a tool like ResGen or Visual Studio.
	// To add or remove a member, edit your .ResX file then rerun ResGen
	// with the /str option, or rebuild your VS project.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {
		/// <summary>
		/// Both fields are static, so the cached manager and the culture override are shared by
		/// every caller in the AppDomain.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;
		/// <summary>
		/// This suppresses the code-analysis warning for the constructor, which nothing calls
		/// because every member of the class is static.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() {
		}
		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				// There is no lock here. Two threads arriving together may each build a
				// ResourceManager and the last assignment wins. The discarded instance reads the
				// same embedded resources, so lookups give the same results.
				if (object.ReferenceEquals(resourceMan, null)) {
					// The base name must match the embedded resource name. Renaming the namespace
					// or the .resx without regenerating makes lookups fail with
					// MissingManifestResourceException on first use.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VidGrab.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			// While this stays null (the default), a ResourceManager lookup given this culture
			// falls back to the current thread's CurrentUICulture.
			get {
				return resourceCulture;
			}
			// Setting this changes the culture for every thread, because the field is static
			// rather than per thread.
			set {
				resourceCulture = value;
			}
		}
	}
}
