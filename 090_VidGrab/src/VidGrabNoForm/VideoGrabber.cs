/*
 * Exposes the object held in m_VideoGrabber as a set of instance methods. Apart from Dispose and
 * the empty InitializeComponent, every public method forwards to a function with the same name
 * plus a leading underscore. It passes m_VideoGrabber first, then the caller's arguments in the
 * order they were declared, and returns that function's result, cast where the public return type
 * differs. Methods that return text give the callee a 4096-character StringBuilder by reference,
 * together with that size, and return the builder's contents. Dispose passes the handle to
 * _DestroyVideoGrabber and leaves m_VideoGrabber unchanged, so Dispose belongs after every other
 * call on the instance. Deriving from MarshalByRefObject means callers in another application
 * domain hold a proxy to this one instance, not a copy of it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using VidGrab;

namespace VidGrabNoForm
{
    public partial class VideoGrabber : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Passes the handle to _DestroyVideoGrabber and does nothing else. The field keeps its
        /// value, so a second Dispose hands the same handle to the destroy function again.
        /// </summary>
        public void Dispose()
        {
            // The empty catch discards any exception from the destroy call. Dispose therefore
            // always returns normally, and the caller gets no signal when destruction throws.
            try
            {
                _DestroyVideoGrabber(m_VideoGrabber);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The body is empty, so calling it sets up nothing; all working state is reached through
        /// m_VideoGrabber.
        /// </summary>
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Only the handle is passed and nothing is returned, so the caller sees no result from
        /// this call.
        /// </summary>
        public void About()
        {
            _About(m_VideoGrabber);
        }

        /// <summary>
        /// Passes Value through unchanged and casts the call's result to int. AudioCompressorIndex,
        /// AudioDeviceIndex, AudioInputIndex, AudioRendererIndex, VideoCompressorIndex,
        /// VideoDeviceIndex and VideoFormatIndex follow the same shape with their own functions.
        /// </summary>
        public int AnalogVideoStandardIndex(string Value)
        {
            return (int)_AnalogVideoStandardIndex(m_VideoGrabber, Value);
        }

        public string ASFStreaming_GetAuthorizationList()
        {
            // The builder starts with room for 4096 characters, and the next line passes that same
            // 4096 as the size argument. The two numbers must stay equal; if only one changes, the
            // callee is told a size the buffer does not have.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            _ASFStreaming_GetAuthorizationList(m_VideoGrabber, ref sb, 4096);
            // Returns whatever text the builder holds once the call has filled it.
            return sb.ToString();
        }

        public string ASFStreaming_GetConnectedClients()
        {
            // Same buffer handling as ASFStreaming_GetAuthorizationList, with a 4096 capacity that
            // matches the size argument, but the text comes from
            // _ASFStreaming_GetConnectedClients.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            _ASFStreaming_GetConnectedClients(m_VideoGrabber, ref sb, 4096);
            return sb.ToString();
        }

        public int ASFStreaming_GetConnectedClientsCount()
        {
            // The explicit cast converts the call's result to the int this method returns.
            return (int)_ASFStreaming_GetConnectedClientsCount(m_VideoGrabber);
        }

        public bool ASFStreaming_ResetAuthorizations()
        {
            // The bool result is returned as it is, with no conversion.
            return _ASFStreaming_ResetAuthorizations(m_VideoGrabber);
        }

        /// <summary>
        /// Allowed, IP and Mask are forwarded in that order without any checks here. A malformed IP
        /// or Mask string reaches the callee unchanged.
        /// </summary>
        public bool ASFStreaming_SetAuthorization(bool Allowed, string IP, string Mask)
        {
            return _ASFStreaming_SetAuthorization(m_VideoGrabber, Allowed, IP, Mask);
        }

        /// <summary>
        /// Both arguments are int, so swapping InputNumber and SlaveUniqueID at a call site still
        /// compiles while sending the values to the wrong parameters.
        /// </summary>
        public bool AssociateMultiplexedSlave(int InputNumber, int SlaveUniqueID)
        {
            return _AssociateMultiplexedSlave(m_VideoGrabber, InputNumber, SlaveUniqueID);
        }

        public int AudioCompressorIndex(string Value)
        {
            return (int)_AudioCompressorIndex(m_VideoGrabber, Value);
        }

        public int AudioDeviceIndex(string Value)
        {
            return (int)_AudioDeviceIndex(m_VideoGrabber, Value);
        }

        public int AudioInputIndex(string Value)
        {
            return (int)_AudioInputIndex(m_VideoGrabber, Value);
        }

        public int AudioRendererIndex(string Value)
        {
            return (int)_AudioRendererIndex(m_VideoGrabber, Value);
        }

        public bool AVIDuration(string AVIFile, out long Duration, out long FrameCount)
        {
            // Duration and FrameCount are forwarded as out arguments. The caller receives exactly
            // what the callee writes into them, alongside the bool result.
            return _AVIDuration(m_VideoGrabber, AVIFile, out Duration, out FrameCount);
        }

        public string AVIHeaderInfo(string AVIFile, THeaderAttribute HeaderAttribute)
        {
            // HeaderAttribute chooses which header value the callee writes into the 4096-character
            // buffer, whose size is passed alongside it.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            _AVIHeaderInfo(m_VideoGrabber, AVIFile, HeaderAttribute, ref sb, 4096);
            return sb.ToString();
        }

        public bool AVIInfo(string AVIFile, out long Duration, out long FrameCount, out int _VideoWidth, out int _VideoHeight, out double VideoFrameRateFps, out int AvgBitRate, out int AudioChannels, out int AudioSamplesPerSec, out int AudioBitsPerSample, out string VideoCodec, out string AudioCodec)
        {
            // Eleven out values are forwarded by position: duration, frame count, width, height,
            // frame rate, bit rate, audio channels, samples per second, bits per sample, then the
            // two codec strings. Several neighbouring parameters are int, so getting the order
            // wrong still compiles.
            return _AVIInfo(m_VideoGrabber, AVIFile, out Duration, out FrameCount, out _VideoWidth, out _VideoHeight, out VideoFrameRateFps, out AvgBitRate, out AudioChannels, out AudioSamplesPerSec, out AudioBitsPerSample, out VideoCodec, out AudioCodec);
        }

        public string AVIInfo2(string AVIFile, TAVIInfoType AVIInfoType)
        {
            // Returns a single text value chosen by AVIInfoType, using the same 4096 buffer and
            // size pair. AVIInfo instead returns many typed values through out parameters.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            _AVIInfo2(m_VideoGrabber, AVIFile, AVIInfoType, ref sb, 4096);
            return sb.ToString();
        }

        public bool CameraControlAuto(TCameraControl Setting)
        {
            // Setting selects the TCameraControl entry. CameraControlDefault, Max, Min, Step and
            // Value each take the same Setting and query their own function.
            return _CameraControlAuto(m_VideoGrabber, Setting);
        }

        public int CameraControlDefault(TCameraControl Setting)
        {
            return (int)_CameraControlDefault(m_VideoGrabber, Setting);
        }

        public int CameraControlMax(TCameraControl Setting)
        {
            return (int)_CameraControlMax(m_VideoGrabber, Setting);
        }

        public int CameraControlMin(TCameraControl Setting)
        {
            return (int)_CameraControlMin(m_VideoGrabber, Setting);
        }

        public int CameraControlStep(TCameraControl Setting)
        {
            // This method returns the call's result without a cast, while the neighbouring
            // CameraControl queries cast theirs to int.
            return _CameraControlStep(m_VideoGrabber, Setting);
        }

        public int CameraControlValue(TCameraControl Setting)
        {
            return (int)_CameraControlValue(m_VideoGrabber, Setting);
        }

        public bool Cancel()
        {
            // Returns the callee's bool unchanged; nothing here waits for or checks the
            // cancellation.
            return _Cancel(m_VideoGrabber);
        }

        public bool CanProcessMessages()
        {
            return _CanProcessMessages(m_VideoGrabber);
        }

        public bool CaptureFrameSyncTo(TFrameCaptureDest Dest, String FileName)
        {
            // Takes the same Dest and FileName as CaptureFrameTo, but forwards them to the
            // separate function _CaptureFrameSyncTo.
            return _CaptureFrameSyncTo(m_VideoGrabber, Dest, FileName);
        }

        public bool CaptureFrameTo(TFrameCaptureDest Dest, String FileName)
        {
            // Dest picks a TFrameCaptureDest entry. FileName is passed alongside it whatever the
            // destination, and no check here compares the two.
            return _CaptureFrameTo(m_VideoGrabber, Dest, FileName);
        }

        public void ClearHeaderAttributes()
        {
            _ClearHeaderAttributes(m_VideoGrabber);
        }

        public void ClosePlayer()
        {
            // Returns nothing, so the caller gets no report of whether closing worked.
            _ClosePlayer(m_VideoGrabber);
        }

        public bool CreatePreallocCapFile()
        {
            return _CreatePreallocCapFile(m_VideoGrabber);
        }

        public void Display_SetLocation(int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight)
        {
            // The four ints go in left, top, width, height order. DualDisplay_SetLocation and
            // SetLocation take the same four-value layout.
            _Display_SetLocation(m_VideoGrabber, WindowLeft, WindowTop, WindowWidth, WindowHeight);
        }

        public bool DrawBitmapOverFrame(int BitmapHandle, bool Stretched, int LeftLocation, int TopLocation, int bmWidth, int bmHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue, bool ChromaKey, int ChromaKeyRGBColor, int ChromaKeyLeewayPercent)
        {
            // Fourteen arguments follow the handle in declaration order, and many of them are
            // neighbouring ints and bools. A misplaced argument at a call site therefore compiles
            // silently. The bitmap travels as an int handle.
            return _DrawBitmapOverFrame(m_VideoGrabber, BitmapHandle, Stretched, LeftLocation, TopLocation, bmWidth, bmHeight, Transparent, UseTransparentColor, TransparentColorValue, AlphaBlend, AlphaBlendValue, ChromaKey, ChromaKeyRGBColor, ChromaKeyLeewayPercent);
        }

        public void DualDisplay_SetLocation(int WindowLeft, int WindowTop, int WindowWidth, int WindowHeight)
        {
            _DualDisplay_SetLocation(m_VideoGrabber, WindowLeft, WindowTop, WindowWidth, WindowHeight);
        }

        public bool EnableMultiplexedInput(int InputNumber, bool Enable)
        {
            // InputNumber and Enable are forwarded as given, and the bool result reports the
            // outcome.
            return _EnableMultiplexedInput(m_VideoGrabber, InputNumber, Enable);
        }

        public bool EnumerateWindows()
        {
            return _EnumerateWindows(m_VideoGrabber);
        }

        public void FastForwardPlayer()
        {
            _FastForwardPlayer(m_VideoGrabber);
        }

        public int FindIndexInListByName(string List, string SearchedString, bool IsSubString, bool IgnoreCase)
        {
            // List comes before SearchedString, and both are strings. IsSubString and IgnoreCase
            // are passed as given, and the result is cast to int.
            return (int)_FindIndexInListByName(m_VideoGrabber, List, SearchedString, IsSubString, IgnoreCase);
        }

        public int GetFrameInfo(int FrameId, TFrameInfoId FrameInfoId)
        {
            // FrameId selects the frame and FrameInfoId the field to read. The result is cast to
            // int.
            return (int)_GetFrameInfo(m_VideoGrabber, FrameId, FrameInfoId);
        }

        public string GetItemNameFromList(string List, int ItemIndex)
        {
            // Reads the entry at ItemIndex of List into the 4096 buffer, passing the matching
            // size, and returns its text.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            _GetItemNameFromList(m_VideoGrabber, List, ItemIndex, ref sb, 4096);
            return sb.ToString();
        }

        public string GetLogString(TLogType Value)
        {
            // The TLogType value chooses which log text the callee writes into the buffer.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            _GetLogString(m_VideoGrabber, Value, ref sb, 4096);
            return sb.ToString();
        }

        public int GetMiscDeviceControl(TMiscDeviceControl MiscDeviceControl, int Index)
        {
            // Takes the same MiscDeviceControl and Index as PutMiscDeviceControl and casts the
            // reading to int.
            return (int)_GetMiscDeviceControl(m_VideoGrabber, MiscDeviceControl, Index);
        }

        public int GetNearestVideoHeight(int PreferredVideoWidth, int PreferredVideoHeight)
        {
            // Makes its own call with both preferred dimensions, even though only a height comes
            // back. GetNearestVideoWidth makes a separate call with the same pair.
            return (int)_GetNearestVideoHeight(m_VideoGrabber, PreferredVideoWidth, PreferredVideoHeight);
        }

        public void GetNearestVideoSize(int PreferredVideoWidth, int PreferredVideoHeight, out int NearestVideoWidth, out int NearestVideoHeight)
        {
            // Gets both nearest dimensions from one call through out parameters, where the width
            // and height variants need two calls.
            _GetNearestVideoSize(m_VideoGrabber, PreferredVideoWidth, PreferredVideoHeight, out NearestVideoWidth, out NearestVideoHeight);
        }

        public int GetNearestVideoWidth(int PreferredVideoWidth, int PreferredVideoHeight)
        {
            return (int)_GetNearestVideoWidth(m_VideoGrabber, PreferredVideoWidth, PreferredVideoHeight);
        }

        public double GetPixelsDistance(int x1, int y1, int x2, int y2)
        {
            // The four coordinates are forwarded in x1, y1, x2, y2 order, and the double result is
            // returned without conversion.
            return _GetPixelsDistance(m_VideoGrabber, x1, y1, x2, y2);
        }

        public string GetPlaylist()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            // Uses the shared 4096 buffer pattern to return the playlist as text.
            _GetPlaylist(m_VideoGrabber, ref sb, 4096);
            return sb.ToString();
        }

        public int GetRGBPixelAt(int x, int y)
        {
            // The pixel value at x, y is cast to int before being returned.
            return (int)_GetRGBPixelAt(m_VideoGrabber, x, y);
        }

        public int GeTTVChannelInfo(TTVChannelInfo Value)
        {
            // The name keeps its unusual capitalisation to match _GeTTVChannelInfo. The result is
            // returned without a cast.
            return _GeTTVChannelInfo(m_VideoGrabber, Value);
        }

        public bool GetVideoCompressionSettings(out int DataRate, out int KeyFrameRate, out int PFramesPerKeyFrame, out int WindowSize, out double Quality, out bool CanQuality, out bool CanCrunch, out bool CanKeyFrame, out bool CanBFrame, out bool CanWindow)
        {
            // Ten out values come back: four ints, Quality as a double, and five Can bools. All
            // are forwarded by position, so their order here must match the callee's order.
            return _GetVideoCompressionSettings(m_VideoGrabber, out DataRate, out KeyFrameRate, out PFramesPerKeyFrame, out WindowSize, out Quality, out CanQuality, out CanCrunch, out CanKeyFrame, out CanBFrame, out CanWindow);
        }

        public int GetVideoHeightFromIndex(int Index)
        {
            // Index picks an entry, and the height for it is cast to int. GetVideoWidthFromIndex
            // and GetVideoSizeFromIndex take the same Index.
            return (int)_GetVideoHeightFromIndex(m_VideoGrabber, Index);
        }

        public bool GetVideoSizeFromIndex(int Index, out int _VideoWidth, out int _VideoHeight)
        {
            // Returns both dimensions for Index in one call through out parameters, plus a bool
            // result.
            return _GetVideoSizeFromIndex(m_VideoGrabber, Index, out _VideoWidth, out _VideoHeight);
        }

        public int GetVideoWidthFromIndex(int Index)
        {
            return (int)_GetVideoWidthFromIndex(m_VideoGrabber, Index);
        }

        public bool GetVMR9ImageAdjustmentBounds(bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, out int MinValue, out int MaxValue, out int StepSize, out int DefaultValue, out int CurrentValue)
        {
            // MainDisplay and VMR9ControlSetting select what to query. Five out ints return
            // minimum, maximum, step, default and current values for use with
            // SetVMR9ImageAdjustmentValue.
            return _GetVMR9ImageAdjustmentBounds(m_VideoGrabber, MainDisplay, VMR9ControlSetting, out MinValue, out MaxValue, out StepSize, out DefaultValue, out CurrentValue);
        }

        public UInt32 GetVUMeterSetting(UInt32 ChannelIndex, TVUMeterSetting VUMeterSetting)
        {
            // ChannelIndex and VUMeterSetting select the value, and the result is cast to UInt32
            // to match the unsigned setter SetVUMeterSetting.
            return (UInt32)_GetVUMeterSetting(m_VideoGrabber, ChannelIndex, VUMeterSetting);
        }

        public TGraphState GraphState()
        {
            // Casts the result to TGraphState. In C# that cast succeeds for any underlying value,
            // so the result may not equal any named member of the enum.
            return (TGraphState)_GraphState(m_VideoGrabber);
        }

        public bool IsAudioDeviceConnected(int DeviceIndex)
        {
            // DeviceIndex is forwarded as given, and no range check happens here.
            return _IsAudioDeviceConnected(m_VideoGrabber, DeviceIndex);
        }

        public bool IsAudioRendererConnected(int RendererIndex)
        {
            return _IsAudioRendererConnected(m_VideoGrabber, RendererIndex);
        }

        public bool IsCameraControlSettingAvailable(TCameraControl Setting)
        {
            return _IsCameraControlSettingAvailable(m_VideoGrabber, Setting);
        }

        public bool IsDialogAvailable(TDialog Dialog)
        {
            // Dialog is the same TDialog that ShowDialog takes, so this query can be made before
            // showing that dialog.
            return _IsDialogAvailable(m_VideoGrabber, Dialog);
        }

        public bool IsDirectX8OrHigherInstalled()
        {
            return _IsDirectX8OrHigherInstalled(m_VideoGrabber);
        }

        public bool IsDVDevice(int Index)
        {
            return _IsDVDevice(m_VideoGrabber, Index);
        }

        public bool IsPlaylistActive()
        {
            return _IsPlaylistActive(m_VideoGrabber);
        }

        public bool IsVideoControlModeAvailable(TVideoControl Mode)
        {
            return _IsVideoControlModeAvailable(m_VideoGrabber, Mode);
        }

        public bool IsVideoDeviceConnected(int DeviceIndex)
        {
            return _IsVideoDeviceConnected(m_VideoGrabber, DeviceIndex);
        }

        public bool IsVideoQualitySettingAvailable(TVideoQuality Setting)
        {
            return _IsVideoQualitySettingAvailable(m_VideoGrabber, Setting);
        }

        public bool IsVideoSignalDetected(bool DetectConnexantBlueScreen, bool DetectCustomRGB, int CustomR, int CustomG, int CustomB, bool UseAsMaxValues)
        {
            // The three colour components and both detection flags are forwarded as given. Nothing
            // here checks CustomR, CustomG or CustomB against any range.
            return _IsVideoSignalDetected(m_VideoGrabber, DetectConnexantBlueScreen, DetectCustomRGB, CustomR, CustomG, CustomB, UseAsMaxValues);
        }

        public bool IsVMR9ImageAdjustmentAvailable(bool MainDisplay)
        {
            return _IsVMR9ImageAdjustmentAvailable(m_VideoGrabber, MainDisplay);
        }

        public bool MixAudioSamples(int pSampleBuffer, int SampleBufferSize, int SampleDataLength, TFormatType SampleFormatType, int pFormat, Int64 SampleStartTime, Int64 SampleStopTime)
        {
            // pSampleBuffer and pFormat are passed as int values, and the two sample times as
            // Int64. Buffer size and data length are separate int arguments, in that order.
            return _MixAudioSamples(m_VideoGrabber, pSampleBuffer, SampleBufferSize, SampleDataLength, SampleFormatType, pFormat, SampleStartTime, SampleStopTime);
        }

        public int Mixer_AddToMixer(int SourceUniqueID, int SourceVideoInput, int MosaicLine, int MosaicColumn, int AlternatedGroup, int AlternatedTimeIntervalInMs, bool ReplacePreviouslyAdded, bool EraseBackground)
        {
            // Eight arguments after the handle pass through by position, and the result is cast to
            // int.
            return (int)_Mixer_AddToMixer(m_VideoGrabber, SourceUniqueID, SourceVideoInput, MosaicLine, MosaicColumn, AlternatedGroup, AlternatedTimeIntervalInMs, ReplacePreviouslyAdded, EraseBackground);
        }

        public bool Mixer_RemoveFromMixer(int Id)
        {
            // Takes an int Id and returns the callee's bool unchanged.
            return _Mixer_RemoveFromMixer(m_VideoGrabber, Id);
        }

        public bool MonitorBounds(int MonitorNumber, out int LeftBound, out int TopBound, out int RightBound, out int BottomBound)
        {
            // MonitorNumber selects the monitor, and four out ints return left, top, right and
            // bottom.
            return _MonitorBounds(m_VideoGrabber, MonitorNumber, out LeftBound, out TopBound, out RightBound, out BottomBound);
        }

        public int MonitorsCount()
        {
            // The count is returned without a cast.
            return _MonitorsCount(m_VideoGrabber);
        }

        public int MotionDetector_CellColorIntensity(TRGBSelector RGBSelector, int x, int y)
        {
            // RGBSelector selects the colour component, and x, y select the cell. The result is
            // cast to int.
            return (int)_MotionDetector_CellColorIntensity(m_VideoGrabber, RGBSelector, x, y);
        }

        public double MotionDetector_CellMotionRatio(int x, int y)
        {
            // Returns the ratio for cell x, y as a double, with no conversion.
            return _MotionDetector_CellMotionRatio(m_VideoGrabber, x, y);
        }

        public string MotionDetector_Get2DTextGrid()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            // Fills the 4096 buffer with the grid text and returns it.
            _MotionDetector_Get2DTextGrid(m_VideoGrabber, ref sb, 4096);
            return sb.ToString();
        }

        public string MotionDetector_Get2DTextMotion()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4096);
            // Same buffer and size pair as MotionDetector_Get2DTextGrid, but the text comes from
            // _MotionDetector_Get2DTextMotion.
            _MotionDetector_Get2DTextMotion(m_VideoGrabber, ref sb, 4096);
            return sb.ToString();
        }

        public bool MotionDetector_GetCellLocation(int x, int y, ref int XLocation, ref int YLocation)
        {
            // XLocation and YLocation are ref, not out. The caller must assign them before the
            // call and reads back whatever the callee leaves in them.
            return _MotionDetector_GetCellLocation(m_VideoGrabber, x, y, ref XLocation, ref YLocation);
        }

        public bool MotionDetector_GetCellSensitivity(int x, int y, ref int Value)
        {
            // Value is ref, so it needs an initial value before the call.
            // MotionDetector_SetCellSensitivity is the setter for the same x, y cell.
            return _MotionDetector_GetCellSensitivity(m_VideoGrabber, x, y, ref Value);
        }

        public bool MotionDetector_GetCellSize(ref int XSize, ref int YSize)
        {
            // Both sizes are ref, so the caller must set them first and reads them back
            // afterwards.
            return _MotionDetector_GetCellSize(m_VideoGrabber, ref XSize, ref YSize);
        }

        public int MotionDetector_GlobalColorIntensity(TRGBSelector RGBSelector)
        {
            return (int)_MotionDetector_GlobalColorIntensity(m_VideoGrabber, RGBSelector);
        }

        public void MotionDetector_GloballyIncOrDecSensitivity(int Value)
        {
            // Forwards a single int and returns nothing.
            _MotionDetector_GloballyIncOrDecSensitivity(m_VideoGrabber, Value);
        }

        public void MotionDetector_Reset()
        {
            _MotionDetector_Reset(m_VideoGrabber);
        }

        public void MotionDetector_ResetGlobalSensitivity(int Value)
        {
            _MotionDetector_ResetGlobalSensitivity(m_VideoGrabber, Value);
        }

        public bool MotionDetector_SetCellSensitivity(int x, int y, int Value)
        {
            return _MotionDetector_SetCellSensitivity(m_VideoGrabber, x, y, Value);
        }

        public void MotionDetector_SetGridSize(int x, int y)
        {
            // x and y are forwarded as the grid dimensions. The cell methods above take x, y
            // coordinates in the same order.
            _MotionDetector_SetGridSize(m_VideoGrabber, x, y);
        }

        public void MotionDetector_ShowGridDialog()
        {
            _MotionDetector_ShowGridDialog(m_VideoGrabber);
        }

        public void MotionDetector_TriggerNow()
        {
            _MotionDetector_TriggerNow(m_VideoGrabber);
        }

        public bool MotionDetector_UseThisReferenceSample(int Bitmap_, string BMPFile, string JPEGFile)
        {
            // The int bitmap and the two file name strings are forwarded together in one call.
            return _MotionDetector_UseThisReferenceSample(m_VideoGrabber, Bitmap_, BMPFile, JPEGFile);
        }

        public void NotifyPlayerTrackbarAction(TTrackbarAction TrackbarAction)
        {
            _NotifyPlayerTrackbarAction(m_VideoGrabber, TrackbarAction);
        }

        public bool OpenPlayer()
        {
            // Returns the callee's bool. The two OpenPlayerAt variants below take start and stop
            // bounds.
            return _OpenPlayer(m_VideoGrabber);
        }

        public bool OpenPlayerAtFramePositions(long StartFrame, long StopFrame, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened)
        {
            // The frame positions are long values, and the two bools follow in KeepBounds,
            // CloseAndReopenIfAlreadyOpened order.
            return _OpenPlayerAtFramePositions(m_VideoGrabber, StartFrame, StopFrame, KeepBounds, CloseAndReopenIfAlreadyOpened);
        }

        public bool OpenPlayerAtTimePositions(long StartTime, long StopTime, bool KeepBounds, bool CloseAndReopenIfAlreadyOpened)
        {
            // Same layout as OpenPlayerAtFramePositions, but forwarded to
            // _OpenPlayerAtTimePositions with time values.
            return _OpenPlayerAtTimePositions(m_VideoGrabber, StartTime, StopTime, KeepBounds, CloseAndReopenIfAlreadyOpened);
        }

        public void PausePlayer()
        {
            _PausePlayer(m_VideoGrabber);
        }

        public bool PausePreview()
        {
            return _PausePreview(m_VideoGrabber);
        }

        public bool PauseRecording()
        {
            return _PauseRecording(m_VideoGrabber);
        }

        public bool Playlist(TPlaylist PlaylistAction, string VideoClip)
        {
            // PlaylistAction chooses the operation, and VideoClip is passed with it whatever the
            // action.
            return _Playlist(m_VideoGrabber, PlaylistAction, VideoClip);
        }

        public bool PutMiscDeviceControl(TMiscDeviceControl MiscDeviceControl, int Index, int Value)
        {
            // Index selects the entry and Value is written. The return is the callee's bool.
            return _PutMiscDeviceControl(m_VideoGrabber, MiscDeviceControl, Index, Value);
        }

        public UInt32 RecordingKBytesWrittenToDisk()
        {
            // Cast to UInt32, so the public result is unsigned.
            return (UInt32)_RecordingKBytesWrittenToDisk(m_VideoGrabber);
        }

        public bool RecordToNewFileNow()
        {
            return _RecordToNewFileNow(m_VideoGrabber);
        }

        public bool ReencodeVideoClip(String SourceVideoClip, String NewVideoClip, bool IncludeVideoStream, bool IncludeAudioStream, bool UseFrameGrabber, bool UseCurrentVideoCompressor, bool UseCurrentAudioCompressor)
        {
            // Two strings and five bools pass through by position. The five bools sit next to each
            // other, so their order at a call site matters.
            return _ReencodeVideoClip(m_VideoGrabber, SourceVideoClip, NewVideoClip, IncludeVideoStream, IncludeAudioStream, UseFrameGrabber, UseCurrentVideoCompressor, UseCurrentAudioCompressor);
        }

        public void RefreshDevicesAndCompressorsLists()
        {
            _RefreshDevicesAndCompressorsLists(m_VideoGrabber);
        }

        public void RefreshPlayerOverlays()
        {
            _RefreshPlayerOverlays(m_VideoGrabber);
        }

        public bool ResetPreview()
        {
            return _ResetPreview(m_VideoGrabber);
        }

        public bool ResumePreview()
        {
            return _ResumePreview(m_VideoGrabber);
        }

        public bool ResumeRecording()
        {
            return _ResumeRecording(m_VideoGrabber);
        }

        public void RetrieveInitialXYAfterRotation(int X, int Y, ref int OriginalX, ref int OriginalY)
        {
            // Returns nothing. The mapped coordinates come back only through the two ref
            // parameters, which need values before the call.
            _RetrieveInitialXYAfterRotation(m_VideoGrabber, X, Y, ref OriginalX, ref OriginalY);
        }

        public void RewindPlayer()
        {
            _RewindPlayer(m_VideoGrabber);
        }

        public void RunPlayer()
        {
            _RunPlayer(m_VideoGrabber);
        }

        public void RunPlayerBackwards()
        {
            _RunPlayerBackwards(m_VideoGrabber);
        }

        public bool ScreenRecordingUsingCoordinates(bool Enabled, int scLeft, int scTop, int scWidth, int scHeight)
        {
            // Enabled is followed by the rectangle in left, top, width, height order.
            return _ScreenRecordingUsingCoordinates(m_VideoGrabber, Enabled, scLeft, scTop, scWidth, scHeight);
        }

        public bool SendCameraCommand(int Pan, int Tilt, bool Relative)
        {
            // Pan and Tilt are forwarded as ints, and Relative decides how the callee treats them.
            return _SendCameraCommand(m_VideoGrabber, Pan, Tilt, Relative);
        }

        public bool SendDVCommand(TDVCommand DVCommand)
        {
            return _SendDVCommand(m_VideoGrabber, DVCommand);
        }

        public bool SendImageToVideoFromBitmaps(string ImageFilePath, int BitmapHandle, bool CanFreeBitmapHandle, bool EndOfData)
        {
            // The bitmap goes as an int handle. CanFreeBitmapHandle and EndOfData are passed
            // through unchanged.
            return _SendImageToVideoFromBitmaps(m_VideoGrabber, ImageFilePath, BitmapHandle, CanFreeBitmapHandle, EndOfData);
        }

        public bool SendIPCameraCommand(String IPCameraCommand)
        {
            return _SendIPCameraCommand(m_VideoGrabber, IPCameraCommand);
        }

        public void SetAuthentication(TAuthenticationType AuthenticationType, String UserName, String Password)
        {
            // All three values are forwarded as given, and the method returns nothing.
            _SetAuthentication(m_VideoGrabber, AuthenticationType, UserName, Password);
        }

        public void SetAVIMuxConfig(TAVIMuxConfig AVIMuxSetting, int Value)
        {
            _SetAVIMuxConfig(m_VideoGrabber, AVIMuxSetting, Value);
        }

        public bool SetCameraControl(TCameraControl Setting, bool SetAuto, bool SetDefault, int SetValue)
        {
            // SetAuto and SetDefault are sent together with SetValue. SetVideoQuality takes the
            // same three trailing arguments.
            return _SetCameraControl(m_VideoGrabber, Setting, SetAuto, SetDefault, SetValue);
        }

        public void SetHeaderAttribute(THeaderAttribute HeaderAttribute, string Value)
        {
            _SetHeaderAttribute(m_VideoGrabber, HeaderAttribute, Value);
        }

        public void SetImageOverlayAttributes(int LeftLocation, int TopLocation, int StretchedWidth, int StretchedHeight, bool Transparent, bool UseTransparentColor, int TransparentColorValue, bool AlphaBlend, int AlphaBlendValue)
        {
            // Nine arguments after the handle pass through by position. The overlay source is set
            // separately through the SetImageOverlayFrom methods below.
            _SetImageOverlayAttributes(m_VideoGrabber, LeftLocation, TopLocation, StretchedWidth, StretchedHeight, Transparent, UseTransparentColor, TransparentColorValue, AlphaBlend, AlphaBlendValue);
        }

        public bool SetImageOverlayFromBMPFile(string FileName)
        {
            return _SetImageOverlayFromBMPFile(m_VideoGrabber, FileName);
        }

        public bool SetImageOverlayFromHBitmap(int Bitmap)
        {
            // Bitmap is an int handle, and the call's bool is returned.
            return _SetImageOverlayFromHBitmap(m_VideoGrabber, Bitmap);
        }

        public bool SetImageOverlayFromImageFile(String FileName)
        {
            return _SetImageOverlayFromImageFile(m_VideoGrabber, FileName);
        }

        public bool SetImageOverlayFromJPEGFile(string FileName)
        {
            return _SetImageOverlayFromJPEGFile(m_VideoGrabber, FileName);
        }

        public bool SetIPCameraSetting(TIPCameraSetting Setting, int Value)
        {
            // Setting selects the TIPCameraSetting entry, and Value is forwarded as given.
            return _SetIPCameraSetting(m_VideoGrabber, Setting, Value);
        }

        public void SetLocation(int lLeft, int lTop, int lWidth, int lHeight)
        {
            _SetLocation(m_VideoGrabber, lLeft, lTop, lWidth, lHeight);
        }

        public bool SetLogoFromBMPFile(string FileName)
        {
            return _SetLogoFromBMPFile(m_VideoGrabber, FileName);
        }

        public bool SetLogoFromHBitmap(int Bitmap)
        {
            // Takes an int bitmap handle, like SetImageOverlayFromHBitmap, but forwards to the
            // logo function.
            return _SetLogoFromHBitmap(m_VideoGrabber, Bitmap);
        }

        public bool SetLogoFromJPEGFile(string FileName)
        {
            return _SetLogoFromJPEGFile(m_VideoGrabber, FileName);
        }

        public void SetMultiplexerFilterByName(string MultiplexerFilterName)
        {
            _SetMultiplexerFilterByName(m_VideoGrabber, MultiplexerFilterName);
        }

        public void SetTextOverlayCustomVar(int TextOverlaySelector, int VarIndex, string VarText)
        {
            // TextOverlaySelector and VarIndex are both ints, so their order at a call site
            // matters. VarText is forwarded unchanged.
            _SetTextOverlayCustomVar(m_VideoGrabber, TextOverlaySelector, VarIndex, VarText);
        }

        public bool SetVideoCompressionDefaults()
        {
            return _SetVideoCompressionDefaults(m_VideoGrabber);
        }

        public bool SetVideoCompressionSettings(int DataRate, int KeyFrameRate, int PFramesPerKeyFrame, int WindowSize, double Quality)
        {
            // Four ints and a double Quality are forwarded by position.
            // GetVideoCompressionSettings returns the matching values through out parameters.
            return _SetVideoCompressionSettings(m_VideoGrabber, DataRate, KeyFrameRate, PFramesPerKeyFrame, WindowSize, Quality);
        }

        public bool SetVideoControlMode(bool FlipHorizontal, bool FlipVertical, bool ExternalTriggerEnable, bool Trigger)
        {
            // The four bools are forwarded in declaration order, so a swapped pair at a call site
            // still compiles.
            return _SetVideoControlMode(m_VideoGrabber, FlipHorizontal, FlipVertical, ExternalTriggerEnable, Trigger);
        }

        public bool SetVideoQuality(TVideoQuality Setting, bool SetAuto, bool SetDefault, int SetValue)
        {
            return _SetVideoQuality(m_VideoGrabber, Setting, SetAuto, SetDefault, SetValue);
        }

        public bool SetVMR9ImageAdjustmentValue(bool MainDisplay, TVMR9ImageAdjustment VMR9ControlSetting, int Value, bool FixRange)
        {
            // FixRange is passed with the value. GetVMR9ImageAdjustmentBounds reports the bounds
            // for the same MainDisplay and setting.
            return _SetVMR9ImageAdjustmentValue(m_VideoGrabber, MainDisplay, VMR9ControlSetting, Value, FixRange);
        }

        public void SetVUMeterSetting(UInt32 ChannelIndex, TVUMeterSetting VUMeterSetting, UInt32 Value)
        {
            // ChannelIndex and Value are unsigned, matching GetVUMeterSetting.
            _SetVUMeterSetting(m_VideoGrabber, ChannelIndex, VUMeterSetting, Value);
        }

        public bool SetWindowRecordingByHandle(int Window_Handle)
        {
            // The window is identified by an int handle. SetWindowRecordingByName selects it by
            // name instead.
            return _SetWindowRecordingByHandle(m_VideoGrabber, Window_Handle);
        }

        public bool SetWindowRecordingByName(string WindowName, bool ExactMatch)
        {
            return _SetWindowRecordingByName(m_VideoGrabber, WindowName, ExactMatch);
        }

        public bool SetWindowTransparency(int WndHandle, bool UseColorKey, bool UseAlpha, int AlphaValue)
        {
            // WndHandle is an int, and AlphaValue is forwarded as given.
            return _SetWindowTransparency(m_VideoGrabber, WndHandle, UseColorKey, UseAlpha, AlphaValue);
        }

        public bool ShowDialog(TDialog Dialog)
        {
            return _ShowDialog(m_VideoGrabber, Dialog);
        }

        public bool StartAudioRecording()
        {
            return _StartAudioRecording(m_VideoGrabber);
        }

        public bool StartAudioRendering()
        {
            return _StartAudioRendering(m_VideoGrabber);
        }

        public bool StartPreview()
        {
            return _StartPreview(m_VideoGrabber);
        }

        public bool StartRecording()
        {
            // Returns the callee's bool; StopRecording below returns nothing.
            return _StartRecording(m_VideoGrabber);
        }

        public bool StartReencoding()
        {
            return _StartReencoding(m_VideoGrabber);
        }

        public bool Stop()
        {
            // Returns the callee's bool, while StopPlayer, StopPreview and StopRecording return
            // nothing.
            return _Stop(m_VideoGrabber);
        }

        public void StopPlayer()
        {
            _StopPlayer(m_VideoGrabber);
        }

        public void StopPreview()
        {
            _StopPreview(m_VideoGrabber);
        }

        public void StopRecording()
        {
            _StopRecording(m_VideoGrabber);
        }

        public bool StopReencoding()
        {
            return _StopReencoding(m_VideoGrabber);
        }

        public int ThirdPartyFilter_AddToList(TThirdPartyFilterList Location, string GUIDString, string Name, bool Enable, bool CanSaveFilterState)
        {
            // Location selects the list. GUIDString and Name are forwarded unchanged, and the int
            // result is returned without a cast.
            return _ThirdPartyFilter_AddToList(m_VideoGrabber, Location, GUIDString, Name, Enable, CanSaveFilterState);
        }

        public bool ThirdPartyFilter_ClearList(TThirdPartyFilterList Location)
        {
            return _ThirdPartyFilter_ClearList(m_VideoGrabber, Location);
        }

        public bool ThirdPartyFilter_Enable(TThirdPartyFilterList Location, int Index, bool Enable)
        {
            // Location and Index select the entry in the same way for Enable, RemoveFromList and
            // ShowDialog.
            return _ThirdPartyFilter_Enable(m_VideoGrabber, Location, Index, Enable);
        }

        public bool ThirdPartyFilter_RemoveFromList(TThirdPartyFilterList Location, int Index)
        {
            return _ThirdPartyFilter_RemoveFromList(m_VideoGrabber, Location, Index);
        }

        public bool ThirdPartyFilter_ShowDialog(TThirdPartyFilterList Location, int Index)
        {
            return _ThirdPartyFilter_ShowDialog(m_VideoGrabber, Location, Index);
        }

        public bool TVClearFrequencyOverrides()
        {
            return _TVClearFrequencyOverrides(m_VideoGrabber);
        }

        public bool TVGetMinMaxChannels(ref int MinChannel, ref int MaxChannel)
        {
            // MinChannel and MaxChannel are ref, so they need values before the call and are read
            // back afterwards.
            return _TVGetMinMaxChannels(m_VideoGrabber, ref MinChannel, ref MaxChannel);
        }

        public int TVSetChannelFrequencyOverride(int TVChannel, int FrequencyInHz)
        {
            // TVChannel comes before FrequencyInHz, and both are int. The result is returned
            // without a cast.
            return _TVSetChannelFrequencyOverride(m_VideoGrabber, TVChannel, FrequencyInHz);
        }

        public bool TVStartAutoScan()
        {
            return _TVStartAutoScan(m_VideoGrabber);
        }

        public bool TVStartAutoScanChannels(int MinChannel, int MaxChannel, int Interval_ms)
        {
            // Channel bounds come first, then the interval in milliseconds, all forwarded
            // unchanged.
            return _TVStartAutoScanChannels(m_VideoGrabber, MinChannel, MaxChannel, Interval_ms);
        }

        public bool TVStopAutoScan()
        {
            return _TVStopAutoScan(m_VideoGrabber);
        }

        public void UseNearestVideoSize(int PreferredWidth, int PreferredHeight, bool Stretch)
        {
            // Stretch is passed with the preferred size, and nothing is returned.
            _UseNearestVideoSize(m_VideoGrabber, PreferredWidth, PreferredHeight, Stretch);
        }

        public bool VDECGetHorizontalLocked(out int plLocked)
        {
            // plLocked is an out int, so the caller needs no initial value. The bool result
            // reports the outcome.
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

        public bool VDECPutOutputEnable(Int32 lOutputEnable)
        {
            // Takes an Int32, which is the same type as int, and forwards it unchanged.
            return _VDECPutOutputEnable(m_VideoGrabber, lOutputEnable);
        }

        public bool VDECPutTVFormat(int lAnalogVideoStandard)
        {
            // lAnalogVideoStandard is a plain int; AnalogVideoStandardIndex returns an int for a
            // given name.
            return _VDECPutTVFormat(m_VideoGrabber, lAnalogVideoStandard);
        }

        public bool VDECPutVCRHorizontalLocking(Int32 lVCRHorizontalLocking)
        {
            return _VDECPutVCRHorizontalLocking(m_VideoGrabber, lVCRHorizontalLocking);
        }

        public int VideoCompressorIndex(string Value)
        {
            return (int)_VideoCompressorIndex(m_VideoGrabber, Value);
        }

        public int VideoDeviceIndex(string Value)
        {
            return (int)_VideoDeviceIndex(m_VideoGrabber, Value);
        }

        public int VideoFormatIndex(string Value)
        {
            return (int)_VideoFormatIndex(m_VideoGrabber, Value);
        }

        public bool VideoFromImages_CreateSetOfBitmaps()
        {
            // Forwards only the handle and returns the callee's bool.
            return _VideoFromImages_CreateSetOfBitmaps(m_VideoGrabber);
        }
    }
}
