/*
 * Exposes a native video library through a Windows Forms user control. Each public method forwards
 * its arguments to a matching underscore-prefixed native entry point, always with m_VideoGrabber
 * as the first argument, and returns that call's result as is. The exception is text: those native
 * calls return a raw pointer, and IntPtToStr copies it into a managed string and then releases the
 * native buffer. Out and ref parameters are passed straight through, so the native call is what
 * fills them. No wrapper checks call order or keeps state beyond m_VideoGrabber, so a call made
 * out of sequence gets whatever the native entry point returns.
 */
using System;
using System.Runtime.InteropServices;

namespace VidGrab
{
    public partial class VideoGrabber : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Turns a native UTF-16 string pointer into a managed string and then hands the pointer to
        /// SysFreeString. Every text-returning wrapper below passes its pointer straight in, so
        /// each such pointer is released here and nowhere else, and callers must not keep or reuse
        /// ptStr afterwards. A zero pointer and a pointer to an empty native string both come back
        /// as "", so the result cannot tell these two cases apart.
        /// </summary>
        private string IntPtToStr(IntPtr ptStr)
        {
            // A zero pointer means there is no buffer, so the method returns early and never calls
            // SysFreeString; IntPtToStr(IntPtr.Zero) yields "" and frees nothing.
            if (ptStr == IntPtr.Zero)
            {
                return "";
            }
            else
            {
                // PtrToStringUni reads two-byte characters up to the first null terminator into a
                // new managed string. For a buffer holding "ABC" and then a null, str is "ABC"
                // with length 3.
                string str = Marshal.PtrToStringUni(ptStr);
                // The copy must come before this call, because str has to be built while the
                // buffer is still valid. Reversing the two steps would read memory that has
                // already been handed to SysFreeString.
                SysFreeString(ptStr);
                return str;
            }
        }

        /// <summary>
        /// Takes no arguments besides m_VideoGrabber and returns nothing, so the caller gets no
        /// result from this call.
        /// </summary>
        public void About() => _About(m_VideoGrabber);

        /// <summary>
        /// The name in Value is passed through unchanged, and the int comes back exactly as the
        /// native lookup reports it, with no range check here. AudioCompressorIndex,
        /// AudioDeviceIndex, AudioInputIndex, AudioRendererIndex and MultiplexerIndex follow the
        /// same pattern.
        /// </summary>
        public int AnalogVideoStandardIndex(string Value) => _AnalogVideoStandardIndex(m_VideoGrabber, Value);


        /// <summary>
        /// The native call returns a pointer, not a string, and IntPtToStr both copies and releases
        /// it, so the caller receives only a managed string and has no native cleanup to do.
        /// </summary>
        public string ASFStreaming_GetAuthorizationList() => IntPtToStr(_ASFStreaming_GetAuthorizationList(m_VideoGrabber));


        public string ASFStreaming_GetConnectedClients() => IntPtToStr(_ASFStreaming_GetConnectedClients(m_VideoGrabber));


        /// <summary>
        /// Returns the count as a plain int from the native call. It is read separately from
        /// ASFStreaming_GetConnectedClients, so the two values come from different moments.
        /// </summary>
        public int ASFStreaming_GetConnectedClientsCount() => _ASFStreaming_GetConnectedClientsCount(m_VideoGrabber);


        public bool ASFStreaming_ResetAuthorizations() => _ASFStreaming_ResetAuthorizations(m_VideoGrabber);


        /// <summary>
        /// Allowed, IP and Mask are forwarded exactly as given, and the bool is the native call's
        /// own result.
        /// </summary>
        public bool ASFStreaming_SetAuthorization(bool Allowed, string IP, string Mask) => _ASFStreaming_SetAuthorization(m_VideoGrabber, Allowed, IP, Mask);


        public bool AssociateMultiplexedSlave(int InputNumber, int SlaveUniqueID) => _AssociateMultiplexedSlave(m_VideoGrabber, InputNumber, SlaveUniqueID);


        public int AudioCompressorIndex(string Value) => _AudioCompressorIndex(m_VideoGrabber, Value);


        public int AudioDeviceIndex(string Value) => _AudioDeviceIndex(m_VideoGrabber, Value);


        public int AudioInputIndex(string Value) => _AudioInputIndex(m_VideoGrabber, Value);


        public int AudioRendererIndex(string Value) => _AudioRendererIndex(m_VideoGrabber, Value);


        /// <summary>
        /// Duration and FrameCount are out parameters filled by the native call. Their values come
        /// only from that call, so callers should read them together with the returned bool.
        /// </summary>
        public bool AVIDuration(string AVIFile, out long Duration, out long FrameCount) => _AVIDuration(m_VideoGrabber, AVIFile, out Duration, out FrameCount);


        /// <summary>
        /// The result passes through IntPtToStr, so an attribute the native side reports as a zero
        /// pointer reads as "", the same as an empty value.
        /// </summary>
        public string AVIHeaderInfo(string AVIFile, THeaderAttribute HeaderAttribute) => IntPtToStr(_AVIHeaderInfo(m_VideoGrabber, AVIFile, HeaderAttribute));


