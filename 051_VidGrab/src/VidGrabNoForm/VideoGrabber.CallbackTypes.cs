/*
 * Declares how native callbacks are shaped in managed code, and the plain data classes that carry
 * event values to subscribers. The private nested delegates in the VideoGrabber partial class use
 * MarshalAs attributes to fix how each argument crosses from unmanaged code. Identifiers, handles
 * and pointers travel as 32-bit integers, text as UTF-16 pointers, flags as 4-byte BOOLs, and
 * times and positions as 64-bit integers. The EventArgs classes, split over two namespaces, hold
 * only public fields with no logic, so any checking of their values happens in whatever code fills
 * them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VidGrabNoForm
{
	#region VideoGrabber
	public partial class VideoGrabber : MarshalByRefObject, IDisposable
	{
		#region private
		#region Event
		/// <summary>
		/// Every delegate here returns void and starts with Object and Sender as 32-bit ints.
		/// Parameter order and width must match the native callback exactly: adding, removing or
		/// reordering one shifts every later argument. Any instance handed to native code must stay
		/// referenced for as long as the native side may call it, or the garbage collector can
		/// reclaim it. Window name and class arrive as LPWStr, and the marshaler builds managed
		/// strings from that UTF-16 text.
		/// </summary>
		private delegate void TOnEnumerateWindowsCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int WindowHandle, [MarshalAs(UnmanagedType.LPWStr)]string WindowName, [MarshalAs(UnmanagedType.LPWStr)]string WindowClass);
		/// <summary>
		/// RejectFilter is a ref BOOL, so the value a handler leaves in it is marshaled back to the
		/// native caller when the delegate returns. Setting it is how the managed side answers;
		/// false maps to 0 and true to a nonzero value.
		/// </summary>
		private delegate void TOnFilterSelectedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.LPWStr)]string FilterName, [MarshalAs(UnmanagedType.Bool)]ref bool RejectFilter);
		private delegate void TOnFirstFrameReceivedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		/// <summary>
		/// FrameInfo and BitmapInfo arrive as bare unsigned 32-bit numbers; no structure is
		/// marshaled with them.
		/// </summary>
		private delegate void TOnFrameBitmapCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.U4)]uint FrameInfo, [MarshalAs(UnmanagedType.U4)]uint BitmapInfo);
		/// <summary>
		/// Handles and dimensions are 32-bit, FrameNumber is unsigned 32-bit and FrameTime is
		/// 64-bit. DestType is an enum with no MarshalAs, so it crosses as its underlying integer
		/// type, which must match the native width. Success is a 4-byte BOOL: a native 0 becomes
		/// false and any nonzero value, such as 1 or -1, becomes true.
		/// </summary>
		private delegate void TOnFrameCaptureCompletedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int FrameBitmapHandle, [MarshalAs(UnmanagedType.I4)]int BitmapWidth, [MarshalAs(UnmanagedType.I4)]int BitmapHeight, [MarshalAs(UnmanagedType.U4)]uint FrameNumber, [MarshalAs(UnmanagedType.I8)]Int64 FrameTime, TFrameCaptureDest DestType, [MarshalAs(UnmanagedType.LPWStr)]string FileName, [MarshalAs(UnmanagedType.Bool)]bool Success, [MarshalAs(UnmanagedType.I4)]int FrameId);
		/// <summary>
		/// Dc is declared as a 32-bit int. This overlay callback and the next one differ only in
		/// whether they pass a device context or a bitmap handle.
		/// </summary>
		private delegate void TOnFrameOverlayUsingDCCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int Dc, [MarshalAs(UnmanagedType.U4)]uint FrameNumber, [MarshalAs(UnmanagedType.I8)]Int64 FrameTime, [MarshalAs(UnmanagedType.I4)]int FrameId);
		private delegate void TOnFrameOverlayUsingDIBCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)]uint FrameNumber, [MarshalAs(UnmanagedType.I8)]Int64 FrameTime, [MarshalAs(UnmanagedType.I4)]int FrameId);
		private delegate void TOnFrameProgress2Cb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.U4)]uint FrameInfo);
		private delegate void TOnFrameProgressCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.U4)]uint FrameNumber, [MarshalAs(UnmanagedType.I8)]Int64 FrameTime, [MarshalAs(UnmanagedType.I4)]int FrameId);
		private delegate void TOnGraphBuiltCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnInactiveCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		/// <summary>
		/// Key is a ref char marshaled as U1, so a single byte travels each way. A handler can
		/// replace the key, and the byte it leaves is written back to the native caller on return.
		/// </summary>
		private delegate void TOnKeyPressCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int VideoWindow, [MarshalAs(UnmanagedType.U1)]ref char Key, [MarshalAs(UnmanagedType.I4)]int PhysicalKey);
		private delegate void TOnLastCommandCompletedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		/// <summary>
		/// TLogType crosses as its underlying integer. Severity and InfoMsg are both LPWStr text,
		/// so handlers receive severity as a string rather than as a number.
		/// </summary>
		private delegate void TOnLogCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, TLogType LogType, [MarshalAs(UnmanagedType.LPWStr)]string Severity, [MarshalAs(UnmanagedType.LPWStr)]string InfoMsg);
		/// <summary>
		/// GlobalMotionRatio is an 8-byte double among 32-bit and 64-bit integers. CaptureFrame is
		/// a ref BOOL written back on return, so the handler's value reaches the native side. The
		/// not-detected variant below carries the same ref flag but no motion figures.
		/// </summary>
		private delegate void TOnMotionDetectedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.R8)]double GlobalMotionRatio, [MarshalAs(UnmanagedType.I4)]int MaxMotionCellX, [MarshalAs(UnmanagedType.I4)]int MaxMotionCellY, [MarshalAs(UnmanagedType.I4)]int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)]uint FrameNumber, [MarshalAs(UnmanagedType.I8)]Int64 FrameTime, [MarshalAs(UnmanagedType.I4)]int FrameId, [MarshalAs(UnmanagedType.Bool)]ref bool CaptureFrame);
		private delegate void TOnMotionNotDetectedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)]uint FrameNumber, [MarshalAs(UnmanagedType.I8)]Int64 FrameTime, [MarshalAs(UnmanagedType.I4)]int FrameId, [MarshalAs(UnmanagedType.Bool)]ref bool CaptureFrame);
		private delegate void TOnMouseDownCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)]int X, [MarshalAs(UnmanagedType.I4)]int Y);
		private delegate void TOnMouseMoveCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int VideoWindow, [MarshalAs(UnmanagedType.I4)]int X, [MarshalAs(UnmanagedType.I4)]int Y);
		private delegate void TOnMouseUpCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)]int X, [MarshalAs(UnmanagedType.I4)]int Y);
		private delegate void TOnMouseWheelCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int VideoWindow, [MarshalAs(UnmanagedType.Bool)]bool DirectionUp, [MarshalAs(UnmanagedType.I4)]int X, [MarshalAs(UnmanagedType.I4)]int Y);
		private delegate void TOnNoVideoDevicesCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnPlayerBufferingDataCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.Bool)]bool StartingToBuffer);
		private delegate void TOnPlayerEndOfPlaylistCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnPlayerEndOfStreamCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnPlayerOpenedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnPlayerStateChangedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, TPlayerState OldPlayerState, TPlayerState NewPlayerState);
		private delegate void TOnPlayerUpdateTrackbarPositionCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.U4)]uint FrameNumber, [MarshalAs(UnmanagedType.I8)]Int64 FrameTime, [MarshalAs(UnmanagedType.I4)]int FrameId);
		private delegate void TOnPreviewStartedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		/// <summary>
		/// Buffer and format pointers arrive as 32-bit ints, so a handler must turn them into
		/// IntPtr before reading unmanaged memory through Marshal. Start and stop times are 64-bit.
		/// The video variant below matches this one except that it passes a bitmap info header
		/// pointer where this passes a wave format pointer.
		/// </summary>
		private delegate void TOnRawAudioSampleCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int pSampleBuffer, [MarshalAs(UnmanagedType.I4)]int SampleBufferSize, [MarshalAs(UnmanagedType.I4)]int SampleDataLength, TFormatType FormatType, [MarshalAs(UnmanagedType.I4)]int pFormat, [MarshalAs(UnmanagedType.I4)]int pWaveFormatEx, [MarshalAs(UnmanagedType.I8)]Int64 SampleStartTime, [MarshalAs(UnmanagedType.I8)]Int64 SampleStopTime);
		private delegate void TOnRawVideoSampleCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int pSampleBuffer, [MarshalAs(UnmanagedType.I4)]int SampleBufferSize, [MarshalAs(UnmanagedType.I4)]int SampleDataLength, TFormatType FormatType, [MarshalAs(UnmanagedType.I4)]int pFormat, [MarshalAs(UnmanagedType.I4)]int pBitmapInfoHeader, [MarshalAs(UnmanagedType.I8)]Int64 SampleStartTime, [MarshalAs(UnmanagedType.I8)]Int64 SampleStopTime);
		private delegate void TOnRecordingCompletedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.LPWStr)]string FileName, [MarshalAs(UnmanagedType.Bool)]bool Success);
		private delegate void TOnRecordingPausedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnRecordingReadyToStartCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnRecordingStartedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.LPWStr)]string FileName);
		private delegate void TOnReencodingCompletedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.LPWStr)]string SourceFile, [MarshalAs(UnmanagedType.LPWStr)]string DestFile, [MarshalAs(UnmanagedType.Bool)]bool Success);
		/// <summary>
		/// Percent is a 32-bit int while Position and Duration are 64-bit. The native side supplies
		/// the percentage directly, so nothing here derives it from the other two.
		/// </summary>
		private delegate void TOnReencodingProgressCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int Percent, [MarshalAs(UnmanagedType.I8)]Int64 Position, [MarshalAs(UnmanagedType.I8)]Int64 Duration);
		private delegate void TOnReencodingStartedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.LPWStr)]string SourceFile, [MarshalAs(UnmanagedType.LPWStr)]string DestFile);
		private delegate void TOnReinitializingCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnResizeVideoCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int SourceWidth, [MarshalAs(UnmanagedType.I4)]int SourceHeight);
		private delegate void TOnTVChannelScanCompletedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnTVChannelScanStartedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int MinChannel, [MarshalAs(UnmanagedType.I4)]int MaxChannel);
		private delegate void TOnTVChannelSelectedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int Channel, [MarshalAs(UnmanagedType.Bool)]bool Locked, [MarshalAs(UnmanagedType.I4)]int DefaultVideoFrequency, [MarshalAs(UnmanagedType.I4)]int OverriddenVideoFrequency, [MarshalAs(UnmanagedType.I4)]int TunerVideoFrequency, [MarshalAs(UnmanagedType.I4)]int TunerAudioFrequency);
		private delegate void TOnTextOverlayScrollingCompletedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.I4)]int TextOverlayIndex);
		/// <summary>
		/// Intf is marshaled as IUnknown, so the handler receives a runtime-callable wrapper object
		/// for the COM interface rather than a raw pointer. Casting it to a specific interface goes
		/// through QueryInterface.
		/// </summary>
		private delegate void TOnThirdPartyFilterConnectedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, TThirdPartyFilterList Location, [MarshalAs(UnmanagedType.IUnknown)]object Intf);
		/// <summary>
		/// Five BOOL capability flags come before five defaults. DefaultQuality is the only double,
		/// so swapping its position would misread its 8 bytes as two ints and shift every later
		/// value.
		/// </summary>
		private delegate void TOnVideoCompressionSettingsCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.Bool)]bool CanKeyFrameRate, [MarshalAs(UnmanagedType.Bool)]bool CanPFramesPerKeyFrame, [MarshalAs(UnmanagedType.Bool)]bool CanQuality, [MarshalAs(UnmanagedType.Bool)]bool CanWindowSize, [MarshalAs(UnmanagedType.Bool)]bool CanSpecifyDataRate, [MarshalAs(UnmanagedType.I4)]int DefaultFrameRate, [MarshalAs(UnmanagedType.I4)]int DefaultPFramesPerKey, [MarshalAs(UnmanagedType.R8)]double DefaultQuality, [MarshalAs(UnmanagedType.I4)]int DefaultWindowSize, [MarshalAs(UnmanagedType.I4)]int DefaultDataRate);
		private delegate void TOnVideoDeviceSelectedCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender);
		private delegate void TOnVideoFromBitmapsNextFrameNeededCb([MarshalAs(UnmanagedType.I4)]int Object, [MarshalAs(UnmanagedType.I4)]int Sender, [MarshalAs(UnmanagedType.Bool)]bool FirstSample);
		#endregion
		#endregion
	}
	#endregion
	#region EventNotification
	/// <summary>
	/// Carries only the sender value, an int of the same width as the Sender parameter of the
	/// native delegates above.
	/// </summary>
	public class TOnEventNotificationEventArgs : System.EventArgs
	{
		public int sender;
	}
	#endregion EventNotification
}
namespace VidGrab
{
	#region EventArgs
	#region Audio
	/// <summary>
	/// Holds percent and decibel figures for the left and right channels as separate doubles. The
	/// class converts nothing, so whoever fills it must supply both forms for each channel.
	/// </summary>
	public class TOnAudioPeakEventArgs : System.EventArgs
	{
		public int sender;
		public double left_Percent;
		public double left_DB;
		public double right_Percent;
		public double right_DB;
	}
	#endregion Audio
	#region Authentication
	/// <summary>
	/// All fields are public and writable, so any code holding the instance can set username and
	/// password. The class neither validates nor clears them.
	/// </summary>
	public class TOnAuthenticationNeededEventArgs : System.EventArgs
	{
		public int sender;
		public TAuthenticationType authenticationType;
		public string realm;
		public string server;
		public string username;
		public string password;
	}
	#endregion Authentication
	#region AVIDuration
	/// <summary>
	/// frames is unsigned 32-bit and duration a 64-bit long. duration is stored, not computed from
	/// frames and frameRate, so the three can disagree if filled inconsistently.
	/// </summary>
	public class TOnAVIDurationUpdatedEventArgs : System.EventArgs
	{
		public int sender;
		public string fileName;
		public uint frames;
		public double frameRate;
		public long duration;
	}
	#endregion AVIDuration
	#region BufferingData
	/// <summary>
	/// Has the same numeric fields as TOnProgressEventArgs plus a comment string. The two classes
	/// are unrelated types, so a handler written for one cannot receive the other.
	/// </summary>
	public class TOnProgressCommentedEventArgs : System.EventArgs
	{
		public int sender;
		public int percent;
		public long position;
		public long duration;
		public string comment;
	}
	#endregion
	#region ClientConnection
	public class TOnClientConnectionEventArgs : System.EventArgs
	{
		public int sender;
		public bool connected;
		public string clientInfo;
	}
	#endregion ClientConnection
	#region ColorKey
	public class TOnColorKeyChangeEventArgs : System.EventArgs
	{
		public int sender;
		public int colorKey;
	}
	#endregion ColorKey
	#region Conversion
	/// <summary>
	/// Pairs with TOnSourceFileToDestFileStartedEventArgs; this completed form adds only the
	/// success flag.
	/// </summary>
	public class TOnSourceFileToDestFileCompletedEventArgs : System.EventArgs
	{
		public int sender;
		public string sourceFile;
		public string destFile;
		public bool success;
	}
	#endregion Conversion
	#region Convertion
	/// <summary>
	/// percent is an int and position and duration are longs, the same widths as the native
	/// reencoding progress callback's Percent, Position and Duration.
	/// </summary>
	public class TOnProgressEventArgs : System.EventArgs
	{
		public int sender;
		public int percent;
		public long position;
		public long duration;
	}
	#endregion Convertion
	#region Convertion
	public class TOnSourceFileToDestFileStartedEventArgs : System.EventArgs
	{
		public int sender;
		public string sourceFile;
		public string destFile;
	}
	#endregion Convertion
	#region Create
	public class TOnCreatePreallocatedFileCompletedEventArgs : System.EventArgs
	{
		public int sender;
		public string fileName;
		public bool success;
	}
	#endregion Create
	#region FileNotification
	public class TOnFileNotificationEventArgs : System.EventArgs
	{
		public int sender;
		public string fileName;
	}
	#endregion FileNotification
	#region DeviceArrivalAndRemoval
	/// <summary>
	/// Two flags select the case: isDeviceArrival false means removal, and isVideoDevice tells
	/// video devices from others. No range is enforced on deviceIndex here.
	/// </summary>
	public class TOnDeviceArrivalOrRemovalEventArgs : System.EventArgs
	{
		public int sender;
		public bool isDeviceArrival;
		public bool isVideoDevice;
		public string deviceName;
		public int deviceIndex;
	}
	#endregion DeviceArrivalAndRemoval
	#region DirectNetworkStreamingHostUrl
	/// <summary>
	/// hostUrl, hostName and hostPort are stored independently. Nothing here derives the name or
	/// port from the URL or checks that they agree.
	/// </summary>
	public class TOnDirectNetworkStreamingHostUrlEventArgs : System.EventArgs
	{
		public int sender;
		public string hostUrl;
		public string hostName;
		public int hostPort;
	}
	#endregion DirectNetworkStreamingHostUrlEventArgs
	#region DragDropNotification
	/// <summary>
	/// source, x and y are plain ints; this class fixes no coordinate space or range for them.
	/// </summary>
	public class TOnDragDropNotificationEventArgs : System.EventArgs
	{
		public int sender;
		public int source;
		public int x;
		public int y;
	}
	#endregion DragDropNotification
	#endregion EventArgs
}
