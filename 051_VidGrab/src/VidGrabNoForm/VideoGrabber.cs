/*
 * Wraps a large set of underscore-prefixed functions as public methods and properties, passing
 * m_VideoGrabber as the first argument of every call so each wrapper acts on this instance's
 * state. Methods hand back the callee's bool or int result unchanged. Properties query the callee
 * again on every get and pass the value straight through on every set, so this part of the class
 * caches nothing and checks no range. String results pass through IntPtToStr before they reach the
 * caller. Because the class derives from MarshalByRefObject, an instance can also be used from
 * another AppDomain through a proxy.
 */
using System;
using System.Windows.Forms;

namespace VidGrabNoForm
{
    public partial class VideoGrabber : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// The fourteen parameters follow the argument order of the Win32 CreateFont call: height,
        /// width, escapement, orientation, weight, three style flags, then character set, output
        /// precision, clip precision, quality, pitch-and-family and face name. They are forwarded
        /// in the same order with no conversion, so a wrong value surfaces only through the
        /// callee's bool result.
        /// </summary>
        public bool TextOverlay_CreateCustomFont(int fHeight, int fWidth, int fEscapement, int fOrientation, int fWeight, bool fItalic, bool fUnderline, bool fStrikeOut, uint fCharSet, uint fOutputPrecision, uint fClipPrecision, uint fQuality, uint fPitchAndFamily, string FontFacename)
        { return _TextOverlay_CreateCustomFont(m_VideoGrabber, fHeight, fWidth, fEscapement, fOrientation, fWeight, fItalic, fUnderline, fStrikeOut, fCharSet, fOutputPrecision, fClipPrecision, fQuality, fPitchAndFamily, FontFacename); }
        /// <summary>
        /// Adds a filter entry keyed by Location plus GUIDString; the other ThirdPartyFilter
        /// methods find an entry by that same pair. OptionalDLLFilePath, FilterName and both flags
        /// are passed through unchanged.
        /// </summary>
        public bool ThirdPartyFilter_AddToList(TThirdPartyFilterList Location, string GUIDString, string OptionalDLLFilePath, string FilterName, bool Enable, bool CanSaveFilterState)
        { return _ThirdPartyFilter_AddToList(m_VideoGrabber, Location, GUIDString, OptionalDLLFilePath, FilterName, Enable, CanSaveFilterState); }
        /// <summary>
        /// Takes no Location, unlike the other ThirdPartyFilter calls, so the clearing is not
        /// limited to one list location by this wrapper.
        /// </summary>
        public bool ThirdPartyFilter_ClearList()
        { return _ThirdPartyFilter_ClearList(m_VideoGrabber); }
        /// <summary>
        /// Toggles an entry added earlier with ThirdPartyFilter_AddToList; Location and GUIDString
        /// must match the values used when the entry was added.
        /// </summary>
        public bool ThirdPartyFilter_Enable(TThirdPartyFilterList Location, string GUIDString, bool Enable)
        { return _ThirdPartyFilter_Enable(m_VideoGrabber, Location, GUIDString, Enable); }
        /// <summary>
        /// Removes the entry keyed by Location and GUIDString; the bool result is the only sign of
        /// whether a matching entry was found.
        /// </summary>
        public bool ThirdPartyFilter_RemoveFromList(TThirdPartyFilterList Location, string GUIDString)
        { return _ThirdPartyFilter_RemoveFromList(m_VideoGrabber, Location, GUIDString); }
        /// <summary>
        /// Opens a dialog for the entry keyed by Location and GUIDString and returns the callee's
        /// bool; this wrapper adds no window or thread handling of its own.
        /// </summary>
        public bool ThirdPartyFilter_ShowDialog(TThirdPartyFilterList Location, string GUIDString)
        { return _ThirdPartyFilter_ShowDialog(m_VideoGrabber, Location, GUIDString); }
        /// <summary>
        /// Takes no channel, so the clearing is not narrowed to one channel by this wrapper, in
        /// contrast with TVSetChannelFrequencyOverride below.
        /// </summary>
        public bool TVClearFrequencyOverrides()
        { return _TVClearFrequencyOverrides(m_VideoGrabber); }
        /// <summary>
        /// Both bounds are ref parameters, so C# requires the caller to assign them before the
        /// call, and the callee may overwrite them. Check the bool result before trusting the
        /// values written back.
        /// </summary>
        public bool TVGetMinMaxChannels(ref int MinChannel, ref int MaxChannel)
        { return _TVGetMinMaxChannels(m_VideoGrabber, ref MinChannel, ref MaxChannel); }
        /// <summary>
        /// Returns an int rather than the bool most wrappers here use, so callers cannot treat its
        /// result as a plain success flag. FrequencyInHz is an int, so values above int.MaxValue
        /// (about 2.1 GHz) cannot be passed.
        /// </summary>
        public int TVSetChannelFrequencyOverride(int TVChannel, int FrequencyInHz)
        { return _TVSetChannelFrequencyOverride(m_VideoGrabber, TVChannel, FrequencyInHz); }
        /// <summary>
        /// Starts a scan with no range arguments; TVStartAutoScanChannels is the variant that takes
        /// explicit bounds and an interval.
        /// </summary>
        public bool TVStartAutoScan()
        { return _TVStartAutoScan(m_VideoGrabber); }
        /// <summary>
        /// MinChannel, MaxChannel and Interval_ms go through unchecked, so an inverted range such
        /// as 60 to 2, or a zero interval, is left for the callee to accept or reject.
        /// </summary>
        public bool TVStartAutoScanChannels(int MinChannel, int MaxChannel, int Interval_ms)
        { return _TVStartAutoScanChannels(m_VideoGrabber, MinChannel, MaxChannel, Interval_ms); }
        /// <summary>
        /// Stopping goes through its own call; the bool result is whatever the callee reports,
        /// whichever start method began the scan.
        /// </summary>
        public bool TVStopAutoScan()
        { return _TVStopAutoScan(m_VideoGrabber); }
        /// <summary>
        /// The only void wrapper in this group. It returns nothing, so this class reports neither
        /// success nor the size that was chosen.
        /// </summary>
        public void UseNearestVideoSize(int PreferredWidth, int PreferredHeight, bool Stretch)
        { _UseNearestVideoSize(m_VideoGrabber, PreferredWidth, PreferredHeight, Stretch); }
        /// <summary>
        /// The VDEC getters report through out int parameters, which C# requires the callee to
        /// assign, so a caller may pass unassigned locals. The values are ints, not bools, and the
        /// bool return says whether the read itself succeeded.
        /// </summary>
        public bool VDECGetHorizontalLocked(out int plLocked)
        { return _VDECGetHorizontalLocked(m_VideoGrabber, out plLocked); }
        public bool VDECGetNumberOfLines(out int plNumberOfLines)
        { return _VDECGetNumberOfLines(m_VideoGrabber, out plNumberOfLines); }
        public bool VDECGetOutputEnable(out int plOutputEnable)
        { return _VDECGetOutputEnable(m_VideoGrabber, out plOutputEnable); }
        public bool VDECGetVCRHorizontalLocking(out int plVCRHorizontalLocking)
        { return _VDECGetVCRHorizontalLocking(m_VideoGrabber, out plVCRHorizontalLocking); }
        /// <summary>
        /// Setters in the VDEC group take int arguments that are passed straight through; this
        /// class does not restrict them to 0 and 1 or to any range.
        /// </summary>
        public bool VDECPutOutputEnable(int lOutputEnable)
        { return _VDECPutOutputEnable(m_VideoGrabber, lOutputEnable); }
        /// <summary>
        /// lAnalogVideoStandard is a raw int. The AnalogVideoStandard property further down passes
        /// an int to the same kind of setting through a different function.
        /// </summary>
        public bool VDECPutTVFormat(int lAnalogVideoStandard)
        { return _VDECPutTVFormat(m_VideoGrabber, lAnalogVideoStandard); }
        public bool VDECPutVCRHorizontalLocking(int lVCRHorizontalLocking)
        { return _VDECPutVCRHorizontalLocking(m_VideoGrabber, lVCRHorizontalLocking); }
        /// <summary>
        /// The Index methods take a name string and return an int position from the callee; the
        /// name is passed as given, so case and spelling must be exactly what the callee expects.
        /// </summary>
        public int VideoCompressorIndex(string Value)
        { return _VideoCompressorIndex(m_VideoGrabber, Value); }
        public int VideoDeviceIndex(string Value)
        { return _VideoDeviceIndex(m_VideoGrabber, Value); }
        public int VideoFormatIndex(string Value)
        { return _VideoFormatIndex(m_VideoGrabber, Value); }
        /// <summary>
        /// Takes no arguments and returns the callee's bool; any inputs it relies on are state
        /// already held behind m_VideoGrabber.
        /// </summary>
        public bool VideoFromImages_CreateSetOfBitmaps()
        { return _VideoFromImages_CreateSetOfBitmaps(m_VideoGrabber); }
        public int VideoInputIndex(string Value)
        { return _VideoInputIndex(m_VideoGrabber, Value); }
        /// <summary>
        /// Every VideoQuality method takes the same TVideoQuality selector, so one selector value
        /// reads the auto flag, default, min, max, step and current value of one setting.
        /// </summary>
        public bool VideoQualityAuto(VidGrabNoForm.TVideoQuality Setting)
        { return _VideoQualityAuto(m_VideoGrabber, Setting); }
        /// <summary>
        /// Default, Min, Max and Step return plain ints. For example, if Min returns 0, Max returns
        /// 100 and Step returns 10, a slider built from them has (100 - 0) / 10 + 1 = 11 positions.
        /// </summary>
        public int VideoQualityDefault(VidGrabNoForm.TVideoQuality Setting)
        { return _VideoQualityDefault(m_VideoGrabber, Setting); }
        public int VideoQualityMax(VidGrabNoForm.TVideoQuality Setting)
        { return _VideoQualityMax(m_VideoGrabber, Setting); }
        public int VideoQualityMin(VidGrabNoForm.TVideoQuality Setting)
        { return _VideoQualityMin(m_VideoGrabber, Setting); }
        public int VideoQualityStep(VidGrabNoForm.TVideoQuality Setting)
        { return _VideoQualityStep(m_VideoGrabber, Setting); }
        /// <summary>
        /// Returns the current value for the selected setting as an int; reading it again queries
        /// the callee again rather than reusing an earlier result.
        /// </summary>
        public int VideoQualityValue(VidGrabNoForm.TVideoQuality Setting)
        { return _VideoQualityValue(m_VideoGrabber, Setting); }
        public int VideoSizeIndex(string Value)
        { return _VideoSizeIndex(m_VideoGrabber, Value); }
        public int VideoSubtypeIndex(string Value)
        { return _VideoSubtypeIndex(m_VideoGrabber, Value); }
        /// <summary>
        /// Both arguments are strings passed straight through; the bool result is the only feedback
        /// this wrapper gives.
        /// </summary>
        public bool WriteScriptCommand(string ScriptType, string ScriptArgument)
        { return _WriteScriptCommand(m_VideoGrabber, ScriptType, ScriptArgument); }