        /// <summary>
        /// Forwards eleven out parameters in the order declared. VideoCodec and AudioCodec arrive
        /// as out strings directly through the native binding and do not pass through IntPtToStr,
        /// unlike the text returned by AVIInfo2 and AVIHeaderInfo.
        /// </summary>
        public bool AVIInfo(string AVIFile, out long Duration, out long FrameCount, out int _VideoWidth, out int _VideoHeight, out double VideoFrameRateFps, out int AvgBitRate, out int AudioChannels, out int AudioSamplesPerSec, out int AudioBitsPerSample, out string VideoCodec, out string AudioCodec) => _AVIInfo(m_VideoGrabber, AVIFile, out Duration, out FrameCount, out _VideoWidth, out _VideoHeight, out VideoFrameRateFps, out AvgBitRate, out AudioChannels, out AudioSamplesPerSec, out AudioBitsPerSample, out VideoCodec, out AudioCodec);


        public string AVIInfo2(string AVIFile, TAVIInfoType AVIInfoType) => IntPtToStr(_AVIInfo2(m_VideoGrabber, AVIFile, AVIInfoType));


        public bool CameraControlAuto(TCameraControl Setting) => _CameraControlAuto(m_VideoGrabber, Setting);


        /// <summary>
        /// Default, Max, Min, Step and Value for one TCameraControl are five separate native calls,
        /// so the numbers are read at different moments rather than as one snapshot.
        /// SetCameraControl later writes a setting using SetAuto, SetDefault and SetValue.
        /// </summary>
        public int CameraControlDefault(TCameraControl Setting) => _CameraControlDefault(m_VideoGrabber, Setting);


        public int CameraControlMax(TCameraControl Setting) => _CameraControlMax(m_VideoGrabber, Setting);


        public int CameraControlMin(TCameraControl Setting) => _CameraControlMin(m_VideoGrabber, Setting);


        public int CameraControlStep(TCameraControl Setting) => _CameraControlStep(m_VideoGrabber, Setting);


        public int CameraControlValue(TCameraControl Setting) => _CameraControlValue(m_VideoGrabber, Setting);


        public bool Cancel() => _Cancel(m_VideoGrabber);


        public bool CanProcessMessages() => _CanProcessMessages(m_VideoGrabber);


        /// <summary>
        /// CaptureFrameSyncTo and CaptureFrameTo have the same parameters and differ only in which
        /// native entry point receives Dest and FileName.
        /// </summary>
        public bool CaptureFrameSyncTo(TFrameCaptureDest Dest, string FileName) => _CaptureFrameSyncTo(m_VideoGrabber, Dest, FileName);


        public bool CaptureFrameTo(TFrameCaptureDest Dest, string FileName) => _CaptureFrameTo(m_VideoGrabber, Dest, FileName);


        public void ClearHeaderAttributes() => _ClearHeaderAttributes(m_VideoGrabber);


        public void ClosePlayer() => _ClosePlayer(m_VideoGrabber);


        public bool CreatePreallocCapFile() => _CreatePreallocCapFile(m_VideoGrabber);


        /// <summary>
        /// The last two parameters are named as a width and a height, while SetFrameCaptureBounds
        /// names its last two as right and bottom positions, so check which form a call expects
        /// before passing rectangles between them.
        /// </summary>
        public void Display_SetLocation(int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight) => _Display_SetLocation(m_VideoGrabber, WindowLeft, WindowTop, WindowWidth, WindowHeight);


        /// <summary>
        /// Forwards fourteen positional arguments. Several neighbours share the same type, such as
        /// bmWidth and bmHeight or Transparent and UseTransparentColor, so a swapped pair compiles
        /// silently; named arguments at the call site keep them straight.
        /// </summary>
        public bool DrawBitmapOverFrame(int BitmapHandle, bool Stretched, int LeftLocation, int TopLocation, int bmWidth, int bmHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue, bool ChromaKey, int ChromaKeyRGBColor, int ChromaKeyLeewayPercent) => _DrawBitmapOverFrame(m_VideoGrabber, BitmapHandle, Stretched, LeftLocation, TopLocation, bmWidth, bmHeight, Transparent, UseTransparentColor, TransparentColorValue, AlphaBlend, AlphaBlendValue, ChromaKey, ChromaKeyRGBColor, ChromaKeyLeewayPercent);


        public void DualDisplay_SetLocation(int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight) => _DualDisplay_SetLocation(m_VideoGrabber, WindowLeft, WindowTop, WindowWidth, WindowHeight);


        /// <summary>
        /// The double is returned exactly as the native call produces it. DVDRootDirectory,
        /// DVDInfoType and TitleNumber all go through unchanged.
        /// </summary>
        public double DVDInfo(string DVDRootDirectory, TDVDInfoType DVDInfoType, int TitleNumber) => _DVDInfo(m_VideoGrabber, DVDRootDirectory, DVDInfoType, TitleNumber);


        public bool EnableMultiplexedInput(int InputNumber, bool Enable) => _EnableMultiplexedInput(m_VideoGrabber, InputNumber, Enable);


