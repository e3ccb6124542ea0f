/*
 * Exposes a native video engine through a WinForms UserControl: almost every member forwards to an
 * underscore-prefixed function and passes the m_VideoGrabber field first, so each call acts on
 * this control's engine instance. Numbers, enums and bools come back exactly as the engine returns
 * them. Strings come back as pointers and are turned into .NET strings by IntPtToStr before the
 * getter returns. Nothing is cached in the control, so every property read is a fresh engine call,
 * and two reads in a row can differ. None of the wrappers checks m_VideoGrabber or its arguments
 * first, so all validation and failure reporting rests on what the engine returns.
 */
namespace VidGrab;
using System;
using System.Windows.Forms;
using System.Drawing;

public partial class VideoGrabber : System.Windows.Forms.UserControl, IDisposable
{
    #region Base Overrides
    #region BackColor
    /// <summary>
    /// BackColor is hidden from the designer's property grid. Because its setter calls into the
    /// engine, a value set in code or in InitializeComponent is forwarded as soon as the property
    /// is assigned.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override System.Drawing.Color BackColor
    {
        // The getter returns only the WinForms base value and does not read the color back from
        // the engine. In the setter, Color.Red gives ToArgb() = unchecked((int)0xFFFF0000) =
        // -65536, because alpha sits in the top byte, so any fully opaque color reaches the engine
        // as a negative int.
        get { return base.BackColor; }
        // The base color is stored first, then the same color goes to the engine's background
        // color setter as a packed ARGB integer from Color.ToArgb(). This is the only base
        // override here that reaches the engine.
        set { base.BackColor = value; _SetBackgroundColor(m_VideoGrabber, value.ToArgb()); }
    }
    #endregion
    #region ForeColor
    /// <summary>
    /// ForeColor stays visible in the designer. It only updates the WinForms base value and is
    /// never forwarded to the engine.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    public override System.Drawing.Color ForeColor
    {
        get { return base.ForeColor; }
        set { base.ForeColor = value; }
    }
    #endregion
    #endregion
    #region General Methods
    /// <summary>
    /// All fourteen font values are forwarded in the order received, after the handle, in the same
    /// order as the arguments of GDI's CreateFont. The bool is the engine's own result; the wrapper
    /// does no range checks on height, weight or the character set and precision codes.
    /// </summary>
    public bool TextOverlay_CreateCustomFont(int fHeight, int fWidth, int fEscapement, int fOrientation, int fWeight, bool fItalic, bool fUnderline, bool fStrikeOut, uint fCharSet, uint fOutputPrecision, uint fClipPrecision, uint fQuality, uint fPitchAndFamily, string FontFacename)
    {
        return _TextOverlay_CreateCustomFont(m_VideoGrabber, fHeight, fWidth, fEscapement, fOrientation, fWeight, fItalic, fUnderline, fStrikeOut, fCharSet, fOutputPrecision, fClipPrecision, fQuality, fPitchAndFamily, FontFacename);
    }
    /// <summary>
    /// Location picks which filter list is changed, and GUIDString is the key that Enable,
    /// RemoveFromList and ShowDialog later use together with the same Location. OptionalDLLFilePath
    /// and FilterName are sent only on this call, so they can't be changed later through those
    /// methods.
    /// </summary>
    public bool ThirdPartyFilter_AddToList(TThirdPartyFilterList Location, string GUIDString, string OptionalDLLFilePath, string FilterName, bool Enable, bool CanSaveFilterState)
    {
        return _ThirdPartyFilter_AddToList(m_VideoGrabber, Location, GUIDString, OptionalDLLFilePath, FilterName, Enable, CanSaveFilterState);
    }
    /// <summary>
    /// Unlike the other filter calls, this one takes no Location, so at this level it isn't limited
    /// to one list.
    /// </summary>
    public bool ThirdPartyFilter_ClearList()
    {
        return _ThirdPartyFilter_ClearList(m_VideoGrabber);
    }
    public bool ThirdPartyFilter_Enable(TThirdPartyFilterList Location, string GUIDString, bool Enable)
    {
        return _ThirdPartyFilter_Enable(m_VideoGrabber, Location, GUIDString, Enable);
    }
    /// <summary>
    /// Removal is addressed by the same Location and GUIDString pair given to AddToList. The string
    /// is passed as is, with no normalising of case or braces in this wrapper.
    /// </summary>
    public bool ThirdPartyFilter_RemoveFromList(TThirdPartyFilterList Location, string GUIDString)
    {
        return _ThirdPartyFilter_RemoveFromList(m_VideoGrabber, Location, GUIDString);
    }
    public bool ThirdPartyFilter_ShowDialog(TThirdPartyFilterList Location, string GUIDString)
    {
        return _ThirdPartyFilter_ShowDialog(m_VideoGrabber, Location, GUIDString);
    }
    /// <summary>
    /// Takes no channel argument, so it applies to every override set through
    /// TVSetChannelFrequencyOverride, not to a single channel.
    /// </summary>
    public bool TVClearFrequencyOverrides()
    {
        return _TVClearFrequencyOverrides(m_VideoGrabber);
    }
    /// <summary>
    /// Both bounds are passed by ref, so whatever the engine writes lands in the caller's
    /// variables; check the bool before trusting them. The results fit the MinChannel and
    /// MaxChannel arguments of TVStartAutoScanChannels.
    /// </summary>
    public bool TVGetMinMaxChannels(ref int MinChannel, ref int MaxChannel)
    {
        return _TVGetMinMaxChannels(m_VideoGrabber, ref MinChannel, ref MaxChannel);
    }
    /// <summary>
    /// Returns an int, not a bool like its neighbours. The frequency is an int in hertz, so 55.25
    /// MHz is passed as 55250000; an int can hold up to 2147483647, which is about 2.147 GHz.
    /// </summary>
    public int TVSetChannelFrequencyOverride(int TVChannel, int FrequencyInHz)
    {
        return _TVSetChannelFrequencyOverride(m_VideoGrabber, TVChannel, FrequencyInHz);
    }
    public bool TVStartAutoScan()
    {
        return _TVStartAutoScan(m_VideoGrabber);
    }
    /// <summary>
    /// The channel range and interval go through unchanged; nothing here checks that MinChannel
    /// &lt;= MaxChannel or that Interval_ms is positive.
    /// </summary>
    public bool TVStartAutoScanChannels(int MinChannel, int MaxChannel, int Interval_ms)
    {
        return _TVStartAutoScanChannels(m_VideoGrabber, MinChannel, MaxChannel, Interval_ms);
    }
    /// <summary>
    /// TVStopAutoScan and the two start methods each return the engine's bool. IsTVAutoTuneRunning
    /// is the property that reads the running state.
    /// </summary>
    public bool TVStopAutoScan()
    {
        return _TVStopAutoScan(m_VideoGrabber);
    }
    /// <summary>
    /// Returns nothing, so this wrapper cannot tell the caller whether a size was found or applied.
    /// </summary>
    public void UseNearestVideoSize(int PreferredWidth, int PreferredHeight, bool Stretch)
    {
        _UseNearestVideoSize(m_VideoGrabber, PreferredWidth, PreferredHeight, Stretch);
    }
    /// <summary>
    /// The VDEC getters hand back their reading through an out int, and the bool reports only
    /// whether the call succeeded. The values are ints even where a name suggests on/off, so
    /// compare them as numbers.
    /// </summary>
    public bool VDECGetHorizontalLocked(out int plLocked)
    {
        return _VDECGetHorizontalLocked(m_VideoGrabber, out plLocked);
    }
    public bool VDECGetNumberOfLines(out int plNumberOfLines)
    {
        return _VDECGetNumberOfLines(m_VideoGrabber, out plNumberOfLines);
    }
    public bool VDECGetOutputEnable(out int plOutputEnable)
    {
        return _VDECGetOutputEnable(m_VideoGrabber, out plOutputEnable);
    }
    public bool VDECGetVCRHorizontalLocking(out int plVCRHorizontalLocking)
    {
        return _VDECGetVCRHorizontalLocking(m_VideoGrabber, out plVCRHorizontalLocking);
    }
    /// <summary>
    /// The Put counterparts take plain ints, matching the ints the VDEC getters return, so a value
    /// read from VDECGetOutputEnable can be passed straight back.
    /// </summary>
    public bool VDECPutOutputEnable(int lOutputEnable)
    {
        return _VDECPutOutputEnable(m_VideoGrabber, lOutputEnable);
    }
    public bool VDECPutTVFormat(int lAnalogVideoStandard)
    {
        return _VDECPutTVFormat(m_VideoGrabber, lAnalogVideoStandard);
    }
    public bool VDECPutVCRHorizontalLocking(int lVCRHorizontalLocking)
    {
        return _VDECPutVCRHorizontalLocking(m_VideoGrabber, lVCRHorizontalLocking);
    }
    /// <summary>
    /// Each Index method sends a name string and returns the engine's int for it. No not-found
    /// value is tested here, so callers must handle whatever the engine returns for an unknown
    /// name.
    /// </summary>
    public int VideoCompressorIndex(string Value)
    {
        return _VideoCompressorIndex(m_VideoGrabber, Value);
    }
    public int VideoDeviceIndex(string Value)
    {
        return _VideoDeviceIndex(m_VideoGrabber, Value);
    }
    public int VideoFormatIndex(string Value)
    {
        return _VideoFormatIndex(m_VideoGrabber, Value);
    }
    /// <summary>
    /// Takes no arguments and returns the engine's bool.
    /// </summary>
    public bool VideoFromImages_CreateSetOfBitmaps()
    {
        return _VideoFromImages_CreateSetOfBitmaps(m_VideoGrabber);
    }
    public int VideoInputIndex(string Value)
    {
        return _VideoInputIndex(m_VideoGrabber, Value);
    }
    /// <summary>
    /// Of the VideoQuality family, only VideoQualityAuto returns a bool; Default, Max, Min, Step
    /// and Value each return an int for the same TVideoQuality Setting. No clamping of a value to
    /// Min/Max/Step happens in these wrappers.
    /// </summary>
    public bool VideoQualityAuto(TVideoQuality Setting)
    {
        return _VideoQualityAuto(m_VideoGrabber, Setting);
    }
    public int VideoQualityDefault(TVideoQuality Setting)
    {
        return _VideoQualityDefault(m_VideoGrabber, Setting);
    }
    public int VideoQualityMax(TVideoQuality Setting)
    {
        return _VideoQualityMax(m_VideoGrabber, Setting);
    }
    public int VideoQualityMin(TVideoQuality Setting)
    {
        return _VideoQualityMin(m_VideoGrabber, Setting);
    }
    public int VideoQualityStep(TVideoQuality Setting)
    {
        return _VideoQualityStep(m_VideoGrabber, Setting);
    }
    public int VideoQualityValue(TVideoQuality Setting)
    {
        return _VideoQualityValue(m_VideoGrabber, Setting);
    }
    public int VideoSizeIndex(string Value)
    {
        return _VideoSizeIndex(m_VideoGrabber, Value);
    }
    public int VideoSubtypeIndex(string Value)
    {
        return _VideoSubtypeIndex(m_VideoGrabber, Value);
    }
    /// <summary>
    /// Both strings are forwarded untouched; the bool is the engine's result.
    /// </summary>
    public bool WriteScriptCommand(string ScriptType, string ScriptArgument)
    {
        return _WriteScriptCommand(m_VideoGrabber, ScriptType, ScriptArgument);
    }
    #endregion
    #region Read Only Properties
    /// <summary>
    /// The list string and its Count are separate engine calls, so they are read at different
    /// moments. If the device set changes between the two reads, they can disagree. The same holds
    /// for every list/Count pair below.
    /// </summary>
    public string AnalogVideoStandards
    {
        get { return IntPtToStr(_GetAnalogVideoStandards(m_VideoGrabber)); }
    }
    public int AnalogVideoStandardsCount
    {
        get { return _GetAnalogVideoStandardsCount(m_VideoGrabber); }
    }
    public string ASFProfiles
    {
        get { return IntPtToStr(_GetASFProfiles(m_VideoGrabber)); }
    }
    public int ASFProfilesCount
    {
        get { return _GetASFProfilesCount(m_VideoGrabber); }
    }
    /// <summary>
    /// Though this sits among the read-only members, it has a setter that writes straight to the
    /// engine, as do AudioInputBalance, AudioVolume, BufferCount and several others further down.
    /// </summary>
    public int AudioBalance
    {
        get { return _GetAudioBalance(m_VideoGrabber); }
        set { _SetAudioBalance(m_VideoGrabber, value); }
    }
    public string AudioCompressorName
    {
        get { return IntPtToStr(_GetAudioCompressorName(m_VideoGrabber)); }
    }
    public string AudioCompressors
    {
        get { return IntPtToStr(_GetAudioCompressors(m_VideoGrabber)); }
    }
    public int AudioCompressorsCount
    {
        get { return _GetAudioCompressorsCount(m_VideoGrabber); }
    }
    public int AudioInputBalance
    {
        get { return _GetAudioInputBalance(m_VideoGrabber); }
        set { _SetAudioInputBalance(m_VideoGrabber, value); }
    }
    public int AudioInputLevel
    {
        get { return _GetAudioInputLevel(m_VideoGrabber); }
        set { _SetAudioInputLevel(m_VideoGrabber, value); }
    }
    public bool AudioInputMono
    {
        get { return _GetAudioInputMono(m_VideoGrabber); }
        set { _SetAudioInputMono(m_VideoGrabber, value); }
    }
    public string AudioInputs
    {
        get { return IntPtToStr(_GetAudioInputs(m_VideoGrabber)); }
    }
    public int AudioInputsCount
    {
        get { return _GetAudioInputsCount(m_VideoGrabber); }
    }
    public string AudioDeviceName
    {
        get { return IntPtToStr(_GetAudioDeviceName(m_VideoGrabber)); }
    }
    public string AudioDevices
    {
        get { return IntPtToStr(_GetAudioDevices(m_VideoGrabber)); }
    }
    public int AudioDevicesCount
    {
        get { return _GetAudioDevicesCount(m_VideoGrabber); }
    }
    public string AudioFormats
    {
        get { return IntPtToStr(_GetAudioFormats(m_VideoGrabber)); }
    }
    public string AudioRendererName
    {
        get { return IntPtToStr(_GetAudioRendererName(m_VideoGrabber)); }
    }
    public string AudioRenderers
    {
        get { return IntPtToStr(_GetAudioRenderers(m_VideoGrabber)); }
    }
    public int AudioRenderersCount
    {
        get { return _GetAudioRenderersCount(m_VideoGrabber); }
    }
    public int AudioVolume
    {
        get { return _GetAudioVolume(m_VideoGrabber); }
        set { _SetAudioVolume(m_VideoGrabber, value); }
    }
    public int BufferCount
    {
        get { return _GetBufferCount(m_VideoGrabber); }
        set { _SetBufferCount(m_VideoGrabber, value); }
    }
    /// <summary>
    /// Each read asks the engine again, so polling this in a loop makes one native call per
    /// iteration.
    /// </summary>
    public bool Busy
    {
        get { return _GetBusy(m_VideoGrabber); }
    }
    /// <summary>
    /// Comes back as a double, unlike the long frame counters.
    /// </summary>
    public double RecordingDuration
    {
        get { return _GetRecordingDuration(m_VideoGrabber); }
    }
    public string RecordingFourCC
    {
        get { return IntPtToStr(_GetRecordingFourCC(m_VideoGrabber)); }
    }
    public int Cropping_YMax
    {
        get { return _GetCropping_YMax(m_VideoGrabber); }
    }
    public int Cropping_XMax
    {
        get { return _GetCropping_XMax(m_VideoGrabber); }
    }
    public double CurrentFrameRate
    {
        get { return _GetCurrentFrameRate(m_VideoGrabber); }
    }
    public TCurrentState CurrentState
    {
        get { return _GetCurrentState(m_VideoGrabber); }
    }
    /// <summary>
    /// DeliveredFrames is a long, while DroppedFrames below is an int, so mixing the two in
    /// arithmetic widens to long.
    /// </summary>
    public long DeliveredFrames
    {
        get { return _GetDeliveredFrames(m_VideoGrabber); }
    }
    public string DirectShowFilters
    {
        get { return IntPtToStr(_GetDirectShowFilters(m_VideoGrabber)); }
    }
    public int DirectShowFiltersCount
    {
        get { return _GetDirectShowFiltersCount(m_VideoGrabber); }
    }
    public int Display_VideoHeight
    {
        get { return _GetDisplay_VideoHeight(m_VideoGrabber); }
    }
    public int Display_VideoWidth
    {
        get { return _GetDisplay_VideoWidth(m_VideoGrabber); }
    }
    /// <summary>
    /// The window handle is returned as a plain int, not an IntPtr; the DualDisplay variant below
    /// follows the same pattern.
    /// </summary>
    public int Display_VideoWindowHandle
    {
        get { return _GetDisplay_VideoWindowHandle(m_VideoGrabber); }
    }
    public int DualDisplay_VideoWindowHandle
    {
        get { return _GetDualDisplay_VideoWindowHandle(m_VideoGrabber); }
    }
    public int DroppedFrames
    {
        // The property name differs from the native call (_GetDroppedFrameCount).
        // PlayerAudioCodec, PlayerVideoCodec, IsTimeCodeReaderAvailable and TextOverlay_Selector
        // also don't match their underscore functions, so search by the call, not the property
        // name.
        get { return _GetDroppedFrameCount(m_VideoGrabber); }
    }
    public int DualDisplay_VideoHeight
    {
        get { return _GetDualDisplay_VideoHeight(m_VideoGrabber); }
    }
    public int DualDisplay_VideoWidth
    {
        get { return _GetDualDisplay_VideoWidth(m_VideoGrabber); }
    }
    public TFrameGrabberRGBFormat FrameGrabberCurrentRGBFormat
    {
        get { return _GetFrameGrabberCurrentRGBFormat(m_VideoGrabber); }
    }
    public bool HoldRecording
    {
        get { return _GetHoldRecording(m_VideoGrabber); }
        set { _SetHoldRecording(m_VideoGrabber, value); }
    }
    public int ImageOverlaySelector
    {
        get { return _GetImageOverlaySelector(m_VideoGrabber); }
        set { _SetImageOverlaySelector(m_VideoGrabber, value); }
    }
    public double ImageRatio
    {
        get { return _GetImageRatio(m_VideoGrabber); }
    }
    public bool InFrameProgressEvent
    {
        get { return _GetInFrameProgressEvent(m_VideoGrabber); }
    }
    public bool IsAnalogVideoDecoderAvailable
    {
        get { return _GetIsAnalogVideoDecoderAvailable(m_VideoGrabber); }
    }
    public bool IsAudioCrossbarAvailable
    {
        get { return _GetIsAudioCrossbarAvailable(m_VideoGrabber); }
    }
    /// <summary>
    /// Returns a TTriState rather than a bool, so a third state besides yes/no must be handled.
    /// IsPlayerAudioStreamAvailable and IsPlayerVideoStreamAvailable do the same.
    /// </summary>
    public TTriState IsAudioInputBalanceAvailable
    {
        get { return _GetIsAudioInputBalanceAvailable(m_VideoGrabber); }
    }
    public bool IsCameraControlAvailable
    {
        get { return _GetIsCameraControlAvailable(m_VideoGrabber); }
    }
    public bool IsDigitalVideoIn
    {
        get { return _GetIsDigitalVideoIn(m_VideoGrabber); }
    }
    public bool IsDVCommandAvailable
    {
        get { return _GetIsDVCommandAvailable(m_VideoGrabber); }
    }
    public bool IsHorizontalSyncLocked
    {
        get { return _GetIsHorizontalSyncLocked(m_VideoGrabber); }
    }
    public bool IsMpegStream
    {
        get { return _GetIsMpegStream(m_VideoGrabber); }
    }
    public TTriState IsPlayerAudioStreamAvailable
    {
        get { return _GetIsPlayerAudioStreamAvailable(m_VideoGrabber); }
    }
    public TTriState IsPlayerVideoStreamAvailable
    {
        get { return _GetIsPlayerVideoStreamAvailable(m_VideoGrabber); }
    }
    public bool IsRecordingPaused
    {
        get { return _GetIsRecordingPaused(m_VideoGrabber); }
    }
    public bool IsTimeCodeReaderAvailable
    {
        get { return _GetTimeCodeReaderAvailable(m_VideoGrabber); }
    }
    public bool IsTVTunerAvailable
    {
        get { return _GetIsTVTunerAvailable(m_VideoGrabber); }
    }
    public bool IsTVAutoTuneRunning
    {
        get { return _GetIsTVAutoTuneRunning(m_VideoGrabber); }
    }
    public bool IsTVAudioAvailable
    {
        get { return _GetIsTVAudioAvailable(m_VideoGrabber); }
    }
    public bool IsVideoControlAvailable
    {
        get { return _GetIsVideoControlAvailable(m_VideoGrabber); }
    }
    public bool IsVideoCrossbarAvailable
    {
        get { return _GetIsVideoCrossbarAvailable(m_VideoGrabber); }
    }
    public bool IsVideoInterlaced
    {
        get { return _GetIsVideoInterlaced(m_VideoGrabber); }
    }
    public bool IsVideoQualityAvailable
    {
        get { return _GetIsVideoQualityAvailable(m_VideoGrabber); }
    }
    public bool IsVideoPortAvailable
    {
        get { return _GetIsVideoPortAvailable(m_VideoGrabber); }
    }
    public bool IsWDMVideoDriver
    {
        get { return _GetIsWDMVideoDriver(m_VideoGrabber); }
    }
    /// <summary>
    /// The four Last_* properties each convert a pointer from the engine with IntPtToStr; no copy
    /// is kept in the control, so every read re-fetches the name.
    /// </summary>
    public string Last_BurstFrameCapture_FileName
    {
        get { return IntPtToStr(_GetLast_BurstFrameCapture_FileName(m_VideoGrabber)); }
    }
    public string Last_CaptureFrameTo_FileName
    {
        get { return IntPtToStr(_GetLast_CaptureFrameTo_FileName(m_VideoGrabber)); }
    }
    public string Last_Recording_FileName
    {
        get { return IntPtToStr(_GetLast_Recording_FileName(m_VideoGrabber)); }
    }
    public string Last_Clip_Played
    {
        get { return IntPtToStr(_GetLast_Clip_Played(m_VideoGrabber)); }
    }
    /// <summary>
    /// The ratio is a double straight from the engine; the grid counts below are separate int
    /// reads, and MotionDetector_IsGridValid is a separate bool read.
    /// </summary>
    public double MotionDetector_GlobalMotionRatio
    {
        get { return _GetMotionDetector_GlobalMotionRatio(m_VideoGrabber); }
    }
    public int MotionDetector_GridXCount
    {
        get { return _GetMotionDetector_GridXCount(m_VideoGrabber); }
    }
    public int MotionDetector_GridYCount
    {
        get { return _GetMotionDetector_GridYCount(m_VideoGrabber); }
    }
    public bool MotionDetector_IsGridValid
    {
        get { return _GetMotionDetector_IsGridValid(m_VideoGrabber); }
    }
    /// <summary>
    /// Typed as the TMpegStreamType enum in both directions, so no int cast is needed to set it.
    /// </summary>
    public TMpegStreamType MpegStreamType
    {
        get { return _GetMpegStreamType(m_VideoGrabber); }
        set { _SetMpegStreamType(m_VideoGrabber, value); }
    }
    public string MultiplexerName
    {
        get { return IntPtToStr(_GetMultiplexerName(m_VideoGrabber)); }
    }
    public string Multiplexers
    {
        get { return IntPtToStr(_GetMultiplexers(m_VideoGrabber)); }
    }
    public int MultiplexersCount
    {
        get { return _GetMultiplexersCount(m_VideoGrabber); }
    }
    public int PlaylistIndex
    {
        get { return _GetPlaylistIndex(m_VideoGrabber); }
        set { _SetPlaylistIndex(m_VideoGrabber, value); }
    }
    public string PlayerAudioCodec
    {
        get { return IntPtToStr(_GetAudioCodec(m_VideoGrabber)); }
    }
    /// <summary>
    /// Duration and positions are longs with setters, so the player can be moved by frame through
    /// PlayerFramePosition or by time through PlayerTimePosition.
    /// </summary>
    public long PlayerDuration
    {
        get { return _GetPlayerDuration(m_VideoGrabber); }
        set { _SetPlayerDuration(m_VideoGrabber, value); }
    }
    public long PlayerFrameCount
    {
        get { return _GetPlayerFrameCount(m_VideoGrabber); }
    }
    public long PlayerFramePosition
    {
        get { return _GetPlayerFramePosition(m_VideoGrabber); }
        set { _SetPlayerFramePosition(m_VideoGrabber, value); }
    }
    /// <summary>
    /// Read-only int, fetched anew on each access, so a caller watching progress has to poll it.
    /// </summary>
    public int PlayerOpenProgressPercent
    {
        get { return _GetPlayerOpenProgressPercent(m_VideoGrabber); }
    }
    public TPlayerState PlayerState
    {
        get { return _GetPlayerState(m_VideoGrabber); }
    }
    public long PlayerTimePosition
    {
        get { return _GetPlayerTimePosition(m_VideoGrabber); }
        set { _SetPlayerTimePosition(m_VideoGrabber, value); }
    }
    public double PlayerFrameRate
    {
        get { return _GetPlayerFrameRate(m_VideoGrabber); }
    }
    public string PlayerVideoCodec
    {
        get { return IntPtToStr(_GetVideoCodec(m_VideoGrabber)); }
    }
    public int RecordingBacktimedFramesCount
    {
        get { return _GetRecordingBacktimedFramesCount(m_VideoGrabber); }
        set { _SetRecordingBacktimedFramesCount(m_VideoGrabber, value); }
    }
    public bool RecordingCanPause
    {
        get { return _GetRecordingCanPause(m_VideoGrabber); }
        set { _SetRecordingCanPause(m_VideoGrabber, value); }
    }
    public int RecordingHeight
    {
        get { return _GetRecordingHeight(m_VideoGrabber); }
    }
    public int RecordingWidth
    {
        get { return _GetRecordingWidth(m_VideoGrabber); }
    }
    public int SendToDV_DeviceIndex
    {
        get { return _GetSendToDV_DeviceIndex(m_VideoGrabber); }
        set { _SetSendToDV_DeviceIndex(m_VideoGrabber, value); }
    }
    public int SpeakerBalance
    {
        get { return _GetSpeakerBalance(m_VideoGrabber); }
        set { _SetSpeakerBalance(m_VideoGrabber, value); }
    }
    public int SpeakerVolume
    {
        get { return _GetSpeakerVolume(m_VideoGrabber); }
        set { _SetSpeakerVolume(m_VideoGrabber, value); }
    }
    public string StreamingURL
    {
        get { return IntPtToStr(_GetStreamingURL(m_VideoGrabber)); }
    }
    public string SystemTempPath
    {
        get { return IntPtToStr(_GetSystemTempPath(m_VideoGrabber)); }
    }
    /// <summary>
    /// A plain int with a setter; the wrapper passes it through without checking it against
    /// anything.
    /// </summary>
    public int TextOverlay_Font
    {
        get { return _GetTextOverlay_Font(m_VideoGrabber); }
        set { _SetTextOverlay_Font(m_VideoGrabber, value); }
    }
    public int TextOverlay_Selector
    {
        get { return _GetTextOverlaySelector(m_VideoGrabber); }
        set { _SetTextOverlaySelector(m_VideoGrabber, value); }
    }
    /// <summary>
    /// Channel and country code are plain ints; the tuner input type and mode use the
    /// TTunerInputType and TTunerMode enums.
    /// </summary>
    public int TVChannel
    {
        get { return _GetTVChannel(m_VideoGrabber); }
        set { _SetTVChannel(m_VideoGrabber, value); }
    }
    public int TVCountryCode
    {
        get { return _GetTVCountryCode(m_VideoGrabber); }
        set { _SetTVCountryCode(m_VideoGrabber, value); }
    }
    public TTunerInputType TVTunerInputType
    {
        get { return _GetTVTunerInputType(m_VideoGrabber); }
        set { _SetTVTunerInputType(m_VideoGrabber, value); }
    }
    public TTunerMode TunerMode
    {
        get { return _GetTunerMode(m_VideoGrabber); }
        set { _SetTunerMode(m_VideoGrabber, value); }
    }
    public int UniqueID
    {
        get { return _GetUniqueID(m_VideoGrabber); }
    }
    public bool VCRHorizontalLocking
    {
        get { return _GetVCRHorizontalLocking(m_VideoGrabber); }
        set { _SetVCRHorizontalLocking(m_VideoGrabber, value); }
    }
    public string VideoCompressorName
    {
        get { return IntPtToStr(_GetVideoCompressorName(m_VideoGrabber)); }
    }
    public string VideoCompressors
    {
        get { return IntPtToStr(_GetVideoCompressors(m_VideoGrabber)); }
    }
    public int VideoCompressorsCount
    {
        get { return _GetVideoCompressorsCount(m_VideoGrabber); }
    }
    public string VideoFormats
    {
        get { return IntPtToStr(_GetVideoFormats(m_VideoGrabber)); }
    }
    public int VideoFormatsCount
    {
        get { return _GetVideoFormatsCount(m_VideoGrabber); }
    }
    public string VideoInputs
    {
        get { return IntPtToStr(_GetVideoInputs(m_VideoGrabber)); }
    }
    public int VideoInputsCount
    {
        get { return _GetVideoInputsCount(m_VideoGrabber); }
    }
    public string VideoDeviceName
    {
        get { return IntPtToStr(_GetVideoDeviceName(m_VideoGrabber)); }
    }
    public string VideoDevices
    {
        get { return IntPtToStr(_GetVideoDevices(m_VideoGrabber)); }
    }
    /// <summary>
    /// A separate list string from VideoDevices, fetched by its own call, so the two are not read
    /// together.
    /// </summary>
    public string VideoDevicesId
    {
        get { return IntPtToStr(_GetVideoDevicesId(m_VideoGrabber)); }
    }
    public int VideoDevicesCount
    {
        get { return _GetVideoDevicesCount(m_VideoGrabber); }
    }
    /// <summary>
    /// Plain size and the _PreferredAspectRatio size are separate engine reads; this wrapper does
    /// no scaling itself.
    /// </summary>
    public int VideoHeight
    {
        get { return _GetVideoHeight(m_VideoGrabber); }
    }
    public int VideoHeight_PreferredAspectRatio
    {
        get { return _GetVideoHeight_PreferredAspectRatio(m_VideoGrabber); }
    }
    public int VideoWidth
    {
        get { return _GetVideoWidth(m_VideoGrabber); }
    }
    public int VideoWidth_PreferredAspectRatio
    {
        get { return _GetVideoWidth_PreferredAspectRatio(m_VideoGrabber); }
    }
    public string VideoSizes
    {
        get { return IntPtToStr(_GetVideoSizes(m_VideoGrabber)); }
    }
    public int VideoSizesCount
    {
        get { return _GetVideoSizesCount(m_VideoGrabber); }
    }
    public string VideoSources
    {
        get { return IntPtToStr(_GetVideoSources(m_VideoGrabber)); }
    }
    public int VideoSourcesCount
    {
        get { return _GetVideoSourcesCount(m_VideoGrabber); }
    }
    public string VideoSubtypes
    {
        get { return IntPtToStr(_GetVideoSubtypes(m_VideoGrabber)); }
    }
    public int VideoSubtypesCount
    {
        get { return _GetVideoSubtypesCount(m_VideoGrabber); }
    }
    #endregion
    #region Read Write Properties
    /// <summary>
    /// Browsable(true) puts these properties in the designer's property grid. The grid reads values
    /// through the getters, so just showing the control in the designer calls into the engine, and
    /// editing a value there runs the setter.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    public bool AdjustOverlayAspectRatio
    {
        get { return _GetAdjustOverlayAspectRatio(m_VideoGrabber); }
        set { _SetAdjustOverlayAspectRatio(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public bool AdjustPixelAspectRatio
    {
        get { return _GetAdjustPixelAspectRatio(m_VideoGrabber); }
        set { _SetAdjustPixelAspectRatio(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public TAero Aero
    {
        get { return _GetAero(m_VideoGrabber); }
        set { _SetAero(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int AnalogVideoStandard
    {
        get { return _GetAnalogVideoStandard(m_VideoGrabber); }
        set { _SetAnalogVideoStandard(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public TApplicationPriority ApplicationPriority
    {
        get { return _GetApplicationPriority(m_VideoGrabber); }
        set { _SetApplicationPriority(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFAudioBitRate
    {
        get { return _GetASFAudioBitRate(m_VideoGrabber); }
        set { _SetASFAudioBitRate(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFAudioChannels
    {
        get { return _GetASFAudioChannels(m_VideoGrabber); }
        set { _SetASFAudioChannels(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public TASFDeinterlaceMode ASFDeinterlaceMode
    {
        get { return _GetASFDeinterlaceMode(m_VideoGrabber); }
        set { _SetASFDeinterlaceMode(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public bool ASFFixedFrameRate
    {
        get { return _GetASFFixedFrameRate(m_VideoGrabber); }
        set { _SetASFFixedFrameRate(m_VideoGrabber, value); }
    }
    /// <summary>
    /// The getter converts a returned pointer with IntPtToStr, while the setter passes the .NET
    /// string directly, so reads and writes go through different paths.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    public string ASFMediaServerPublishingPoint
    {
        get { return IntPtToStr(_GetASFMediaServerPublishingPoint(m_VideoGrabber)); }
        set { _SetASFMediaServerPublishingPoint(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public string ASFMediaServerTemplatePublishingPoint
    {
        get { return IntPtToStr(_GetASFMediaServerTemplatePublishingPoint(m_VideoGrabber)); }
        set { _SetASFMediaServerTemplatePublishingPoint(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public bool ASFMediaServerRemovePublishingPointAfterDisconnect
    {
        get { return _GetASFMediaServerRemovePublishingPointAfterDisconnect(m_VideoGrabber); }
        set { _SetASFMediaServerRemovePublishingPointAfterDisconnect(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFNetworkPort
    {
        get { return _GetASFNetworkPort(m_VideoGrabber); }
        set { _SetASFNetworkPort(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFNetworkMaxUsers
    {
        get { return _GetASFNetworkMaxUsers(m_VideoGrabber); }
        set { _SetASFNetworkMaxUsers(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFProfile
    {
        get { return _GetASFProfile(m_VideoGrabber); }
        set { _SetASFProfile(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public string ASFProfileFromCustomFile
    {
        // Same asymmetry as the publishing points: the pointer is converted on read and the string
        // is passed directly on write.
        get { return IntPtToStr(_GetASFProfileFromCustomFile(m_VideoGrabber)); }
        set { _SetASFProfileFromCustomFile(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public TASFProfileVersion ASFProfileVersion
    {
        get { return _GetASFProfileVersion(m_VideoGrabber); }
        set { _SetASFProfileVersion(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFVideoBitRate
    {
        get { return _GetASFVideoBitRate(m_VideoGrabber); }
        set { _SetASFVideoBitRate(m_VideoGrabber, value); }
    }
    /// <summary>
    /// A double in both directions, so a rate such as 29.97 keeps its fraction when set.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    public double ASFVideoFrameRate
    {
        get { return _GetASFVideoFrameRate(m_VideoGrabber); }
        set { _SetASFVideoFrameRate(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFVideoHeight
    {
        get { return _GetASFVideoHeight(m_VideoGrabber); }
        set { _SetASFVideoHeight(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFVideoMaxKeyFrameSpacing
    {
        get { return _GetASFVideoMaxKeyFrameSpacing(m_VideoGrabber); }
        set { _SetASFVideoMaxKeyFrameSpacing(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFVideoQuality
    {
        get { return _GetASFVideoQuality(m_VideoGrabber); }
        set { _SetASFVideoQuality(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public int ASFVideoWidth
    {
        get { return _GetASFVideoWidth(m_VideoGrabber); }
        set { _SetASFVideoWidth(m_VideoGrabber, value); }
    }
    /// <summary>
    /// Passed as a double with no change, so 16:9 is set as 16.0 / 9.0 = 1.777…, not as two ints.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    public double AspectRatioToUse
    {
        get { return _GetAspectRatioToUse(m_VideoGrabber); }
        set { _SetAspectRatioToUse(m_VideoGrabber, value); }
    }
    [System.ComponentModel.Browsable(true)]
    public bool AssociateAudioAndVideoDevices
    {
        get { return _GetAssociateAudioAndVideoDevices(m_VideoGrabber); }
        set { _SetAssociateAudioAndVideoDevices(m_VideoGrabber, value); }
    }
    /// <summary>
    /// A bool with both getter and setter; like every property here, it is read from the engine on
    /// each access rather than stored in the control.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    public bool AVIDurationUpdated
    {
        get { return _GetAVIDurationUpdated(m_VideoGrabber); }
        set { _SetAVIDurationUpdated(m_VideoGrabber, value); }
    }
    #endregion
}
