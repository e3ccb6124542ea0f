using System;
using System.Runtime.InteropServices;
using System.Text;
using VidGrab;

namespace VidGrabNoForm
{
    /// <summary>
    /// The engine half of the windowless grabber: the handlers that its events keep, the callbacks
    /// handed to the engine and the engine's entry points (DLLLib, StdCall, ANSI strings, as its
    /// _CreateVideoGrabber is declared). The declarations are written from the wrapper's calls: each
    /// entry point takes the engine handle first, and a string result is copied into the caller's
    /// buffer of the given length.
    /// </summary>
    public partial class VideoGrabber
    {
        private TOnAVIDurationUpdatedCb m_OnAVIDurationUpdatedCb;
        private OnAVIDurationUpdatedEventHandler d;
        private OnAVIDurationUpdatedEventHandler m_OnAVIDurationUpdatedHandler => d;
        private TOnAudioDeviceSelectedCb m_OnAudioDeviceSelectedCb;
        private EventHandler a;
        private EventHandler m_OnAudioDeviceSelectedHandler => a;
        private TOnAudioPeakCb m_OnAudioPeakCb;
        private OnAudioPeakEventHandler b;
        private OnAudioPeakEventHandler m_OnAudioPeakHandler => b;
        private TOnAuthenticationNeededCb m_OnAuthenticationNeededCb;
        private OnAuthenticationNeededEventHandler c;
        private OnAuthenticationNeededEventHandler m_OnAuthenticationNeededHandler => c;
        private TOnBacktimedFramesCountReachedCb m_OnBacktimedFramesCountReachedCb;
        private EventHandler f;
        private EventHandler m_OnBacktimedFramesCountReachedHandler => f;
        private TOnBitmapsLoadingProgressCb m_OnBitmapsLoadingProgressCb;
        private OnBitmapsLoadingProgressEventHandler g;
        private OnBitmapsLoadingProgressEventHandler m_OnBitmapsLoadingProgressHandler => g;
        private TOnClientConnectionCb m_OnClientConnectionCb;
        private OnClientConnectionEventHandler h;
        private OnClientConnectionEventHandler m_OnClientConnectionHandler => h;
        private TOnColorKeyChangeCb m_OnColorKeyChangeCb;
        private OnColorKeyChangeEventHandler i;
        private OnColorKeyChangeEventHandler m_OnColorKeyChangeHandler => i;
        private TOnCopyPreallocDataCompletedCb m_OnCopyPreallocDataCompletedCb;
        private OnCopyPreallocDataCompletedEventHandler j;
        private OnCopyPreallocDataCompletedEventHandler m_OnCopyPreallocDataCompletedHandler => j;
        private TOnCopyPreallocDataProgressCb m_OnCopyPreallocDataProgressCb;
        private OnCopyPreallocDataProgressEventHandler k;
        private OnCopyPreallocDataProgressEventHandler m_OnCopyPreallocDataProgressHandler => k;
        private TOnCopyPreallocDataStartedCb m_OnCopyPreallocDataStartedCb;
        private OnCopyPreallocDataStartedEventHandler l;
        private OnCopyPreallocDataStartedEventHandler m_OnCopyPreallocDataStartedHandler => l;
        private TOnCreatePreallocFileCompletedCb m_OnCreatePreallocFileCompletedCb;
        private OnCreatePreallocFileCompletedEventHandler m;
        private OnCreatePreallocFileCompletedEventHandler m_OnCreatePreallocFileCompletedHandler => m;
        private TOnCreatePreallocFileProgressCb m_OnCreatePreallocFileProgressCb;
        private OnCreatePreallocFileProgressEventHandler n;
        private OnCreatePreallocFileProgressEventHandler m_OnCreatePreallocFileProgressHandler => n;
        private TOnCreatePreallocFileStartedCb m_OnCreatePreallocFileStartedCb;
        private OnCreatePreallocFileStartedEventHandler o;
        private OnCreatePreallocFileStartedEventHandler m_OnCreatePreallocFileStartedHandler => o;
        private TOnDVCommandCompletedCb m_OnDVCommandCompletedCb;
        private OnDVCommandCompletedEventHandler u;
        private OnDVCommandCompletedEventHandler m_OnDVCommandCompletedHandler => u;
        private TOnDVDiscontinuityCb m_OnDVDiscontinuityCb;
        private OnDVDiscontinuityEventHandler v;
        private OnDVDiscontinuityEventHandler m_OnDVDiscontinuityHandler => v;
        private TOnDblClickCb m_OnDblClickCb;
        private EventHandler p;
        private EventHandler m_OnDblClickHandler => p;
        private TOnDeviceArrivalOrRemovalCb m_OnDeviceArrivalOrRemovalCb;
        private OnDeviceArrivalOrRemovalEventHandler q;
        private OnDeviceArrivalOrRemovalEventHandler m_OnDeviceArrivalOrRemovalHandler => q;
        private TOnDeviceLostCb m_OnDeviceLostCb;
        private EventHandler r;
        private EventHandler m_OnDeviceLostHandler => r;
        private TOnDirectNetworkStreamingHostUrlCb m_OnDirectNetworkStreamingHostUrlCb;
        private OnDirectNetworkStreamingHostUrlEventHandler s;
        private OnDirectNetworkStreamingHostUrlEventHandler m_OnDirectNetworkStreamingHostUrlHandler => s;
        private TOnDiskFullCb m_OnDiskFullCb;
        private EventHandler t;
        private EventHandler m_OnDiskFullHandler => t;
        private TOnEnumerateWindowsCb m_OnEnumerateWindowsCb;
        private OnEnumerateWindowsEventHandler w;
        private OnEnumerateWindowsEventHandler m_OnEnumerateWindowsHandler => w;
        private TOnFrameCaptureCompletedCb m_OnFrameCaptureCompletedCb;
        private OnFrameCaptureCompletedEventHandler z;
        private OnFrameCaptureCompletedEventHandler m_OnFrameCaptureCompletedHandler => z;
        private TOnFrameOverlayUsingDCCb m_OnFrameOverlayUsingDCCb;
        private OnFrameOverlayUsingDCEventHandler aa;
        private OnFrameOverlayUsingDCEventHandler m_OnFrameOverlayUsingDCHandler => aa;
        private TOnFrameOverlayUsingDIBCb m_OnFrameOverlayUsingDIBCb;
        private OnFrameOverlayUsingDIBEventHandler ab;
        private OnFrameOverlayUsingDIBEventHandler m_OnFrameOverlayUsingDIBHandler => ab;
        private TOnFrameProgressCb m_OnFrameProgressCb;
        private OnFrameProgressEventHandler ac;
        private OnFrameProgressEventHandler m_OnFrameProgressHandler => ac;
        private TOnGraphBuiltCb m_OnGraphBuiltCb;
        private EventHandler ad;
        private EventHandler m_OnGraphBuiltHandler => ad;
        private TOnInactiveCb m_OnInactiveCb;
        private EventHandler ae;
        private EventHandler m_OnInactiveHandler => ae;
        private TOnLastCommandCompletedCb m_OnLastCommandCompletedCb;
        private EventHandler af;
        private EventHandler m_OnLastCommandCompletedHandler => af;
        private TOnLogCb m_OnLogCb;
        private OnLogEventHandler ag;
        private OnLogEventHandler m_OnLogHandler => ag;
        private TOnMotionDetectedCb m_OnMotionDetectedCb;
        private OnMotionDetectedEventHandler ah;
        private OnMotionDetectedEventHandler m_OnMotionDetectedHandler => ah;
        private TOnMotionNotDetectedCb m_OnMotionNotDetectedCb;
        private OnMotionNotDetectedEventHandler ai;
        private OnMotionNotDetectedEventHandler m_OnMotionNotDetectedHandler => ai;
        private TOnMouseWheelCb m_OnMouseWheelCb;
        private OnMouseWheelEventHandler aj;
        private OnMouseWheelEventHandler m_OnMouseWheelHandler => aj;
        private TOnNoVideoDevicesCb m_OnNoVideoDevicesCb;
        private EventHandler ak;
        private EventHandler m_OnNoVideoDevicesHandler => ak;
        private TOnPlayerBufferingDataCb m_OnPlayerBufferingDataCb;
        private OnPlayerBufferingDataEventHandler al;
        private OnPlayerBufferingDataEventHandler m_OnPlayerBufferingDataHandler => al;
        private TOnPlayerEndOfPlaylistCb m_OnPlayerEndOfPlaylistCb;
        private EventHandler am;
        private EventHandler m_OnPlayerEndOfPlaylistHandler => am;
        private TOnPlayerEndOfStreamCb m_OnPlayerEndOfStreamCb;
        private EventHandler an;
        private EventHandler m_OnPlayerEndOfStreamHandler => an;
        private TOnPlayerOpenedCb m_OnPlayerOpenedCb;
        private EventHandler m_OnPlayerOpenedHandler;
        private TOnPlayerStateChangedCb m_OnPlayerStateChangedCb;
        private OnPlayerStateChangedEventHandler m_OnPlayerStateChangedHandler;
        private TOnPlayerUpdateTrackbarPositionCb m_OnPlayerUpdateTrackbarPositionCb;
        private OnPlayerUpdateTrackbarPositionEventHandler m_OnPlayerUpdateTrackbarPositionHandler;
        private TOnPreviewStartedCb m_OnPreviewStartedCb;
        private EventHandler m_OnPreviewStartedHandler;
        private TOnRawAudioSampleCb m_OnRawAudioSampleCb;
        private OnRawAudioSampleEventHandler m_OnRawAudioSampleHandler;
        private TOnRawVideoSampleCb m_OnRawVideoSampleCb;
        private OnRawVideoSampleEventHandler m_OnRawVideoSampleHandler;
        private TOnRecordingCompletedCb m_OnRecordingCompletedCb;
        private OnRecordingCompletedEventHandler m_OnRecordingCompletedHandler;
        private TOnRecordingPausedCb m_OnRecordingPausedCb;
        private EventHandler m_OnRecordingPausedHandler;
        private TOnRecordingReadyToStartCb m_OnRecordingReadyToStartCb;
        private EventHandler m_OnRecordingReadyToStartHandler;
        private TOnRecordingStartedCb m_OnRecordingStartedCb;
        private OnRecordingStartedEventHandler m_OnRecordingStartedHandler;
        private TOnReencodingCompletedCb m_OnReencodingCompletedCb;
        private OnReencodingCompletedEventHandler m_OnReencodingCompletedHandler;
        private TOnReencodingProgressCb m_OnReencodingProgressCb;
        private OnReencodingProgressEventHandler m_OnReencodingProgressHandler;
        private TOnReencodingStartedCb m_OnReencodingStartedCb;
        private OnReencodingStartedEventHandler m_OnReencodingStartedHandler;
        private TOnReinitializingCb m_OnReinitializingCb;
        private EventHandler m_OnReinitializingHandler;
        private TOnResizeVideoCb m_OnResizeVideoCb;
        private OnResizeVideoEventHandler m_OnResizeVideoHandler;
        private TOnTVChannelScanCompletedCb m_OnTVChannelScanCompletedCb;
        private EventHandler m_OnTVChannelScanCompletedHandler;
        private TOnTVChannelScanStartedCb m_OnTVChannelScanStartedCb;
        private OnTVChannelScanStartedEventHandler m_OnTVChannelScanStartedHandler;
        private TOnTVChannelSelectedCb m_OnTVChannelSelectedCb;
        private OnTVChannelSelectedEventHandler m_OnTVChannelSelectedHandler;
        private TOnThirdPartyFilterConnectedCb m_OnThirdPartyFilterConnectedCb;
        private OnThirdPartyFilterConnectedEventHandler m_OnThirdPartyFilterConnectedHandler;
        private TOnVideoCompressionSettingsCb m_OnVideoCompressionSettingsCb;
        private OnVideoCompressionSettingsEventHandler m_OnVideoCompressionSettingsHandler;
        private TOnVideoDeviceSelectedCb m_OnVideoDeviceSelectedCb;
        private EventHandler m_OnVideoDeviceSelectedHandler;
        private TOnVideoFromBitmapsNextFrameNeededCb m_OnVideoFromBitmapsNextFrameNeededCb;
        private OnVideoFromBitmapsNextFrameNeededEventHandler m_OnVideoFromBitmapsNextFrameNeededHandler;