        public bool EnumerateWindows() => _EnumerateWindows(m_VideoGrabber);


        public void FastForwardPlayer() => _FastForwardPlayer(m_VideoGrabber);


        /// <summary>
        /// No searching happens in managed code: List, SearchedString and both flags are forwarded,
        /// and the int index is the native result.
        /// </summary>
        public int FindIndexInListByName(string List, string SearchedString, bool IsSubString, bool IgnoreCase) => _FindIndexInListByName(m_VideoGrabber, List, SearchedString, IsSubString, IgnoreCase);


        public int GetFrameInfo(int FrameId, TFrameInfoId FrameInfoId) => _GetFrameInfo(m_VideoGrabber, FrameId, FrameInfoId);


        /// <summary>
        /// Goes through IntPtToStr like the other text getters, so an empty result may mean either
        /// a zero pointer or an empty native string.
        /// </summary>
        public string GetFrameInfoString(TFrameInfoStringId FrameInfoStringId) => IntPtToStr(_GetFrameInfoString(m_VideoGrabber, FrameInfoStringId));


        /// <summary>
        /// Takes the same List string as FindIndexInListByName, plus an index. The name comes back
        /// through IntPtToStr, so a zero pointer and an empty name both read as "".
        /// </summary>
        public string GetItemNameFromList(string List, int ItemIndex) => IntPtToStr(_GetItemNameFromList(m_VideoGrabber, List, ItemIndex));


        /// <summary>
        /// The int is returned as produced by the native call. Nothing in this wrapper creates,
        /// wraps or releases whatever that value refers to.
        /// </summary>
        public int GetLastFrameAsHBITMAP(int BufferIndex, bool WithOverlays, int SrcLeftLocation, int SrcTopLocation, int SrcWidth, int SrcHeight, int DestWidth, int DestHeight, int BitmapColorBitCount) => _GetLastFrameAsHBITMAP(m_VideoGrabber, BufferIndex, WithOverlays, SrcLeftLocation, SrcTopLocation, SrcWidth, SrcHeight, DestWidth, DestHeight, BitmapColorBitCount);


        public string GetLogString(TLogType Value) => IntPtToStr(_GetLogString(m_VideoGrabber, Value));


        public int GetMiscDeviceControl(TMiscDeviceControl MiscDeviceControl, int Index) => _GetMiscDeviceControl(m_VideoGrabber, MiscDeviceControl, Index);


        /// <summary>
        /// GetNearestVideoHeight and GetNearestVideoWidth each take both preferred dimensions and
        /// make their own native call. GetNearestVideoSize returns both through out parameters in a
        /// single call.
        /// </summary>
        public int GetNearestVideoHeight(int PreferredVideoWidth, int PreferredVideoHeight) => _GetNearestVideoHeight(m_VideoGrabber, PreferredVideoWidth, PreferredVideoHeight);


        public void GetNearestVideoSize(int PreferredVideoWidth, int PreferredVideoHeight, out int NearestVideoWidth, out int NearestVideoHeight) => _GetNearestVideoSize(m_VideoGrabber, PreferredVideoWidth, PreferredVideoHeight, out NearestVideoWidth, out NearestVideoHeight);


        public int GetNearestVideoWidth(int PreferredVideoWidth, int PreferredVideoHeight) => _GetNearestVideoWidth(m_VideoGrabber, PreferredVideoWidth, PreferredVideoHeight);


        public double GetPixelsDistance(int x1, int y1, int x2, int y2) => _GetPixelsDistance(m_VideoGrabber, x1, y1, x2, y2);


        /// <summary>
        /// The playlist text is copied and released through IntPtToStr on every call, so repeated
        /// calls each return a fresh managed string.
        /// </summary>
        public string GetPlaylist() => IntPtToStr(_GetPlaylist(m_VideoGrabber));


        public int GetRGBPixelAt(int x, int y) => _GetRGBPixelAt(m_VideoGrabber, x, y);


        /// <summary>
        /// TranslatedX and TranslatedY are passed by reference, so the caller must assign them
        /// before the call and reads them afterwards. The same applies to the ref parameters of
        /// RetrieveInitialXYAfterRotation and the MotionDetector cell getters.
        /// </summary>
        public bool GetTranslatedCoordinates(int DisplayIndex, int NativeX, int NativeY, ref int TranslatedX, ref int TranslatedY) => _GetTranslatedCoordinates(m_VideoGrabber, DisplayIndex, NativeX, NativeY, ref TranslatedX, ref TranslatedY);


        public int GeTTVChannelInfo(TTVChannelInfo Value) => _GeTTVChannelInfo(m_VideoGrabber, Value);


        /// <summary>
        /// Fills ten out parameters: four ints, Quality as a double, and five capability flags.
        /// SetVideoCompressionSettings takes the first five in the same order, so values read here
        /// can be written back there.
        /// </summary>
        public bool GetVideoCompressionSettings(out int DataRate, out int KeyFrameRate, out int PFramesPerKeyFrame, out int WindowSize, out double Quality, out bool CanQuality, out bool CanCrunch, out bool CanKeyFrame, out bool CanBFrame, out bool CanWindow) => _GetVideoCompressionSettings(m_VideoGrabber, out DataRate, out KeyFrameRate, out PFramesPerKeyFrame, out WindowSize, out Quality, out CanQuality, out CanCrunch, out CanKeyFrame, out CanBFrame, out CanWindow);


