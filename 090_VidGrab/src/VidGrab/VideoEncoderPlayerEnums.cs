/*
 * Declares the VidGrab option enums as plain integer-backed types. Each member is pinned to an
 * explicit value that counts up from zero without gaps. Nothing here holds state or behavior: a
 * setting is chosen by name and travels as its number, so the number behind each name must stay
 * stable, not its place in the list. Two regions open before the namespace and both close after
 * it, wrapping every enum in one collapsible block.
 */
#region IVideoEncoderPlayerEvents Events

#region EVideoEncoderPlayer Enums

namespace VidGrab
{
public enum TLogoLayout {
	
	lg_Centered = 0,
	lg_Stretched = 1,
	lg_Repeated = 2,
	lg_TopLeft = 3,
	lg_TopRight = 4,
	lg_BottomLeft = 5,
	lg_BottomRight = 6,
	lg_Boxed = 7
	
};

public enum TMiscDeviceControl {
	
	mdc_GPIO = 0,
	mdc_VPD = 1,
	mdc_VPD_Data = 2
	
};

public enum TMouseButton {
	
	mbLeft = 0,
	mbRight = 1,
	mbMiddle = 2
	
};

public enum TMpegStreamType {
	
	mpst_Default = 0,
	mpst_Program = 1,
	mpst_Program_DVD = 2,
	mpst_Program_DVD_MC = 3,
	mpst_Program_SVCD = 4,
	mpst_MPEG1 = 5,
	mpst_MPEG1_VCD = 6
	
};

public enum TMultiplexedRole {
	
	mr_NotMultiplexed = 0,
	mr_MultiplexedMosaic4 = 1,
	mr_MultiplexedMosaic16 = 2,
	mr_MultiplexedMaster = 3,
	mr_MultiplexedSlave = 4
	
};

public enum TNetworkStreaming {
	
	ns_Disabled = 0,
	ns_ASFDirectNetworkStreaming = 1,
	ns_ASFStreamingToPublishingPoint = 2
	
};

public enum TNetworkStreamingType {
	
	nst_AudioVideoStreaming = 0,
	nst_VideoStreaming = 1,
	nst_AudioStreaming = 2
	
};

public enum TNotificationMethod {
	
	nm_Timer = 0,
	nm_Thread = 1
	
};

public enum TPin_Direction {
	
	PINDIR_INPUT = 0,
	PINDIR_OUTPUT = 1
	
};

/// <summary>
/// An unset field or default(TPlayerState) reads as ps_Closed, because that is the zero member. The
/// three download states take 7 to 9, after every playback state.
/// </summary>
public enum TPlayerState {
	
	ps_Closed = 0,
	ps_Stopped = 1,
	ps_Paused = 2,
	ps_Playing = 3,
	ps_PlayingBackward = 4,
	ps_FastForwarding = 5,
	ps_FastRewinding = 6,
	ps_Downloading = 7,
	ps_DownloadCompleted = 8,
	ps_DownloadCancelled = 9
	
};

public enum TRGBSelector {
	
	rs_Red = 0,
	rs_Green = 1,
	rs_Blue = 2
	
};

public enum TRawSampleCaptureLocation {
	
	rl_SourceFormat = 0,
	rl_AfterCompression = 1
	
};

public enum TRecordingSize {
	
	rs_Default = 0,
	rs_HalfSize = 1,
	rs_QuarterSize = 2
	
};

public enum TRecordingTimer {
	
	rt_Disabled = 0,
	rt_RecordToNewFile = 1,
	rt_StopRecording = 2,
	rt_StartRecording = 3
	
};

public enum TRegistryRoot {
	
	RR_HKEY_CURRENT_USER = 0,
	RR_HKEY_LOCAL_MACHINE = 1
	
};

public enum TSyncPreview {
	
	sp_Auto = 0,
	sp_Disabled = 1,
	sp_Enabled = 2
	
};

public enum TTVChannelInfo {
	
	tci_Channel = 0,
	tci_DefaultVideoFrequency = 1,
	tci_OverriddenVideoFrequency = 2,
	tci_TunerVideoFrequency = 3,
	tci_TunerAudioFrequency = 4,
	tci_Locked = 5
	
};

public enum TTextOverlayAlign {
	
	tf_Left = 0,
	tf_Center = 1,
	tf_Right = 2
	
};

public enum TThirdPartyFilterList {
	
	tpf_VideoSource = 0,
	tpf_VideoPreview = 1,
	tpf_VideoRecording = 2,
	tpf_AudioSource = 3,
	tpf_AudioRendering = 4,
	tpf_AudioRecording = 5,
	tpf_VideoRenderer = 6,
	tpf_AudioRenderer = 7,
	tpf_ThirdPartyVideoSource = 8,
	tpf_ThirdPartyAudioSource = 9
	
};

public enum TThreadPriority {
	
