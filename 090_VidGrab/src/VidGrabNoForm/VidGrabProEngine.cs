/*
 * Declares the event-handler delegate types and a second set of option enums for the VidGrabNoForm
 * namespace. Every delegate has the usual sender-plus-arguments shape, and several share one
 * argument type, so one handler method can be attached to more than one of them. The enums follow
 * the same scheme as the VidGrab ones: explicit values from zero up, no gaps, and zero doubling as
 * the default of any unset field.
 */
using System.Windows.Forms;
using VidGrab;

namespace VidGrabNoForm
{
/// <summary>
/// Each delegate pairs the sender with one argument type. Since a handler only needs matching
/// parameter types, one method taking TOnProgressEventArgs fits the copy, pre-allocation and
/// re-encoding progress delegates alike.
/// </summary>
public delegate void OnAVIDurationUpdatedEventHandler(object sender, TOnAVIDurationUpdatedEventArgs e);
public delegate void OnAudioPeakEventHandler(object sender, TOnAudioPeakEventArgs e);
public delegate void OnAuthenticationNeededEventHandler(object sender, TOnAuthenticationNeededEventArgs e);
public delegate void OnBitmapsLoadingProgressEventHandler(object sender, TOnProgressCommentedEventArgs e);
public delegate void OnClientConnectionEventHandler(object sender, TOnClientConnectionEventArgs e);
public delegate void OnColorKeyChangeEventHandler(object sender, TOnColorKeyChangeEventArgs e);
public delegate void OnCopyPreallocDataCompletedEventHandler(object sender, TOnSourceFileToDestFileCompletedEventArgs e);
public delegate void OnCopyPreallocDataProgressEventHandler(object sender, TOnProgressEventArgs e);
/// <summary>
/// The copy and re-encoding started delegates share TOnSourceFileToDestFileStartedEventArgs, as
/// their completed delegates share TOnSourceFileToDestFileCompletedEventArgs. Recording start and
/// pre-allocated file creation start share TOnFileNotificationEventArgs.
/// </summary>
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
/// <summary>
/// OnFrameProgress and OnPlayerUpdateTrackbarPosition take the same TOnFrameProgressEventArgs, as
/// OnMouseDown and OnMouseUp share TOnVideoMouseUpDownEventArgs. Which event occurred therefore
/// comes from the delegate that fired, not from the arguments.
/// </summary>
public delegate void OnFrameProgressEventHandler(object sender, TOnFrameProgressEventArgs e);
public delegate void OnKeyPressEventHandler(object sender, TOnVideoKeyPressEventArgs e);
public delegate void OnLogEventHandler(object sender, TOnLogEventArgs e);
public delegate void OnMotionDetectedEventHandler(object sender, TOnMotionDetectedEventArgs e);
public delegate void OnMotionNotDetectedEventHandler(object sender, TOnMotionNotDetectedEventArgs e);
public delegate void OnMouseDownEventHandler(object sender, TOnVideoMouseUpDownEventArgs e);
public delegate void OnMouseMoveEventHandler(object sender, TOnVideoMouseMoveEventArgs e);
public delegate void OnMouseUpEventHandler(object sender, TOnVideoMouseUpDownEventArgs e);
public delegate void OnMouseWheelEventHandler(object sender, TOnMouseWheelEventArgs e);
public delegate void OnPlayerBufferingDataEventHandler(object sender, TOnPlayerBufferingDataEventArgs e);
public delegate void OnPlayerStateChangedEventHandler(object sender, TOnPlayerStateChangedEventArgs e);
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

/// <summary>
/// The zero member is adm_NotInterlaced, so an unset mode applies no deinterlacing.
/// </summary>
public enum TASFDeinterlaceMode {
	
	adm_NotInterlaced = 0,
	adm_DeinterlaceNormal = 1,
	adm_DeinterlaceHalfSize = 2,
	adm_DeinterlaceHalfSizeDoubleRate = 3,
	adm_DeinterlaceInverseTelecine = 4,
	adm_DeinterlaceVerticalHalfSizeDoubleRate = 5
	
};

public enum TASFProfileVersion {
	