        public bool GetVideoDoubleBuffered() => _GetVideoDoubleBuffered(m_VideoGrabber);


        public int GetVideoHeightFromIndex(int Index) => _GetVideoHeightFromIndex(m_VideoGrabber, Index);


        /// <summary>
        /// GetVideoSizeFromIndex fetches both dimensions in one call and reports success as a bool.
        /// GetVideoWidthFromIndex and GetVideoHeightFromIndex each make a separate call and return
        /// a bare int.
        /// </summary>
        public bool GetVideoSizeFromIndex(int Index, out int _VideoWidth, out int _VideoHeight) => _GetVideoSizeFromIndex(m_VideoGrabber, Index, out _VideoWidth, out _VideoHeight);


        public int GetVideoWidthFromIndex(int Index) => _GetVideoWidthFromIndex(m_VideoGrabber, Index);


        /// <summary>
        /// MainDisplay selects which display the five out values describe. Min, Max, Step, Default
        /// and Current all come back from this one native call.
        /// </summary>
        public bool GetVMR9ImageAdjustmentBounds(bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, out int MinValue, out int MaxValue, out int StepSize, out int DefaultValue, out int CurrentValue) => _GetVMR9ImageAdjustmentBounds(m_VideoGrabber, MainDisplay, VMR9ControlSetting, out MinValue, out MaxValue, out StepSize, out DefaultValue, out CurrentValue);


        /// <summary>
        /// ChannelIndex is a uint, so a negative int cannot be passed without an explicit cast.
        /// SetVUMeterSetting takes the same channel and setting pair plus a uint value.
        /// </summary>
        public uint GetVUMeterSetting(uint ChannelIndex, TVUMeterSetting VUMeterSetting) => _GetVUMeterSetting(m_VideoGrabber, ChannelIndex, VUMeterSetting);


        /// <summary>
        /// The TGraphState value comes directly from the native call, with no mapping in managed
        /// code.
        /// </summary>
        public TGraphState GraphState() => _GraphState(m_VideoGrabber);


        public bool IsAudioDeviceASoundCard(int DeviceIndex) => _IsAudioDeviceASoundCard(m_VideoGrabber, DeviceIndex);


        public bool IsAudioDeviceConnected(int DeviceIndex) => _IsAudioDeviceConnected(m_VideoGrabber, DeviceIndex);


        public bool IsAudioRendererConnected(int RendererIndex) => _IsAudioRendererConnected(m_VideoGrabber, RendererIndex);


        public bool IsCameraControlSettingAvailable(TCameraControl Setting) => _IsCameraControlSettingAvailable(m_VideoGrabber, Setting);


        public bool IsDialogAvailable(TDialog Dialog) => _IsDialogAvailable(m_VideoGrabber, Dialog);


        public bool IsDirectX8OrHigherInstalled() => _IsDirectX8OrHigherInstalled(m_VideoGrabber);


        public bool IsDVDevice(int Index) => _IsDVDevice(m_VideoGrabber, Index);


        /// <summary>
        /// IsPlaylistActive only queries; Playlist takes a TPlaylist action and a clip path, and
        /// GetPlaylist returns the list as text.
        /// </summary>
        public bool IsPlaylistActive() => _IsPlaylistActive(m_VideoGrabber);


        public bool IsVideoControlModeAvailable(TVideoControl Mode) => _IsVideoControlModeAvailable(m_VideoGrabber, Mode);


        public bool IsVideoDeviceConnected(int DeviceIndex) => _IsVideoDeviceConnected(m_VideoGrabber, DeviceIndex);


        public bool IsVideoQualitySettingAvailable(TVideoQuality Setting) => _IsVideoQualitySettingAvailable(m_VideoGrabber, Setting);


        public bool IsVideoSignalDetected(bool DetectConnexantBlueScreen, bool DetectCustomRGB, int CustomR, int CustomG, int CustomB, bool UseAsMaxValues) => _IsVideoSignalDetected(m_VideoGrabber, DetectConnexantBlueScreen, DetectCustomRGB, CustomR, CustomG, CustomB, UseAsMaxValues);


        public bool IsVMR9ImageAdjustmentAvailable(bool MainDisplay) => _IsVMR9ImageAdjustmentAvailable(m_VideoGrabber, MainDisplay);

        /// <summary>
        /// The load and save variants, from a data string or a text file, all take the same
        /// IsVideoCompressor and CompressorIndex pair. SaveCompressorSettingsToDataString returns
        /// its string through IntPtToStr.
        /// </summary>
        public bool LoadCompressorSettingsFromDataString(bool IsVideoCompressor, int CompressorIndex, string DataString) => _LoadCompressorSettingsFromDataString(m_VideoGrabber, IsVideoCompressor, CompressorIndex, DataString);