	tpIdle = 0,
	tpLowest = 1,
	tpLower = 2,
	tpNormal = 3,
	tpHigher = 4,
	tpHighest = 5,
	tpTimeCritical = 6
	
};

public enum TTrackbarAction {
	
	tba_MouseDown = 0,
	tba_MouseUp = 1,
	tba_KeyDown = 2,
	tba_KeyUp = 3
	
};

/// <summary>
/// Zero is ts_Undefined, so a default value means neither false nor true. Turning a bool into this
/// type through 0 and 1 would give ts_Undefined for false and ts_False for true, so map it by name
/// instead.
/// </summary>
public enum TTriState {
	
	ts_Undefined = 0,
	ts_False = 1,
	ts_True = 2
	
};

public enum TTunerInputType {
	
	TunerInputCable = 0,
	TunerInputAntenna = 1
	
};

public enum TTunerMode {
	
	tm_TVTuner = 0,
	tm_FMRadioTuner = 1,
	tm_AMRadioTuner = 2,
	tm_DigitalSatelliteTuner = 3
	
};

public enum TVMR9ImageAdjustment {
	
	vmr9_Brightness = 0,
	vmr9_Contrast = 1,
	vmr9_Hue = 2,
	vmr9_Saturation = 3,
	vmr9_Alpha = 4
	
};

public enum TVUMeterSetting {
	
	vu_Handle = 0,
	vu_WarningPercent = 1,
	vu_PeakPercent = 2,
	vu_BkgndColor = 3,
	vu_NormalColor = 4,
	vu_WarningColor = 5,
	vu_PeakColor = 6,
	vu_TickSize = 7,
	vu_TickInterval = 8,
	vu_NeedleThickness = 9
	
};

public enum TVideoControl {
	
	vc_FlipHorizontal = 0,
	vc_FlipVertical = 1,
	vc_ExternalTriggerEnable = 2,
	vc_Trigger = 3
	
};

public enum TVideoDeinterlacing {
	
	di_Disabled = 0,
	di_HalfSize = 1,
	di_FullSize = 2,
	di_DScaler = 3,
	di_AVISynth = 4,
	di_FFDShow = 5
	
};

public enum TVideoQuality {
	
	vq_Brightness = 0,
	vq_Contrast = 1,
	vq_Hue = 2,
	vq_Saturation = 3,
	vq_Sharpness = 4,
	vq_Gamma = 5,
	vq_ColorEnable = 6,
	vq_WhiteBalance = 7,
	vq_BacklightCompensation = 8,
	vq_Gain = 9
	
};

/// <summary>
/// The zero member is vr_AutoSelect, so a renderer that is never set reads as automatic selection,
/// while vr_None sits last at 6.
/// </summary>
public enum TVideoRenderer {
	
	vr_AutoSelect = 0,
	vr_VMR9 = 1,
	vr_VMR7 = 2,
	vr_StandardRenderer = 3,
	vr_OverlayRenderer = 4,
	vr_RecordingPriority = 5,
	vr_None = 6
	
};

public enum TVideoRendererExternal {
	
	vre_None = 0,
	vre_Matrox_PRO = 1,
	vre_Decklink_SD = 2,
	vre_Decklink_Extreme = 3,
	vre_Pinnacle_MovieBoard = 4
	
};

/// <summary>
/// The four fixed angles take 0 to 3, and each mirrored form is its plain angle plus 4. For
/// example, rt_90_deg is 1 and rt_90_deg_mirror is 5. The custom angle breaks that step, with 8
/// plain and 9 mirrored.
/// </summary>
public enum TVideoRotation {
	
	rt_0_deg = 0,
	rt_90_deg = 1,
	rt_180_deg = 2,
	rt_270_deg = 3,
	rt_0_deg_mirror = 4,
	rt_90_deg_mirror = 5,
	rt_180_deg_mirror = 6,
	rt_270_deg_mirror = 7,
	rt_custom_angle = 8,
	rt_custom_angle_mirror = 9
	
};

public enum TVideoSource {
	
	vs_VideoCaptureDevice = 0,
	vs_ScreenRecording = 1,
	vs_VideoFileOrURL = 2,
	vs_JPEGsOrBitmaps = 3,
	vs_IPCamera = 4,
	vs_Mixer = 5,
	vs_VideoFromImages = 6,
	vs_ThirdPartyFilter = 7
	
};

public enum TVuMeter {
	
	vu_Disabled = 0,
	vu_Analog = 1,
	vu_Bargraph = 2
	
};

}
#endregion
#endregion
