/*
 * Declares only enumeration types, with no logic, naming the choices other code can pass around:
 * logo layout, player state, tuner mode, renderer, rotation, video source and similar settings. No
 * member is given an explicit value, so each member's underlying int is its zero-based position in
 * its list, and the default value of every type here is its first member. Several types reuse the
 * same member prefix, which compiles because enum members are scoped to their type and are always
 * written qualified.
 */
namespace VidGrabNoForm
{
    /// <summary>
    /// lg_Centered is 0 and lg_Boxed is 7; inserting a member anywhere but the end shifts the int
    /// value of every member after it.
    /// </summary>
    public enum TLogoLayout
    {
        lg_Centered,
        lg_Stretched,
        lg_Repeated,
        lg_TopLeft,
        lg_TopRight,
        lg_BottomLeft,
        lg_BottomRight,
        lg_Boxed
    }

    public enum TMiscDeviceControl
    {
        mdc_GPIO,
        mdc_VPD,
        mdc_VPD_Data
    }

    public enum TMouseButton
    {
        mbLeft,
        mbRight,
        mbMiddle
    }

    public enum TMpegStreamType
    {
        mpst_Default,
        mpst_Program,
        mpst_Program_DVD,
        mpst_Program_DVD_MC,
        mpst_Program_SVCD,
        mpst_MPEG1,
        mpst_MPEG1_VCD
    }

    public enum TMultiplexedRole
    {
        mr_NotMultiplexed,
        mr_MultiplexedMosaic4,
        mr_MultiplexedMosaic16,
        mr_MultiplexedMaster,
        mr_MultiplexedSlave
    }

    public enum TNetworkStreaming
    {
        ns_Disabled,
        ns_ASFDirectNetworkStreaming,
        ns_ASFStreamingToPublishingPoint
    }

    public enum TNetworkStreamingType
    {
        nst_AudioVideoStreaming,
        nst_VideoStreaming,
        nst_AudioStreaming
    }

    public enum TNotificationMethod
    {
        nm_Timer,
        nm_Thread
    }

    public enum TPin_Direction
    {
        PINDIR_INPUT,
        PINDIR_OUTPUT
    }

    /// <summary>
    /// ps_Closed is 0, so an uninitialised field of this type reads as closed; ps_DownloadCancelled
    /// is 9.
    /// </summary>
    public enum TPlayerState
    {
        ps_Closed,
        ps_Stopped,
        ps_Paused,
        ps_Playing,
        ps_PlayingBackward,
        ps_FastForwarding,
        ps_FastRewinding,
        ps_Downloading,
        ps_DownloadCompleted,
        ps_DownloadCancelled
    }

    /// <summary>
    /// Shares the rs_ prefix with TRecordingSize: TRGBSelector.rs_Red and TRecordingSize.rs_Default
    /// are both 0, but they belong to different types and cannot be compared without a cast.
    /// </summary>
    public enum TRGBSelector
    {
        rs_Red,
        rs_Green,
        rs_Blue
    }

    public enum TRawSampleCaptureLocation
    {
        rl_SourceFormat,
        rl_AfterCompression
    }

    public enum TRecordingSize
    {
        rs_Default,
        rs_HalfSize,
        rs_QuarterSize
    }

    /// <summary>
    /// Shares the rt_ prefix with TVideoRotation, so each member must be qualified with its type
    /// name.
    /// </summary>
    public enum TRecordingTimer
    {
        rt_Disabled,
        rt_RecordToNewFile,
        rt_StopRecording,
        rt_StartRecording
    }

    public enum TRegistryRoot
    {
        RR_HKEY_CURRENT_USER,
        RR_HKEY_LOCAL_MACHINE
    }

    public enum TSyncPreview
    {
        sp_Auto,
        sp_Disabled,
        sp_Enabled
    }

    public enum TTVChannelInfo
    {
        tci_Channel,
        tci_DefaultVideoFrequency,
        tci_OverriddenVideoFrequency,
        tci_TunerVideoFrequency,
        tci_TunerAudioFrequency,
        tci_Locked
    }

    public enum TTextOverlayAlign
    {
        tf_Left,
        tf_Center,
        tf_Right
    }

    public enum TThirdPartyFilterList
    {
        tpf_VideoSource,
        tpf_VideoPreview,
        tpf_VideoRecording,
        tpf_AudioSource,
        tpf_AudioRendering,
        tpf_AudioRecording,
        tpf_VideoRenderer,
        tpf_AudioRenderer,
        tpf_ThirdPartyVideoSource,
        tpf_ThirdPartyAudioSource
    }