        public bool LoadCompressorSettingsFromTextFile(bool IsVideoCompressor, int CompressorIndex, string FileName) => _LoadCompressorSettingsFromTextFile(m_VideoGrabber, IsVideoCompressor, CompressorIndex, FileName);


        /// <summary>
        /// pSampleBuffer and pFormat are plain int values here, and SampleBufferSize,
        /// SampleDataLength and the two long times are forwarded without change.
        /// </summary>
        public bool MixAudioSamples(int pSampleBuffer, int SampleBufferSize, int SampleDataLength, TFormatType SampleFormatType, int pFormat, long SampleStartTime, long SampleStopTime) => _MixAudioSamples(m_VideoGrabber, pSampleBuffer, SampleBufferSize, SampleDataLength, SampleFormatType, pFormat, SampleStartTime, SampleStopTime);


        public bool Mixer_Activation(int Id, bool Activate) => _Mixer_Activation(m_VideoGrabber, Id, Activate);


        /// <summary>
        /// Returns the native int unchanged. Mixer_Activation and Mixer_RemoveFromMixer each take
        /// an int Id.
        /// </summary>
        public int Mixer_AddToMixer(int SourceUniqueID, int SourceVideoInput, int MosaicLine, int MosaicColumn, int AlternatedGroup, int AlternatedTimeIntervalInMs, bool ReplacePreviouslyAdded, bool CanEraseBackground) => _Mixer_AddToMixer(m_VideoGrabber, SourceUniqueID, SourceVideoInput, MosaicLine, MosaicColumn, AlternatedGroup, AlternatedTimeIntervalInMs, ReplacePreviouslyAdded, CanEraseBackground);


        public bool Mixer_RemoveFromMixer(int Id) => _Mixer_RemoveFromMixer(m_VideoGrabber, Id);


        public int Mixer_SetupPIPFromSource(int SourceUniqueID, int Source_Left, int Source_Top, int Source_Width, int Source_Height, bool ActivatePIP, int PIP_Left, int PIP_Top, int PIP_Width, int PIP_Height, bool MoveToTop) => _Mixer_SetupPIPFromSource(m_VideoGrabber, SourceUniqueID, Source_Left, Source_Top, Source_Width, Source_Height, ActivatePIP, PIP_Left, PIP_Top, PIP_Width, PIP_Height, MoveToTop);


        /// <summary>
        /// The four bounds are out parameters filled by the native call for MonitorNumber.
        /// MonitorsCount is a separate call.
        /// </summary>
        public bool MonitorBounds(int MonitorNumber, out int LeftBound, out int TopBound, out int RightBound, out int BottomBound) => _MonitorBounds(m_VideoGrabber, MonitorNumber, out LeftBound, out TopBound, out RightBound, out BottomBound);


        public int MonitorsCount() => _MonitorsCount(m_VideoGrabber);


        /// <summary>
        /// The MotionDetector methods address cells by x and y, forwarded as given, and no grid
        /// bounds are checked here. MotionDetector_SetGridSize also takes an x and y pair.
        /// </summary>
        public int MotionDetector_CellColorIntensity(TRGBSelector RGBSelector, int x, int y) => _MotionDetector_CellColorIntensity(m_VideoGrabber, RGBSelector, x, y);


        public double MotionDetector_CellMotionRatio(int x, int y) => _MotionDetector_CellMotionRatio(m_VideoGrabber, x, y);


        /// <summary>
        /// Both 2D text getters return their text through IntPtToStr, so the native buffer is
        /// released before the caller sees the string.
        /// </summary>
        public string MotionDetector_Get2DTextGrid() => IntPtToStr(_MotionDetector_Get2DTextGrid(m_VideoGrabber));


        public string MotionDetector_Get2DTextMotion() => IntPtToStr(_MotionDetector_Get2DTextMotion(m_VideoGrabber));


        public bool MotionDetector_GetCellLocation(int x, int y, ref int XLocation, ref int YLocation) => _MotionDetector_GetCellLocation(m_VideoGrabber, x, y, ref XLocation, ref YLocation);


        public bool MotionDetector_GetCellSensitivity(int x, int y, ref int Value) => _MotionDetector_GetCellSensitivity(m_VideoGrabber, x, y, ref Value);


        /// <summary>
        /// XSize and YSize are ref, so they must hold a value before the call.
        /// </summary>
        public bool MotionDetector_GetCellSize(ref int XSize, ref int YSize) => _MotionDetector_GetCellSize(m_VideoGrabber, ref XSize, ref YSize);


        public int MotionDetector_GlobalColorIntensity(TRGBSelector RGBSelector) => _MotionDetector_GlobalColorIntensity(m_VideoGrabber, RGBSelector);


        public void MotionDetector_GloballyIncOrDecSensitivity(int Value) => _MotionDetector_GloballyIncOrDecSensitivity(m_VideoGrabber, Value);


        public void MotionDetector_Reset() => _MotionDetector_Reset(m_VideoGrabber);