        /// <summary>
        /// List-style string properties come through IntPtToStr. Each has a separate Count property
        /// fetched by its own call, so this class does not tie the text and the count together.
        /// </summary>
        public string AnalogVideoStandards { get { return IntPtToStr(_GetAnalogVideoStandards(m_VideoGrabber)); } }
        /// <summary>
        /// A Count getter calls the callee again on each read, so a loop such as for (i = 0; i &lt;
        /// AnalogVideoStandardsCount; i++) makes one call per iteration.
        /// </summary>
        public int AnalogVideoStandardsCount { get { return _GetAnalogVideoStandardsCount(m_VideoGrabber); } }
        public string ASFProfiles { get { return IntPtToStr(_GetASFProfiles(m_VideoGrabber)); } }
        public int ASFProfilesCount { get { return _GetASFProfilesCount(m_VideoGrabber); } }
        /// <summary>
        /// Read-write properties call a getter and a setter function that are independent; this
        /// class keeps no backing field, so reading after a set returns whatever the callee then
        /// reports.
        /// </summary>
        public int AudioBalance { get { return _GetAudioBalance(m_VideoGrabber); } set { _SetAudioBalance(m_VideoGrabber, value); } }
        public string AudioCompressorName { get { return IntPtToStr(_GetAudioCompressorName(m_VideoGrabber)); } }
        public string AudioCompressors { get { return IntPtToStr(_GetAudioCompressors(m_VideoGrabber)); } }
        public int AudioCompressorsCount { get { return _GetAudioCompressorsCount(m_VideoGrabber); } }
        public int AudioInputBalance { get { return _GetAudioInputBalance(m_VideoGrabber); } set { _SetAudioInputBalance(m_VideoGrabber, value); } }
        public int AudioInputLevel { get { return _GetAudioInputLevel(m_VideoGrabber); } set { _SetAudioInputLevel(m_VideoGrabber, value); } }
        public bool AudioInputMono { get { return _GetAudioInputMono(m_VideoGrabber); } set { _SetAudioInputMono(m_VideoGrabber, value); } }
        public string AudioInputs { get { return IntPtToStr(_GetAudioInputs(m_VideoGrabber)); } }
        public int AudioInputsCount { get { return _GetAudioInputsCount(m_VideoGrabber); } }
        public string AudioDeviceName { get { return IntPtToStr(_GetAudioDeviceName(m_VideoGrabber)); } }
        public string AudioDevices { get { return IntPtToStr(_GetAudioDevices(m_VideoGrabber)); } }
        public int AudioDevicesCount { get { return _GetAudioDevicesCount(m_VideoGrabber); } }
        public string AudioFormats { get { return IntPtToStr(_GetAudioFormats(m_VideoGrabber)); } }
        public string AudioRendererName { get { return IntPtToStr(_GetAudioRendererName(m_VideoGrabber)); } }
        public string AudioRenderers { get { return IntPtToStr(_GetAudioRenderers(m_VideoGrabber)); } }
        public int AudioRenderersCount { get { return _GetAudioRenderersCount(m_VideoGrabber); } }
        /// <summary>
        /// AudioVolume, SpeakerVolume and the balance properties are plain ints with no clamping
        /// here, so any range rule lives in the callee.
        /// </summary>
        public int AudioVolume { get { return _GetAudioVolume(m_VideoGrabber); } set { _SetAudioVolume(m_VideoGrabber, value); } }
        public int BufferCount { get { return _GetBufferCount(m_VideoGrabber); } set { _SetBufferCount(m_VideoGrabber, value); } }
        /// <summary>
        /// Read-only state flags like Busy have no setter, so they can only change through calls
        /// made elsewhere.
        /// </summary>
        public bool Busy { get { return _GetBusy(m_VideoGrabber); } }
        /// <summary>
        /// RecordingDuration is a double, unlike the long PlayerDuration further down; the two use
        /// different types and come from different functions.
        /// </summary>
        public double RecordingDuration { get { return _GetRecordingDuration(m_VideoGrabber); } }
        public string RecordingFourCC { get { return IntPtToStr(_GetRecordingFourCC(m_VideoGrabber)); } }
        public int Cropping_YMax { get { return _GetCropping_YMax(m_VideoGrabber); } }
        public int Cropping_XMax { get { return _GetCropping_XMax(m_VideoGrabber); } }
        /// <summary>
        /// CurrentFrameRate is read on every access, so two reads in a row can differ while frames
        /// are flowing.
        /// </summary>
        public double CurrentFrameRate { get { return _GetCurrentFrameRate(m_VideoGrabber); } }
        /// <summary>
        /// Returns the TCurrentState enum directly from the callee with no mapping, so enum values
        /// must line up with what the callee returns.
        /// </summary>
        public VidGrabNoForm.TCurrentState CurrentState { get { return _GetCurrentState(m_VideoGrabber); } }
        public long DeliveredFrames { get { return _GetDeliveredFrames(m_VideoGrabber); } }
        public string DirectShowFilters { get { return IntPtToStr(_GetDirectShowFilters(m_VideoGrabber)); } }
        public int DirectShowFiltersCount { get { return _GetDirectShowFiltersCount(m_VideoGrabber); } }
        public int Display_VideoHeight { get { return _GetDisplay_VideoHeight(m_VideoGrabber); } }
        public int Display_VideoWidth { get { return _GetDisplay_VideoWidth(m_VideoGrabber); } }
        /// <summary>
        /// Window handles are exposed as int here, with the same int type for the dual display
        /// handle on the next line.
        /// </summary>
        public int Display_VideoWindowHandle { get { return _GetDisplay_VideoWindowHandle(m_VideoGrabber); } }
        public int DualDisplay_VideoWindowHandle { get { return _GetDualDisplay_VideoWindowHandle(m_VideoGrabber); } }
        /// <summary>
        /// The property name differs from the function it calls, _GetDroppedFrameCount, so search
        /// by the function name when tracing it.
        /// </summary>
        public int DroppedFrames { get { return _GetDroppedFrameCount(m_VideoGrabber); } }
        public int DualDisplay_VideoHeight { get { return _GetDualDisplay_VideoHeight(m_VideoGrabber); } }
        public int DualDisplay_VideoWidth { get { return _GetDualDisplay_VideoWidth(m_VideoGrabber); } }
        /// <summary>
        /// Returns TFrameGrabberRGBFormat and has no setter in this class.
        /// </summary>
        public VidGrabNoForm.TFrameGrabberRGBFormat FrameGrabberCurrentRGBFormat { get { return _GetFrameGrabberCurrentRGBFormat(m_VideoGrabber); } }
        /// <summary>
        /// HoldRecording is read-write; the setter forwards the bool unchanged and the getter asks
        /// the callee again.
        /// </summary>
        public bool HoldRecording { get { return _GetHoldRecording(m_VideoGrabber); } set { _SetHoldRecording(m_VideoGrabber, value); } }
        public int ImageOverlaySelector { get { return _GetImageOverlaySelector(m_VideoGrabber); } set { _SetImageOverlaySelector(m_VideoGrabber, value); } }
        public double ImageRatio { get { return _GetImageRatio(m_VideoGrabber); } }
        /// <summary>
        /// Reports a flag that this class only reads and never sets.
        /// </summary>
        public bool InFrameProgressEvent { get { return _GetInFrameProgressEvent(m_VideoGrabber); } }
        public bool IsAnalogVideoDecoderAvailable { get { return _GetIsAnalogVideoDecoderAvailable(m_VideoGrabber); } }
        public bool IsAudioCrossbarAvailable { get { return _GetIsAudioCrossbarAvailable(m_VideoGrabber); } }
        /// <summary>
        /// Three properties here return TTriState instead of bool, so callers must handle a third
        /// outcome and cannot treat the result as true or false.
        /// </summary>
        public VidGrabNoForm.TTriState IsAudioInputBalanceAvailable { get { return _GetIsAudioInputBalanceAvailable(m_VideoGrabber); } }
        public bool IsCameraControlAvailable { get { return _GetIsCameraControlAvailable(m_VideoGrabber); } }
        public bool IsDigitalVideoIn { get { return _GetIsDigitalVideoIn(m_VideoGrabber); } }
        public bool IsDVCommandAvailable { get { return _GetIsDVCommandAvailable(m_VideoGrabber); } }
        public bool IsHorizontalSyncLocked { get { return _GetIsHorizontalSyncLocked(m_VideoGrabber); } }
        public bool IsMpegStream { get { return _GetIsMpegStream(m_VideoGrabber); } }
        public VidGrabNoForm.TTriState IsPlayerAudioStreamAvailable { get { return _GetIsPlayerAudioStreamAvailable(m_VideoGrabber); } }
        public VidGrabNoForm.TTriState IsPlayerVideoStreamAvailable { get { return _GetIsPlayerVideoStreamAvailable(m_VideoGrabber); } }
        public bool IsRecordingPaused { get { return _GetIsRecordingPaused(m_VideoGrabber); } }
        /// <summary>
        /// The property adds an Is prefix that the function _GetTimeCodeReaderAvailable does not
        /// have; the Is properties around it keep the same name on both sides.
        /// </summary>
        public bool IsTimeCodeReaderAvailable { get { return _GetTimeCodeReaderAvailable(m_VideoGrabber); } }
        public bool IsTVTunerAvailable { get { return _GetIsTVTunerAvailable(m_VideoGrabber); } }
        public bool IsTVAutoTuneRunning { get { return _GetIsTVAutoTuneRunning(m_VideoGrabber); } }
        public bool IsTVAudioAvailable { get { return _GetIsTVAudioAvailable(m_VideoGrabber); } }
        public bool IsVideoControlAvailable { get { return _GetIsVideoControlAvailable(m_VideoGrabber); } }
        public bool IsVideoCrossbarAvailable { get { return _GetIsVideoCrossbarAvailable(m_VideoGrabber); } }
        public bool IsVideoInterlaced { get { return _GetIsVideoInterlaced(m_VideoGrabber); } }
        public bool IsVideoQualityAvailable { get { return _GetIsVideoQualityAvailable(m_VideoGrabber); } }
        public bool IsVideoPortAvailable { get { return _GetIsVideoPortAvailable(m_VideoGrabber); } }
        public bool IsWDMVideoDriver { get { return _GetIsWDMVideoDriver(m_VideoGrabber); } }
        /// <summary>
        /// The Last_ file-name properties are read-only strings converted by IntPtToStr on each
        /// read.
        /// </summary>
        public string Last_BurstFrameCapture_FileName { get { return IntPtToStr(_GetLast_BurstFrameCapture_FileName(m_VideoGrabber)); } }
        public string Last_CaptureFrameTo_FileName { get { return IntPtToStr(_GetLast_CaptureFrameTo_FileName(m_VideoGrabber)); } }
        public string Last_Recording_FileName { get { return IntPtToStr(_GetLast_Recording_FileName(m_VideoGrabber)); } }
        public string Last_Clip_Played { get { return IntPtToStr(_GetLast_Clip_Played(m_VideoGrabber)); } }
        /// <summary>
        /// MotionDetector_GlobalMotionRatio is a double; the grid counts below are ints read
        /// separately.
        /// </summary>
        public double MotionDetector_GlobalMotionRatio { get { return _GetMotionDetector_GlobalMotionRatio(m_VideoGrabber); } }
        /// <summary>
        /// Grid X and Y counts are separate calls, so a caller reading both gets two independent
        /// answers. MotionDetector_IsGridValid gives a separate bool alongside them.
        /// </summary>
        public int MotionDetector_GridXCount { get { return _GetMotionDetector_GridXCount(m_VideoGrabber); } }
        public int MotionDetector_GridYCount { get { return _GetMotionDetector_GridYCount(m_VideoGrabber); } }
        public bool MotionDetector_IsGridValid { get { return _GetMotionDetector_IsGridValid(m_VideoGrabber); } }
        /// <summary>
        /// MpegStreamType is read-write and passes TMpegStreamType straight through.
        /// </summary>
        public VidGrabNoForm.TMpegStreamType MpegStreamType { get { return _GetMpegStreamType(m_VideoGrabber); } set { _SetMpegStreamType(m_VideoGrabber, value); } }
        public string MultiplexerName { get { return IntPtToStr(_GetMultiplexerName(m_VideoGrabber)); } }
        public string Multiplexers { get { return IntPtToStr(_GetMultiplexers(m_VideoGrabber)); } }
        public int MultiplexersCount { get { return _GetMultiplexersCount(m_VideoGrabber); } }
        /// <summary>
        /// PlaylistIndex is a plain int passed unchanged, with no bounds check in this class.
        /// </summary>
        public int PlaylistIndex { get { return _GetPlaylistIndex(m_VideoGrabber); } set { _SetPlaylistIndex(m_VideoGrabber, value); } }
        /// <summary>
        /// PlayerAudioCodec calls _GetAudioCodec, and PlayerVideoCodec calls _GetVideoCodec; the
        /// Player prefix exists only on the property names.
        /// </summary>
        public string PlayerAudioCodec { get { return IntPtToStr(_GetAudioCodec(m_VideoGrabber)); } }
        /// <summary>
        /// PlayerDuration is a long and also has a setter, which forwards the value as given.
        /// </summary>
        public long PlayerDuration { get { return _GetPlayerDuration(m_VideoGrabber); } set { _SetPlayerDuration(m_VideoGrabber, value); } }
        public long PlayerFrameCount { get { return _GetPlayerFrameCount(m_VideoGrabber); } }
        /// <summary>
        /// PlayerFramePosition and PlayerTimePosition are both long and settable; they are separate
        /// calls, and this class does not convert between frames and time.
        /// </summary>
        public long PlayerFramePosition { get { return _GetPlayerFramePosition(m_VideoGrabber); } set { _SetPlayerFramePosition(m_VideoGrabber, value); } }
        public int PlayerOpenProgressPercent { get { return _GetPlayerOpenProgressPercent(m_VideoGrabber); } }
        public VidGrabNoForm.TPlayerState PlayerState { get { return _GetPlayerState(m_VideoGrabber); } }
        /// <summary>
        /// PlayerTimePosition goes to its own getter and setter, independent of
        /// PlayerFramePosition.
        /// </summary>
        public long PlayerTimePosition { get { return _GetPlayerTimePosition(m_VideoGrabber); } set { _SetPlayerTimePosition(m_VideoGrabber, value); } }
        public double PlayerFrameRate { get { return _GetPlayerFrameRate(m_VideoGrabber); } }
        public string PlayerVideoCodec { get { return IntPtToStr(_GetVideoCodec(m_VideoGrabber)); } }
        /// <summary>
        /// RecordingBacktimedFramesCount is an int with no lower bound enforced here, so zero or
        /// negative values reach the callee as given.
        /// </summary>
        public int RecordingBacktimedFramesCount { get { return _GetRecordingBacktimedFramesCount(m_VideoGrabber); } set { _SetRecordingBacktimedFramesCount(m_VideoGrabber, value); } }
        public bool RecordingCanPause { get { return _GetRecordingCanPause(m_VideoGrabber); } set { _SetRecordingCanPause(m_VideoGrabber, value); } }
        public int RecordingHeight { get { return _GetRecordingHeight(m_VideoGrabber); } }
        public int RecordingWidth { get { return _GetRecordingWidth(m_VideoGrabber); } }
        /// <summary>
        /// SendToDV_DeviceIndex is an int index passed unchanged.
        /// </summary>
        public int SendToDV_DeviceIndex { get { return _GetSendToDV_DeviceIndex(m_VideoGrabber); } set { _SetSendToDV_DeviceIndex(m_VideoGrabber, value); } }
        public int SpeakerBalance { get { return _GetSpeakerBalance(m_VideoGrabber); } set { _SetSpeakerBalance(m_VideoGrabber, value); } }
        public int SpeakerVolume { get { return _GetSpeakerVolume(m_VideoGrabber); } set { _SetSpeakerVolume(m_VideoGrabber, value); } }
        public string StreamingURL { get { return IntPtToStr(_GetStreamingURL(m_VideoGrabber)); } }
        public string SystemTempPath { get { return IntPtToStr(_GetSystemTempPath(m_VideoGrabber)); } }
        /// <summary>
        /// TextOverlay_Font is an int read and written directly; TextOverlay_CreateCustomFont is a
        /// separate method and this property does not call it.
        /// </summary>
        public int TextOverlay_Font { get { return _GetTextOverlay_Font(m_VideoGrabber); } set { _SetTextOverlay_Font(m_VideoGrabber, value); } }
        public int TextOverlay_Selector { get { return _GetTextOverlaySelector(m_VideoGrabber); } set { _SetTextOverlaySelector(m_VideoGrabber, value); } }
        /// <summary>
        /// TVChannel and TVCountryCode are plain ints forwarded unchanged; the TV methods near the
        /// top operate through separate calls.
        /// </summary>
        public int TVChannel { get { return _GetTVChannel(m_VideoGrabber); } set { _SetTVChannel(m_VideoGrabber, value); } }
        public int TVCountryCode { get { return _GetTVCountryCode(m_VideoGrabber); } set { _SetTVCountryCode(m_VideoGrabber, value); } }
        public VidGrabNoForm.TTunerInputType TVTunerInputType { get { return _GetTVTunerInputType(m_VideoGrabber); } set { _SetTVTunerInputType(m_VideoGrabber, value); } }
        public VidGrabNoForm.TTunerMode TunerMode { get { return _GetTunerMode(m_VideoGrabber); } set { _SetTunerMode(m_VideoGrabber, value); } }
        /// <summary>
        /// UniqueID is read-only and fetched again on each access.
        /// </summary>
        public int UniqueID { get { return _GetUniqueID(m_VideoGrabber); } }
        public bool VCRHorizontalLocking { get { return _GetVCRHorizontalLocking(m_VideoGrabber); } set { _SetVCRHorizontalLocking(m_VideoGrabber, value); } }
        public string VideoCompressorName { get { return IntPtToStr(_GetVideoCompressorName(m_VideoGrabber)); } }
        public string VideoCompressors { get { return IntPtToStr(_GetVideoCompressors(m_VideoGrabber)); } }
        public int VideoCompressorsCount { get { return _GetVideoCompressorsCount(m_VideoGrabber); } }
        public string VideoFormats { get { return IntPtToStr(_GetVideoFormats(m_VideoGrabber)); } }
        public int VideoFormatsCount { get { return _GetVideoFormatsCount(m_VideoGrabber); } }
        public string VideoInputs { get { return IntPtToStr(_GetVideoInputs(m_VideoGrabber)); } }
        public int VideoInputsCount { get { return _GetVideoInputsCount(m_VideoGrabber); } }
        /// <summary>
        /// VideoDeviceName, VideoDevices and VideoDevicesId are three separate string reads, each
        /// converted through IntPtToStr.
        /// </summary>
        public string VideoDeviceName { get { return IntPtToStr(_GetVideoDeviceName(m_VideoGrabber)); } }
        public string VideoDevices { get { return IntPtToStr(_GetVideoDevices(m_VideoGrabber)); } }
        /// <summary>
        /// The Id list comes from _GetVideoDevicesId, a separate function from the one behind
        /// VideoDevices, so the two strings are fetched independently.
        /// </summary>
        public string VideoDevicesId { get { return IntPtToStr(_GetVideoDevicesId(m_VideoGrabber)); } }
        public int VideoDevicesCount { get { return _GetVideoDevicesCount(m_VideoGrabber); } }
        public int VideoHeight { get { return _GetVideoHeight(m_VideoGrabber); } }
        /// <summary>
        /// The _PreferredAspectRatio width and height are separate calls from VideoWidth and
        /// VideoHeight, and this class does not derive one pair from the other.
        /// </summary>
        public int VideoHeight_PreferredAspectRatio { get { return _GetVideoHeight_PreferredAspectRatio(m_VideoGrabber); } }
        public int VideoWidth { get { return _GetVideoWidth(m_VideoGrabber); } }
        public int VideoWidth_PreferredAspectRatio { get { return _GetVideoWidth_PreferredAspectRatio(m_VideoGrabber); } }
        public string VideoSizes { get { return IntPtToStr(_GetVideoSizes(m_VideoGrabber)); } }
        public int VideoSizesCount { get { return _GetVideoSizesCount(m_VideoGrabber); } }
        public string VideoSources { get { return IntPtToStr(_GetVideoSources(m_VideoGrabber)); } }
        public int VideoSourcesCount { get { return _GetVideoSourcesCount(m_VideoGrabber); } }
        public string VideoSubtypes { get { return IntPtToStr(_GetVideoSubtypes(m_VideoGrabber)); } }
        public int VideoSubtypesCount { get { return _GetVideoSubtypesCount(m_VideoGrabber); } }
        /// <summary>
        /// The two Adjust...AspectRatio flags are independent bools, each with its own getter and
        /// setter.
        /// </summary>
        public bool AdjustOverlayAspectRatio { get { return _GetAdjustOverlayAspectRatio(m_VideoGrabber); } set { _SetAdjustOverlayAspectRatio(m_VideoGrabber, value); } }
        public bool AdjustPixelAspectRatio { get { return _GetAdjustPixelAspectRatio(m_VideoGrabber); } set { _SetAdjustPixelAspectRatio(m_VideoGrabber, value); } }
        /// <summary>
        /// From here down, most properties are read-write and forward enum, int, bool, double or
        /// string values unchanged to their setter functions.
        /// </summary>
        public VidGrabNoForm.TAero Aero { get { return _GetAero(m_VideoGrabber); } set { _SetAero(m_VideoGrabber, value); } }
        public int AnalogVideoStandard { get { return _GetAnalogVideoStandard(m_VideoGrabber); } set { _SetAnalogVideoStandard(m_VideoGrabber, value); } }
        public VidGrabNoForm.TApplicationPriority ApplicationPriority { get { return _GetApplicationPriority(m_VideoGrabber); } set { _SetApplicationPriority(m_VideoGrabber, value); } }
        public int ASFAudioBitRate { get { return _GetASFAudioBitRate(m_VideoGrabber); } set { _SetASFAudioBitRate(m_VideoGrabber, value); } }
        public int ASFAudioChannels { get { return _GetASFAudioChannels(m_VideoGrabber); } set { _SetASFAudioChannels(m_VideoGrabber, value); } }
        public VidGrabNoForm.TASFDeinterlaceMode ASFDeinterlaceMode { get { return _GetASFDeinterlaceMode(m_VideoGrabber); } set { _SetASFDeinterlaceMode(m_VideoGrabber, value); } }
        public bool ASFFixedFrameRate { get { return _GetASFFixedFrameRate(m_VideoGrabber); } set { _SetASFFixedFrameRate(m_VideoGrabber, value); } }
        /// <summary>
        /// The string setters pass value directly, while the getters return through IntPtToStr, so
        /// a value is written as a .NET string and read back through that conversion.
        /// </summary>
        public string ASFMediaServerPublishingPoint { get { return IntPtToStr(_GetASFMediaServerPublishingPoint(m_VideoGrabber)); } set { _SetASFMediaServerPublishingPoint(m_VideoGrabber, value); } }
        public string ASFMediaServerTemplatePublishingPoint { get { return IntPtToStr(_GetASFMediaServerTemplatePublishingPoint(m_VideoGrabber)); } set { _SetASFMediaServerTemplatePublishingPoint(m_VideoGrabber, value); } }
        public bool ASFMediaServerRemovePublishingPointAfterDisconnect { get { return _GetASFMediaServerRemovePublishingPointAfterDisconnect(m_VideoGrabber); } set { _SetASFMediaServerRemovePublishingPointAfterDisconnect(m_VideoGrabber, value); } }
        /// <summary>
        /// ASFNetworkPort and ASFNetworkMaxUsers are plain ints with no range check here, so a port
        /// outside 0 to 65535 still reaches the callee.
        /// </summary>
        public int ASFNetworkPort { get { return _GetASFNetworkPort(m_VideoGrabber); } set { _SetASFNetworkPort(m_VideoGrabber, value); } }
        public int ASFNetworkMaxUsers { get { return _GetASFNetworkMaxUsers(m_VideoGrabber); } set { _SetASFNetworkMaxUsers(m_VideoGrabber, value); } }
        public int ASFProfile { get { return _GetASFProfile(m_VideoGrabber); } set { _SetASFProfile(m_VideoGrabber, value); } }
        /// <summary>
        /// ASFProfileFromCustomFile is a string property that stands beside the int ASFProfile;
        /// this class does not keep the two in step.
        /// </summary>
        public string ASFProfileFromCustomFile { get { return IntPtToStr(_GetASFProfileFromCustomFile(m_VideoGrabber)); } set { _SetASFProfileFromCustomFile(m_VideoGrabber, value); } }
        public VidGrabNoForm.TASFProfileVersion ASFProfileVersion { get { return _GetASFProfileVersion(m_VideoGrabber); } set { _SetASFProfileVersion(m_VideoGrabber, value); } }
        public int ASFVideoBitRate { get { return _GetASFVideoBitRate(m_VideoGrabber); } set { _SetASFVideoBitRate(m_VideoGrabber, value); } }
        /// <summary>
        /// ASFVideoFrameRate is a double, so fractional rates can be passed as given.
        /// </summary>
        public double ASFVideoFrameRate { get { return _GetASFVideoFrameRate(m_VideoGrabber); } set { _SetASFVideoFrameRate(m_VideoGrabber, value); } }
        public int ASFVideoHeight { get { return _GetASFVideoHeight(m_VideoGrabber); } set { _SetASFVideoHeight(m_VideoGrabber, value); } }
        public int ASFVideoMaxKeyFrameSpacing { get { return _GetASFVideoMaxKeyFrameSpacing(m_VideoGrabber); } set { _SetASFVideoMaxKeyFrameSpacing(m_VideoGrabber, value); } }
        public int ASFVideoQuality { get { return _GetASFVideoQuality(m_VideoGrabber); } set { _SetASFVideoQuality(m_VideoGrabber, value); } }
        public int ASFVideoWidth { get { return _GetASFVideoWidth(m_VideoGrabber); } set { _SetASFVideoWidth(m_VideoGrabber, value); } }
        public double AspectRatioToUse { get { return _GetAspectRatioToUse(m_VideoGrabber); } set { _SetAspectRatioToUse(m_VideoGrabber, value); } }
        public bool AssociateAudioAndVideoDevices { get { return _GetAssociateAudioAndVideoDevices(m_VideoGrabber); } set { _SetAssociateAudioAndVideoDevices(m_VideoGrabber, value); } }
        public bool AVIDurationUpdated { get { return _GetAVIDurationUpdated(m_VideoGrabber); } set { _SetAVIDurationUpdated(m_VideoGrabber, value); } }
        public VidGrabNoForm.TAudioChannelRenderMode AudioChannelRenderMode { get { return _GetAudioChannelRenderMode(m_VideoGrabber); } set { _SetAudioChannelRenderMode(m_VideoGrabber, value); } }
        /// <summary>
        /// AudioCompressor, AudioDevice, AudioInput and AudioRenderer are int selectors. The Name
        /// and plural string properties above report on the same areas through their own calls.
        /// </summary>
        public int AudioCompressor { get { return _GetAudioCompressor(m_VideoGrabber); } set { _SetAudioCompressor(m_VideoGrabber, value); } }
        public int AudioDevice { get { return _GetAudioDevice(m_VideoGrabber); } set { _SetAudioDevice(m_VideoGrabber, value); } }
        public bool AudioDeviceRendering { get { return _GetAudioDeviceRendering(m_VideoGrabber); } set { _SetAudioDeviceRendering(m_VideoGrabber, value); } }
        public VidGrabNoForm.TAudioFormat AudioFormat { get { return _GetAudioFormat(m_VideoGrabber); } set { _SetAudioFormat(m_VideoGrabber, value); } }
        public int AudioInput { get { return _GetAudioInput(m_VideoGrabber); } set { _SetAudioInput(m_VideoGrabber, value); } }
        public bool AudioPeakEvent { get { return _GetAudioPeakEvent(m_VideoGrabber); } set { _SetAudioPeakEvent(m_VideoGrabber, value); } }
        public bool AudioRecording { get { return _GetAudioRecording(m_VideoGrabber); } set { _SetAudioRecording(m_VideoGrabber, value); } }
        /// <summary>
        /// AudioRenderer follows the same int get and set pattern as the other audio selectors,
        /// with AudioRenderers and AudioRenderersCount read through separate calls.
        /// </summary>
        public int AudioRenderer { get { return _GetAudioRenderer(m_VideoGrabber); } set { _SetAudioRenderer(m_VideoGrabber, value); } }
    }
}