	apv_ProfileVersion_8 = 0,
	apv_ProfileVersion_9 = 1
	
};

public enum TAVIInfoType {
	
	av_Duration = 0,
	av_FrameCount = 1,
	av_VideoWidth = 2,
	av_VideoHeight = 3,
	av_VideoFrameRateFps = 4,
	av_VideoCodec = 5,
	av_AudioCodec = 6,
	av_AvgBitRate = 7,
	av_AudioChannels = 8,
	av_AudioSamplesPerSec = 9,
	av_AudioBitsPerSample = 10,
	av_FileSizeInKB = 11,
	av_AudioStreams = 12
	
};

public enum TAVIMuxConfig {
	
	avmx_SetInterleavingMode = 0,
	avmx_SetInterleave = 1,
	avmx_SetPreroll = 2
	
};

/// <summary>
/// ap_default is 0, and the rest rise from idle to realtime. Among 1 to 4, a larger number
/// therefore means a higher priority.
/// </summary>
public enum TApplicationPriority {
	
	ap_default = 0,
	ap_idle = 1,
	ap_normal = 2,
	ap_high = 3,
	ap_realtime = 4
	
};

/// <summary>
/// ar_Box is 0, so an aspect mode that is never set behaves as boxed.
/// </summary>
public enum TAspectRatio {
	
	ar_Box = 0,
	ar_NoResize = 1,
	ar_Stretch = 2,
	ar_PanScan = 3
	
};

/// <summary>
/// After af_default, the values come in blocks of four per sample rate, with rates rising from 8000
/// to 48000. Each block runs 8-bit mono, 8-bit stereo, 16-bit mono, 16-bit stereo. For example,
/// 44100 is the sixth rate (index 5), so af_44100_16b_2ch is 1 + 5 × 4 + 3 = 24.
/// </summary>
public enum TAudioFormat {
	
	af_default = 0,
	af_8000_8b_1ch = 1,
	af_8000_8b_2ch = 2,
	af_8000_16b_1ch = 3,
	af_8000_16b_2ch = 4,
	af_11025_8b_1ch = 5,
	af_11025_8b_2ch = 6,
	af_11025_16b_1ch = 7,
	af_11025_16b_2ch = 8,
	af_16000_8b_1ch = 9,
	af_16000_8b_2ch = 10,
	af_16000_16b_1ch = 11,
	af_16000_16b_2ch = 12,
	af_22050_8b_1ch = 13,
	af_22050_8b_2ch = 14,
	af_22050_16b_1ch = 15,
	af_22050_16b_2ch = 16,
	af_32000_8b_1ch = 17,
	af_32000_8b_2ch = 18,
	af_32000_16b_1ch = 19,
	af_32000_16b_2ch = 20,
	af_44100_8b_1ch = 21,
	af_44100_8b_2ch = 22,
	af_44100_16b_1ch = 23,
	af_44100_16b_2ch = 24,
	af_48000_8b_1ch = 25,
	af_48000_8b_2ch = 26,
	af_48000_16b_1ch = 27,
	af_48000_16b_2ch = 28
};

public enum TAudioSource {
	
	as_Default = 0,
	as_UseExternalAudio = 1
	
};

public enum TAuthenticationType {
	
	at_PublishingPoint = 0,
	at_IPCamera = 1,
	at_StreamingUrl = 2
	
};

public enum TBorderStyle {
	
	bsNone = 0,
	bsSingle = 1
	
};

public enum TCameraControl {
	
	cc_Pan = 0,
	cc_Tilt = 1,
	cc_Roll = 2,
	cc_Zoom = 3,
	cc_Exposure = 4,
	cc_Iris = 5,
	cc_Focus = 6
	
};

public enum TCardinalDirection {
	
