/*
 * Declares the types the VideoGrabber control uses for its events: an EventArgs base with an
 * integer sender slot, private callback delegate signatures whose MarshalAs attributes fix how
 * each argument is marshaled, public handler delegates that pair an object sender with a specific
 * event-argument class, and enums for deinterlacing, profile version, file information, muxing and
 * Aero choices. Several public handlers share one argument class. For example, mouse down and
 * mouse up both take TOnVideoMouseUpDownEventArgs, and the three progress handlers all take
 * TOnProgressEventArgs. None of the enums sets explicit values, so each one numbers its members
 * from zero in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace VidGrab
{
    //
    // TOnEventNotificationEventArgs
    //

    #region TOnEventNotificationEventArgs

    /// <summary>
    /// Base class approach to make internal development easier.
    /// It adds placeholders to arg classes.
    /// </summary>
    public class TOnEventNotificationEventArgs : System.EventArgs
    {
        /// <summary>
        /// Public integer field that every derived class inherits. It starts at 0 and is separate
        /// from the object sender parameter that the handler delegates here receive, so a handler
        /// reading one does not see the other.
        /// </summary>
        public int sender;
    }

    #endregion


    //
    // TVideoGrabberBase
    //

    #region TVideoGrabberBase

    public partial class VideoGrabber : System.Windows.Forms.UserControl, System.IDisposable
    {
        #region callback definitions

        /// <summary>
        /// Every delegate in this region returns void and begins with two Int32 parameters, Object
        /// and Sender, before its own data. There is no UnmanagedFunctionPointer attribute, so a
        /// delegate of this type marshaled to a function pointer uses the platform default calling
        /// convention, and the MarshalAs attributes act only in that marshaling. The frame bitmap
        /// handle arrives as a plain 32-bit integer, so a handler must wrap it, as in new
        /// IntPtr(FrameBitmapHandle), before passing it where a handle is expected. FrameNumber is
        /// unsigned, so 3000000000 stays positive.
        /// </summary>
        private delegate void TOnFrameOverlayUsingDIBCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameBitmapHandle,
            [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber,
            [MarshalAs(UnmanagedType.I8)] Int64 FrameTime,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameId
            );

        /// <summary>
        /// Carries a single unsigned 32-bit FrameInfo value instead of the separate number, time
        /// and id that TOnFrameProgressCb passes. The code gives that integer no further structure.
        /// </summary>
        private delegate void TOnFrameProgress2Cb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.U4)] UInt32 FrameInfo
            );

        /// <summary>
        /// FrameNumber is marshaled as U4, FrameTime as I8 and FrameId as I4. This is the same
        /// trio, in the same order, used by the DIB overlay and trackbar callbacks. Changing any
        /// attribute changes the argument layout of the marshaled function pointer, because each
        /// UnmanagedType fixes the size of its argument.
        /// </summary>
        private delegate void TOnFrameProgressCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber,
            [MarshalAs(UnmanagedType.I8)] Int64 FrameTime,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameId
            );

        /// <summary>
        /// Carries nothing beyond the two leading integers, so it can only signal that the event
        /// happened. Any detail a handler needs has to come from elsewhere.
        /// </summary>
        private delegate void TOnGraphBuiltCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// Has exactly the same parameter list as TOnGraphBuiltCb. C# delegate types are nominal,
        /// though, so an instance of one cannot be assigned to a variable of the other without
        /// wrapping.
        /// </summary>
        private delegate void TOnInactiveCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// Key is marshaled as U1, so it crosses as a single byte rather than as C#'s two-byte
        /// char. Because it is passed by ref, a handler can overwrite it and the marshaler copies
        /// the new value back to the caller. PhysicalKey is a separate by-value Int32 that the
        /// handler cannot change.
        /// </summary>
        private delegate void TOnKeyPressCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 VideoWindow,
            [MarshalAs(UnmanagedType.U1)] ref char Key,
            [MarshalAs(UnmanagedType.I4)] Int32 PhysicalKey
            );

        /// <summary>
        /// Payload-free signature with no status value, unlike TOnRecordingCompletedCb, which adds
        /// a Success flag.
        /// </summary>
        private delegate void TOnLastCommandCompletedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// LogType has no MarshalAs, so it crosses as the underlying integer type of TLogType.
        /// Severity and InfoMsg are LPWStr, so the marshaler builds a new managed string from each
        /// null-terminated UTF-16 pointer. A null pointer becomes a null string, so handlers must
        /// allow null for both.
        /// </summary>
        private delegate void TOnLogCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            TLogType LogType,
            [MarshalAs(UnmanagedType.LPWStr)] String Severity,
            [MarshalAs(UnmanagedType.LPWStr)] String InfoMsg
            );

        /// <summary>
        /// GlobalMotionRatio crosses as an eight-byte double (R8), and MaxMotionCellX and
        /// MaxMotionCellY as two Int32 values. CaptureFrame is a ref Boolean marshaled as Bool, a
        /// four-byte integer where zero is false and any nonzero value is true. Whatever the
        /// handler assigns to it is copied back after the handler returns.
        /// </summary>
        private delegate void TOnMotionDetectedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.R8)] double GlobalMotionRatio,
            [MarshalAs(UnmanagedType.I4)] Int32 MaxMotionCellX,
            [MarshalAs(UnmanagedType.I4)] Int32 MaxMotionCellY,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameBitmapHandle,
            [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber,
            [MarshalAs(UnmanagedType.I8)] Int64 FrameTime,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameId,
            [MarshalAs(UnmanagedType.Bool)] ref Boolean CaptureFrame
            );

        /// <summary>
        /// Matches TOnMotionDetectedCb minus the ratio and the two cell coordinates. It keeps the
        /// same frame trio and the same writable CaptureFrame flag, so a handler can set that flag
        /// on both motion paths.
        /// </summary>
        private delegate void TOnMotionNotDetectedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameBitmapHandle,
            [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber,
            [MarshalAs(UnmanagedType.I8)] Int64 FrameTime,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameId,
            [MarshalAs(UnmanagedType.Bool)] ref Boolean CaptureFrame
            );

        /// <summary>
        /// Identical parameter list to TOnMouseUpCb, and both public mouse-down and mouse-up
        /// handlers take TOnVideoMouseUpDownEventArgs, so one handler method can serve both events.
        /// Button has no MarshalAs and crosses as TMouseButton's underlying integer type, while
        /// VideoWindow, X and Y are Int32.
        /// </summary>
        private delegate void TOnMouseDownCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 VideoWindow,
            TMouseButton Button,
            [MarshalAs(UnmanagedType.I4)] Int32 X,
            [MarshalAs(UnmanagedType.I4)] Int32 Y
            );

        /// <summary>
        /// Has no Button parameter, so a move handler cannot tell from these arguments which
        /// button, if any, is held.
        /// </summary>
        private delegate void TOnMouseMoveCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 VideoWindow,
            [MarshalAs(UnmanagedType.I4)] Int32 X,
            [MarshalAs(UnmanagedType.I4)] Int32 Y
            );

        /// <summary>
        /// Kept in the same order as TOnMouseDownCb: VideoWindow, Button, X, Y. Reordering
        /// parameters changes which argument lands in which slot, and nothing at compile time would
        /// flag it.
        /// </summary>
        private delegate void TOnMouseUpCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 VideoWindow,
            TMouseButton Button,
            [MarshalAs(UnmanagedType.I4)] Int32 X,
            [MarshalAs(UnmanagedType.I4)] Int32 Y
            );

        /// <summary>
        /// DirectionUp is a by-value four-byte Bool: nonzero arrives as true and zero as false.
        /// Unlike CaptureFrame, any change a handler makes to it is not copied back.
        /// </summary>
        private delegate void TOnMouseWheelCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 VideoWindow,
            [MarshalAs(UnmanagedType.Bool)] Boolean DirectionUp,
            [MarshalAs(UnmanagedType.I4)] Int32 X,
            [MarshalAs(UnmanagedType.I4)] Int32 Y
            );

        /// <summary>
        /// Payload-free. As with the other two-integer signatures, the delegate only reports that
        /// the condition occurred.
        /// </summary>
        private delegate void TOnNoVideoDevicesCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// StartingToBuffer is the only payload. It is a four-byte Bool passed by value, so the
        /// handler reads it but cannot change it for the caller.
        /// </summary>
        private delegate void TOnPlayerBufferingDataCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.Bool)] Boolean StartingToBuffer
            );

        /// <summary>
        /// Shares the bare two-integer shape with TOnPlayerEndOfStreamCb and TOnPlayerOpenedCb, so
        /// the three differ only by delegate type.
        /// </summary>
        private delegate void TOnPlayerEndOfPlaylistCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// A separate delegate type from TOnPlayerEndOfPlaylistCb despite the identical signature,
        /// so each event can be wired and marshaled on its own.
        /// </summary>
        private delegate void TOnPlayerEndOfStreamCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// No file name or status crosses with this event; the two leading integers are its whole
        /// payload.
        /// </summary>
        private delegate void TOnPlayerOpenedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// OldPlayerState and NewPlayerState have no MarshalAs, so each crosses as TPlayerState's
        /// underlying integer type. Both values arrive together, so a handler can compare old
        /// against new without tracking state itself.
        /// </summary>
        private delegate void TOnPlayerStateChangedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            TPlayerState OldPlayerState,
            TPlayerState NewPlayerState
            );

        /// <summary>
        /// Same parameters in the same order as TOnFrameProgressCb. The public
        /// OnPlayerUpdateTrackbarPositionEventHandler reuses TOnFrameProgressEventArgs, so both
        /// events deliver the same frame trio.
        /// </summary>
        private delegate void TOnPlayerUpdateTrackbarPositionCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.U4)] UInt32 FrameNumber,
            [MarshalAs(UnmanagedType.I8)] Int64 FrameTime,
            [MarshalAs(UnmanagedType.I4)] Int32 FrameId
            );

        /// <summary>
        /// Two-integer signature with no payload.
        /// </summary>
        private delegate void TOnPreviewStartedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// Buffer and format addresses (pSampleBuffer, pFormat, pWaveFormatEx) arrive as Int32
        /// values, not IntPtr. Reading the bytes therefore needs a conversion first, for example
        /// new IntPtr(pSampleBuffer) before Marshal.Copy. SampleBufferSize and SampleDataLength are
        /// separate Int32 arguments, and the start and stop times are Int64.
        /// </summary>
        private delegate void TOnRawAudioSampleCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 pSampleBuffer,
            [MarshalAs(UnmanagedType.I4)] Int32 SampleBufferSize,
            [MarshalAs(UnmanagedType.I4)] Int32 SampleDataLength,
            TFormatType FormatType,
            [MarshalAs(UnmanagedType.I4)] Int32 pFormat,
            [MarshalAs(UnmanagedType.I4)] Int32 pWaveFormatEx,
            [MarshalAs(UnmanagedType.I8)] Int64 SampleStartTime,
            [MarshalAs(UnmanagedType.I8)] Int64 SampleStopTime
            );

        /// <summary>
        /// Same ten-argument layout as TOnRawAudioSampleCb, except that the eighth argument is
        /// named pBitmapInfoHeader rather than pWaveFormatEx. Both are Int32, so the two marshaled
        /// layouts are identical.
        /// </summary>
        private delegate void TOnRawVideoSampleCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 pSampleBuffer,
            [MarshalAs(UnmanagedType.I4)] Int32 SampleBufferSize,
            [MarshalAs(UnmanagedType.I4)] Int32 SampleDataLength,
            TFormatType FormatType,
            [MarshalAs(UnmanagedType.I4)] Int32 pFormat,
            [MarshalAs(UnmanagedType.I4)] Int32 pBitmapInfoHeader,
            [MarshalAs(UnmanagedType.I8)] Int64 SampleStartTime,
            [MarshalAs(UnmanagedType.I8)] Int64 SampleStopTime
            );

        /// <summary>
        /// FileName arrives as a new managed string built from an LPWStr pointer, and Success as a
        /// four-byte Bool. A handler learns both the file and the outcome from one call.
        /// </summary>
        private delegate void TOnRecordingCompletedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.LPWStr)] String FileName,
            [MarshalAs(UnmanagedType.Bool)] Boolean Success
            );

        /// <summary>
        /// Two-integer signature that carries no file name, unlike TOnRecordingStartedCb.
        /// </summary>
        private delegate void TOnRecordingPausedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// Payload-free like TOnRecordingPausedCb; the distinct delegate type keeps the two events
        /// apart.
        /// </summary>
        private delegate void TOnRecordingReadyToStartCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// Carries only FileName beyond the two integers. The public OnRecordingStartedEventHandler
        /// takes TOnFileNotificationEventArgs, the same argument class as the
        /// create-prealloc-file-started handler.
        /// </summary>
        private delegate void TOnRecordingStartedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.LPWStr)] String FileName
            );

        /// <summary>
        /// SourceFile and DestFile match TOnReencodingStartedCb, plus a Success flag. The public
        /// reencoding-completed and copy-prealloc-completed handlers both take
        /// TOnSourceFileToDestFileCompletedEventArgs.
        /// </summary>
        private delegate void TOnReencodingCompletedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.LPWStr)] String SourceFile,
            [MarshalAs(UnmanagedType.LPWStr)] String DestFile,
            [MarshalAs(UnmanagedType.Bool)] Boolean Success
            );

        /// <summary>
        /// Percent crosses as Int32, and Position and Duration as Int64. The public handler
        /// receives TOnProgressEventArgs, which it shares with both prealloc progress events.
        /// </summary>
        private delegate void TOnReencodingProgressCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 Percent,
            [MarshalAs(UnmanagedType.I8)] Int64 Position,
            [MarshalAs(UnmanagedType.I8)] Int64 Duration
            );

        /// <summary>
        /// Two LPWStr strings with no outcome flag. The public started handlers for reencoding and
        /// copy-prealloc both take TOnSourceFileToDestFileStartedEventArgs.
        /// </summary>
        private delegate void TOnReencodingStartedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.LPWStr)] String SourceFile,
            [MarshalAs(UnmanagedType.LPWStr)] String DestFile
            );

        /// <summary>
        /// Bare two-integer signature; no argument describes what is being reinitialized.
        /// </summary>
        private delegate void TOnReinitializingCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// SourceWidth and SourceHeight arrive as signed Int32 values, and the type does not rule
        /// out zero or negative numbers. A handler that divides by them, for example to get an
        /// aspect ratio, must check them first.
        /// </summary>
        private delegate void TOnResizeVideoCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 SourceWidth, 
            [MarshalAs(UnmanagedType.I4)] Int32 SourceHeight
            );

        /// <summary>
        /// Two-integer signature. It pairs with TOnTVChannelScanStartedCb, which alone carries the
        /// channel range.
        /// </summary>
        private delegate void TOnTVChannelScanCompletedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// MinChannel and MaxChannel are both signed Int32, and nothing in the signature enforces
        /// Min &lt;= Max.
        /// </summary>
        private delegate void TOnTVChannelScanStartedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 MinChannel,
            [MarshalAs(UnmanagedType.I4)] Int32 MaxChannel
            );

        /// <summary>
        /// Eight arguments: Channel, a four-byte Bool Locked, then four Int32 frequencies (default,
        /// overridden, tuner video, tuner audio) in that fixed order. All four frequencies share
        /// one type, so a change in their order would still compile and would mislabel them without
        /// any error.
        /// </summary>
        private delegate void TOnTVChannelSelectedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 Channel, 
            [MarshalAs(UnmanagedType.Bool)] Boolean Locked, 
            [MarshalAs(UnmanagedType.I4)] Int32 DefaultVideoFrequency, 
            [MarshalAs(UnmanagedType.I4)] Int32 OverriddenVideoFrequency, 
            [MarshalAs(UnmanagedType.I4)] Int32 TunerVideoFrequency,
            [MarshalAs(UnmanagedType.I4)] Int32 TunerAudioFrequency
            );

        /// <summary>
        /// TextOverlayIndex is the only payload, an Int32 naming which overlay finished scrolling.
        /// </summary>
        private delegate void TOnTextOverlayScrollingCompletedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.I4)] Int32 TextOverlayIndex
            );

        /// <summary>
        /// Location has no MarshalAs and crosses as TThirdPartyFilterList's underlying integer
        /// type. Intf is marshaled as IUnknown, so the runtime wraps the incoming interface pointer
        /// in a managed runtime callable wrapper. A handler can cast it to a COM interface it
        /// declares, and a null pointer arrives as null.
        /// </summary>
        private delegate void TOnThirdPartyFilterConnectedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            TThirdPartyFilterList Location,
            [MarshalAs(UnmanagedType.IUnknown)] Object Intf
            );

        /// <summary>
        /// Five four-byte Bool capability flags come first, then five defaults. DefaultFrameRate,
        /// DefaultPFramesPerKey, DefaultWindowSize and DefaultDataRate are Int32, and
        /// DefaultQuality is an eight-byte double placed third among the defaults.
        /// </summary>
        private delegate void TOnVideoCompressionSettingsCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.Bool)] Boolean CanKeyFrameRate,
            [MarshalAs(UnmanagedType.Bool)] Boolean CanPFramesPerKeyFrame,
            [MarshalAs(UnmanagedType.Bool)] Boolean CanQuality,
            [MarshalAs(UnmanagedType.Bool)] Boolean CanWindowSize,
            [MarshalAs(UnmanagedType.Bool)] Boolean CanSpecifyDataRate,
            [MarshalAs(UnmanagedType.I4)] Int32 DefaultFrameRate,
            [MarshalAs(UnmanagedType.I4)] Int32 DefaultPFramesPerKey,
            [MarshalAs(UnmanagedType.R8)] double DefaultQuality,
            [MarshalAs(UnmanagedType.I4)] Int32 DefaultWindowSize,
            [MarshalAs(UnmanagedType.I4)] Int32 DefaultDataRate
            );

        /// <summary>
        /// Payload-free; the selected device is not among the arguments.
        /// </summary>
        private delegate void TOnVideoDeviceSelectedCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender
            );

        /// <summary>
        /// FirstSample is a by-value Bool, so a handler can tell the first request from later ones
        /// but cannot answer through this parameter.
        /// </summary>
        private delegate void TOnVideoFromBitmapsNextFrameNeededCb(
            [MarshalAs(UnmanagedType.I4)] Int32 Object,
            [MarshalAs(UnmanagedType.I4)] Int32 Sender,
            [MarshalAs(UnmanagedType.Bool)] Boolean FirstSample
            );

        #endregion
    }

    #endregion 

    //
    // TOnAVIDurationUpdatedEventArgs
    //

    #region TOnAVIDurationUpdatedEventArgs

    public delegate void OnAVIDurationUpdatedEventHandler(
        object sender, 
        TOnAVIDurationUpdatedEventArgs e
        );

    #endregion


    //
    // TOnAudioPeakEventArgs
    //

    #region TOnAudioPeakEventArgs

    public delegate void OnAudioPeakEventHandler(
        object sender, 
        TOnAudioPeakEventArgs e
        );

    #endregion


    //
    // TOnAuthenticationNeededEventArgs
    //

    #region TOnAuthenticationNeededEventArgs

    public delegate void OnAuthenticationNeededEventHandler(
        object sender, 
        TOnAuthenticationNeededEventArgs e
        );

    #endregion


    //
    // TOnBitmapsLoadingProgressEventArgs
    //

    #region TOnBitmapsLoadingProgressEventArgs

    public delegate void OnBitmapsLoadingProgressEventHandler(
        object sender, 
        TOnProgressCommentedEventArgs e
        );

    #endregion


    //
    // TOnClientConnectionEventArgs
    //

    #region TOnClientConnectionEventArgs

    public delegate void OnClientConnectionEventHandler(
        object sender, 
        TOnClientConnectionEventArgs e
        );

    #endregion


    //
    // TOnColorKeyChangeEventArgs
    //

    #region TOnColorKeyChangeEventArgs

    public delegate void OnColorKeyChangeEventHandler(
        object sender, 
        TOnColorKeyChangeEventArgs e
        );

    #endregion


    //
    // TOnCopyPreallocDataCompletedEventArgs
    //

    #region TOnCopyPreallocDataCompletedEventArgs

    public delegate void OnCopyPreallocDataCompletedEventHandler(
        object sender, 
        TOnSourceFileToDestFileCompletedEventArgs e
        );

    #endregion


    //
    // TOnCopyPreallocDataProgressEventArgs
    //

    #region TOnCopyPreallocDataProgressEventArgs

    public delegate void OnCopyPreallocDataProgressEventHandler(
        object sender, 
        TOnProgressEventArgs e
        );

    #endregion


    //
    // TOnCopyPreallocDataStartedEventArgs
    //

    #region TOnCopyPreallocDataStartedEventArgs

    public delegate void OnCopyPreallocDataStartedEventHandler(
        object sender, 
        TOnSourceFileToDestFileStartedEventArgs e
        );

    #endregion


    //
    // TOnCreatePreallocFileCompletedEventArgs
    //

    #region TOnCreatePreallocFileCompletedEventArgs

    public delegate void OnCreatePreallocFileCompletedEventHandler(
        object sender, 
        TOnCreatePreallocatedFileCompletedEventArgs e
        );

    #endregion


    //
    // TOnCreatePreallocFileProgressEventArgs
    //

    #region TOnCreatePreallocFileProgressEventArgs

    public delegate void OnCreatePreallocFileProgressEventHandler(
        object sender, 
        TOnProgressEventArgs e
        );

    #endregion


    //
    // TOnCreatePreallocFileStartedEventArgs
    //

    #region TOnCreatePreallocFileStartedEventArgs

    public delegate void OnCreatePreallocFileStartedEventHandler(
        object sender, 
        TOnFileNotificationEventArgs e
        );

    #endregion


    //
    // TOnDVCommandCompletedEventArgs
    //

    #region TOnDVCommandCompletedEventArgs

    public delegate void OnDVCommandCompletedEventHandler(
        object sender, 
        TOnDVCommandCompletedEventArgs e
        );

    #endregion


    //
    // TOnDVDiscontinuityEventArgs
    //

    #region TOnDVDiscontinuityEventArgs

    public delegate void OnDVDiscontinuityEventHandler(
        object sender, 
        TOnDVDiscontinuityEventArgs e
        );

    #endregion


    //
    // TOnDeviceArrivalOrRemovalEventArgs
    //

    #region TOnDeviceArrivalOrRemovalEventArgs

    public delegate void OnDeviceArrivalOrRemovalEventHandler(
        object sender, 
        TOnDeviceArrivalOrRemovalEventArgs e
        );

    #endregion


    //
    // TOnDirectNetworkStreamingHostUrlEventArgs
    //

    #region TOnDirectNetworkStreamingHostUrlEventArgs

    public delegate void OnDirectNetworkStreamingHostUrlEventHandler(
        object sender, 
        TOnDirectNetworkStreamingHostUrlEventArgs e
        );

    #endregion


    //
    // TOnDragDropEventArgs
    //

    #region TOnDragDropEventArgs

    public delegate void OnDragDropEventHandler(
        object sender, 
        TOnDragDropNotificationEventArgs e
        );

    #endregion


    //
    // TOnDragOverEventArgs
    //

    #region TOnDragOverEventArgs

    public delegate void OnDragOverEventHandler(
        object sender, 
        TOnDragOverNotificationEventArgs e
        );

    #endregion


    //
    // TOnEnumerateWindowsEventArgs
    //

    #region TOnEnumerateWindowsEventArgs

    public delegate void OnEnumerateWindowsEventHandler(
        object sender, 
        TOnEnumerateWindowsEventArgs e
        );

    #endregion


    //
    // TOnFilterSelectedEventArgs
    //

    #region TOnFilterSelectedEventArgs

    public delegate void OnFilterSelectedEventHandler(
        object sender, 
        TOnFilterSelectedEventArgs e
        );

    #endregion


    //
    // TOnFrameBitmapEventArgs
    //

    #region TOnFrameBitmapEventArgs

    public delegate void OnFrameBitmapEventHandler(
        object sender, 
        TOnFrameBitmapEventArgs e
        );

    #endregion


    //
    // TOnFrameCaptureCompletedEventArgs 
    //

    #region TOnFrameCaptureCompletedEventArgs

    public delegate void OnFrameCaptureCompletedEventHandler(
        object sender, 
        TOnFrameCaptureCompletedEventArgs e
        );

    #endregion


    //
    // TOnFrameOverlayUsingDCEventArgs 
    //

    #region TOnFrameOverlayUsingDCEventArgs

    public delegate void OnFrameOverlayUsingDCEventHandler(
        object sender, 
        TOnFrameOverlayUsingDCEventArgs e
        );

    #endregion


    //
    // TOnFrameOverlayUsingDIBEventArgs 
    //

    #region TOnFrameOverlayUsingDIBEventArgs

    public delegate void OnFrameOverlayUsingDIBEventHandler(
        object sender, 
        TOnFrameOverlayUsingDIBEventArgs e
        );

    #endregion


    //
    // TOnFrameProgress2EventArgs
    //

    #region TOnFrameProgress2EventArgs

    public delegate void OnFrameProgress2EventHandler(
        object sender, 
        TOnFrameProgress2EventArgs e
        );

    #endregion


    //
    // TOnFrameProgressEventArgs
    //

    #region TOnFrameProgressEventArgs

    public delegate void OnFrameProgressEventHandler(
        object sender, 
        TOnFrameProgressEventArgs e
        );

    #endregion


    //
    // TOnKeyPressEventArgs
    //

    #region TOnKeyPressEventArgs

    public delegate void OnKeyPressEventHandler(
        object sender, 
        TOnVideoKeyPressEventArgs e
        );

    #endregion


    //
    // TOnLogEventArgs 
    //

    #region TOnLogEventArgs

    public delegate void OnLogEventHandler(
        object sender, 
        TOnLogEventArgs e
        );

    #endregion


    //
    // TOnMotionDetectedEventArgs
    //

    #region TOnMotionDetectedEventArgs

    public delegate void OnMotionDetectedEventHandler(
        object sender, 
        TOnMotionDetectedEventArgs e
        );

    #endregion


    //
    // TOnMotionNotDetectedEventArgs
    //

    #region TOnMotionNotDetectedEventArgs

    public delegate void OnMotionNotDetectedEventHandler(
        object sender, 
        TOnMotionNotDetectedEventArgs e
        );

    #endregion


    //
    // TOnMouseDownEventArgs
    //

    #region TOnMouseDownEventArgs

    public delegate void OnMouseDownEventHandler(
        object sender, 
        TOnVideoMouseUpDownEventArgs e
        );

    #endregion


    //
    // TOnMouseMoveEventArgs
    //

    #region TOnMouseMoveEventArgs

    public delegate void OnMouseMoveEventHandler(
        object sender, 
        TOnVideoMouseMoveEventArgs e
        );

    #endregion


    //
    // TOnMouseUpEventArgs
    //

    #region TOnMouseUpEventArgs

    public delegate void OnMouseUpEventHandler(
        object sender, 
        TOnVideoMouseUpDownEventArgs e
        );

    #endregion


    //
    // TOnMouseWheelEventArgs
    //

    #region TOnMouseWheelEventArgs

    public delegate void OnMouseWheelEventHandler(
        object sender, 
        TOnMouseWheelEventArgs e
        );

    #endregion


    //
    // TOnPlayerBufferingDataEventArgs
    //

    #region TOnPlayerBufferingDataEventArgs

    public delegate void OnPlayerBufferingDataEventHandler(
        object sender, 
        TOnPlayerBufferingDataEventArgs e
        );

    #endregion


    //
    // TOnPlayerStateChangedEventArgs
    //

    #region TOnPlayerStateChangedEventArgs

    public delegate void OnPlayerStateChangedEventHandler(
        object sender, 
        TOnPlayerStateChangedEventArgs e
        );

    #endregion


    //
    // TOnUpdateTrackbarPositionEventArgs
    //

    #region TOnUpdateTrackbarPositionEventArgs

    public delegate void OnPlayerUpdateTrackbarPositionEventHandler(
        object sender, 
        TOnFrameProgressEventArgs e
        );

    #endregion


    //
    // TOnRawAudioSampleEventArgs
    //

    #region TOnRawAudioSampleEventArgs

    public delegate void OnRawAudioSampleEventHandler(
        object sender, 
        TOnRawAudioSampleEventArgs e
        );

    #endregion


    //
    // TOnRawVideoSampleEventArgs
    //

    #region TOnRawVideoSampleEventArgs

    public delegate void OnRawVideoSampleEventHandler(
        object sender, 
        TOnRawVideoSampleEventArgs e
        );

    #endregion


    //
    // TOnRecordingCompletedEventArgs
    //

    #region TOnRecordingCompletedEventArgs

    public delegate void OnRecordingCompletedEventHandler(
        object sender, 
        TOnRecordingCompletedEventArgs e
        );

    #endregion


    //
    // TOnRecordingStartedEventArgs 
    //

    #region TOnRecordingStartedEventArgs

    public delegate void OnRecordingStartedEventHandler(
        object sender, 
        TOnFileNotificationEventArgs e
        );

    #endregion


    //
    // TOnReencodingCompletedEventArgs 
    //

    #region TOnReencodingCompletedEventArgs

    public delegate void OnReencodingCompletedEventHandler(
        object sender, 
        TOnSourceFileToDestFileCompletedEventArgs e
        );

    #endregion


    //
    // TOnReencodingProgressEventArgs
    //

    #region TOnReencodingProgressEventArgs

    public delegate void OnReencodingProgressEventHandler(
        object sender, 
        TOnProgressEventArgs e
        );

    #endregion


    //
    // TOnReencodingStartedEventArgs
    //

    #region TOnReencodingStartedEventArgs

    public delegate void OnReencodingStartedEventHandler(
        object sender, 
        TOnSourceFileToDestFileStartedEventArgs e
        );

    #endregion


    //
    // TOnResizeVideoEventArgs
    //

    #region TOnResizeVideoEventArgs

    public delegate void OnResizeVideoEventHandler(
        object sender, 
        TOnResizeVideoEventArgs e
        );

    #endregion


    //
    // TOnTVChannelScanStartedEventArgs
    //

    #region TOnTVChannelScanStartedEventArgs

    public delegate void OnTVChannelScanStartedEventHandler(
        object sender, 
        TOnTVChannelScanStartedEventArgs e
        );

    #endregion


    //
    // TOnTVChannelSelectedEventArgs
    //

    #region TOnTVChannelSelectedEventArgs

    public delegate void OnTVChannelSelectedEventHandler(
        object sender, 
        TOnTVChannelSelectedEventArgs e
        );

    #endregion


    //
    // TOnTextOverlayScrollingCompletedEventArgs
    //

    #region TOnTextOverlayScrollingCompletedEventArgs

    public delegate void OnTextOverlayScrollingCompletedEventHandler(
        object sender, 
        TOnTextOverlayScrollingCompletedEventArgs e
        );

    #endregion


    //
    // TOnThirdPartyFilterConnectedEventArgs
    //

    #region TOnThirdPartyFilterConnectedEventArgs

    public delegate void OnThirdPartyFilterConnectedEventHandler(
        object sender, 
        TOnThirdPartyFilterConnectedEventArgs e
        );

    #endregion


    //
    // TOnVideoCompressionSettingsEventArgs
    //

    #region TOnVideoCompressionSettingsEventArgs

    public delegate void OnVideoCompressionSettingsEventHandler(
        object sender, 
        TOnVideoCompressionSettingsEventArgs e
        );

    #endregion


    //
    // TOnVideoFromBitmapsNextFrameNeededEventArgs
    //

    #region TOnVideoFromBitmapsNextFrameNeededEventArgs

    public delegate void OnVideoFromBitmapsNextFrameNeededEventHandler(
        object sender, 
        TOnVideoFromBitmapsNextFrameNeededEventArgs e
        );

    #endregion

    
    //
    // Custom Enums
    //

    #region ASF deinterlace mode, Asf profile, Avi muxing parameter, AVi TVInfo request type, Aero options for Vista

    /// <summary>
    /// Enumerates the different asf deinterlace options
    /// </summary>
    public enum TASFDeinterlaceMode
    {
        /// <summary>
        /// Not interlaced input format
        /// </summary>
        adm_NotInterlaced,              

        /// <summary>
        /// Deinterlace using blend/weave techniques
        /// </summary>
        adm_DeinterlaceNormal,          

        /// <summary>
        /// Discards the fields. Height reduced by half
        /// </summary>
        adm_DeinterlaceHalfSize,

        /// <summary>
        /// Discards fields, twice the number of half-size frames as interlaced frames
        /// </summary>
        adm_DeinterlaceHalfSizeDoubleRate,
        /// <summary>
        /// Fifth member, so its value is 4. Inserting a member before it would shift both this
        /// value and the one after it.
        /// </summary>
        adm_DeinterlaceInverseTelecine,

        /// <summary>
        /// Discards fields, wide frame format
        /// </summary>
        adm_DeinterlaceVerticalHalfSizeDoubleRate
    }

    /// <summary>
    /// Declaration order fixes the values: apv_ProfileVersion_8 is 0 and apv_ProfileVersion_9 is 1,
    /// so casting a member to int does not give the version number.
    /// </summary>
    public enum TASFProfileVersion
    {
        /// <summary>
        /// Value 0, which is also default(TASFProfileVersion), so an unassigned field of this type
        /// reads as this member.
        /// </summary>
        apv_ProfileVersion_8,
        /// <summary>
        /// Value 1. Casting the integer 9 to this enum yields an unnamed value, not this member.
        /// </summary>
        apv_ProfileVersion_9
    }

    /// <summary>
    /// Enumerates the different avi file parameters
    /// </summary>
    public enum TAVIInfoType
    { 
        /// <summary>
        /// Value 0 and therefore default(TAVIInfoType), so an uninitialized field of this type
        /// selects this member.
        /// </summary>
        av_Duration,         

        /// <summary>
        /// Number of video frames
        /// </summary>
        av_FrameCount,

        /// <summary>
        /// Value 2, third in declaration order.
        /// </summary>
        av_VideoWidth,

        /// <summary>
        /// Value 3.
        /// </summary>
        av_VideoHeight,

        /// <summary>
        /// Avg. fps
        /// </summary>
        av_VideoFrameRateFps,

        /// <summary>
        /// Name of video codec
        /// </summary>
        av_VideoCodec, 

        /// <summary>
        /// Name of audio codec if any
        /// </summary>
        av_AudioCodec,

        /// <summary>
        /// Value 7. This member and every one after it would shift by one if a member were inserted
        /// above.
        /// </summary>
        av_AvgBitRate,

        /// <summary>
        /// Value 8.
        /// </summary>
        av_AudioChannels,

        /// <summary>
        /// Value 9.
        /// </summary>
        av_AudioSamplesPerSec,

        /// <summary>
        /// Value 10.
        /// </summary>
        av_AudioBitsPerSample,

        /// <summary>
        /// Value 11, leaving av_AudioStreams as the last member at 12.
        /// </summary>
        av_FileSizeInKB,

        /// <summary>
        /// number of audio streams
        /// </summary>
        av_AudioStreams
    }

    /// <summary>
    /// Enumerates the different avi muxing parameters
    /// </summary>
    public enum TAVIMuxConfig               
    {
        /// <summary>
        /// Value 0, the default for TAVIMuxConfig.
        /// </summary>
        avmx_SetInterleavingMode,

        /// <summary>
        /// Value 1.
        /// </summary>
        avmx_SetInterleave,

        /// <summary>
        /// Value 2, the highest of the three members.
        /// </summary>
        avmx_SetPreroll
    }

    /// <summary>
    /// Six members numbered 0 to 5. Casting any other integer to TAero still compiles and yields an
    /// unnamed value, so Enum.IsDefined is the check for a value read from outside.
    /// </summary>
    public enum TAero
    {
        /// <summary>
        /// Value 0 and the default of the type.
        /// </summary>
        ae_Default,

        /// <summary>
        /// Value 1.
        /// </summary>
        ae_AutoBestRenderingQuality,

        /// <summary>
        /// Value 2.
        /// </summary>
        ae_ForceOnWhenStartingVideo,

        /// <summary>
        /// Value 3.
        /// </summary>
        ae_ForceOffWhenStartingVideo,

        /// <summary>
        /// Value 4.
        /// </summary>
        ae_ForceOnImmediately,

        /// <summary>
        /// Value 5, the last member.
        /// </summary>
        ae_ForceOffImmediately
    }

    #endregion
}