        public void MotionDetector_ResetGlobalSensitivity(int Value) => _MotionDetector_ResetGlobalSensitivity(m_VideoGrabber, Value);


        public bool MotionDetector_SetCellSensitivity(int x, int y, int Value) => _MotionDetector_SetCellSensitivity(m_VideoGrabber, x, y, Value);


        public void MotionDetector_SetGridSize(int x, int y) => _MotionDetector_SetGridSize(m_VideoGrabber, x, y);


        public void MotionDetector_ShowGridDialog() => _MotionDetector_ShowGridDialog(m_VideoGrabber);


        public void MotionDetector_TriggerNow() => _MotionDetector_TriggerNow(m_VideoGrabber);


        /// <summary>
        /// Bitmap_, BMPFile and JPEGFile are all forwarded together; the wrapper does not choose
        /// between them.
        /// </summary>
        public bool MotionDetector_UseThisReferenceSample(int Bitmap_, string BMPFile, string JPEGFile) => _MotionDetector_UseThisReferenceSample(m_VideoGrabber, Bitmap_, BMPFile, JPEGFile);

        public int MPEGProgramSetting(TMPEGProgramSetting MPEGProgramSetting, int Value) => _MPEGProgramSetting(m_VideoGrabber, MPEGProgramSetting, Value);


        public int MultiplexerIndex(string Value) => _MultiplexerIndex(m_VideoGrabber, Value);


        public void NotifyPlayerTrackbarAction(TTrackbarAction TrackbarAction) => _NotifyPlayerTrackbarAction(m_VideoGrabber, TrackbarAction);


        public bool OpenDVD() => _OpenDVD(m_VideoGrabber);


        public bool OpenPlayer() => _OpenPlayer(m_VideoGrabber);


        /// <summary>
        /// The frame-based and time-based open calls share the same shape: two long bounds, then
        /// KeepBounds and CloseAndReopenIfAlreadyOpened. Only the native entry point and the unit
        /// the bounds are named after differ.
        /// </summary>
        public bool OpenPlayerAtFramePositions(long StartFrame, long StopFrame, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened) => _OpenPlayerAtFramePositions(m_VideoGrabber, StartFrame, StopFrame, KeepBounds, CloseAndReopenIfAlreadyOpened);


        public bool OpenPlayerAtTimePositions(long StartTime, long StopTime, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened) => _OpenPlayerAtTimePositions(m_VideoGrabber, StartTime, StopTime, KeepBounds, CloseAndReopenIfAlreadyOpened);


        public void PausePlayer() => _PausePlayer(m_VideoGrabber);


        public bool PausePreview() => _PausePreview(m_VideoGrabber);


        public bool PauseRecording() => _PauseRecording(m_VideoGrabber);


        /// <summary>
        /// FrameCount is forwarded as a signed int with no check on its sign or size.
        /// </summary>
        public bool PlayerFrameStep(int FrameCount) => _PlayerFrameStep(m_VideoGrabber, FrameCount);


        public bool Playlist(TPlaylist PlaylistAction, string VideoClip) => _Playlist(m_VideoGrabber, PlaylistAction, VideoClip);


        public bool PutMiscDeviceControl(TMiscDeviceControl MiscDeviceControl, int Index, int Value) => _PutMiscDeviceControl(m_VideoGrabber, MiscDeviceControl, Index, Value);


        /// <summary>
        /// Returns a uint, so the count cannot be negative on the managed side.
        /// </summary>
        public uint RecordingKBytesWrittenToDisk() => _RecordingKBytesWrittenToDisk(m_VideoGrabber);


        public bool RecordToNewFileNow(string NewRecordingFileName, bool ResetStreamTime) => _RecordToNewFileNow(m_VideoGrabber, NewRecordingFileName, ResetStreamTime);


        public bool ReencodeVideoClip(string SourceVideoClip, string NewVideoClip, bool IncludeVideoStream, bool IncludeAudioStream, bool UseFrameGrabber, bool UseCurrentVideoCompressor, bool UseCurrentAudioCompressor) => _ReencodeVideoClip(m_VideoGrabber, SourceVideoClip, NewVideoClip, IncludeVideoStream, IncludeAudioStream, UseFrameGrabber, UseCurrentVideoCompressor, UseCurrentAudioCompressor);


        public void RefreshDevicesAndCompressorsLists() => _RefreshDevicesAndCompressorsLists(m_VideoGrabber);


        public void RefreshPlayerOverlays() => _RefreshPlayerOverlays(m_VideoGrabber);


        public bool ResetPreview() => _ResetPreview(m_VideoGrabber);


        public bool ResetVideoDeviceSettings() => _ResetVideoDeviceSettings(m_VideoGrabber);


        public bool ResumePreview() => _ResumePreview(m_VideoGrabber);


        public bool ResumeRecording() => _ResumeRecording(m_VideoGrabber);


        public void RetrieveInitialXYAfterRotation(int X, int Y, ref int OriginalX, ref int OriginalY) => _RetrieveInitialXYAfterRotation(m_VideoGrabber, X, Y, ref OriginalX, ref OriginalY);


