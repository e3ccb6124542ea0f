/*
 * Declares the native creation entry point and the delegate signatures for callbacks from the
 * unmanaged library, and translates some of those callbacks into managed events. Each handler
 * method follows the same route: it checks whether its event field is set, copies the native
 * arguments into a fresh event-args object and invokes the field with this instance as sender. The
 * Object argument is never copied, and Sender is copied into every args type except plain
 * EventArgs. The constructor first creates the native grabber and keeps its handle in
 * m_VideoGrabber, then calls InitializeComponent. The finalizer calls Dispose.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using VidGrab;

namespace VidGrabNoForm
{
  public partial class VideoGrabber : MarshalByRefObject, IDisposable
  {
    /// <summary>
    /// Used both as the library name for DllImport and as the FileName reported when creating the
    /// native grabber fails, so renaming it changes both.
    /// </summary>
    const string DLLLib = "VideoEncoderPlayer.Internal.dll";

    /// <summary>
    /// Uses the stdcall convention with ANSI strings, and the return value comes back as a 4-byte
    /// signed integer. The managed side never sees a wider native handle.
    /// </summary>
    [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "_CreateVideoGrabber")]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int _CreateVideoGrabber([MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Each delegate type fixes the exact stack layout the native side expects. Object and Sender
    /// are always 4-byte integers, and the ref double and ref Int64 parameters are marshaled in and
    /// out, so values a handler assigns are written back to the native caller.
    /// </summary>
    private delegate void TOnAVIDurationUpdatedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.U4)] UInt32 Frames, [MarshalAs(UnmanagedType.R8)] ref double FrameRate, [MarshalAs(UnmanagedType.I8)] ref Int64 Duration);

    /// <summary>
    /// The native side passes nothing but the two integer identifiers, so any handler for this
    /// signature gets no payload.
    /// </summary>
    private delegate void TOnAudioDeviceSelectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Each channel is reported twice as 8-byte doubles, once as a percentage and once in decibels,
    /// in the order left then right.
    /// </summary>
    private delegate void TOnAudioPeakCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.R8)] double Left_Percent, [MarshalAs(UnmanagedType.R8)] double Left_DB, [MarshalAs(UnmanagedType.R8)] double Right_Percent, [MarshalAs(UnmanagedType.R8)] double Right_DB);

    /// <summary>
    /// Username and Password are ref ANSI strings, so a handler can supply credentials that are
    /// marshaled back to native code. Realm and Server are input only.
    /// </summary>
    private delegate void TOnAuthenticationNeededCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TAuthenticationType AuthenticationType, [MarshalAs(UnmanagedType.LPStr)] string Realm, [MarshalAs(UnmanagedType.LPStr)] string Server, [MarshalAs(UnmanagedType.LPStr)] ref string Username, [MarshalAs(UnmanagedType.LPStr)] ref string Password);

    private delegate void TOnBacktimedFramesCountReachedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Position and Duration are 64-bit integers while Percent is 32-bit, so mixing up the order or
    /// widths would corrupt every later argument on the stack.
    /// </summary>
    private delegate void TOnBitmapsLoadingProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] Int64 Position, [MarshalAs(UnmanagedType.I8)] Int64 Duration, [MarshalAs(UnmanagedType.LPStr)] string Comment);

    private delegate void TOnClickCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// UnmanagedType.Bool maps Connected to a 4-byte Win32 BOOL, not a 1-byte value.
    /// </summary>
    private delegate void TOnClientConnectionCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool Connected, [MarshalAs(UnmanagedType.LPStr)] string ClientInfo);

    private delegate void TOnColorKeyChangeCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int ColorKey);

    /// <summary>
    /// Success is a 4-byte BOOL and comes after the two ANSI file paths, matching the native
    /// argument order.
    /// </summary>
    private delegate void TOnCopyPreallocDataCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile, [MarshalAs(UnmanagedType.Bool)] bool Success);

    private delegate void TOnCopyPreallocDataProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] Int64 Position, [MarshalAs(UnmanagedType.I8)] Int64 Duration);

    private delegate void TOnCopyPreallocDataStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile);

    private delegate void TOnCreatePreallocFileCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success);

    private delegate void TOnCreatePreallocFileProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] Int64 Position, [MarshalAs(UnmanagedType.I8)] Int64 Duration);

    private delegate void TOnCreatePreallocFileStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName);

    private delegate void TOnDVCommandCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int NewStateValue, [MarshalAs(UnmanagedType.LPStr)] string NewStateLabel);

    /// <summary>
    /// DeliverNewFrame is passed by reference, so the handler's answer is written back to the
    /// native caller.
    /// </summary>
    private delegate void TOnDVDiscontinuityCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] ref bool DeliverNewFrame);

    private delegate void TOnDblClickCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Two 4-byte BOOL flags tell arrival from removal and video from other devices. DeviceIndex is
    /// a 32-bit integer that comes last.
    /// </summary>
    private delegate void TOnDeviceArrivalOrRemovalCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool IsDeviceArrival, [MarshalAs(UnmanagedType.Bool)] bool IsVideoDevice, [MarshalAs(UnmanagedType.LPStr)] string DeviceName, [MarshalAs(UnmanagedType.I4)] int DeviceIndex);

    private delegate void TOnDeviceLostCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    private delegate void TOnDirectNetworkStreamingHostUrlCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string HostUrl, [MarshalAs(UnmanagedType.LPStr)] string HostName, [MarshalAs(UnmanagedType.I4)] int HostPort);

    private delegate void TOnDiskFullCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    private delegate void TOnDragDropCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Source, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);

    /// <summary>
    /// Accept is a by-reference 4-byte BOOL that the handler sets to tell the native side whether
    /// the drop is accepted. State is an enum passed without an explicit marshal type.
    /// </summary>
    private delegate void TOnDragOverCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Source, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y, TDragAction State, [MarshalAs(UnmanagedType.Bool)] ref Boolean Accept);

    /// <summary>
    /// WindowHandle is marshaled as a 4-byte integer, so a handle is carried only in 32 bits.
    /// </summary>
    private delegate void TOnEnumerateWindowsCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int WindowHandle, [MarshalAs(UnmanagedType.LPStr)] string WindowName, [MarshalAs(UnmanagedType.LPStr)] string WindowClass);

    /// <summary>
    /// Carries eleven arguments. The bitmap handle is a 32-bit integer, FrameNumber is unsigned
    /// 32-bit and FrameTime is signed 64-bit, and these widths must match the native declaration
    /// exactly.
    /// </summary>
    private delegate void TOnFrameCaptureCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.I4)] int BitmapWidth, [MarshalAs(UnmanagedType.I4)] int BitmapHeight, [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber, [MarshalAs(UnmanagedType.I8)] Int64 FrameTime, TFrameCaptureDest DestType, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success, [MarshalAs(UnmanagedType.I4)] int FrameId);

    /// <summary>
    /// Dc is a device-context handle carried as a 4-byte integer, followed by the same frame
    /// number, time and id triple used by the other frame callbacks.
    /// </summary>
    private delegate void TOnFrameOverlayUsingDCCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Dc, [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber, [MarshalAs(UnmanagedType.I8)] Int64 FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);

    private delegate void TOnFrameOverlayUsingDIBCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber, [MarshalAs(UnmanagedType.I8)] Int64 FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);

    private delegate void TOnFrameProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber, [MarshalAs(UnmanagedType.I8)] Int64 FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);

    private delegate void TOnGraphBuiltCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    private delegate void TOnInactiveCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Key is marshaled by reference as a single byte, so a handler can replace the key, but only a
    /// one-byte character value survives the trip back.
    /// </summary>
    private delegate void TOnKeyPressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.U1)] ref char Key, [MarshalAs(UnmanagedType.I4)] int PhysicalKey);

    private delegate void TOnLastCommandCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Severity and InfoMsg arrive as ANSI strings, and the log category comes as the TLogType
    /// enum.
    /// </summary>
    private delegate void TOnLogCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TLogType LogType, [MarshalAs(UnmanagedType.LPStr)] string Severity, [MarshalAs(UnmanagedType.LPStr)] string InfoMsg);

    /// <summary>
    /// CaptureFrame is a by-reference 4-byte BOOL that lets the handler ask for the current frame
    /// to be captured after motion is reported.
    /// </summary>
    private delegate void TOnMotionDetectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.R8)] double GlobalMotionRatio, [MarshalAs(UnmanagedType.I4)] int MaxMotionCellX, [MarshalAs(UnmanagedType.I4)] int MaxMotionCellY, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber, [MarshalAs(UnmanagedType.I8)] Int64 FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId, [MarshalAs(UnmanagedType.Bool)] ref Boolean CaptureFrame);

    /// <summary>
    /// Uses the same by-reference CaptureFrame flag as the motion-detected callback, but carries no
    /// motion ratio or cell coordinates.
    /// </summary>
    private delegate void TOnMotionNotDetectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber, [MarshalAs(UnmanagedType.I8)] Int64 FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId, [MarshalAs(UnmanagedType.Bool)] ref Boolean CaptureFrame);

    private delegate void TOnMouseDownCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);

    private delegate void TOnMouseMoveCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);

    private delegate void TOnMouseUpCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);

    private delegate void TOnMouseWheelCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.Bool)] bool DirectionUp, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);

    private delegate void TOnNoVideoDevicesCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    private delegate void TOnPlayerBufferingDataCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool StartingToBuffer);

    private delegate void TOnPlayerEndOfPlaylistCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    private delegate void TOnPlayerEndOfStreamCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    private delegate void TOnPlayerOpenedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Both the previous and the new state arrive as TPlayerState enum values, in that order.
    /// </summary>
    private delegate void TOnPlayerStateChangedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TPlayerState OldPlayerState, TPlayerState NewPlayerState);

    private delegate void TOnPlayerUpdateTrackbarPositionCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber, [MarshalAs(UnmanagedType.I8)] Int64 FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);

    private delegate void TOnPreviewStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);

    /// <summary>
    /// Raises the channel-scan-started event from the native callback. The event args carry Sender
    /// and the channel range, and Object is dropped.
    /// </summary>
    private void OnTVChannelScanStartedCb(Int32 Object, Int32 Sender, Int32 MinChannel, Int32 MaxChannel)
    {
      // With no subscriber the callback returns at once and allocates nothing.
      if (this.themeOnTVChannelScanStartedEventHandler1 != null)
      {
        TOnTVChannelScanStartedEventArgs e = new TOnTVChannelScanStartedEventArgs();
        e.sender = Sender;
        e.minChannel = MinChannel;
        e.maxChannel = MaxChannel;
        this.themeOnTVChannelScanStartedEventHandler1.Invoke(this, e);
      };
    }

    /// <summary>
    /// Holds the subscribers that OnTVChannelScanStartedCb invokes. It stays null until something
    /// subscribes.
    /// </summary>
    private OnTVChannelScanStartedEventHandler themeOnTVChannelScanStartedEventHandler1;

    /// <summary>
    /// Copies all six tuning values into the event args one field at a time. Locked arrives already
    /// converted to a managed bool.
    /// </summary>
    private void OnTVChannelSelectedCb(Int32 Object, Int32 Sender, Int32 Channel, bool Locked, Int32 DefaultVideoFrequency, Int32 OverriddenVideoFrequency, Int32 TunerVideoFrequency, Int32 TunerAudioFrequency)
    {
      if (this.themeOnTVChannelSelectedEventHandler1 != null)
      {
        TOnTVChannelSelectedEventArgs e = new TOnTVChannelSelectedEventArgs();
        e.sender = Sender;
        e.channel = Channel;
        e.locked = Locked;
        e.defaultVideoFrequency = DefaultVideoFrequency;
        e.overriddenVideoFrequency = OverriddenVideoFrequency;
        e.tunerVideoFrequency = TunerVideoFrequency;
        e.tunerAudioFrequency = TunerAudioFrequency;
        // Handlers run synchronously on whatever thread the native callback used, because Invoke
        // is called directly.
        this.themeOnTVChannelSelectedEventHandler1.Invoke(this, e);
      };
    }

    private OnTVChannelSelectedEventHandler themeOnTVChannelSelectedEventHandler1;

    /// <summary>
    /// Forwards the codec's capability flags and default values. Five booleans say which settings
    /// can be changed, and five defaults follow, where DefaultQuality is the only double.
    /// </summary>
    private void OnVideoCompressionSettingsCb(Int32 Object, Int32 Sender, bool CanKeyFrameRate, bool CanPFramesPerKeyFrame, bool CanQuality, bool CanWindowSize, bool CanSpecifyDataRate, Int32 DefaultFrameRate, Int32 DefaultPFramesPerKey, Double DefaultQuality, Int32 DefaultWindowSize, Int32 DefaultDataRate)
    {
      if (this.themeOnVideoCompressionSettingsEventHandler1 != null)
      {
        // A new args object is built on every callback, so a handler can keep it without later
        // callbacks overwriting its fields.
        TOnVideoCompressionSettingsEventArgs e = new TOnVideoCompressionSettingsEventArgs();
        e.sender = Sender;
        e.canKeyFrameRate = CanKeyFrameRate;
        e.canPFramesPerKeyFrame = CanPFramesPerKeyFrame;
        e.canQuality = CanQuality;
        e.canWindowSize = CanWindowSize;
        e.canSpecifyDataRate = CanSpecifyDataRate;
        e.defaultFrameRate = DefaultFrameRate;
        e.defaultPFramesPerKey = DefaultPFramesPerKey;
        e.defaultQuality = DefaultQuality;
        e.defaultWindowSize = DefaultWindowSize;
        e.defaultDataRate = DefaultDataRate;
        this.themeOnVideoCompressionSettingsEventHandler1.Invoke(this, e);
      };
    }

    private OnVideoCompressionSettingsEventHandler themeOnVideoCompressionSettingsEventHandler1;

    /// <summary>
    /// Raises a plain EventHandler, so both Object and Sender are discarded and subscribers receive
    /// only this instance.
    /// </summary>
    private void OnVideoDeviceSelectedCb(Int32 Object, Int32 Sender)
    {
      if (this.themeOnVideoDeviceSelectedEventHandler1 != null)
      {
        EventArgs e = new EventArgs();
        this.themeOnVideoDeviceSelectedEventHandler1.Invoke(this, e);
      };
    }

    private System.EventHandler themeOnVideoDeviceSelectedEventHandler1;

    /// <summary>
    /// FirstSample is passed through so a handler can tell the first request for a bitmap frame
    /// from later ones.
    /// </summary>
    private void OnVideoFromBitmapsNextFrameNeededCb(Int32 Object, Int32 Sender, bool FirstSample)
    {
      if (this.themeOnVideoFromBitmapsNextFrameNeededEventHandler1 != null)
      {
        TOnVideoFromBitmapsNextFrameNeededEventArgs e = new TOnVideoFromBitmapsNextFrameNeededEventArgs();
        e.sender = Sender;
        e.firstSample = FirstSample;
        this.themeOnVideoFromBitmapsNextFrameNeededEventHandler1.Invoke(this, e);
      };
    }

    /// <summary>
    /// Holds the subscribers for the next-frame request. Like the other event fields, it is only
    /// read inside its own callback method.
    /// </summary>
    private OnVideoFromBitmapsNextFrameNeededEventHandler themeOnVideoFromBitmapsNextFrameNeededEventHandler1;
    /// <summary>
    /// Integer handle returned by _CreateVideoGrabber. It is set once in the constructor before
    /// InitializeComponent runs.
    /// </summary>
    private int m_VideoGrabber;

    /// <summary>
    /// Creating the native object must succeed before any component setup. If it fails, the
    /// constructor throws and InitializeComponent is never reached.
    /// </summary>
    public VideoGrabber()
      : base() 
    {
      try 
      {
        // Passes 0 as the Sender argument to the native factory.
        this.m_VideoGrabber = _CreateVideoGrabber((int)0);
      }
      catch
      {
        // The catch has no type filter, so any exception from the native call, such as a missing
        // entry point or a load failure, is reported as this FileNotFoundException and the inner
        // exception is lost.
        string msg = "VideoEncoderPlayer.Internal.dll not found. " +
          "Copy TVideoGrabber_7.6.214.7.dll in your \\Windows\\System32 folder";
        // DLLLib is given as the FileName of the exception so callers can read which library
        // failed to load.
        throw new FileNotFoundException(msg, DLLLib);
      }
      // Runs only after m_VideoGrabber holds the native handle.
      InitializeComponent();
    }

    /// <summary>
    /// Runs on the finalizer thread when the object is collected without having been disposed, and
    /// passes cleanup to Dispose.
    /// </summary>
    ~VideoGrabber()
    {
      this.Dispose();
    }
  }
}