	cd_North = 0,
	cd_NorthEast = 1,
	cd_East = 2,
	cd_SouthEast = 3,
	cd_South = 4,
	cd_SouthWest = 5,
	cd_West = 6,
	cd_NorthWest = 7,
	cd_Center = 8
	
};

public enum TCompressionMode {
	
	cm_NoCompression = 0,
	cm_CompressOnTheFly = 1,
	cm_CompressAfterRecording = 2
	
};

public enum TCompressionType {
	
	ct_Video = 0,
	ct_Audio = 1,
	ct_AudioVideo = 2
	
};

/// <summary>
/// cs_Down is 0, so a state that is never assigned reads as idle rather than as preview, recording,
/// playback or re-encoding.
/// </summary>
public enum TCurrentState {
	
	cs_Down = 0,
	cs_Preview = 1,
	cs_Recording = 2,
	cs_Playback = 3,
	cs_Reencoding = 4
	
};

public enum TCursors {
	
	cr_Default = 0,
	cr_None = 1,
	cr_Arrow = 2,
	cr_cross = 3,
	cr_IBeam = 4,
	cr_Size = 5,
	cr_SizeNESW = 6,
	cr_SizeNS = 7,
	cr_SizeNWSE = 8,
	cr_SizeWE = 9,
	cr_UpArrow = 10,
	cr_HourGlass = 11,
	cr_Drag = 12,
	cr_NoDrop = 13,
	cr_HSplit = 14,
	cr_VSplit = 15,
	cr_MultiDrag = 16,
	cr_SQLWait = 17,
	cr_No = 18,
	cr_AppStart = 19,
	cr_Help = 20,
	cr_HandPoint = 21,
	cr_SizeAll = 22
	
};

/// <summary>
/// These members share the dv_ prefix with TDVSize, and dv_Play and dv_Full are both 0, so only the
/// enum type tells them apart.
/// </summary>
public enum TDVCommand {
	
	dv_Play = 0,
	dv_Stop = 1,
	dv_Freeze = 2,
	dv_Thaw = 3,
	dv_Ff = 4,
	dv_Rew = 5,
	dv_Record = 6,
	dv_RecordFreeze = 7,
	dv_RecordStrobe = 8,
	dv_StepFwd = 9,
	dv_StepRev = 10,
	dv_ModeShuttle = 11,
	dv_PlayFastestFwd = 12,
	dv_PlaySlowestFwd = 13,
	dv_PlayFastestRev = 14,
	dv_PlaySlowestRev = 15
	
};

public enum TDVSize {
	
	dv_Full = 0,
	dv_Half = 1,
	dv_Quarter = 2,
	dv_DC = 3
	
};

public enum TDVVideoFormat {
	
	dvf_Default = 0,
	dvf_DVSD = 1,
	dvf_DVHD = 2,
	dvf_DVSL = 3
	
};

public enum TDVVideoStandard {
	
	dvs_Default = 0,
	dvs_PAL = 1,
	dvs_NTSC = 2
	
};

public enum TDragAction {
	
	dsDragEnter = 0,
	dsDragLeave = 1,
	dsDragMove = 2
	
};

public enum TFileSort {
	
	fs_TimeAsc = 0,
	fs_TimeDesc = 1,
	fs_NameAsc = 2,
	fs_NameDesc = 3
	
};

/// <summary>
/// ft_Unknown is 14, not 0. A field that is never set therefore reads as ft_VideoInfo rather than
/// as unknown.
/// </summary>
public enum TFormatType {
	
	ft_VideoInfo = 0,
	ft_VideoInfo2 = 1,
	ft_DvInfo = 2,
	ft_Mpeg1Video = 3,
	ft_Mpeg2Video = 4,
	ft_Mpeg1Stream = 5,
	ft_Mpeg2Stream = 6,
	ft_MpegStreamType = 7,
	ft_MpegCustom = 8,
	ft_WaveFormatEx = 9,
	ft_Mpeg1Audio = 10,
	ft_Mpeg2Audio = 11,
	ft_Mpeg3Audio = 12,
	ft_OGG = 13,
	ft_Unknown = 14
	
};

public enum TFrameCaptureDest {
	