        public void RewindPlayer() => _RewindPlayer(m_VideoGrabber);


        public void RunPlayer() => _RunPlayer(m_VideoGrabber);


        public void RunPlayerBackwards() => _RunPlayerBackwards(m_VideoGrabber);


        /// <summary>
        /// Expression-bodied across two lines, but it behaves like the one-line text getters: copy
        /// through IntPtToStr, then release.
        /// </summary>
        public string SaveCompressorSettingsToDataString(bool IsVideoCompressor, int CompressorIndex)
            => IntPtToStr(_SaveCompressorSettingsToDataString(m_VideoGrabber, IsVideoCompressor, CompressorIndex));


        public bool SaveCompressorSettingsToTextFile(bool IsVideoCompressor, int CompressorIndex, string FileName)
            => _SaveCompressorSettingsToTextFile(m_VideoGrabber, IsVideoCompressor, CompressorIndex, FileName);


        /// <summary>
        /// FunctionEnabled and the four coordinates go to the native call together in one step.
        /// </summary>
        public bool ScreenRecordingUsingCoordinates(bool FunctionEnabled, int scLeft, int scTop, int scWidth, int scHeight) => _ScreenRecordingUsingCoordinates(m_VideoGrabber, FunctionEnabled, scLeft, scTop, scWidth, scHeight);


        public bool SendCameraCommand(int Pan, int Tilt, bool Relative) => _SendCameraCommand(m_VideoGrabber, Pan, Tilt, Relative);


        public bool SendDVCommand(TDVCommand DVCommand) => _SendDVCommand(m_VideoGrabber, DVCommand);


        /// <summary>
        /// BitmapHandle is a plain int, and CanFreeBitmapHandle and EndOfData are forwarded as
        /// given. Nothing in this wrapper frees the handle.
        /// </summary>
        public bool SendImageToVideoFromBitmaps(string ImageFilePath, int BitmapHandle, bool CanFreeBitmapHandle, bool EndOfData) => _SendImageToVideoFromBitmaps(m_VideoGrabber, ImageFilePath, BitmapHandle, CanFreeBitmapHandle, EndOfData);


        public bool SendIPCameraCommand(string IPCameraCommand) => _SendIPCameraCommand(m_VideoGrabber, IPCameraCommand);


        public void Set_OnDeviceArrivalOrRemoval(int Value) => _Set_OnDeviceArrivalOrRemoval(m_VideoGrabber, Value);


        public void SetAuthentication(TAuthenticationType AuthenticationType, string UserName, string Password) => _SetAuthentication(m_VideoGrabber, AuthenticationType, UserName, Password);


        public void SetAVIMuxConfig(TAVIMuxConfig AVIMuxSetting, int Value) => _SetAVIMuxConfig(m_VideoGrabber, AVIMuxSetting, Value);


        public bool SetCameraControl(TCameraControl Setting, bool SetAuto, bool SetDefault, int SetValue) => _SetCameraControl(m_VideoGrabber, Setting, SetAuto, SetDefault, SetValue);


        /// <summary>
        /// Takes four edge positions in left, top, right, bottom order, unlike SetLocation and
        /// Display_SetLocation, which take a left, top, width and height.
        /// </summary>
        public void SetFrameCaptureBounds(int LeftPosition, int TopPosition, int RightPosition, int BottomPosition) => _SetFrameCaptureBounds(m_VideoGrabber, LeftPosition, TopPosition, RightPosition, BottomPosition);


        public void SetHeaderAttribute(THeaderAttribute HeaderAttribute, string Value) => _SetHeaderAttribute(m_VideoGrabber, HeaderAttribute, Value);


        public void SetImageOverlayAttributes(int LeftLocation, int TopLocation, int StretchedWidth, int StretchedHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue) => _SetImageOverlayAttributes(m_VideoGrabber, LeftLocation, TopLocation, StretchedWidth, StretchedHeight, Transparent, UseTransparentColor, TransparentColorValue, AlphaBlend, AlphaBlendValue);


        public bool SetImageOverlayFromBMPFile(string FileName) => _SetImageOverlayFromBMPFile(m_VideoGrabber, FileName);


        /// <summary>
        /// The SetImageOverlayFrom and SetLogoFrom methods each pass either a file name or an int
        /// bitmap value to a separate native entry point and return that call's bool.
        /// </summary>
        public bool SetImageOverlayFromHBitmap(int Bitmap) => _SetImageOverlayFromHBitmap(m_VideoGrabber, Bitmap);


        public bool SetImageOverlayFromImageFile(string FileName) => _SetImageOverlayFromImageFile(m_VideoGrabber, FileName);


        public bool SetImageOverlayFromJPEGFile(string FileName) => _SetImageOverlayFromJPEGFile(m_VideoGrabber, FileName);


        public bool SetIPCameraSetting(TIPCameraSetting Setting, int Value) => _SetIPCameraSetting(m_VideoGrabber, Setting, Value);


        public void SetLocation(int lLeft, int lTop, int lWidth, int lHeight) => _SetLocation(m_VideoGrabber, lLeft, lTop, lWidth, lHeight);


