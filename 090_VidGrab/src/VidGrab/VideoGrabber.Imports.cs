using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VidGrab
{
    /// <summary>
    /// The engine half of the control: its handle, the handlers and callbacks that the events keep, the
    /// callback signatures and the native engine's entry points (VidGrabDLL.DLL). The declarations are
    /// written from the wrapper's calls: each entry point takes the engine handle first, strings cross
    /// as ANSI, and a string result is copied into the caller's buffer of the given length.
    /// </summary>
    public partial class VideoGrabber
    {
        private const string DLLLib = VidGrabDLL.DLL;

        private IntPtr m_VideoGrabber;

        private System.ComponentModel.IContainer components = null;

        private EventHandler m_OnAudioDeviceSelected => OnAudioDeviceSelected_;
        private EventHandler m_OnBacktimedFramesCountReached => OnBacktimedFramesCountReached_;
        private EventHandler m_OnClick => OnClick_;
        private EventHandler m_OnDblClick;
        private EventHandler m_OnDeviceLost;
        private EventHandler m_OnDiskFull;
        private EventHandler m_OnGraphBuilt;
        private EventHandler m_OnInactive;
        private EventHandler m_OnLastCommandCompleted;
        private EventHandler m_OnNoVideoDevices;
        private EventHandler m_OnPlayerEndOfPlaylist;
        private EventHandler m_OnPlayerEndOfStream;
        private EventHandler m_OnPlayerOpened;
        private EventHandler m_OnPreviewStarted;
        private EventHandler m_OnRecordingPaused;
        private EventHandler m_OnRecordingReadyToStart;
        private EventHandler m_OnReinitializing;
        private EventHandler m_OnTVChannelScanCompleted;
        private EventHandler m_OnVideoDeviceSelected;
        private OnAVIDurationUpdatedEventHandler m_OnAVIDurationUpdated => OnAVIDurationUpdated_;
        private OnAudioPeakEventHandler m_OnAudioPeak => OnAudioPeak_;
        private OnAuthenticationNeededEventHandler m_OnAuthenticationNeeded => OnAuthenticationNeeded_;
        private OnBitmapsLoadingProgressEventHandler m_OnBitmapsLoadingProgress => OnBitmapsLoadingProgress_;
        private OnClientConnectionEventHandler m_OnClientConnection;
        private OnColorKeyChangeEventHandler m_OnColorKeyChange;
        private OnCopyPreallocDataCompletedEventHandler m_OnCopyPreallocDataCompleted;
        private OnCopyPreallocDataProgressEventHandler m_OnCopyPreallocDataProgress;
        private OnCopyPreallocDataStartedEventHandler m_OnCopyPreallocDataStarted;
        private OnCreatePreallocFileCompletedEventHandler m_OnCreatePreallocFileCompleted;
        private OnCreatePreallocFileProgressEventHandler m_OnCreatePreallocFileProgress;
        private OnCreatePreallocFileStartedEventHandler m_OnCreatePreallocFileStarted;
        private OnDVCommandCompletedEventHandler m_OnDVCommandCompleted;
        private OnDVDiscontinuityEventHandler m_OnDVDiscontinuity;
        private OnDeviceArrivalOrRemovalEventHandler m_OnDeviceArrivalOrRemoval;
        private OnDirectNetworkStreamingHostUrlEventHandler m_OnDirectNetworkStreamingHostUrl;
        private OnDragDropEventHandler m_OnDragDrop;
        private OnDragOverEventHandler m_OnDragOver;
        private OnEnumerateWindowsEventHandler m_OnEnumerateWindows;
        private OnFrameCaptureCompletedEventHandler m_OnFrameCaptureCompleted;
        private OnFrameOverlayUsingDCEventHandler m_OnFrameOverlayUsingDC;
        private OnFrameOverlayUsingDIBEventHandler m_OnFrameOverlayUsingDIB;
        private OnFrameProgressEventHandler m_OnFrameProgress;
        private OnKeyPressEventHandler m_OnKeyPress;
        private OnLogEventHandler m_OnLog;
        private OnMotionDetectedEventHandler m_OnMotionDetected;
        private OnMotionNotDetectedEventHandler m_OnMotionNotDetected;
        private OnMouseDownEventHandler m_OnMouseDown;
        private OnMouseMoveEventHandler m_OnMouseMove;
        private OnMouseUpEventHandler m_OnMouseUp;
        private OnMouseWheelEventHandler m_OnMouseWheel;
        private OnPlayerBufferingDataEventHandler m_OnPlayerBufferingData;
        private OnPlayerStateChangedEventHandler m_OnPlayerStateChanged;
        private OnPlayerUpdateTrackbarPositionEventHandler m_OnPlayerUpdateTrackbarPosition;
        private OnRawAudioSampleEventHandler m_OnRawAudioSample;
        private OnRawVideoSampleEventHandler m_OnRawVideoSample;
        private OnRecordingCompletedEventHandler m_OnRecordingCompleted;
        private OnRecordingStartedEventHandler m_OnRecordingStarted;
        private OnReencodingCompletedEventHandler m_OnReencodingCompleted;
        private OnReencodingProgressEventHandler m_OnReencodingProgress;
        private OnReencodingStartedEventHandler m_OnReencodingStarted;
        private OnResizeVideoEventHandler m_OnResizeVideo;
        private OnTVChannelScanStartedEventHandler m_OnTVChannelScanStarted;
        private OnTVChannelSelectedEventHandler m_OnTVChannelSelected;
        private OnThirdPartyFilterConnectedEventHandler m_OnThirdPartyFilterConnected;
        private OnVideoCompressionSettingsEventHandler m_OnVideoCompressionSettings;
        private OnVideoFromBitmapsNextFrameNeededEventHandler m_OnVideoFromBitmapsNextFrameNeeded;
        private TOnClientConnectionCb m_OnClientConnectionCb;
        private TOnColorKeyChangeCb m_OnColorKeyChangeCb;
        private TOnCopyPreallocDataCompletedCb m_OnCopyPreallocDataCompletedCb;
        private TOnCopyPreallocDataProgressCb m_OnCopyPreallocDataProgressCb;
        private TOnCopyPreallocDataStartedCb m_OnCopyPreallocDataStartedCb;
        private TOnCreatePreallocFileCompletedCb m_OnCreatePreallocFileCompletedCb;
        private TOnCreatePreallocFileProgressCb m_OnCreatePreallocFileProgressCb;
        private TOnCreatePreallocFileStartedCb m_OnCreatePreallocFileStartedCb;
        private TOnDVCommandCompletedCb m_OnDVCommandCompletedCb;
        private TOnDVDiscontinuityCb m_OnDVDiscontinuityCb;
        private TOnDblClickCb m_OnDblClickCb;
        private TOnDeviceArrivalOrRemovalCb m_OnDeviceArrivalOrRemovalCb;
        private TOnDeviceLostCb m_OnDeviceLostCb;
        private TOnDirectNetworkStreamingHostUrlCb m_OnDirectNetworkStreamingHostUrlCb;
        private TOnDiskFullCb m_OnDiskFullCb;
        private TOnDragDropCb m_OnDragDropCb;
        private TOnDragOverCb m_OnDragOverCb;
        private TOnEnumerateWindowsCb m_OnEnumerateWindowsCb;
        private TOnFrameCaptureCompletedCb m_OnFrameCaptureCompletedCb;
        private TOnFrameOverlayUsingDCCb m_OnFrameOverlayUsingDCCb;
        private TOnFrameOverlayUsingDIBCb m_OnFrameOverlayUsingDIBCb;
        private TOnFrameProgressCb m_OnFrameProgressCb;
        private TOnGraphBuiltCb m_OnGraphBuiltCb;
        private TOnInactiveCb m_OnInactiveCb;
        private TOnKeyPressCb m_OnKeyPressCb;
        private TOnLastCommandCompletedCb m_OnLastCommandCompletedCb;
        private TOnLogCb m_OnLogCb;
        private TOnMotionDetectedCb m_OnMotionDetectedCb;
        private TOnMotionNotDetectedCb m_OnMotionNotDetectedCb;
        private TOnMouseDownCb m_OnMouseDownCb;
        private TOnMouseMoveCb m_OnMouseMoveCb;
        private TOnMouseUpCb m_OnMouseUpCb;
        private TOnMouseWheelCb m_OnMouseWheelCb;
        private TOnNoVideoDevicesCb m_OnNoVideoDevicesCb;
        private TOnPlayerBufferingDataCb m_OnPlayerBufferingDataCb;
        private TOnPlayerEndOfPlaylistCb m_OnPlayerEndOfPlaylistCb;
        private TOnPlayerEndOfStreamCb m_OnPlayerEndOfStreamCb;
        private TOnPlayerOpenedCb m_OnPlayerOpenedCb;
        private TOnPlayerStateChangedCb m_OnPlayerStateChangedCb;
        private TOnPlayerUpdateTrackbarPositionCb m_OnPlayerUpdateTrackbarPositionCb;
        private TOnPreviewStartedCb m_OnPreviewStartedCb;
        private TOnRawAudioSampleCb m_OnRawAudioSampleCb;
        private TOnRawVideoSampleCb m_OnRawVideoSampleCb;
        private TOnRecordingCompletedCb m_OnRecordingCompletedCb;
        private TOnRecordingPausedCb m_OnRecordingPausedCb;
        private TOnRecordingReadyToStartCb m_OnRecordingReadyToStartCb;
        private TOnRecordingStartedCb m_OnRecordingStartedCb;
        private TOnReencodingCompletedCb m_OnReencodingCompletedCb;
        private TOnReencodingProgressCb m_OnReencodingProgressCb;
        private TOnReencodingStartedCb m_OnReencodingStartedCb;
        private TOnReinitializingCb m_OnReinitializingCb;
        private TOnResizeVideoCb m_OnResizeVideoCb;
        private TOnTVChannelScanCompletedCb m_OnTVChannelScanCompletedCb;
        private TOnTVChannelScanStartedCb m_OnTVChannelScanStartedCb;
        private TOnTVChannelSelectedCb m_OnTVChannelSelectedCb;
        private TOnThirdPartyFilterConnectedCb m_OnThirdPartyFilterConnectedCb;
        private TOnVideoCompressionSettingsCb m_OnVideoCompressionSettingsCb;
        private TOnVideoDeviceSelectedCb m_OnVideoDeviceSelectedCb;
        private TOnVideoFromBitmapsNextFrameNeededCb m_OnVideoFromBitmapsNextFrameNeededCb;

        private delegate void TOnClientConnectionCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool Connected, [MarshalAs(UnmanagedType.LPStr)] string ClientInfo);
        private delegate void TOnColorKeyChangeCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int ColorKey);
        private delegate void TOnCopyPreallocDataCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile, [MarshalAs(UnmanagedType.Bool)] bool Success);
        private delegate void TOnCopyPreallocDataProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration);
        private delegate void TOnCopyPreallocDataStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile);
        private delegate void TOnCreatePreallocFileCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success);
        private delegate void TOnCreatePreallocFileProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration);
        private delegate void TOnCreatePreallocFileStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName);
        private delegate void TOnDVCommandCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int NewStateValue, [MarshalAs(UnmanagedType.LPStr)] string NewStateLabel);
        private delegate void TOnDVDiscontinuityCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] ref bool DeliverNewFrame);
        private delegate void TOnDblClickCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnDeviceArrivalOrRemovalCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool IsDeviceArrival, [MarshalAs(UnmanagedType.Bool)] bool IsVideoDevice, [MarshalAs(UnmanagedType.LPStr)] string DeviceName, [MarshalAs(UnmanagedType.I4)] int DeviceIndex);
        private delegate void TOnDeviceLostCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnDirectNetworkStreamingHostUrlCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string HostUrl, [MarshalAs(UnmanagedType.LPStr)] string HostName, [MarshalAs(UnmanagedType.I4)] int HostPort);
        private delegate void TOnDiskFullCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnDragDropCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Source, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);
        private delegate void TOnDragOverCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Source, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y, TDragAction State, [MarshalAs(UnmanagedType.Bool)] ref bool Accept);
        private delegate void TOnEnumerateWindowsCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int WindowHandle, [MarshalAs(UnmanagedType.LPStr)] string WindowName, [MarshalAs(UnmanagedType.LPStr)] string WindowClass);
        private delegate void TOnFrameCaptureCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.I4)] int BitmapWidth, [MarshalAs(UnmanagedType.I4)] int BitmapHeight, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, TFrameCaptureDest DestType, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success, [MarshalAs(UnmanagedType.I4)] int FrameId);
        private delegate void TOnFrameOverlayUsingDCCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Dc, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);
        private delegate void TOnFrameOverlayUsingDIBCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);
        private delegate void TOnFrameProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);
        private delegate void TOnGraphBuiltCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnInactiveCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnKeyPressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.I1)] ref char Key, [MarshalAs(UnmanagedType.I4)] int PhysicalKey);
        private delegate void TOnLastCommandCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnLogCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TLogType LogType, [MarshalAs(UnmanagedType.LPStr)] string Severity, [MarshalAs(UnmanagedType.LPStr)] string InfoMsg);
        private delegate void TOnMotionDetectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.R8)] double GlobalMotionRatio, [MarshalAs(UnmanagedType.I4)] int MaxMotionCellX, [MarshalAs(UnmanagedType.I4)] int MaxMotionCellY, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId, [MarshalAs(UnmanagedType.Bool)] ref bool CaptureFrame);
        private delegate void TOnMotionNotDetectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId, [MarshalAs(UnmanagedType.Bool)] ref bool CaptureFrame);
        private delegate void TOnMouseDownCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);
        private delegate void TOnMouseMoveCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);
        private delegate void TOnMouseUpCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);
        private delegate void TOnMouseWheelCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.Bool)] bool DirectionUp, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y);
        private delegate void TOnNoVideoDevicesCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnPlayerBufferingDataCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool StartingToBuffer);
        private delegate void TOnPlayerEndOfPlaylistCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnPlayerEndOfStreamCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnPlayerOpenedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnPlayerStateChangedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TPlayerState OldPlayerState, TPlayerState NewPlayerState);
        private delegate void TOnPlayerUpdateTrackbarPositionCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId);
        private delegate void TOnPreviewStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnRawAudioSampleCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int pSampleBuffer, [MarshalAs(UnmanagedType.I4)] int SampleBufferSize, [MarshalAs(UnmanagedType.I4)] int SampleDataLength, TFormatType FormatType, [MarshalAs(UnmanagedType.I4)] int pFormat, [MarshalAs(UnmanagedType.I4)] int pWaveFormatEx, [MarshalAs(UnmanagedType.I8)] long SampleStartTime, [MarshalAs(UnmanagedType.I8)] long SampleStopTime);
        private delegate void TOnRawVideoSampleCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int pSampleBuffer, [MarshalAs(UnmanagedType.I4)] int SampleBufferSize, [MarshalAs(UnmanagedType.I4)] int SampleDataLength, TFormatType FormatType, [MarshalAs(UnmanagedType.I4)] int pFormat, [MarshalAs(UnmanagedType.I4)] int pBitmapInfoHeader, [MarshalAs(UnmanagedType.I8)] long SampleStartTime, [MarshalAs(UnmanagedType.I8)] long SampleStopTime);
        private delegate void TOnRecordingCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success);
        private delegate void TOnRecordingPausedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnRecordingReadyToStartCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnRecordingStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName);
        private delegate void TOnReencodingCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile, [MarshalAs(UnmanagedType.Bool)] bool Success);
        private delegate void TOnReencodingProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration);
        private delegate void TOnReencodingStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile);
        private delegate void TOnReinitializingCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnResizeVideoCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int SourceWidth, [MarshalAs(UnmanagedType.I4)] int SourceHeight);
        private delegate void TOnTVChannelScanCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnTVChannelScanStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int MinChannel, [MarshalAs(UnmanagedType.I4)] int MaxChannel);
        private delegate void TOnTVChannelSelectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Channel, [MarshalAs(UnmanagedType.Bool)] bool Locked, [MarshalAs(UnmanagedType.I4)] int DefaultVideoFrequency, [MarshalAs(UnmanagedType.I4)] int OverriddenVideoFrequency, [MarshalAs(UnmanagedType.I4)] int TunerVideoFrequency, [MarshalAs(UnmanagedType.I4)] int TunerAudioFrequency);
        private delegate void TOnThirdPartyFilterConnectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TThirdPartyFilterList Location, [MarshalAs(UnmanagedType.I4)] int Index, [MarshalAs(UnmanagedType.I4)] uint Intf);
        private delegate void TOnVideoCompressionSettingsCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool CanKeyFrameRate, [MarshalAs(UnmanagedType.Bool)] bool CanPFramesPerKeyFrame, [MarshalAs(UnmanagedType.Bool)] bool CanQuality, [MarshalAs(UnmanagedType.Bool)] bool CanWindowSize, [MarshalAs(UnmanagedType.Bool)] bool CanSpecifyDataRate, [MarshalAs(UnmanagedType.I4)] int DefaultFrameRate, [MarshalAs(UnmanagedType.I4)] int DefaultPFramesPerKey, [MarshalAs(UnmanagedType.R8)] double DefaultQuality, [MarshalAs(UnmanagedType.I4)] int DefaultWindowSize, [MarshalAs(UnmanagedType.I4)] int DefaultDataRate);
        private delegate void TOnVideoDeviceSelectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        private delegate void TOnVideoFromBitmapsNextFrameNeededCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool FirstSample);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _ASFStreaming_GetAuthorizationList(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _ASFStreaming_GetConnectedClients(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _ASFStreaming_GetConnectedClientsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ASFStreaming_ResetAuthorizations(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ASFStreaming_SetAuthorization(IntPtr pObj, bool Allowed, string IP, string Mask);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _AVIDuration(IntPtr pObj, string AVIFile, out long Duration, out long FrameCount);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _AVIHeaderInfo(IntPtr pObj, string AVIFile, THeaderAttribute HeaderAttribute, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _AVIInfo(IntPtr pObj, string AVIFile, out long Duration, out long FrameCount, out int p4, out int p5, out double VideoFrameRateFps, out int AvgBitRate, out int AudioChannels, out int AudioSamplesPerSec, out int AudioBitsPerSample, out string VideoCodec, out string AudioCodec);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _AVIInfo2(IntPtr pObj, string AVIFile, TAVIInfoType AVIInfoType, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _About(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _AnalogVideoStandardIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _AssociateMultiplexedSlave(IntPtr pObj, int InputNumber, int SlaveUniqueID);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _AudioCompressorIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _AudioDeviceIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _AudioInputIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _AudioRendererIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _CameraControlAuto(IntPtr pObj, TCameraControl Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _CameraControlDefault(IntPtr pObj, TCameraControl Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _CameraControlMax(IntPtr pObj, TCameraControl Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _CameraControlMin(IntPtr pObj, TCameraControl Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _CameraControlStep(IntPtr pObj, TCameraControl Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _CameraControlValue(IntPtr pObj, TCameraControl Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _CanProcessMessages(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _Cancel(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _CaptureFrameSyncTo(IntPtr pObj, TFrameCaptureDest Dest, string FileName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _CaptureFrameTo(IntPtr pObj, TFrameCaptureDest Dest, string FileName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _ClearHeaderAttributes(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _ClosePlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _CreatePreallocCapFile(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern IntPtr _CreateVideoGrabber(int Sender);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _DestroyVideoGrabber(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _Display_SetLocation(IntPtr pObj, int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _DrawBitmapOverFrame(IntPtr pObj, int BitmapHandle, bool Stretched, int LeftLocation, int TopLocation, int bmWidth, int bmHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue, bool ChromaKey, int ChromaKeyRGBColor, int ChromaKeyLeewayPercent);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _DualDisplay_SetLocation(IntPtr pObj, int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _EnableMultiplexedInput(IntPtr pObj, int InputNumber, bool Enable);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _EnumerateWindows(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _FastForwardPlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _FindIndexInListByName(IntPtr pObj, string List, string SearchedString, bool IsSubString, bool IgnoreCase);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GeTTVChannelInfo(IntPtr pObj, TTVChannelInfo Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFAudioBitRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFAudioChannels(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TASFDeinterlaceMode _GetASFDeinterlaceMode(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetASFFixedFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetASFMediaServerPublishingPoint(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetASFMediaServerRemovePublishingPointAfterDisconnect(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetASFMediaServerTemplatePublishingPoint(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFNetworkMaxUsers(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFNetworkPort(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFProfile(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetASFProfileFromCustomFile(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TASFProfileVersion _GetASFProfileVersion(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetASFProfiles(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFProfilesCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFVideoBitRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetASFVideoFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFVideoHeight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFVideoMaxKeyFrameSpacing(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFVideoQuality(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetASFVideoWidth(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAVIDurationUpdated(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAVIFormatOpenDML(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAVIFormatOpenDMLCompatibilityIndex(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAdjustPixelAspectRatio(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAnalogVideoStandard(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAnalogVideoStandards(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAnalogVideoStandardsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TApplicationPriority _GetApplicationPriority(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAssociateAudioAndVideoDevices(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioBalance(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioCodec(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioCompressor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioCompressorName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioCompressors(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioCompressorsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioDevice(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioDeviceName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAudioDeviceRendering(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioDevices(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioDevicesCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TAudioFormat _GetAudioFormat(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioFormats(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioInput(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioInputBalance(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioInputLevel(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAudioInputMono(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioInputs(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioInputsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAudioPeakEvent(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAudioRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioRenderer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioRendererName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAudioRenderers(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioRenderersCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TAudioSource _GetAudioSource(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioStreamNumber(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioSyncAdjustment(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAudioSyncAdjustmentEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAudioVolume(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAutoConnectRelatedPins(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TAutoFileName _GetAutoFileName(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetAutoFileNameMinDigits(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetAutoFilePrefix(IntPtr pObj, ref StringBuilder sb, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAutoRefreshPreview(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetAutoStartPlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetBackgroundColor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetBufferCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetBurstCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetBurstInterval(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetBurstMode(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TFrameCaptureDest _GetBurstType(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetBusy(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TCursors _GetBusyCursor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetCameraControlSettings(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetCaptureFileExt(IntPtr pObj, ref StringBuilder sb, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetColorKey(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetColorKeyEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TCompressionMode _GetCompressionMode(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TCompressionType _GetCompressionType(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetCropping_Enabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetCropping_Height(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetCropping_Outbounds(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetCropping_Width(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetCropping_X(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetCropping_XMax(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetCropping_Y(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetCropping_YMax(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetCropping_Zoom(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetCurrentFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TCurrentState _GetCurrentState(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetDVDateTimeEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDVDiscontinuityMinimumInterval(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TDVVideoFormat _GetDVEncoder_VideoFormat(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TDVSize _GetDVEncoder_VideoResolution(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TDVVideoStandard _GetDVEncoder_VideoStandard(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetDVRecordingInNativeFormatSeparatesStreams(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetDVReduceFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetDVRgb219(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetDVTimeCodeEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetDeliveredFrames(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetDisplay2BoolProperties(IntPtr pObj, int p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDisplay2LongIntProperties(IntPtr pObj, int p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TAspectRatio _GetDisplayAspectRatio(IntPtr pObj, int p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetDisplayBoolProperties(IntPtr pObj, int p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDisplayLongIntProperties(IntPtr pObj, int p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDisplay_VideoHeight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDisplay_VideoWidth(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDisplay_VideoWindowHandle(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDroppedFrameCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDroppedFramesPollingInterval(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDualDisplay_VideoHeight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDualDisplay_VideoWidth(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetDualDisplay_VideoWindowHandle(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetEventNotificationSynchrone(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetFixFlickerOrBlackCapture(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetFrameCaptureHeight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetFrameCaptureWidth(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetFrameCaptureWithoutOverlay(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetFrameCaptureZoomSize(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TFrameGrabber _GetFrameGrabber(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TFrameGrabberRGBFormat _GetFrameGrabberCurrentRGBFormat(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TFrameGrabberRGBFormat _GetFrameGrabberRGBFormat(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetFrameInfo(IntPtr pObj, int FrameId, TFrameInfoId FrameInfoId);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetHoldRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetIPCameraURL(IntPtr pObj, ref StringBuilder sb, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetImageOverlayEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlaySelector(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetImageOverlay_AlphaBlend(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_AlphaBlendValue(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetImageOverlay_ChromaKey(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_ChromaKeyLeewayPercent(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_ChromaKeyRGBColor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_Height(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_LeftLocation(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetImageOverlay_StretchToVideoSize(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_TopLocation(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetImageOverlay_Transparent(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_TransparentColorValue(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetImageOverlay_UseTransparentColor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetImageOverlay_Width(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetImageRatio(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetInFrameProgressEvent(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsAnalogVideoDecoderAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsAudioCrossbarAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsAudioDeviceASoundCard(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TTriState _GetIsAudioInputBalanceAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsCameraControlAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsDVCommandAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsDigitalVideoIn(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsHorizontalSyncLocked(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsMpegStream(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TTriState _GetIsPlayerAudioStreamAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TTriState _GetIsPlayerVideoStreamAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsRecordingPaused(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsTVAudioAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsTVAutoTuneRunning(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsTVTunerAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsVideoControlAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsVideoCrossbarAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsVideoInterlaced(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsVideoPortAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsVideoQualityAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetIsWDMVideoDriver(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetItemNameFromList(IntPtr pObj, string List, int ItemIndex, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TJPEGPerformance _GetJPEGPerformance(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetJPEGProgressiveDisplay(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetJPEGQuality(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetLast_BurstFrameCapture_FileName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetLast_CaptureFrameTo_FileName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetLast_Clip_Played(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetLast_Recording_FileName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetLicenseString(IntPtr pObj, ref StringBuilder sb, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetLogString(IntPtr pObj, TLogType Value, ref StringBuilder LogResult, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetLogoDisplayed(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TLogoLayout _GetLogoLayout(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMiscDeviceControl(IntPtr pObj, TMiscDeviceControl MiscDeviceControl, int Index);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMixAudioSamplesLevel(IntPtr pObj, int p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMixer_MosaicColumns(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMixer_MosaicLines(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_CompareBlue(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_CompareGreen(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_CompareRed(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_Enabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetMotionDetector_GlobalMotionRatio(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_GreyScale(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetMotionDetector_Grid(IntPtr pObj, ref StringBuilder sb, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMotionDetector_GridXCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMotionDetector_GridYCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_IsGridValid(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetMotionDetector_MaxDetectionsPerSecond(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMotionDetector_ReduceCPULoad(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_ReduceVideoNoise(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMotionDetector_Triggered(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMouseWheelEventEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TMpegStreamType _GetMpegStreamType(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMultiplexedInputEmulation(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TMultiplexedRole _GetMultiplexedRole(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMultiplexedStabilizationDelay(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetMultiplexedSwitchDelay(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetMuteAudioRendering(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetNearestVideoHeight(IntPtr pObj, int PreferredVideoWidth, int PreferredVideoHeight);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetNearestVideoSize(IntPtr pObj, int PreferredVideoWidth, int PreferredVideoHeight, out int NearestVideoWidth, out int NearestVideoHeight);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetNearestVideoWidth(IntPtr pObj, int PreferredVideoWidth, int PreferredVideoHeight);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TNetworkStreaming _GetNetworkStreaming(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TNetworkStreamingType _GetNetworkStreamingType(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TCursors _GetNormalCursor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TNotificationMethod _GetNotificationMethod(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TThreadPriority _GetNotificationPriority(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetNotificationSleepTime(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetOverlayAfterTransform(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetParentWindow(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetPixelsDistance(IntPtr pObj, int x1, int y1, int x2, int y2);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetPlayerAudioRendering(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TDVSize _GetPlayerDVSize(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetPlayerDuration(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetPlayerFastSeekSpeedRatio(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetPlayerFileName(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetPlayerForcedCodec(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetPlayerFrameCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetPlayerFramePosition(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetPlayerFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetPlayerOpenProgressPercent(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetPlayerRefreshPausedDisplay(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetPlayerRefreshPausedDisplayFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetPlayerSpeedRatio(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TPlayerState _GetPlayerState(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetPlayerTimePosition(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetPlaylist(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetPlaylistIndex(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetPreallocCapFileCopiedAfterRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetPreallocCapFileEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetPreallocCapFileName(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetPreallocCapFileSizeInMB(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetPreviewZoomSize(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetRGBPixelAt(IntPtr pObj, int x, int y);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetRawAudioSampleCapture(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetRawCaptureAsyncEvent(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TRawSampleCaptureLocation _GetRawSampleCaptureLocation(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetRawVideoSampleCapture(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetRecordingBacktimedFramesCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetRecordingCanPause(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetRecordingDuration(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetRecordingFileName(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetRecordingFourCC(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetRecordingHeight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetRecordingInNativeFormat(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TRecordingMethod _GetRecordingMethod(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetRecordingOnMotion_Enabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetRecordingOnMotion_MotionThreshold(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetRecordingOnMotion_NoMotionPauseDelayMs(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetRecordingPauseCreatesNewFile(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TRecordingSize _GetRecordingSize(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TRecordingTimer _GetRecordingTimer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetRecordingTimerInterval(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetRecordingWidth(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetReencodingIncludeAudioStream(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetReencodingIncludeVideoStream(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TRecordingMethod _GetReencodingMethod(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetReencodingNewVideoClip(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetReencodingSourceVideoClip(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetReencodingStartFrame(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetReencodingStartTime(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetReencodingStopFrame(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetReencodingStopTime(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetReencodingUseAudioCompressor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetReencodingUseFrameGrabber(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetReencodingUseVideoCompressor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetReencodingWMVOutput(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetScreenRecordingMonitor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetScreenRecordingThroughClipboard(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetScreenRecordingWithCursor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetSendToDV_DeviceIndex(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetSpeakerBalance(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetSpeakerControl(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetSpeakerVolume(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetStoragePath(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetStoreDeviceSettingsInRegistry(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetStreamingURL(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetSyncCommands(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TSyncPreview _GetSyncPreview(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetSynchronized(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetSystemTempPath(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTVChannel(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTVCountryCode(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TTunerInputType _GetTVTunerInputType(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetTVUseFrequencyOverrides(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TTextOverlayAlign _GetTextOverlayAlign(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlayBkColor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetTextOverlayEnabled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlayFontColor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlayLeft(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlayRight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlaySelector(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetTextOverlayShadow(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlayShadowColor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TCardinalDirection _GetTextOverlayShadowDirection(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetTextOverlayString(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlayTop(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetTextOverlayTransparent(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTextOverlay_Font(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetTimeCodeReaderAvailable(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetTranslateMouseCoordinates(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetTunerFrequency(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TTunerMode _GetTunerMode(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetUniqueID(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetUseClock(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVCRHorizontalLocking(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVMR9ImageAdjustmentBounds(IntPtr pObj, bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, out int MinValue, out int MaxValue, out int StepSize, out int DefaultValue, out int CurrentValue);

        [DllImport(VidGrabDLL.DLL)]
        private static extern uint _GetVUMeterSetting(IntPtr pObj, uint ChannelIndex, TVUMeterSetting VUMeterSetting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVersion(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoCodec(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoCompressionSettings(IntPtr pObj, out int DataRate, out int KeyFrameRate, out int PFramesPerKeyFrame, out int WindowSize, out double Quality, out bool CanQuality, out bool CanCrunch, out bool CanKeyFrame, out bool CanBFrame, out bool CanWindow);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoCompression_DataRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoCompression_KeyFrameRate(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoCompression_PFramesPerKeyFrame(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetVideoCompression_Quality(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoCompression_WindowSize(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoCompressor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoCompressorName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoCompressors(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoCompressorsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoControlSettings(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TCursors _GetVideoCursor(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoDevice(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoDeviceName(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoDevices(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoDevicesCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoDevicesId(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoFormat(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoFormats(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoFormatsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TFileSort _GetVideoFromImages_BitmapsSortedBy(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoFromImages_RepeatIndefinitely(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoFromImages_SourceDirectory(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoFromImages_TemporaryFile(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoHeight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoHeightFromIndex(IntPtr pObj, int Index);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoHeight_PreferredAspectRatio(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoInput(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoInputs(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoInputsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoProcessingBrightness(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoProcessingContrast(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TVideoDeinterlacing _GetVideoProcessingDeinterlacing(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoProcessingGrayScale(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoProcessingHue(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoProcessingInvertColors(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoProcessingLeftRight(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoProcessingPixellization(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TVideoRotation _GetVideoProcessingRotation(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _GetVideoProcessingRotationCustomAngle(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoProcessingSaturation(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoProcessingTopDown(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoQualitySettings(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TVideoRenderer _GetVideoRenderer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TVideoRendererExternal _GetVideoRendererExternal(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoSize(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoSizeFromIndex(IntPtr pObj, int Index, out int p2, out int p3);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoSizes(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoSizesCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TVideoSource _GetVideoSource(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoSource_FileOrURL(IntPtr pObj, ref StringBuilder s, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetVideoSource_FileOrURL_StartTime(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern long _GetVideoSource_FileOrURL_StopTime(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoSources(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoSourcesCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoSubtype(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _GetVideoSubtypes(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoSubtypesCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _GetVideoVisibleWhenStopped(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoWidth(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoWidthFromIndex(IntPtr pObj, int Index);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVideoWidth_PreferredAspectRatio(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVirtualAudioStreamControl(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetVirtualVideoStreamControl(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TVuMeter _GetVuMeter(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern TGraphState _GraphState(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsAudioDeviceConnected(IntPtr pObj, int DeviceIndex);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsAudioRendererConnected(IntPtr pObj, int RendererIndex);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsCameraControlSettingAvailable(IntPtr pObj, TCameraControl Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsDVDevice(IntPtr pObj, int Index);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsDialogAvailable(IntPtr pObj, TDialog Dialog);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsDirectX8OrHigherInstalled(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsPlaylistActive(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsVMR9ImageAdjustmentAvailable(IntPtr pObj, bool MainDisplay);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsVideoControlModeAvailable(IntPtr pObj, TVideoControl Mode);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsVideoDeviceConnected(IntPtr pObj, int DeviceIndex);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsVideoQualitySettingAvailable(IntPtr pObj, TVideoQuality Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _IsVideoSignalDetected(IntPtr pObj, bool DetectConnexantBlueScreen, bool DetectCustomRGB, int CustomR, int CustomG, int CustomB, bool UseAsMaxValues);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _MixAudioSamples(IntPtr pObj, int pSampleBuffer, int SampleBufferSize, int SampleDataLength, TFormatType SampleFormatType, int pFormat, long SampleStartTime, long SampleStopTime);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _Mixer_AddToMixer(IntPtr pObj, int SourceUniqueID, int SourceVideoInput, int MosaicLine, int MosaicColumn, int AlternatedGroup, int AlternatedTimeIntervalInMs, bool ReplacePreviouslyAdded, bool EraseBackground);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _Mixer_RemoveFromMixer(IntPtr pObj, int Id);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _MonitorBounds(IntPtr pObj, int MonitorNumber, out int LeftBound, out int TopBound, out int RightBound, out int BottomBound);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _MonitorsCount(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _MotionDetector_CellColorIntensity(IntPtr pObj, TRGBSelector RGBSelector, int x, int y);

        [DllImport(VidGrabDLL.DLL)]
        private static extern double _MotionDetector_CellMotionRatio(IntPtr pObj, int x, int y);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_Get2DTextGrid(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_Get2DTextMotion(IntPtr pObj, ref StringBuilder Value, int Length);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _MotionDetector_GetCellLocation(IntPtr pObj, int x, int y, ref int XLocation, ref int YLocation);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _MotionDetector_GetCellSensitivity(IntPtr pObj, int x, int y, ref int Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _MotionDetector_GetCellSize(IntPtr pObj, ref int XSize, ref int YSize);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _MotionDetector_GlobalColorIntensity(IntPtr pObj, TRGBSelector RGBSelector);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_GloballyIncOrDecSensitivity(IntPtr pObj, int Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_Reset(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_ResetGlobalSensitivity(IntPtr pObj, int Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _MotionDetector_SetCellSensitivity(IntPtr pObj, int x, int y, int Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_SetGridSize(IntPtr pObj, int x, int y);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_ShowGridDialog(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _MotionDetector_TriggerNow(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _MotionDetector_UseThisReferenceSample(IntPtr pObj, int Bitmap_, string BMPFile, string JPEGFile);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _NotifyPlayerTrackbarAction(IntPtr pObj, TTrackbarAction TrackbarAction);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _OpenPlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _OpenPlayerAtFramePositions(IntPtr pObj, long StartFrame, long StopFrame, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _OpenPlayerAtTimePositions(IntPtr pObj, long StartTime, long StopTime, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _PausePlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _PausePreview(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _PauseRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _Playlist(IntPtr pObj, TPlaylist PlaylistAction, string VideoClip);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _PutMiscDeviceControl(IntPtr pObj, TMiscDeviceControl MiscDeviceControl, int Index, int Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _RecordToNewFileNow(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern uint _RecordingKBytesWrittenToDisk(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ReencodeVideoClip(IntPtr pObj, string SourceVideoClip, string NewVideoClip, bool IncludeVideoStream, bool IncludeAudioStream, bool UseFrameGrabber, bool UseCurrentVideoCompressor, bool UseCurrentAudioCompressor);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _RefreshDevicesAndCompressorsLists(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _RefreshPlayerOverlays(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ResetPreview(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ResumePreview(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ResumeRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _RetrieveInitialXYAfterRotation(IntPtr pObj, int X, int Y, ref int OriginalX, ref int OriginalY);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _RewindPlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _RunPlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _RunPlayerBackwards(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ScreenRecordingUsingCoordinates(IntPtr pObj, bool Enabled, int scLeft, int scTop, int scWidth, int scHeight);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SendCameraCommand(IntPtr pObj, int Pan, int Tilt, bool Relative);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SendDVCommand(IntPtr pObj, TDVCommand DVCommand);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SendIPCameraCommand(IntPtr pObj, string IPCameraCommand);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SendImageToVideoFromBitmaps(IntPtr pObj, string ImageFilePath, int BitmapHandle, bool CanFreeBitmapHandle, bool EndOfData);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFAudioBitRate(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFAudioChannels(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFDeinterlaceMode(IntPtr pObj, TASFDeinterlaceMode value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFFixedFrameRate(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFMediaServerPublishingPoint(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFMediaServerRemovePublishingPointAfterDisconnect(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFMediaServerTemplatePublishingPoint(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFNetworkMaxUsers(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFNetworkPort(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFProfile(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFProfileFromCustomFile(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFProfileVersion(IntPtr pObj, TASFProfileVersion value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFVideoBitRate(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFVideoFrameRate(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFVideoHeight(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFVideoMaxKeyFrameSpacing(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFVideoQuality(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetASFVideoWidth(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAVIDurationUpdated(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAVIFormatOpenDML(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAVIFormatOpenDMLCompatibilityIndex(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAVIMuxConfig(IntPtr pObj, TAVIMuxConfig AVIMuxSetting, int Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAdjustPixelAspectRatio(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAnalogVideoStandard(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetApplicationPriority(IntPtr pObj, TApplicationPriority value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAssociateAudioAndVideoDevices(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioBalance(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioCompressor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioDevice(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioDeviceRendering(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioFormat(IntPtr pObj, TAudioFormat value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioInput(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioInputBalance(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioInputLevel(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioInputMono(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioPeakEvent(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioRecording(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioRenderer(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioSource(IntPtr pObj, TAudioSource value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioStreamNumber(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioSyncAdjustment(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioSyncAdjustmentEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAudioVolume(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAuthentication(IntPtr pObj, TAuthenticationType AuthenticationType, string UserName, string Password);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAutoConnectRelatedPins(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAutoFileName(IntPtr pObj, TAutoFileName value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAutoFileNameMinDigits(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAutoFilePrefix(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAutoRefreshPreview(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetAutoStartPlayer(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetBackgroundColor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetBufferCount(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetBurstCount(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetBurstInterval(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetBurstMode(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetBurstType(IntPtr pObj, TFrameCaptureDest value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetBusyCursor(IntPtr pObj, TCursors value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetCameraControl(IntPtr pObj, TCameraControl Setting, bool SetAuto, bool SetDefault, int SetValue);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCameraControlSettings(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCaptureFileExt(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetColorKey(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetColorKeyEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCompressionMode(IntPtr pObj, TCompressionMode value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCompressionType(IntPtr pObj, TCompressionType value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCropping_Enabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCropping_Height(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCropping_Outbounds(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCropping_Width(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCropping_X(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCropping_Y(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetCropping_Zoom(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVDateTimeEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVDiscontinuityMinimumInterval(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVEncoder_VideoFormat(IntPtr pObj, TDVVideoFormat value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVEncoder_VideoResolution(IntPtr pObj, TDVSize value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVEncoder_VideoStandard(IntPtr pObj, TDVVideoStandard value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVRecordingInNativeFormatSeparatesStreams(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVReduceFrameRate(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVRgb219(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDVTimeCodeEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDisplay2BoolProperties(IntPtr pObj, int p1, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDisplay2LongIntProperties(IntPtr pObj, int p1, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDisplayAspectRatio(IntPtr pObj, int p1, TAspectRatio value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDisplayBoolProperties(IntPtr pObj, int p1, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDisplayLongIntProperties(IntPtr pObj, int p1, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetDroppedFramesPollingInterval(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetEventNotificationSynchrone(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFixFlickerOrBlackCapture(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFrameCaptureHeight(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFrameCaptureWidth(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFrameCaptureWithoutOverlay(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFrameCaptureZoomSize(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFrameGrabber(IntPtr pObj, TFrameGrabber value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFrameGrabberRGBFormat(IntPtr pObj, TFrameGrabberRGBFormat value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetFrameRate(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetHeaderAttribute(IntPtr pObj, THeaderAttribute HeaderAttribute, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetHoldRecording(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetIPCameraSetting(IntPtr pObj, TIPCameraSetting Setting, int Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetIPCameraURL(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlayAttributes(IntPtr pObj, int LeftLocation, int TopLocation, int StretchedWidth, int StretchedHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlayEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetImageOverlayFromBMPFile(IntPtr pObj, string FileName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetImageOverlayFromHBitmap(IntPtr pObj, int Bitmap);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetImageOverlayFromImageFile(IntPtr pObj, string FileName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetImageOverlayFromJPEGFile(IntPtr pObj, string FileName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlaySelector(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_AlphaBlend(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_AlphaBlendValue(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_ChromaKey(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_ChromaKeyLeewayPercent(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_ChromaKeyRGBColor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_Height(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_LeftLocation(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_StretchToVideoSize(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_TopLocation(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_Transparent(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_TransparentColorValue(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_UseTransparentColor(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetImageOverlay_Width(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetJPEGPerformance(IntPtr pObj, TJPEGPerformance value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetJPEGProgressiveDisplay(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetJPEGQuality(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetLicenseString(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetLocation(IntPtr pObj, int p1, int p2, int Width, int Height);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetLogoDisplayed(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetLogoFromBMPFile(IntPtr pObj, string FileName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetLogoFromHBitmap(IntPtr pObj, int Bitmap);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetLogoFromJPEGFile(IntPtr pObj, string FileName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetLogoLayout(IntPtr pObj, TLogoLayout value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMixAudioSamplesLevel(IntPtr pObj, int p1, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMixer_MosaicColumns(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMixer_MosaicLines(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_CompareBlue(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_CompareGreen(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_CompareRed(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_Enabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_GreyScale(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_Grid(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_MaxDetectionsPerSecond(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_ReduceCPULoad(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_ReduceVideoNoise(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMotionDetector_Triggered(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMouseWheelEventEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMpegStreamType(IntPtr pObj, TMpegStreamType value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMultiplexedInputEmulation(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMultiplexedRole(IntPtr pObj, TMultiplexedRole value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMultiplexedStabilizationDelay(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMultiplexedSwitchDelay(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMultiplexerFilterByName(IntPtr pObj, string MultiplexerFilterName);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetMuteAudioRendering(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetNetworkStreaming(IntPtr pObj, TNetworkStreaming value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetNetworkStreamingType(IntPtr pObj, TNetworkStreamingType value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetNormalCursor(IntPtr pObj, TCursors value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetNotificationMethod(IntPtr pObj, TNotificationMethod value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetNotificationPriority(IntPtr pObj, TThreadPriority value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetNotificationSleepTime(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnAVIDurationUpdated(IntPtr pObj, TOnAVIDurationUpdatedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnAudioDeviceSelected(IntPtr pObj, TOnAudioDeviceSelectedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnAudioPeak(IntPtr pObj, TOnAudioPeakCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnAuthenticationNeeded(IntPtr pObj, TOnAuthenticationNeededCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnBacktimedFramesCountReached(IntPtr pObj, TOnBacktimedFramesCountReachedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnBitmapsLoadingProgress(IntPtr pObj, TOnBitmapsLoadingProgressCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnClick(IntPtr pObj, TOnClickCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnClientConnection(IntPtr pObj, TOnClientConnectionCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnColorKeyChange(IntPtr pObj, TOnColorKeyChangeCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnCopyPreallocDataCompleted(IntPtr pObj, TOnCopyPreallocDataCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnCopyPreallocDataProgress(IntPtr pObj, TOnCopyPreallocDataProgressCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnCopyPreallocDataStarted(IntPtr pObj, TOnCopyPreallocDataStartedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnCreatePreallocFileCompleted(IntPtr pObj, TOnCreatePreallocFileCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnCreatePreallocFileProgress(IntPtr pObj, TOnCreatePreallocFileProgressCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnCreatePreallocFileStarted(IntPtr pObj, TOnCreatePreallocFileStartedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDVCommandCompleted(IntPtr pObj, TOnDVCommandCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDVDiscontinuity(IntPtr pObj, TOnDVDiscontinuityCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDblClick(IntPtr pObj, TOnDblClickCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDeviceArrivalOrRemoval(IntPtr pObj, TOnDeviceArrivalOrRemovalCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDeviceLost(IntPtr pObj, TOnDeviceLostCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDirectNetworkStreamingHostUrl(IntPtr pObj, TOnDirectNetworkStreamingHostUrlCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDiskFull(IntPtr pObj, TOnDiskFullCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDragDrop(IntPtr pObj, TOnDragDropCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnDragOver(IntPtr pObj, TOnDragOverCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnEnumerateWindows(IntPtr pObj, TOnEnumerateWindowsCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnFrameCaptureCompleted(IntPtr pObj, TOnFrameCaptureCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnFrameOverlayUsingDC(IntPtr pObj, TOnFrameOverlayUsingDCCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnFrameOverlayUsingDIB(IntPtr pObj, TOnFrameOverlayUsingDIBCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnFrameProgress(IntPtr pObj, TOnFrameProgressCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnGraphBuilt(IntPtr pObj, TOnGraphBuiltCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnInactive(IntPtr pObj, TOnInactiveCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnKeyPress(IntPtr pObj, TOnKeyPressCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnLastCommandCompleted(IntPtr pObj, TOnLastCommandCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnLog(IntPtr pObj, TOnLogCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnMotionDetected(IntPtr pObj, TOnMotionDetectedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnMotionNotDetected(IntPtr pObj, TOnMotionNotDetectedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnMouseDown(IntPtr pObj, TOnMouseDownCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnMouseMove(IntPtr pObj, TOnMouseMoveCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnMouseUp(IntPtr pObj, TOnMouseUpCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnMouseWheel(IntPtr pObj, TOnMouseWheelCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnNoVideoDevices(IntPtr pObj, TOnNoVideoDevicesCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnPlayerBufferingData(IntPtr pObj, TOnPlayerBufferingDataCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnPlayerEndOfPlaylist(IntPtr pObj, TOnPlayerEndOfPlaylistCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnPlayerEndOfStream(IntPtr pObj, TOnPlayerEndOfStreamCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnPlayerOpened(IntPtr pObj, TOnPlayerOpenedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnPlayerStateChanged(IntPtr pObj, TOnPlayerStateChangedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnPlayerUpdateTrackbarPosition(IntPtr pObj, TOnPlayerUpdateTrackbarPositionCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnPreviewStarted(IntPtr pObj, TOnPreviewStartedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnRawAudioSample(IntPtr pObj, TOnRawAudioSampleCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnRawVideoSample(IntPtr pObj, TOnRawVideoSampleCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnRecordingCompleted(IntPtr pObj, TOnRecordingCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnRecordingPaused(IntPtr pObj, TOnRecordingPausedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnRecordingReadyToStart(IntPtr pObj, TOnRecordingReadyToStartCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnRecordingStarted(IntPtr pObj, TOnRecordingStartedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnReencodingCompleted(IntPtr pObj, TOnReencodingCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnReencodingProgress(IntPtr pObj, TOnReencodingProgressCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnReencodingStarted(IntPtr pObj, TOnReencodingStartedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnReinitializing(IntPtr pObj, TOnReinitializingCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnResizeVideo(IntPtr pObj, TOnResizeVideoCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnTVChannelScanCompleted(IntPtr pObj, TOnTVChannelScanCompletedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnTVChannelScanStarted(IntPtr pObj, TOnTVChannelScanStartedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnTVChannelSelected(IntPtr pObj, TOnTVChannelSelectedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnThirdPartyFilterConnected(IntPtr pObj, TOnThirdPartyFilterConnectedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnVideoCompressionSettings(IntPtr pObj, TOnVideoCompressionSettingsCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnVideoDeviceSelected(IntPtr pObj, TOnVideoDeviceSelectedCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOnVideoFromBitmapsNextFrameNeeded(IntPtr pObj, TOnVideoFromBitmapsNextFrameNeededCb p1);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetOverlayAfterTransform(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetParentWindow(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerAudioRendering(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerDVSize(IntPtr pObj, TDVSize value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerDuration(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerFastSeekSpeedRatio(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerFileName(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerForcedCodec(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerFramePosition(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerRefreshPausedDisplay(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerRefreshPausedDisplayFrameRate(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerSpeedRatio(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlayerTimePosition(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPlaylistIndex(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPreallocCapFileCopiedAfterRecording(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPreallocCapFileEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPreallocCapFileName(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPreallocCapFileSizeInMB(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetPreviewZoomSize(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRawAudioSampleCapture(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRawCaptureAsyncEvent(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRawSampleCaptureLocation(IntPtr pObj, TRawSampleCaptureLocation value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRawVideoSampleCapture(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingBacktimedFramesCount(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingCanPause(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingFileName(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingInNativeFormat(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingMethod(IntPtr pObj, TRecordingMethod value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingOnMotion_Enabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingOnMotion_MotionThreshold(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingOnMotion_NoMotionPauseDelayMs(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingPauseCreatesNewFile(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingSize(IntPtr pObj, TRecordingSize value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingTimer(IntPtr pObj, TRecordingTimer value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetRecordingTimerInterval(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingIncludeAudioStream(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingIncludeVideoStream(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingMethod(IntPtr pObj, TRecordingMethod value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingNewVideoClip(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingSourceVideoClip(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingStartFrame(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingStartTime(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingStopFrame(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingStopTime(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingUseAudioCompressor(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingUseFrameGrabber(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingUseVideoCompressor(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetReencodingWMVOutput(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetScreenRecordingMonitor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetScreenRecordingThroughClipboard(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetScreenRecordingWithCursor(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetSendToDV_DeviceIndex(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetSpeakerBalance(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetSpeakerControl(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetSpeakerVolume(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetStoragePath(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetStoreDeviceSettingsInRegistry(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetSyncCommands(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetSyncPreview(IntPtr pObj, TSyncPreview value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetSynchronized(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTVChannel(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTVCountryCode(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTVTunerInputType(IntPtr pObj, TTunerInputType value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTVUseFrequencyOverrides(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayAlign(IntPtr pObj, TTextOverlayAlign value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayBkColor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayCustomVar(IntPtr pObj, int TextOverlaySelector, int VarIndex, string VarText);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayEnabled(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayFontColor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayLeft(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayRight(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlaySelector(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayShadow(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayShadowColor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayShadowDirection(IntPtr pObj, TCardinalDirection value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayString(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayTop(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlayTransparent(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTextOverlay_Font(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTranslateMouseCoordinates(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTunerFrequency(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetTunerMode(IntPtr pObj, TTunerMode value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetUseClock(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVCRHorizontalLocking(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetVMR9ImageAdjustmentValue(IntPtr pObj, bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, int Value, bool FixRange);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVUMeterSetting(IntPtr pObj, uint ChannelIndex, TVUMeterSetting VUMeterSetting, uint Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVersion(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetVideoCompressionDefaults(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetVideoCompressionSettings(IntPtr pObj, int DataRate, int KeyFrameRate, int PFramesPerKeyFrame, int WindowSize, double Quality);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoCompression_DataRate(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoCompression_KeyFrameRate(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoCompression_PFramesPerKeyFrame(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoCompression_Quality(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoCompression_WindowSize(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoCompressor(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetVideoControlMode(IntPtr pObj, bool FlipHorizontal, bool FlipVertical, bool ExternalTriggerEnable, bool Trigger);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoControlSettings(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoCursor(IntPtr pObj, TCursors value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoDevice(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoFormat(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoFromImages_BitmapsSortedBy(IntPtr pObj, TFileSort value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoFromImages_RepeatIndefinitely(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoFromImages_SourceDirectory(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoFromImages_TemporaryFile(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoInput(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingBrightness(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingContrast(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingDeinterlacing(IntPtr pObj, TVideoDeinterlacing value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingGrayScale(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingHue(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingInvertColors(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingLeftRight(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingPixellization(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingRotation(IntPtr pObj, TVideoRotation value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingRotationCustomAngle(IntPtr pObj, double value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingSaturation(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoProcessingTopDown(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetVideoQuality(IntPtr pObj, TVideoQuality Setting, bool SetAuto, bool SetDefault, int SetValue);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoQualitySettings(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoRenderer(IntPtr pObj, TVideoRenderer value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoRendererExternal(IntPtr pObj, TVideoRendererExternal value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoSize(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoSource(IntPtr pObj, TVideoSource value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoSource_FileOrURL(IntPtr pObj, string value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoSource_FileOrURL_StartTime(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoSource_FileOrURL_StopTime(IntPtr pObj, long value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoSubtype(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVideoVisibleWhenStopped(IntPtr pObj, bool value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVirtualAudioStreamControl(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVirtualVideoStreamControl(IntPtr pObj, int value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _SetVuMeter(IntPtr pObj, TVuMeter value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetWindowRecordingByHandle(IntPtr pObj, int Window_Handle);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetWindowRecordingByName(IntPtr pObj, string WindowName, bool ExactMatch);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetWindowTransparency(IntPtr pObj, int WndHandle, bool UseColorKey, bool UseAlpha, int AlphaValue);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ShowDialog(IntPtr pObj, TDialog Dialog);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _StartAudioRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _StartAudioRendering(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _StartPreview(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _StartRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _StartReencoding(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _Stop(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _StopPlayer(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _StopPreview(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _StopRecording(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _StopReencoding(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _TVClearFrequencyOverrides(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _TVGetMinMaxChannels(IntPtr pObj, ref int MinChannel, ref int MaxChannel);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _TVSetChannelFrequencyOverride(IntPtr pObj, int TVChannel, int FrequencyInHz);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _TVStartAutoScan(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _TVStartAutoScanChannels(IntPtr pObj, int MinChannel, int MaxChannel, int Interval_ms);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _TVStopAutoScan(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _ThirdPartyFilter_AddToList(IntPtr pObj, TThirdPartyFilterList Location, string GUIDString, string Name, bool Enable, bool CanSaveFilterState);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ThirdPartyFilter_ClearList(IntPtr pObj, TThirdPartyFilterList Location);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ThirdPartyFilter_Enable(IntPtr pObj, TThirdPartyFilterList Location, int Index, bool Enable);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ThirdPartyFilter_RemoveFromList(IntPtr pObj, TThirdPartyFilterList Location, int Index);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ThirdPartyFilter_ShowDialog(IntPtr pObj, TThirdPartyFilterList Location, int Index);

        [DllImport(VidGrabDLL.DLL)]
        private static extern void _UseNearestVideoSize(IntPtr pObj, int PreferredWidth, int PreferredHeight, bool Stretch);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VDECGetHorizontalLocked(IntPtr pObj, out int plLocked);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VDECGetNumberOfLines(IntPtr pObj, out int plNumberOfLines);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VDECGetOutputEnable(IntPtr pObj, out int plOutputEnable);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VDECGetVCRHorizontalLocking(IntPtr pObj, out int plVCRHorizontalLocking);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VDECPutOutputEnable(IntPtr pObj, int lOutputEnable);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VDECPutTVFormat(IntPtr pObj, int lAnalogVideoStandard);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VDECPutVCRHorizontalLocking(IntPtr pObj, int lVCRHorizontalLocking);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoCompressorIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoDeviceIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoFormatIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VideoFromImages_CreateSetOfBitmaps(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoInputIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _VideoQualityAuto(IntPtr pObj, TVideoQuality Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoQualityDefault(IntPtr pObj, TVideoQuality Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoQualityMax(IntPtr pObj, TVideoQuality Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoQualityMin(IntPtr pObj, TVideoQuality Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoQualityStep(IntPtr pObj, TVideoQuality Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoQualityValue(IntPtr pObj, TVideoQuality Setting);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoSizeIndex(IntPtr pObj, string Value);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _VideoSubtypeIndex(IntPtr pObj, string Value);
    }
}