    /// <summary>
    /// Values run from tpIdle at 0 to tpTimeCritical at 6.
    /// </summary>
    public enum TThreadPriority
    {
        tpIdle,
        tpLowest,
        tpLower,
        tpNormal,
        tpHigher,
        tpHighest,
        tpTimeCritical
    }

    public enum TTrackbarAction
    {
        tba_MouseDown,
        tba_MouseUp,
        tba_KeyDown,
        tba_KeyUp
    }

    /// <summary>
    /// ts_Undefined is 0 and the default, ts_False is 1 and ts_True is 2, so casting a bool-style 1
    /// to this type yields ts_False, not ts_True.
    /// </summary>
    public enum TTriState
    {
        ts_Undefined,
        ts_False,
        ts_True
    }

    public enum TTunerInputType
    {
        TunerInputCable,
        TunerInputAntenna
    }

    public enum TTunerMode
    {
        tm_TVTuner,
        tm_FMRadioTuner,
        tm_AMRadioTuner,
        tm_DigitalSatelliteTuner
    }

    public enum TVMR9ImageAdjustment
    {
        vmr9_Brightness,
        vmr9_Contrast,
        vmr9_Hue,
        vmr9_Saturation,
        vmr9_Alpha
    }

    /// <summary>
    /// Shares the vu_ prefix with TVuMeter; vu_Handle and vu_Disabled are both 0 in their own
    /// types.
    /// </summary>
    public enum TVUMeterSetting
    {
        vu_Handle,
        vu_WarningPercent,
        vu_PeakPercent,
        vu_BkgndColor,
        vu_NormalColor,
        vu_WarningColor,
        vu_PeakColor,
        vu_TickSize,
        vu_TickInterval,
        vu_NeedleThickness
    }

    public enum TVideoControl
    {
        vc_FlipHorizontal,
        vc_FlipVertical,
        vc_ExternalTriggerEnable,
        vc_Trigger
    }

    public enum TVideoDeinterlacing
    {
        di_Disabled,
        di_HalfSize,
        di_FullSize,
        di_DScaler,
        di_AVISynth,
        di_FFDShow
    }

    public enum TVideoQuality
    {
        vq_Brightness,
        vq_Contrast,
        vq_Hue,
        vq_Saturation,
        vq_Sharpness,
        vq_Gamma,
        vq_ColorEnable,
        vq_WhiteBalance,
        vq_BacklightCompensation,
        vq_Gain
    }

    /// <summary>
    /// The default is vr_AutoSelect at 0; vr_None is last at 6.
    /// </summary>
    public enum TVideoRenderer
    {
        vr_AutoSelect,
        vr_VMR9,
        vr_VMR7,
        vr_StandardRenderer,
        vr_OverlayRenderer,
        vr_RecordingPriority,
        vr_None
    }

    public enum TVideoRendererExternal
    {
        vre_None,
        vre_Matrox_PRO,
        vre_Decklink_SD,
        vre_Decklink_Extreme,
        vre_Pinnacle_MovieBoard
    }

    /// <summary>
    /// Each fixed mirrored angle is its plain angle plus 4, for example rt_90_deg is 1 and
    /// rt_90_deg_mirror is 5; rt_custom_angle is 8 and rt_custom_angle_mirror is 9.
    /// </summary>
    public enum TVideoRotation
    {
        rt_0_deg,
        rt_90_deg,
        rt_180_deg,
        rt_270_deg,
        rt_0_deg_mirror,
        rt_90_deg_mirror,
        rt_180_deg_mirror,
        rt_270_deg_mirror,
        rt_custom_angle,
        rt_custom_angle_mirror
    }

    /// <summary>
    /// vs_VideoCaptureDevice is 0, so an unset field of this type means a capture device.
    /// </summary>
    public enum TVideoSource
    {
        vs_VideoCaptureDevice,
        vs_ScreenRecording,
        vs_VideoFileOrURL,
        vs_JPEGsOrBitmaps,
        vs_IPCamera,
        vs_Mixer,
        vs_VideoFromImages,
        vs_ThirdPartyFilter
    }

    /// <summary>
    /// vu_Disabled is 0, so the default of this type is the disabled setting.
    /// </summary>
    public enum TVuMeter
    {
        vu_Disabled,
        vu_Analog,
        vu_Bargraph
    }
}