        public bool SetLogoFromBMPFile(string FileName) => _SetLogoFromBMPFile(m_VideoGrabber, FileName);


        public bool SetLogoFromHBitmap(int Bitmap) => _SetLogoFromHBitmap(m_VideoGrabber, Bitmap);


        public bool SetLogoFromJPEGFile(string FileName) => _SetLogoFromJPEGFile(m_VideoGrabber, FileName);


        public void SetMultiplexerFilterByName(string Value) => _SetMultiplexerFilterByName(m_VideoGrabber, Value);


        /// <summary>
        /// The window value is passed as an int without conversion.
        /// </summary>
        public void SetParentWindow(int Value) => _SetParentWindow(m_VideoGrabber, Value);


        public void SetTextOverlayCustomVar(int TextOverlaySelector, int VarIndex, string VarText) => _SetTextOverlayCustomVar(m_VideoGrabber, TextOverlaySelector, VarIndex, VarText);


        public bool SetVideoCompressionDefaults() => _SetVideoCompressionDefaults(m_VideoGrabber);


        /// <summary>
        /// Takes the first five values in the order GetVideoCompressionSettings returns them, and
        /// the bool is the native call's result.
        /// </summary>
        public bool SetVideoCompressionSettings(int DataRate, int KeyFrameRate, int PFramesPerKeyFrame, int WindowSize, double Quality) => _SetVideoCompressionSettings(m_VideoGrabber, DataRate, KeyFrameRate, PFramesPerKeyFrame, WindowSize, Quality);


        public bool SetVideoControlMode(bool FlipHorizontal, bool FlipVertical, bool ExternalTriggerEnable, bool Trigger) => _SetVideoControlMode(m_VideoGrabber, FlipHorizontal, FlipVertical, ExternalTriggerEnable, Trigger);


        public void SetVideoDoubleBuffered(bool Value) => _SetVideoDoubleBuffered(m_VideoGrabber, Value);


        public bool SetVideoQuality(TVideoQuality Setting, bool SetAuto, bool SetDefault, int SetValue) => _SetVideoQuality(m_VideoGrabber, Setting, SetAuto, SetDefault, SetValue);


        /// <summary>
        /// FixRange is forwarded unchanged, and GetVMR9ImageAdjustmentBounds reports the range for
        /// the same MainDisplay and setting.
        /// </summary>
        public bool SetVMR9ImageAdjustmentValue(bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, int Value, bool FixRange) => _SetVMR9ImageAdjustmentValue(m_VideoGrabber, MainDisplay, VMR9ControlSetting, Value, FixRange);


        public void SetVUMeterSetting(uint ChannelIndex, TVUMeterSetting VUMeterSetting, uint Value) => _SetVUMeterSetting(m_VideoGrabber, ChannelIndex, VUMeterSetting, Value);


        public bool SetWindowRecordingByHandle(int Window_Handle) => _SetWindowRecordingByHandle(m_VideoGrabber, Window_Handle);


        /// <summary>
        /// WindowName and ExactMatch go through unchanged; SetWindowRecordingByHandle selects a
        /// window by an int handle instead.
        /// </summary>
        public bool SetWindowRecordingByName(string WindowName, bool ExactMatch) => _SetWindowRecordingByName(m_VideoGrabber, WindowName, ExactMatch);


        public bool SetWindowTransparency(int WndHandle, bool UseColorKey, bool UseAlpha, int AlphaValue) => _SetWindowTransparency(m_VideoGrabber, WndHandle, UseColorKey, UseAlpha, AlphaValue);


        public bool ShowDialog(TDialog Dialog) => _ShowDialog(m_VideoGrabber, Dialog);


        public bool StartAudioRecording() => _StartAudioRecording(m_VideoGrabber);


        public bool StartAudioRendering() => _StartAudioRendering(m_VideoGrabber);


        /// <summary>
        /// StartPreview, StartRecording, StartAudioRecording and the other Start methods return a
        /// bool, while StopPlayer, StopPreview and StopRecording return nothing. Only Stop and
        /// StopReencoding report an outcome when stopping.
        /// </summary>
        public bool StartPreview() => _StartPreview(m_VideoGrabber);


        public bool StartRecording() => _StartRecording(m_VideoGrabber);


        public bool StartReencoding() => _StartReencoding(m_VideoGrabber);


        public bool StartSynchronized() => _StartSynchronized(m_VideoGrabber);


        /// <summary>
        /// The general Stop returns the native bool; the specific stop methods that follow call
        /// their own entry points.
        /// </summary>
        public bool Stop() => _Stop(m_VideoGrabber);


        public void StopPlayer() => _StopPlayer(m_VideoGrabber);


        public void StopPreview() => _StopPreview(m_VideoGrabber);


        public void StopRecording() => _StopRecording(m_VideoGrabber);


        /// <summary>
        /// Like StartReencoding, this returns the native call's bool, so reencoding is the one
        /// start/stop pair here where both directions report a result.
        /// </summary>
        public bool StopReencoding() => _StopReencoding(m_VideoGrabber);
    }
}