	fc_TBitmap = 0,
	fc_BmpFile = 1,
	fc_JpegFile = 2,
	fc_Clipboard = 3
	
};

/// <summary>
/// The zero member is fg_BothStreams, so an unset grabber setting takes frames from both streams.
/// Turning the grabber off needs fg_Disabled, which is 3.
/// </summary>
public enum TFrameGrabber {
	
	fg_BothStreams = 0,
	fg_PreviewStream = 1,
	fg_CaptureStream = 2,
	fg_Disabled = 3
	
};

public enum TFrameGrabberRGBFormat {
	
	fgf_Default = 0,
	fgf_RGB32 = 1,
	fgf_RGB24 = 2,
	fgf_RGB565 = 3,
	fgf_RGB555 = 4,
	fgf_RGB8 = 5
	
};

/// <summary>
/// The IDs fall into four groups: the counters 0 and 1, sample-time parts 2 to 6, DV time code 7 to
/// 12 and DV date-time 13 to 19. Each DV group opens with an IsAvailable entry.
/// </summary>
public enum TFrameInfoId {
	
	fi_FrameNumber = 0,
	fi_DroppedFrameCount = 1,
	fi_SampleTime_Hour = 2,
	fi_SampleTime_Min = 3,
	fi_SampleTime_Sec = 4,
	fi_SampleTime_Hs = 5,
	fi_SampleTime_TotalMin = 6,
	fi_DVTimeCode_IsAvailable = 7,
	fi_DVTimeCode_Hour = 8,
	fi_DVTimeCode_Min = 9,
	fi_DVTimeCode_Sec = 10,
	fi_DVTimeCode_Ff = 11,
	fi_DVTimeCode_TrackNumber = 12,
	fi_DVDateTime_IsAvailable = 13,
	fi_DVDateTime_Year = 14,
	fi_DVDateTime_Month = 15,
	fi_DVDateTime_Day = 16,
	fi_DVDateTime_Hour = 17,
	fi_DVDateTime_Min = 18,
	fi_DVDateTime_Sec = 19
	
};

public enum TGraphState {
	
	gs_Stopped = 0,
	gs_Paused = 1,
	gs_Running = 2
	
};

/// <summary>
/// Named attributes take 0 to 17. The entries from 18 to 36 use four-letter tags as they stand.
/// </summary>
public enum THeaderAttribute {
	
	ha_Title = 0,
	ha_Description = 1,
	ha_Author = 2,
	ha_Copyright = 3,
	ha_AlbumArtist = 4,
	ha_AlbumTitle = 5,
	ha_Composer = 6,
	ha_ContentDistributor = 7,
	ha_Director = 8,
	ha_EncodingTime = 9,
	ha_Genre = 10,
	ha_Language = 11,
	ha_ParentalRating = 12,
	ha_Producer = 13,
	ha_Provider = 14,
	ha_ToolName = 15,
	ha_ToolVersion = 16,
	ha_Writer = 17,
	ha_IARL = 18,
	ha_ICMS = 19,
	ha_ICMT = 20,
	ha_ICRD = 21,
	ha_ICRP = 22,
	ha_IDIM = 23,
	ha_IDPI = 24,
	ha_IENG = 25,
	ha_IGNR = 26,
	ha_IKEY = 27,
	ha_ILGT = 28,
	ha_IMED = 29,
	ha_IPLT = 30,
	ha_IPRD = 31,
	ha_ISFT = 32,
	ha_ISHP = 33,
	ha_ISRC = 34,
	ha_ISRF = 35,
	ha_ITCH = 36
	
};

public enum TIPCameraSetting {
	
	ips_ConnectionTimeout = 0,
	ips_ReceiveTimeout = 1
	
};

/// <summary>
/// jpBestQuality is 0, so quality rather than speed is the default of an unset field.
/// </summary>
public enum TJPEGPerformance {
	
	jpBestQuality = 0,
	jpBestSpeed = 1
	
};

}