        private EventHandler ao;
        private OnPlayerStateChangedEventHandler ap;
        private OnPlayerUpdateTrackbarPositionEventHandler aq;
        private EventHandler ar;
        private OnRawAudioSampleEventHandler at;
        private OnRawVideoSampleEventHandler au;
        private OnRecordingCompletedEventHandler av;
        private EventHandler aw;
        private EventHandler ax;
        private OnRecordingStartedEventHandler ay;
        private OnReencodingCompletedEventHandler az;
        private OnReencodingProgressEventHandler ba;
        private OnReencodingStartedEventHandler bb;
        private EventHandler bc;
        private OnResizeVideoEventHandler bd;
        private OnThirdPartyFilterConnectedEventHandler be;
        private EventHandler bf;
        private OnTVChannelScanStartedEventHandler bg;
        private OnTVChannelSelectedEventHandler bh;
        private OnVideoCompressionSettingsEventHandler bi;
        private EventHandler bj;
        private OnVideoFromBitmapsNextFrameNeededEventHandler bk;

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _ASFStreaming_GetAuthorizationList(int pObj, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _ASFStreaming_GetConnectedClients(int pObj, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _ASFStreaming_GetConnectedClientsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ASFStreaming_ResetAuthorizations(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ASFStreaming_SetAuthorization(int pObj, bool Allowed, string IP, string Mask);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _AVIDuration(int pObj, string AVIFile, out long Duration, out long FrameCount);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _AVIHeaderInfo(int pObj, string AVIFile, THeaderAttribute HeaderAttribute, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _AVIInfo(int pObj, string AVIFile, out long Duration, out long FrameCount, out int p4, out int p5, out double VideoFrameRateFps, out int AvgBitRate, out int AudioChannels, out int AudioSamplesPerSec, out int AudioBitsPerSample, out string VideoCodec, out string AudioCodec);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _AVIInfo2(int pObj, string AVIFile, TAVIInfoType AVIInfoType, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _About(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _AnalogVideoStandardIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _AssociateMultiplexedSlave(int pObj, int InputNumber, int SlaveUniqueID);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _AudioCompressorIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _AudioDeviceIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _AudioInputIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _AudioRendererIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _CameraControlAuto(int pObj, TCameraControl Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _CameraControlDefault(int pObj, TCameraControl Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _CameraControlMax(int pObj, TCameraControl Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _CameraControlMin(int pObj, TCameraControl Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _CameraControlStep(int pObj, TCameraControl Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _CameraControlValue(int pObj, TCameraControl Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _CanProcessMessages(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _Cancel(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _CaptureFrameSyncTo(int pObj, TFrameCaptureDest Dest, string FileName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _CaptureFrameTo(int pObj, TFrameCaptureDest Dest, string FileName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _ClearHeaderAttributes(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _ClosePlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _CreatePreallocCapFile(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _DestroyVideoGrabber(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _Display_SetLocation(int pObj, int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _DrawBitmapOverFrame(int pObj, int BitmapHandle, bool Stretched, int LeftLocation, int TopLocation, int bmWidth, int bmHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue, bool ChromaKey, int ChromaKeyRGBColor, int ChromaKeyLeewayPercent);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _DualDisplay_SetLocation(int pObj, int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _EnableMultiplexedInput(int pObj, int InputNumber, bool Enable);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _EnumerateWindows(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _FastForwardPlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _FindIndexInListByName(int pObj, string List, string SearchedString, bool IsSubString, bool IgnoreCase);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GeTTVChannelInfo(int pObj, TTVChannelInfo Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFAudioBitRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFAudioChannels(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TASFDeinterlaceMode _GetASFDeinterlaceMode(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetASFFixedFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetASFMediaServerPublishingPoint(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetASFMediaServerRemovePublishingPointAfterDisconnect(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetASFMediaServerTemplatePublishingPoint(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFNetworkMaxUsers(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFNetworkPort(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFProfile(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetASFProfileFromCustomFile(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TASFProfileVersion _GetASFProfileVersion(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetASFProfiles(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFProfilesCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFVideoBitRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetASFVideoFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFVideoHeight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFVideoMaxKeyFrameSpacing(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFVideoQuality(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetASFVideoWidth(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAVIDurationUpdated(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAVIFormatOpenDML(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAVIFormatOpenDMLCompatibilityIndex(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAdjustPixelAspectRatio(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAnalogVideoStandard(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAnalogVideoStandards(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAnalogVideoStandardsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TApplicationPriority _GetApplicationPriority(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAssociateAudioAndVideoDevices(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioBalance(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioCodec(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioCompressor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioCompressorName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioCompressors(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioCompressorsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioDevice(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioDeviceName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAudioDeviceRendering(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioDevices(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioDevicesCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TAudioFormat _GetAudioFormat(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioFormats(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioInput(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioInputBalance(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioInputLevel(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAudioInputMono(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioInputs(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioInputsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAudioPeakEvent(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAudioRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioRenderer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioRendererName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAudioRenderers(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioRenderersCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TAudioSource _GetAudioSource(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioStreamNumber(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioSyncAdjustment(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAudioSyncAdjustmentEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAudioVolume(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAutoConnectRelatedPins(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TAutoFileName _GetAutoFileName(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetAutoFileNameMinDigits(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetAutoFilePrefix(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAutoRefreshPreview(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetAutoStartPlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetBackgroundColor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetBufferCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetBurstCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetBurstInterval(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetBurstMode(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TFrameCaptureDest _GetBurstType(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetBusy(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TCursors _GetBusyCursor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetCameraControlSettings(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetCaptureFileExt(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetColorKey(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetColorKeyEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TCompressionMode _GetCompressionMode(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TCompressionType _GetCompressionType(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetCropping_Enabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetCropping_Height(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetCropping_Outbounds(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetCropping_Width(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetCropping_X(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetCropping_XMax(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetCropping_Y(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetCropping_YMax(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetCropping_Zoom(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetCurrentFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TCurrentState _GetCurrentState(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetDVDateTimeEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDVDiscontinuityMinimumInterval(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TDVVideoFormat _GetDVEncoder_VideoFormat(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TDVSize _GetDVEncoder_VideoResolution(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TDVVideoStandard _GetDVEncoder_VideoStandard(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetDVRecordingInNativeFormatSeparatesStreams(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetDVReduceFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetDVRgb219(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetDVTimeCodeEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetDeliveredFrames(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetDisplay2BoolProperties(int pObj, int p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDisplay2LongIntProperties(int pObj, int p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TAspectRatio _GetDisplayAspectRatio(int pObj, int p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetDisplayBoolProperties(int pObj, int p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDisplayLongIntProperties(int pObj, int p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDisplay_VideoHeight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDisplay_VideoWidth(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDisplay_VideoWindowHandle(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDroppedFrameCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDroppedFramesPollingInterval(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDualDisplay_VideoHeight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDualDisplay_VideoWidth(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetDualDisplay_VideoWindowHandle(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetEventNotificationSynchrone(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetFixFlickerOrBlackCapture(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetFrameCaptureHeight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetFrameCaptureWidth(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetFrameCaptureWithoutOverlay(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetFrameCaptureZoomSize(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TFrameGrabber _GetFrameGrabber(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TFrameGrabberRGBFormat _GetFrameGrabberCurrentRGBFormat(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TFrameGrabberRGBFormat _GetFrameGrabberRGBFormat(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetFrameInfo(int pObj, int FrameId, TFrameInfoId FrameInfoId);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetHoldRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetIPCameraURL(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetImageOverlayEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlaySelector(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetImageOverlay_AlphaBlend(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_AlphaBlendValue(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetImageOverlay_ChromaKey(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_ChromaKeyLeewayPercent(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_ChromaKeyRGBColor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_Height(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_LeftLocation(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetImageOverlay_StretchToVideoSize(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_TopLocation(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetImageOverlay_Transparent(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_TransparentColorValue(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetImageOverlay_UseTransparentColor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetImageOverlay_Width(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetImageRatio(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetInFrameProgressEvent(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsAnalogVideoDecoderAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsAudioCrossbarAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsAudioDeviceASoundCard(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TTriState _GetIsAudioInputBalanceAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsCameraControlAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsDVCommandAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsDigitalVideoIn(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsHorizontalSyncLocked(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsMpegStream(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TTriState _GetIsPlayerAudioStreamAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TTriState _GetIsPlayerVideoStreamAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsRecordingPaused(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsTVAudioAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsTVAutoTuneRunning(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsTVTunerAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsVideoControlAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsVideoCrossbarAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsVideoInterlaced(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsVideoPortAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsVideoQualityAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetIsWDMVideoDriver(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetItemNameFromList(int pObj, string List, int ItemIndex, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TJPEGPerformance _GetJPEGPerformance(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetJPEGProgressiveDisplay(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetJPEGQuality(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetLast_BurstFrameCapture_FileName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetLast_CaptureFrameTo_FileName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetLast_Clip_Played(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetLast_Recording_FileName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetLicenseString(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetLogString(int pObj, TLogType Value, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetLogoDisplayed(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TLogoLayout _GetLogoLayout(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMiscDeviceControl(int pObj, TMiscDeviceControl MiscDeviceControl, int Index);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMixAudioSamplesLevel(int pObj, int p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMixer_MosaicColumns(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMixer_MosaicLines(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_CompareBlue(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_CompareGreen(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_CompareRed(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_Enabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetMotionDetector_GlobalMotionRatio(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_GreyScale(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetMotionDetector_Grid(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMotionDetector_GridXCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMotionDetector_GridYCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_IsGridValid(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetMotionDetector_MaxDetectionsPerSecond(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMotionDetector_ReduceCPULoad(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_ReduceVideoNoise(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMotionDetector_Triggered(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMouseWheelEventEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TMpegStreamType _GetMpegStreamType(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMultiplexedInputEmulation(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TMultiplexedRole _GetMultiplexedRole(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMultiplexedStabilizationDelay(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetMultiplexedSwitchDelay(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetMuteAudioRendering(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetNearestVideoHeight(int pObj, int PreferredVideoWidth, int PreferredVideoHeight);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetNearestVideoSize(int pObj, int PreferredVideoWidth, int PreferredVideoHeight, out int NearestVideoWidth, out int NearestVideoHeight);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetNearestVideoWidth(int pObj, int PreferredVideoWidth, int PreferredVideoHeight);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TNetworkStreaming _GetNetworkStreaming(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TNetworkStreamingType _GetNetworkStreamingType(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TCursors _GetNormalCursor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TNotificationMethod _GetNotificationMethod(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TThreadPriority _GetNotificationPriority(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetNotificationSleepTime(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetOverlayAfterTransform(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetParentWindow(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetPixelsDistance(int pObj, int x1, int y1, int x2, int y2);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetPlayerAudioRendering(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TDVSize _GetPlayerDVSize(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetPlayerDuration(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetPlayerFastSeekSpeedRatio(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetPlayerFileName(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetPlayerForcedCodec(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetPlayerFrameCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetPlayerFramePosition(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetPlayerFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetPlayerOpenProgressPercent(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetPlayerRefreshPausedDisplay(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetPlayerRefreshPausedDisplayFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetPlayerSpeedRatio(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TPlayerState _GetPlayerState(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetPlayerTimePosition(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetPlaylist(int pObj, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetPlaylistIndex(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetPreallocCapFileCopiedAfterRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetPreallocCapFileEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetPreallocCapFileName(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetPreallocCapFileSizeInMB(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetPreviewZoomSize(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetRGBPixelAt(int pObj, int x, int y);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetRawAudioSampleCapture(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetRawCaptureAsyncEvent(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TRawSampleCaptureLocation _GetRawSampleCaptureLocation(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetRawVideoSampleCapture(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetRecordingBacktimedFramesCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetRecordingCanPause(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetRecordingDuration(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetRecordingFileName(int pObj, ref StringBuilder ret, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetRecordingFourCC(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetRecordingHeight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetRecordingInNativeFormat(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TRecordingMethod _GetRecordingMethod(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetRecordingOnMotion_Enabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetRecordingOnMotion_MotionThreshold(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetRecordingOnMotion_NoMotionPauseDelayMs(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetRecordingPauseCreatesNewFile(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TRecordingSize _GetRecordingSize(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TRecordingTimer _GetRecordingTimer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetRecordingTimerInterval(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetRecordingWidth(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetReencodingIncludeAudioStream(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetReencodingIncludeVideoStream(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TRecordingMethod _GetReencodingMethod(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetReencodingNewVideoClip(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetReencodingSourceVideoClip(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetReencodingStartFrame(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetReencodingStartTime(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetReencodingStopFrame(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetReencodingStopTime(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetReencodingUseAudioCompressor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetReencodingUseFrameGrabber(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetReencodingUseVideoCompressor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetReencodingWMVOutput(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetScreenRecordingMonitor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetScreenRecordingThroughClipboard(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetScreenRecordingWithCursor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetSendToDV_DeviceIndex(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetSpeakerBalance(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetSpeakerControl(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetSpeakerVolume(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetStoragePath(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetStoreDeviceSettingsInRegistry(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetStreamingURL(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetSyncCommands(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TSyncPreview _GetSyncPreview(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetSynchronized(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetSystemTempPath(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTVChannel(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTVCountryCode(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TTunerInputType _GetTVTunerInputType(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetTVUseFrequencyOverrides(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TTextOverlayAlign _GetTextOverlayAlign(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlayBkColor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetTextOverlayEnabled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlayFontColor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlayLeft(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlayRight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlaySelector(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetTextOverlayShadow(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlayShadowColor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TCardinalDirection _GetTextOverlayShadowDirection(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetTextOverlayString(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlayTop(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetTextOverlayTransparent(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTextOverlay_Font(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetTimeCodeReaderAvailable(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetTranslateMouseCoordinates(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetTunerFrequency(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TTunerMode _GetTunerMode(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetUniqueID(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetUseClock(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVCRHorizontalLocking(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVMR9ImageAdjustmentBounds(int pObj, bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, out int MinValue, out int MaxValue, out int StepSize, out int DefaultValue, out int CurrentValue);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern uint _GetVUMeterSetting(int pObj, uint ChannelIndex, TVUMeterSetting VUMeterSetting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVersion(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoCodec(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoCompressionSettings(int pObj, out int DataRate, out int KeyFrameRate, out int PFramesPerKeyFrame, out int WindowSize, out double Quality, out bool CanQuality, out bool CanCrunch, out bool CanKeyFrame, out bool CanBFrame, out bool CanWindow);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoCompression_DataRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoCompression_KeyFrameRate(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoCompression_PFramesPerKeyFrame(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetVideoCompression_Quality(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoCompression_WindowSize(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoCompressor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoCompressorName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoCompressors(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoCompressorsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoControlSettings(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TCursors _GetVideoCursor(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoDevice(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoDeviceName(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoDevices(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoDevicesCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoDevicesId(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoFormat(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoFormats(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoFormatsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TFileSort _GetVideoFromImages_BitmapsSortedBy(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoFromImages_RepeatIndefinitely(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoFromImages_SourceDirectory(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoFromImages_TemporaryFile(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoHeight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoHeightFromIndex(int pObj, int Index);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoHeight_PreferredAspectRatio(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoInput(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoInputs(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoInputsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoProcessingBrightness(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoProcessingContrast(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TVideoDeinterlacing _GetVideoProcessingDeinterlacing(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoProcessingGrayScale(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoProcessingHue(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoProcessingInvertColors(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoProcessingLeftRight(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoProcessingPixellization(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TVideoRotation _GetVideoProcessingRotation(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _GetVideoProcessingRotationCustomAngle(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoProcessingSaturation(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoProcessingTopDown(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoQualitySettings(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TVideoRenderer _GetVideoRenderer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TVideoRendererExternal _GetVideoRendererExternal(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoSize(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoSizeFromIndex(int pObj, int Index, out int p2, out int p3);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoSizes(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoSizesCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TVideoSource _GetVideoSource(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoSource_FileOrURL(int pObj, ref StringBuilder temp, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetVideoSource_FileOrURL_StartTime(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern long _GetVideoSource_FileOrURL_StopTime(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoSources(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoSourcesCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoSubtype(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _GetVideoSubtypes(int pObj, ref StringBuilder tmpStr, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoSubtypesCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _GetVideoVisibleWhenStopped(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoWidth(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoWidthFromIndex(int pObj, int Index);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVideoWidth_PreferredAspectRatio(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVirtualAudioStreamControl(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetVirtualVideoStreamControl(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern TVuMeter _GetVuMeter(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetZoomCoeff(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetZoomXCenter(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GetZoomYCenter(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _GraphState(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsAudioDeviceConnected(int pObj, int DeviceIndex);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsAudioRendererConnected(int pObj, int RendererIndex);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsCameraControlSettingAvailable(int pObj, TCameraControl Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsDVDevice(int pObj, int Index);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsDialogAvailable(int pObj, TDialog Dialog);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsDirectX8OrHigherInstalled(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsPlaylistActive(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsVMR9ImageAdjustmentAvailable(int pObj, bool MainDisplay);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsVideoControlModeAvailable(int pObj, TVideoControl Mode);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsVideoDeviceConnected(int pObj, int DeviceIndex);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsVideoQualitySettingAvailable(int pObj, TVideoQuality Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _IsVideoSignalDetected(int pObj, bool DetectConnexantBlueScreen, bool DetectCustomRGB, int CustomR, int CustomG, int CustomB, bool UseAsMaxValues);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _MixAudioSamples(int pObj, int pSampleBuffer, int SampleBufferSize, int SampleDataLength, TFormatType SampleFormatType, int pFormat, long SampleStartTime, long SampleStopTime);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _Mixer_AddToMixer(int pObj, int SourceUniqueID, int SourceVideoInput, int MosaicLine, int MosaicColumn, int AlternatedGroup, int AlternatedTimeIntervalInMs, bool ReplacePreviouslyAdded, bool EraseBackground);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _Mixer_RemoveFromMixer(int pObj, int Id);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _MonitorBounds(int pObj, int MonitorNumber, out int LeftBound, out int TopBound, out int RightBound, out int BottomBound);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _MonitorsCount(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _MotionDetector_CellColorIntensity(int pObj, TRGBSelector RGBSelector, int x, int y);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern double _MotionDetector_CellMotionRatio(int pObj, int x, int y);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_Get2DTextGrid(int pObj, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_Get2DTextMotion(int pObj, ref StringBuilder sb, int Length);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _MotionDetector_GetCellLocation(int pObj, int x, int y, ref int XLocation, ref int YLocation);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _MotionDetector_GetCellSensitivity(int pObj, int x, int y, ref int Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _MotionDetector_GetCellSize(int pObj, ref int XSize, ref int YSize);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _MotionDetector_GlobalColorIntensity(int pObj, TRGBSelector RGBSelector);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_GloballyIncOrDecSensitivity(int pObj, int Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_Reset(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_ResetGlobalSensitivity(int pObj, int Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _MotionDetector_SetCellSensitivity(int pObj, int x, int y, int Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_SetGridSize(int pObj, int x, int y);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_ShowGridDialog(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _MotionDetector_TriggerNow(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _MotionDetector_UseThisReferenceSample(int pObj, int Bitmap_, string BMPFile, string JPEGFile);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _NotifyPlayerTrackbarAction(int pObj, TTrackbarAction TrackbarAction);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _OpenPlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _OpenPlayerAtFramePositions(int pObj, long StartFrame, long StopFrame, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _OpenPlayerAtTimePositions(int pObj, long StartTime, long StopTime, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _PausePlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _PausePreview(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _PauseRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _Playlist(int pObj, TPlaylist PlaylistAction, string VideoClip);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _PutMiscDeviceControl(int pObj, TMiscDeviceControl MiscDeviceControl, int Index, int Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _RecordToNewFileNow(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern uint _RecordingKBytesWrittenToDisk(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ReencodeVideoClip(int pObj, string SourceVideoClip, string NewVideoClip, bool IncludeVideoStream, bool IncludeAudioStream, bool UseFrameGrabber, bool UseCurrentVideoCompressor, bool UseCurrentAudioCompressor);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _RefreshDevicesAndCompressorsLists(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _RefreshPlayerOverlays(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ResetPreview(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ResumePreview(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ResumeRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _RetrieveInitialXYAfterRotation(int pObj, int X, int Y, ref int OriginalX, ref int OriginalY);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _RewindPlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _RunPlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _RunPlayerBackwards(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ScreenRecordingUsingCoordinates(int pObj, bool Enabled, int scLeft, int scTop, int scWidth, int scHeight);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SendCameraCommand(int pObj, int Pan, int Tilt, bool Relative);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SendDVCommand(int pObj, TDVCommand DVCommand);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SendIPCameraCommand(int pObj, string IPCameraCommand);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SendImageToVideoFromBitmaps(int pObj, string ImageFilePath, int BitmapHandle, bool CanFreeBitmapHandle, bool EndOfData);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFAudioBitRate(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFAudioChannels(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFDeinterlaceMode(int pObj, TASFDeinterlaceMode value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFFixedFrameRate(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFMediaServerPublishingPoint(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFMediaServerRemovePublishingPointAfterDisconnect(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFMediaServerTemplatePublishingPoint(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFNetworkMaxUsers(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFNetworkPort(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFProfile(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFProfileFromCustomFile(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFProfileVersion(int pObj, TASFProfileVersion value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFVideoBitRate(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFVideoFrameRate(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFVideoHeight(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFVideoMaxKeyFrameSpacing(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFVideoQuality(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetASFVideoWidth(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAVIDurationUpdated(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAVIFormatOpenDML(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAVIFormatOpenDMLCompatibilityIndex(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAVIMuxConfig(int pObj, TAVIMuxConfig AVIMuxSetting, int Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAdjustPixelAspectRatio(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAnalogVideoStandard(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetApplicationPriority(int pObj, TApplicationPriority value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAssociateAudioAndVideoDevices(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioBalance(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioCompressor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioDevice(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioDeviceRendering(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioFormat(int pObj, TAudioFormat value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioInput(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioInputBalance(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioInputLevel(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioInputMono(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioPeakEvent(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioRecording(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioRenderer(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioSource(int pObj, TAudioSource value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioStreamNumber(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioSyncAdjustment(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioSyncAdjustmentEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAudioVolume(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAuthentication(int pObj, TAuthenticationType AuthenticationType, string UserName, string Password);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAutoConnectRelatedPins(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAutoFileName(int pObj, TAutoFileName value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAutoFileNameMinDigits(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAutoFilePrefix(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAutoRefreshPreview(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetAutoStartPlayer(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetBackgroundColor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetBufferCount(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetBurstCount(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetBurstInterval(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetBurstMode(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetBurstType(int pObj, TFrameCaptureDest value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetBusyCursor(int pObj, TCursors value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetCameraControl(int pObj, TCameraControl Setting, bool SetAuto, bool SetDefault, int SetValue);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCameraControlSettings(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCaptureFileExt(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetColorKey(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetColorKeyEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCompressionMode(int pObj, TCompressionMode value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCompressionType(int pObj, TCompressionType value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCropping_Enabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCropping_Height(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCropping_Outbounds(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCropping_Width(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCropping_X(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCropping_Y(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetCropping_Zoom(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVDateTimeEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVDiscontinuityMinimumInterval(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVEncoder_VideoFormat(int pObj, TDVVideoFormat value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVEncoder_VideoResolution(int pObj, TDVSize value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVEncoder_VideoStandard(int pObj, TDVVideoStandard value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVRecordingInNativeFormatSeparatesStreams(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVReduceFrameRate(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVRgb219(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDVTimeCodeEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDisplay2BoolProperties(int pObj, int p1, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDisplay2LongIntProperties(int pObj, int p1, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDisplayAspectRatio(int pObj, int p1, TAspectRatio value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDisplayBoolProperties(int pObj, int p1, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDisplayLongIntProperties(int pObj, int p1, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetDroppedFramesPollingInterval(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetEventNotificationSynchrone(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFixFlickerOrBlackCapture(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFrameCaptureHeight(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFrameCaptureWidth(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFrameCaptureWithoutOverlay(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFrameCaptureZoomSize(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFrameGrabber(int pObj, TFrameGrabber value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFrameGrabberRGBFormat(int pObj, TFrameGrabberRGBFormat value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetFrameRate(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetHeaderAttribute(int pObj, THeaderAttribute HeaderAttribute, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetHoldRecording(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetIPCameraSetting(int pObj, TIPCameraSetting Setting, int Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetIPCameraURL(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlayAttributes(int pObj, int LeftLocation, int TopLocation, int StretchedWidth, int StretchedHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlayEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetImageOverlayFromBMPFile(int pObj, string FileName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetImageOverlayFromHBitmap(int pObj, int Bitmap);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetImageOverlayFromImageFile(int pObj, string FileName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetImageOverlayFromJPEGFile(int pObj, string FileName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlaySelector(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_AlphaBlend(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_AlphaBlendValue(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_ChromaKey(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_ChromaKeyLeewayPercent(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_ChromaKeyRGBColor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_Height(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_LeftLocation(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_StretchToVideoSize(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_TopLocation(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_Transparent(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_TransparentColorValue(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_UseTransparentColor(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetImageOverlay_Width(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetJPEGPerformance(int pObj, TJPEGPerformance value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetJPEGProgressiveDisplay(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetJPEGQuality(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetLicenseString(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetLocation(int pObj, int lLeft, int lTop, int lWidth, int lHeight);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetLogoDisplayed(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetLogoFromBMPFile(int pObj, string FileName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetLogoFromHBitmap(int pObj, int Bitmap);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetLogoFromJPEGFile(int pObj, string FileName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetLogoLayout(int pObj, TLogoLayout value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMixAudioSamplesLevel(int pObj, int p1, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMixer_MosaicColumns(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMixer_MosaicLines(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_CompareBlue(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_CompareGreen(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_CompareRed(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_Enabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_GreyScale(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_Grid(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_MaxDetectionsPerSecond(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_ReduceCPULoad(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_ReduceVideoNoise(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMotionDetector_Triggered(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMouseWheelEventEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMpegStreamType(int pObj, TMpegStreamType value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMultiplexedInputEmulation(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMultiplexedRole(int pObj, TMultiplexedRole value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMultiplexedStabilizationDelay(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMultiplexedSwitchDelay(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMultiplexerFilterByName(int pObj, string MultiplexerFilterName);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetMuteAudioRendering(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetNetworkStreaming(int pObj, TNetworkStreaming value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetNetworkStreamingType(int pObj, TNetworkStreamingType value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetNormalCursor(int pObj, TCursors value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetNotificationMethod(int pObj, TNotificationMethod value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetNotificationPriority(int pObj, TThreadPriority value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetNotificationSleepTime(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnAVIDurationUpdated(int pObj, TOnAVIDurationUpdatedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnAudioDeviceSelected(int pObj, TOnAudioDeviceSelectedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnAudioPeak(int pObj, TOnAudioPeakCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnAuthenticationNeeded(int pObj, TOnAuthenticationNeededCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnBacktimedFramesCountReached(int pObj, TOnBacktimedFramesCountReachedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnBitmapsLoadingProgress(int pObj, TOnBitmapsLoadingProgressCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnClientConnection(int pObj, TOnClientConnectionCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnColorKeyChange(int pObj, TOnColorKeyChangeCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnCopyPreallocDataCompleted(int pObj, TOnCopyPreallocDataCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnCopyPreallocDataProgress(int pObj, TOnCopyPreallocDataProgressCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnCopyPreallocDataStarted(int pObj, TOnCopyPreallocDataStartedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnCreatePreallocFileCompleted(int pObj, TOnCreatePreallocFileCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnCreatePreallocFileProgress(int pObj, TOnCreatePreallocFileProgressCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnCreatePreallocFileStarted(int pObj, TOnCreatePreallocFileStartedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnDVCommandCompleted(int pObj, TOnDVCommandCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnDVDiscontinuity(int pObj, TOnDVDiscontinuityCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnDblClick(int pObj, TOnDblClickCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnDeviceArrivalOrRemoval(int pObj, TOnDeviceArrivalOrRemovalCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnDeviceLost(int pObj, TOnDeviceLostCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnDirectNetworkStreamingHostUrl(int pObj, TOnDirectNetworkStreamingHostUrlCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnDiskFull(int pObj, TOnDiskFullCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnEnumerateWindows(int pObj, TOnEnumerateWindowsCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnFrameCaptureCompleted(int pObj, TOnFrameCaptureCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnFrameOverlayUsingDC(int pObj, TOnFrameOverlayUsingDCCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnFrameOverlayUsingDIB(int pObj, TOnFrameOverlayUsingDIBCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnFrameProgress(int pObj, TOnFrameProgressCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnGraphBuilt(int pObj, TOnGraphBuiltCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnInactive(int pObj, TOnInactiveCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnLastCommandCompleted(int pObj, TOnLastCommandCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnLog(int pObj, TOnLogCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnMotionDetected(int pObj, TOnMotionDetectedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnMotionNotDetected(int pObj, TOnMotionNotDetectedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnMouseWheel(int pObj, TOnMouseWheelCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnNoVideoDevices(int pObj, TOnNoVideoDevicesCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnPlayerBufferingData(int pObj, TOnPlayerBufferingDataCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnPlayerEndOfPlaylist(int pObj, TOnPlayerEndOfPlaylistCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnPlayerEndOfStream(int pObj, TOnPlayerEndOfStreamCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnPlayerOpened(int pObj, TOnPlayerOpenedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnPlayerStateChanged(int pObj, TOnPlayerStateChangedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnPlayerUpdateTrackbarPosition(int pObj, TOnPlayerUpdateTrackbarPositionCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnPreviewStarted(int pObj, TOnPreviewStartedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnRawAudioSample(int pObj, TOnRawAudioSampleCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnRawVideoSample(int pObj, TOnRawVideoSampleCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnRecordingCompleted(int pObj, TOnRecordingCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnRecordingPaused(int pObj, TOnRecordingPausedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnRecordingReadyToStart(int pObj, TOnRecordingReadyToStartCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnRecordingStarted(int pObj, TOnRecordingStartedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnReencodingCompleted(int pObj, TOnReencodingCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnReencodingProgress(int pObj, TOnReencodingProgressCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnReencodingStarted(int pObj, TOnReencodingStartedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnReinitializing(int pObj, TOnReinitializingCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnResizeVideo(int pObj, TOnResizeVideoCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnTVChannelScanCompleted(int pObj, TOnTVChannelScanCompletedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnTVChannelScanStarted(int pObj, TOnTVChannelScanStartedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnTVChannelSelected(int pObj, TOnTVChannelSelectedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnThirdPartyFilterConnected(int pObj, TOnThirdPartyFilterConnectedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnVideoCompressionSettings(int pObj, TOnVideoCompressionSettingsCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnVideoDeviceSelected(int pObj, TOnVideoDeviceSelectedCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOnVideoFromBitmapsNextFrameNeeded(int pObj, TOnVideoFromBitmapsNextFrameNeededCb p1);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetOverlayAfterTransform(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetParentWindow(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerAudioRendering(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerDVSize(int pObj, TDVSize value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerDuration(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerFastSeekSpeedRatio(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerFileName(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerForcedCodec(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerFramePosition(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerRefreshPausedDisplay(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerRefreshPausedDisplayFrameRate(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerSpeedRatio(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlayerTimePosition(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPlaylistIndex(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPreallocCapFileCopiedAfterRecording(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPreallocCapFileEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPreallocCapFileName(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPreallocCapFileSizeInMB(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetPreviewZoomSize(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRawAudioSampleCapture(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRawCaptureAsyncEvent(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRawSampleCaptureLocation(int pObj, TRawSampleCaptureLocation value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRawVideoSampleCapture(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingBacktimedFramesCount(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingCanPause(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingFileName(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingInNativeFormat(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingMethod(int pObj, TRecordingMethod value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingOnMotion_Enabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingOnMotion_MotionThreshold(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingOnMotion_NoMotionPauseDelayMs(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingPauseCreatesNewFile(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingSize(int pObj, TRecordingSize value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingTimer(int pObj, TRecordingTimer value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetRecordingTimerInterval(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingIncludeAudioStream(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingIncludeVideoStream(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingMethod(int pObj, TRecordingMethod value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingNewVideoClip(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingSourceVideoClip(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingStartFrame(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingStartTime(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingStopFrame(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingStopTime(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingUseAudioCompressor(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingUseFrameGrabber(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingUseVideoCompressor(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetReencodingWMVOutput(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetScreenRecordingMonitor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetScreenRecordingThroughClipboard(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetScreenRecordingWithCursor(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetSendToDV_DeviceIndex(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetSpeakerBalance(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetSpeakerControl(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetSpeakerVolume(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetStoragePath(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetStoreDeviceSettingsInRegistry(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetSyncCommands(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetSyncPreview(int pObj, TSyncPreview value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetSynchronized(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTVChannel(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTVCountryCode(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTVTunerInputType(int pObj, TTunerInputType value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTVUseFrequencyOverrides(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayAlign(int pObj, TTextOverlayAlign value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayBkColor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayCustomVar(int pObj, int TextOverlaySelector, int VarIndex, string VarText);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayEnabled(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayFontColor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayLeft(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayRight(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlaySelector(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayShadow(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayShadowColor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayShadowDirection(int pObj, TCardinalDirection value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayString(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayTop(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlayTransparent(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTextOverlay_Font(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTranslateMouseCoordinates(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTunerFrequency(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetTunerMode(int pObj, TTunerMode value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetUseClock(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVCRHorizontalLocking(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetVMR9ImageAdjustmentValue(int pObj, bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, int Value, bool FixRange);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVUMeterSetting(int pObj, uint ChannelIndex, TVUMeterSetting VUMeterSetting, uint Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVersion(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetVideoCompressionDefaults(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetVideoCompressionSettings(int pObj, int DataRate, int KeyFrameRate, int PFramesPerKeyFrame, int WindowSize, double Quality);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoCompression_DataRate(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoCompression_KeyFrameRate(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoCompression_PFramesPerKeyFrame(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoCompression_Quality(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoCompression_WindowSize(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoCompressor(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetVideoControlMode(int pObj, bool FlipHorizontal, bool FlipVertical, bool ExternalTriggerEnable, bool Trigger);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoControlSettings(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoCursor(int pObj, TCursors value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoDevice(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoFormat(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoFromImages_BitmapsSortedBy(int pObj, TFileSort value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoFromImages_RepeatIndefinitely(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoFromImages_SourceDirectory(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoFromImages_TemporaryFile(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoInput(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingBrightness(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingContrast(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingDeinterlacing(int pObj, TVideoDeinterlacing value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingGrayScale(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingHue(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingInvertColors(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingLeftRight(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingPixellization(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingRotation(int pObj, TVideoRotation value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingRotationCustomAngle(int pObj, double value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingSaturation(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoProcessingTopDown(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetVideoQuality(int pObj, TVideoQuality Setting, bool SetAuto, bool SetDefault, int SetValue);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoQualitySettings(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoRenderer(int pObj, TVideoRenderer value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoRendererExternal(int pObj, TVideoRendererExternal value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoSize(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoSource(int pObj, TVideoSource value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoSource_FileOrURL(int pObj, string value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoSource_FileOrURL_StartTime(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoSource_FileOrURL_StopTime(int pObj, long value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoSubtype(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVideoVisibleWhenStopped(int pObj, bool value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVirtualAudioStreamControl(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVirtualVideoStreamControl(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetVuMeter(int pObj, TVuMeter value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetWindowRecordingByHandle(int pObj, int Window_Handle);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetWindowRecordingByName(int pObj, string WindowName, bool ExactMatch);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _SetWindowTransparency(int pObj, int WndHandle, bool UseColorKey, bool UseAlpha, int AlphaValue);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetZoomCoeff(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetZoomXCenter(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _SetZoomYCenter(int pObj, int value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ShowDialog(int pObj, TDialog Dialog);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _StartAudioRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _StartAudioRendering(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _StartPreview(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _StartRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _StartReencoding(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _Stop(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _StopPlayer(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _StopPreview(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _StopRecording(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _StopReencoding(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _TVClearFrequencyOverrides(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _TVGetMinMaxChannels(int pObj, ref int MinChannel, ref int MaxChannel);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _TVSetChannelFrequencyOverride(int pObj, int TVChannel, int FrequencyInHz);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _TVStartAutoScan(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _TVStartAutoScanChannels(int pObj, int MinChannel, int MaxChannel, int Interval_ms);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _TVStopAutoScan(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _ThirdPartyFilter_AddToList(int pObj, TThirdPartyFilterList Location, string GUIDString, string Name, bool Enable, bool CanSaveFilterState);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ThirdPartyFilter_ClearList(int pObj, TThirdPartyFilterList Location);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ThirdPartyFilter_Enable(int pObj, TThirdPartyFilterList Location, int Index, bool Enable);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ThirdPartyFilter_RemoveFromList(int pObj, TThirdPartyFilterList Location, int Index);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _ThirdPartyFilter_ShowDialog(int pObj, TThirdPartyFilterList Location, int Index);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void _UseNearestVideoSize(int pObj, int PreferredWidth, int PreferredHeight, bool Stretch);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VDECGetHorizontalLocked(int pObj, out int plLocked);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VDECGetNumberOfLines(int pObj, out int plNumberOfLines);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VDECGetOutputEnable(int pObj, out int plOutputEnable);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VDECGetVCRHorizontalLocking(int pObj, out int plVCRHorizontalLocking);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VDECPutOutputEnable(int pObj, int lOutputEnable);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VDECPutTVFormat(int pObj, int lAnalogVideoStandard);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VDECPutVCRHorizontalLocking(int pObj, int lVCRHorizontalLocking);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoCompressorIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoDeviceIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoFormatIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VideoFromImages_CreateSetOfBitmaps(int pObj);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoInputIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool _VideoQualityAuto(int pObj, TVideoQuality Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoQualityDefault(int pObj, TVideoQuality Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoQualityMax(int pObj, TVideoQuality Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoQualityMin(int pObj, TVideoQuality Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoQualityStep(int pObj, TVideoQuality Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoQualityValue(int pObj, TVideoQuality Setting);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoSizeIndex(int pObj, string Value);

        [DllImport(DLLLib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _VideoSubtypeIndex(int pObj, string Value);
    }
}
