/*
 * Exposes a Windows Forms user control whose public methods all forward to an underscore-prefixed
 * counterpart. Each call passes the m_VideoGrabber value first, so every call acts on the same
 * underlying grabber. Most methods return the callee's result unchanged. The methods that return
 * text allocate a 4096-character StringBuilder, pass it by ref together with that size, and return
 * its contents. Dispose releases m_VideoGrabber through _DestroyVideoGrabber before it disposes
 * the designer components and the base control, and InitializeComponent sets the control's default
 * look and wires its Load event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VidGrab
{
    public partial class VideoGrabber : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The release of m_VideoGrabber sits outside the disposing check, so it runs on explicit
        /// disposal and on the finalizer path alike. Only the designer components wait for
        /// disposing to be true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Any exception from _DestroyVideoGrabber is swallowed so that the components and the
            // base control are still disposed. A failed release therefore leaves no trace and does
            // not stop teardown.
            try
            {
                _DestroyVideoGrabber(m_VideoGrabber);
            }
            catch
            {
            }
            // When disposing is false, other managed objects may already have been finalized, so
            // components is touched only on the explicit path.
            if (disposing)
            {
                // components stays null when the designer added no components, so this check keeps
                // Dispose from throwing in that case.
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Runs last, so the base control's own cleanup follows the release of the grabber and
            // the components.
            base.Dispose(disposing);
        }


        #region Designer generated code

        /// <summary>
        /// The designer maintains this method. Layout is suspended while size, font scaling and
        /// background colour are set so they apply in one pass, and the Load event is wired so
        /// VideoGrabber_Load runs when the control loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VideoGrabber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VideoGrabber";
            this.Size = new System.Drawing.Size(320, 240);
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Load += new System.EventHandler(VideoGrabber_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Returns void, so the caller gets no sign of whether the call did anything.
        /// </summary>
        public void About()

        {
            _About(m_VideoGrabber);
        }

        /// <summary>
        /// Maps a name string to the callee's int index. No lookup happens on the managed side, so
        /// what a miss returns is whatever the callee returns.
        /// </summary>
        public int AnalogVideoStandardIndex(string Value)
        {
            return _AnalogVideoStandardIndex(m_VideoGrabber, Value);
        }

        public string ASFStreaming_GetAuthorizationList()
        {
            // The 4096 capacity here and the 4096 size argument below must stay equal, because the
            // size tells the callee how much room the buffer has. Changing one without the other
            // breaks that agreement.
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            _ASFStreaming_GetAuthorizationList(m_VideoGrabber, ref Value, 4096);
            // Returns only the text left in the builder. If the callee wrote nothing, the result
            // is an empty string, not null.
            return Value.ToString();
        }

        public string ASFStreaming_GetConnectedClients()
        {
            // Uses the same buffer pattern as the authorization list: a builder of capacity 4096
            // passed by ref with a size of 4096.
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            _ASFStreaming_GetConnectedClients(m_VideoGrabber, ref Value,
                4096);
            return Value.ToString();
        }

        public int ASFStreaming_GetConnectedClientsCount()
        {
            // Gets an int straight from the callee, so this method needs no buffer, unlike its
            // text-returning neighbour.
            return _ASFStreaming_GetConnectedClientsCount(m_VideoGrabber);
        }

        public bool ASFStreaming_ResetAuthorizations()
        {
            // The bool result is returned as given; this wrapper keeps no state of its own about
            // authorizations.
            return _ASFStreaming_ResetAuthorizations(m_VideoGrabber);
        }

        /// <summary>
        /// IP and Mask pass through as plain strings; this wrapper does no parsing or format check
        /// on them.
        /// </summary>
        public bool ASFStreaming_SetAuthorization(bool Allowed, string IP,
            string Mask)
        {
            return _ASFStreaming_SetAuthorization(m_VideoGrabber, Allowed, IP,
                Mask);
        }

        /// <summary>
        /// Both ids are plain ints handed on without any range check.
        /// </summary>
        public bool AssociateMultiplexedSlave(int InputNumber,
            int SlaveUniqueID)
        {
            return _AssociateMultiplexedSlave(m_VideoGrabber, InputNumber,
                SlaveUniqueID);
        }

        /// <summary>
        /// This method and the three lookups after it share one shape: a name string goes in and
        /// the callee's int comes out. Nothing is cached in this class, so each call reaches the
        /// callee again.
        /// </summary>
        public int AudioCompressorIndex(string Value)
        {
            return _AudioCompressorIndex(m_VideoGrabber, Value);
        }

        public int AudioDeviceIndex(string Value)
        {
            return _AudioDeviceIndex(m_VideoGrabber, Value);
        }

        public int AudioInputIndex(string Value)
        {
            return _AudioInputIndex(m_VideoGrabber, Value);
        }

        public int AudioRendererIndex(string Value)
        {
            return _AudioRendererIndex(m_VideoGrabber, Value);
        }

        /// <summary>
        /// Duration and FrameCount come back through out parameters, so callers need not initialize
        /// them first. This differs from the ref parameters used by the motion detector and TV
        /// channel methods.
        /// </summary>
        public bool AVIDuration(string AVIFile, out long Duration, out long FrameCount)
        {
            return _AVIDuration(m_VideoGrabber, AVIFile, out Duration, out FrameCount);
        }

        public string AVIHeaderInfo(string AVIFile,
            THeaderAttribute HeaderAttribute)
        {
            // HeaderAttribute selects which header value the callee writes into the 4096-character
            // buffer; the buffer rules match the other text getters.
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            _AVIHeaderInfo(m_VideoGrabber, AVIFile, HeaderAttribute, ref Value,
                4096);
            return Value.ToString();
        }

        /// <summary>
        /// Returns eleven values through out parameters in one call, from Duration through
        /// AudioCodec. The underscores on _VideoWidth and _VideoHeight only name the parameters;
        /// callers pass their own variables.
        /// </summary>
        public bool AVIInfo(string AVIFile, out long Duration, out long FrameCount, out int _VideoWidth, out int _VideoHeight, out double VideoFrameRateFps, out int AvgBitRate, out int AudioChannels, out int AudioSamplesPerSec, out int AudioBitsPerSample, out string VideoCodec, out string AudioCodec)
        {
            return _AVIInfo(m_VideoGrabber, AVIFile, out Duration, out FrameCount, out _VideoWidth, out _VideoHeight, out VideoFrameRateFps, out AvgBitRate, out AudioChannels, out AudioSamplesPerSec, out AudioBitsPerSample, out VideoCodec, out AudioCodec);
        }

        public string AVIInfo2(string AVIFile, TAVIInfoType AVIInfoType)
        {
            // AVIInfoType selects one item, which comes back as text in the 4096 buffer rather
            // than through the typed out parameters that AVIInfo uses.
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            _AVIInfo2(m_VideoGrabber, AVIFile, AVIInfoType, ref Value, 4096);
            return Value.ToString();
        }

        /// <summary>
        /// All six CameraControl getters pass Setting through unchanged and differ only in which
        /// callee they reach. None of them checks IsCameraControlSettingAvailable first.
        /// </summary>
        public bool CameraControlAuto(TCameraControl Setting)
        {
            return _CameraControlAuto(m_VideoGrabber, Setting);
        }

        /// <summary>
        /// Default, Max, Min and Step are separate calls, so reading a full range costs four trips
        /// to the callee; this class caches none of the values.
        /// </summary>
        public int CameraControlDefault(TCameraControl Setting)
        {
            return _CameraControlDefault(m_VideoGrabber, Setting);
        }

        public int CameraControlMax(TCameraControl Setting)
        {
            return _CameraControlMax(m_VideoGrabber, Setting);
        }

        public int CameraControlMin(TCameraControl Setting)
        {
            return _CameraControlMin(m_VideoGrabber, Setting);
        }

        public int CameraControlStep(TCameraControl Setting)
        {
            return _CameraControlStep(m_VideoGrabber, Setting);
        }

        /// <summary>
        /// Returns the current value as an int. SetCameraControl writes a value using the same
        /// TCameraControl selector.
        /// </summary>
        public int CameraControlValue(TCameraControl Setting)
        {
            return _CameraControlValue(m_VideoGrabber, Setting);
        }

        public bool Cancel()
        {
            return _Cancel(m_VideoGrabber);
        }

        public bool CanProcessMessages()
        {
            return _CanProcessMessages(m_VideoGrabber);
        }

        /// <summary>
        /// Takes the same Dest and FileName arguments as CaptureFrameTo and forwards them
        /// unchanged; any difference in timing between the two lies in the callee.
        /// </summary>
        public bool CaptureFrameSyncTo(TFrameCaptureDest Dest,
            string FileName)
        {
            return _CaptureFrameSyncTo(m_VideoGrabber, Dest, FileName);
        }

        public bool CaptureFrameTo(TFrameCaptureDest Dest, string FileName)
        {
            return _CaptureFrameTo(m_VideoGrabber, Dest, FileName);
        }

        public void ClearHeaderAttributes()
        {
            _ClearHeaderAttributes(m_VideoGrabber);
        }

        /// <summary>
        /// Returns void, so unlike OpenPlayer it gives no result showing whether a player was open.
        /// </summary>
        public void ClosePlayer()
        {
            _ClosePlayer(m_VideoGrabber);
        }

        public bool CreatePreallocCapFile()
        {
            return _CreatePreallocCapFile(m_VideoGrabber);
        }

        /// <summary>
        /// The four ints go in left, top, width, height order, the same order that
        /// DualDisplay_SetLocation, SetLocation and ScreenRecordingUsingCoordinates use.
        /// </summary>
        public void Display_SetLocation(int WindowLeft, int WindowTop,
            int WindowWidth, int WindowHeight)
        {
            _Display_SetLocation(m_VideoGrabber, WindowLeft, WindowTop, WindowWidth,
                WindowHeight);
        }

        /// <summary>
        /// Fourteen values follow the grabber in a fixed order and are received by position.
        /// Swapping two arguments of the same type still compiles but changes their meaning.
        /// BitmapHandle travels as an int.
        /// </summary>
        public bool DrawBitmapOverFrame(int BitmapHandle, bool Stretched,
            int LeftLocation, int TopLocation, int bmWidth, int bmHeight,
            bool Transparent, bool UseTransparentColor, int TransparentColorValue,
            bool AlphaBlend, int AlphaBlendValue, bool ChromaKey,
            int ChromaKeyRGBColor, int ChromaKeyLeewayPercent)
        {

            return _DrawBitmapOverFrame(m_VideoGrabber, BitmapHandle, Stretched,
                           LeftLocation, TopLocation, bmWidth, bmHeight, Transparent,
                           UseTransparentColor, TransparentColorValue, AlphaBlend,
                           AlphaBlendValue, ChromaKey, ChromaKeyRGBColor,
                           ChromaKeyLeewayPercent);
        }

        public void DualDisplay_SetLocation(int WindowLeft, int WindowTop,
            int WindowWidth, int WindowHeight)
        {
            _DualDisplay_SetLocation(m_VideoGrabber, WindowLeft, WindowTop,
                WindowWidth, WindowHeight);
        }

        public bool EnableMultiplexedInput(int InputNumber, bool Enable)
        {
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

        /// <summary>
        /// List is a single string, not a collection, so any splitting and matching happens in the
        /// callee. The two search options travel as flags.
        /// </summary>
        public int FindIndexInListByName(string List, string SearchedString,
            bool IsSubString, bool IgnoreCase)
        {
            return _FindIndexInListByName(m_VideoGrabber, List, SearchedString,
                IsSubString, IgnoreCase);
        }

        public int GetFrameInfo(int FrameId, TFrameInfoId FrameInfoId)
        {
            return _GetFrameInfo(m_VideoGrabber, FrameId, FrameInfoId);
        }

        /// <summary>
        /// Takes the same string-form List as FindIndexInListByName, plus an index, and returns the
        /// item text through the 4096 buffer.
        /// </summary>
        public string GetItemNameFromList(string List, int ItemIndex)
        {
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            _GetItemNameFromList(m_VideoGrabber, List,
                ItemIndex, ref Value, 4096);
            return Value.ToString();
        }

        public string GetLogString(TLogType Value)
        {
            // The buffer is named LogResult because the parameter name Value is already taken by
            // the TLogType argument.
            System.Text.StringBuilder LogResult = new System.Text.StringBuilder(4096);
            _GetLogString(m_VideoGrabber, Value, ref LogResult,
                4096);
            return LogResult.ToString();
        }

        public int GetMiscDeviceControl(TMiscDeviceControl MiscDeviceControl,
            int Index)
        {
            return _GetMiscDeviceControl(m_VideoGrabber, MiscDeviceControl, Index);
        }

        /// <summary>
        /// The nearest width and height each cost a separate call. GetNearestVideoSize returns both
        /// through out parameters in a single call with the same two preferred values.
        /// </summary>
        public int GetNearestVideoHeight(int PreferredVideoWidth,
            int PreferredVideoHeight)
        {
            return _GetNearestVideoHeight(m_VideoGrabber, PreferredVideoWidth,
                PreferredVideoHeight);
        }

        public void GetNearestVideoSize(int PreferredVideoWidth,
            int PreferredVideoHeight, out int NearestVideoWidth,
            out int NearestVideoHeight)
        {

            _GetNearestVideoSize(m_VideoGrabber, PreferredVideoWidth,
                PreferredVideoHeight, out NearestVideoWidth, out NearestVideoHeight);
        }

        public int GetNearestVideoWidth(int PreferredVideoWidth,
            int PreferredVideoHeight)
        {
            return _GetNearestVideoWidth(m_VideoGrabber, PreferredVideoWidth,
                PreferredVideoHeight);
        }

        /// <summary>
        /// Returns the callee's double unchanged; this wrapper does no arithmetic of its own.
        /// </summary>
        public double GetPixelsDistance(int x1, int y1, int x2, int y2)
        {
            return _GetPixelsDistance(m_VideoGrabber, x1, y1,
                x2, y2);
        }

        public string GetPlaylist()
        {
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            _GetPlaylist(m_VideoGrabber, ref Value, 4096);
            return Value.ToString();
        }

        /// <summary>
        /// The pixel colour arrives packed into one int, and nothing here unpacks it.
        /// </summary>
        public int GetRGBPixelAt(int x, int y)
        {
            return _GetRGBPixelAt(m_VideoGrabber, x, y);
        }

        /// <summary>
        /// The name keeps its capital T as written. The TTVChannelInfo value chooses what the int
        /// result reports.
        /// </summary>
        public int GeTTVChannelInfo(TTVChannelInfo Value)
        {
            return _GeTTVChannelInfo(m_VideoGrabber, Value);
        }

        /// <summary>
        /// Returns ten values through out parameters: four ints and the double Quality, then five
        /// Can flags. SetVideoCompressionSettings takes the same first five values in the same
        /// order.
        /// </summary>
        public bool GetVideoCompressionSettings(out int DataRate,
                    out int KeyFrameRate, out int PFramesPerKeyFrame,
                    out int WindowSize, out double Quality, out bool CanQuality,
                    out bool CanCrunch, out bool CanKeyFrame, out bool CanBFrame,
                    out bool CanWindow)
        {
            return _GetVideoCompressionSettings(m_VideoGrabber, out DataRate,
                out KeyFrameRate, out PFramesPerKeyFrame, out WindowSize, out Quality,
                out CanQuality, out CanCrunch, out CanKeyFrame, out CanBFrame,
                out CanWindow);
        }

        /// <summary>
        /// This method and the next two take an index instead of preferred sizes. Index is not
        /// checked here against any count.
        /// </summary>
        public int GetVideoHeightFromIndex(int Index)
        {
            return _GetVideoHeightFromIndex(m_VideoGrabber, Index);
        }

        public bool GetVideoSizeFromIndex(int Index, out int _VideoWidth, out int _VideoHeight)
        {
            return _GetVideoSizeFromIndex(m_VideoGrabber, Index, out _VideoWidth,
                out _VideoHeight);
        }

        public int GetVideoWidthFromIndex(int Index)
        {
            return _GetVideoWidthFromIndex(m_VideoGrabber, Index);
        }

        /// <summary>
        /// MainDisplay selects the display. Five out values give the minimum, maximum, step,
        /// default and current value of one adjustment, all in a single call, whereas the
        /// CameraControl getters need separate calls.
        /// </summary>
        public bool GetVMR9ImageAdjustmentBounds(bool MainDisplay,
                    TVMR9ImageAdjustment VMR9ControlSetting, out int MinValue,
                    out int MaxValue, out int StepSize, out int DefaultValue,
                    out int CurrentValue)
        {

            return _GetVMR9ImageAdjustmentBounds(m_VideoGrabber, MainDisplay,
                VMR9ControlSetting, out MinValue, out MaxValue, out StepSize,
                out DefaultValue, out CurrentValue);
        }

        /// <summary>
        /// ChannelIndex is unsigned, so a negative channel cannot be passed; the setting's value
        /// also comes back as a uint.
        /// </summary>
        public uint GetVUMeterSetting(uint ChannelIndex,
            TVUMeterSetting VUMeterSetting)
        {
            return _GetVUMeterSetting(m_VideoGrabber, ChannelIndex, VUMeterSetting);
        }

        public TGraphState GraphState()
        {
            return _GraphState(m_VideoGrabber);
        }

        public bool IsAudioDeviceConnected(int DeviceIndex)
        {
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
            return _IsDialogAvailable(m_VideoGrabber, Dialog);
        }

        /// <summary>
        /// The m_VideoGrabber value is passed even for this system-wide question, so the check
        /// still needs a grabber instance.
        /// </summary>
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

        /// <summary>
        /// The three custom colour components are plain ints with no clamping here, and the two
        /// flags are forwarded as given.
        /// </summary>
        public bool IsVideoSignalDetected(bool DetectConnexantBlueScreen,
            bool DetectCustomRGB, int CustomR, int CustomG, int CustomB,
            bool UseAsMaxValues)
        {

            return _IsVideoSignalDetected(m_VideoGrabber, DetectConnexantBlueScreen,
                DetectCustomRGB, CustomR, CustomG, CustomB, UseAsMaxValues);
        }

        public bool IsVMR9ImageAdjustmentAvailable(bool MainDisplay)
        {
            return _IsVMR9ImageAdjustmentAvailable(m_VideoGrabber, MainDisplay);
        }

        /// <summary>
        /// pSampleBuffer and pFormat travel as int values, while the sample start and stop times
        /// are long. Every value is forwarded in order, without any check.
        /// </summary>
        public bool MixAudioSamples(int pSampleBuffer, int SampleBufferSize,
            int SampleDataLength, TFormatType SampleFormatType, int pFormat,
            long SampleStartTime, long SampleStopTime)
        {

            return _MixAudioSamples(m_VideoGrabber, pSampleBuffer, SampleBufferSize,
                SampleDataLength, SampleFormatType, pFormat, SampleStartTime,
                SampleStopTime);
        }

        /// <summary>
        /// Eight source and layout values follow the grabber by position, and the callee's int
        /// comes back unchanged.
        /// </summary>
        public int Mixer_AddToMixer(int SourceUniqueID, int SourceVideoInput,
            int MosaicLine, int MosaicColumn, int AlternatedGroup,
            int AlternatedTimeIntervalInMs, bool ReplacePreviouslyAdded,
            bool EraseBackground)
        {

            return _Mixer_AddToMixer(m_VideoGrabber, SourceUniqueID, SourceVideoInput,
                MosaicLine, MosaicColumn, AlternatedGroup, AlternatedTimeIntervalInMs,
                ReplacePreviouslyAdded, EraseBackground);
        }

        public bool Mixer_RemoveFromMixer(int Id)
        {
            return _Mixer_RemoveFromMixer(m_VideoGrabber, Id);
        }

        /// <summary>
        /// MonitorNumber is not checked against MonitorsCount here, and the four bounds come back
        /// through out parameters.
        /// </summary>
        public bool MonitorBounds(int MonitorNumber, out int LeftBound,
            out int TopBound, out int RightBound, out int BottomBound)
        {
            return _MonitorBounds(m_VideoGrabber, MonitorNumber, out LeftBound,
                out TopBound, out RightBound, out BottomBound);
        }

        public int MonitorsCount()
        {
            return _MonitorsCount(m_VideoGrabber);
        }

        /// <summary>
        /// The motion detector methods below take x and y as plain ints, with no bounds check
        /// against the grid size passed to MotionDetector_SetGridSize.
        /// </summary>
        public int MotionDetector_CellColorIntensity(TRGBSelector RGBSelector,
            int x, int y)
        {
            return _MotionDetector_CellColorIntensity(m_VideoGrabber, RGBSelector,
                x, y);
        }

        public double MotionDetector_CellMotionRatio(int x, int y)
        {
            return _MotionDetector_CellMotionRatio(m_VideoGrabber, x, y);
        }

        public string MotionDetector_Get2DTextGrid()
        {
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            // Shares its buffer size with MotionDetector_Get2DTextMotion below; both must keep
            // capacity and size equal.
            _MotionDetector_Get2DTextGrid(m_VideoGrabber, ref Value, 4096);
            return Value.ToString();
        }

        public string MotionDetector_Get2DTextMotion()
        {
            System.Text.StringBuilder Value = new System.Text.StringBuilder(4096);
            _MotionDetector_Get2DTextMotion(m_VideoGrabber, ref Value, 4096);
            return Value.ToString();
        }

        /// <summary>
        /// XLocation and YLocation are ref, not out, so C# requires callers to assign them before
        /// the call, and the callee sees those values. The sensitivity and cell-size getters that
        /// follow use ref the same way.
        /// </summary>
        public bool MotionDetector_GetCellLocation(int x, int y,
            ref int XLocation, ref int YLocation)
        {
            return _MotionDetector_GetCellLocation(m_VideoGrabber, x, y, ref XLocation,
                ref YLocation);
        }

        public bool MotionDetector_GetCellSensitivity(int x, int y, ref int Value)
        {
            return _MotionDetector_GetCellSensitivity(m_VideoGrabber, x, y, ref Value);
        }

        public bool MotionDetector_GetCellSize(ref int XSize, ref int YSize)
        {
            return _MotionDetector_GetCellSize(m_VideoGrabber, ref XSize, ref YSize);
        }

        public int MotionDetector_GlobalColorIntensity(TRGBSelector RGBSelector)
        {
            return _MotionDetector_GlobalColorIntensity(m_VideoGrabber, RGBSelector);
        }

        /// <summary>
        /// Value may be any int; no sign or range check happens here.
        /// </summary>
        public void MotionDetector_GloballyIncOrDecSensitivity(int Value)
        {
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

        /// <summary>
        /// Bitmap_, BMPFile and JPEGFile are always passed together, so the callee receives all
        /// three on every call.
        /// </summary>
        public bool MotionDetector_UseThisReferenceSample(int Bitmap_,
            string BMPFile, string JPEGFile)
        {
            return _MotionDetector_UseThisReferenceSample(m_VideoGrabber, Bitmap_,
                BMPFile, JPEGFile);
        }

        public void NotifyPlayerTrackbarAction(TTrackbarAction TrackbarAction)
        {
            _NotifyPlayerTrackbarAction(m_VideoGrabber, TrackbarAction);
        }

        /// <summary>
        /// OpenPlayerAtFramePositions and OpenPlayerAtTimePositions take the same two flags; they
        /// differ only in which long start and stop bounds they forward.
        /// </summary>
        public bool OpenPlayer()
        {
            return _OpenPlayer(m_VideoGrabber);
        }

        public bool OpenPlayerAtFramePositions(long StartFrame, long StopFrame,
            bool KeepBounds, bool CloseAndReopenIfAlreadyOpened)
        {
            return _OpenPlayerAtFramePositions(m_VideoGrabber, StartFrame, StopFrame,
                KeepBounds, CloseAndReopenIfAlreadyOpened);
        }

        public bool OpenPlayerAtTimePositions(long StartTime, long StopTime,
            bool KeepBounds, bool CloseAndReopenIfAlreadyOpened)
        {
            return _OpenPlayerAtTimePositions(m_VideoGrabber, StartTime, StopTime,
                KeepBounds, CloseAndReopenIfAlreadyOpened);
        }

        /// <summary>
        /// Returns void, whereas PausePreview and PauseRecording below return a bool.
        /// </summary>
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

        /// <summary>
        /// PlaylistAction selects the operation, and VideoClip is forwarded with every action.
        /// </summary>
        public bool Playlist(TPlaylist PlaylistAction, string VideoClip)
        {
            return _Playlist(m_VideoGrabber, PlaylistAction, VideoClip);
        }

        /// <summary>
        /// Mirrors GetMiscDeviceControl: it takes the same selector and Index, plus the Value to
        /// write.
        /// </summary>
        public bool PutMiscDeviceControl(TMiscDeviceControl MiscDeviceControl,
            int Index, int Value)
        {
            return _PutMiscDeviceControl(m_VideoGrabber, MiscDeviceControl, Index,
                Value);
        }

        /// <summary>
        /// The result is unsigned, so it cannot be negative.
        /// </summary>
        public uint RecordingKBytesWrittenToDisk()
        {
            return _RecordingKBytesWrittenToDisk(m_VideoGrabber);
        }

        public bool RecordToNewFileNow()
        {
            return _RecordToNewFileNow(m_VideoGrabber);
        }

        /// <summary>
        /// Two file paths and five flags pass by position; with five bools in a row, their order at
        /// the call site matters.
        /// </summary>
        public bool ReencodeVideoClip(string SourceVideoClip,
            string NewVideoClip, bool IncludeVideoStream, bool IncludeAudioStream,
            bool UseFrameGrabber, bool UseCurrentVideoCompressor,
            bool UseCurrentAudioCompressor)
        {

            return _ReencodeVideoClip(m_VideoGrabber, SourceVideoClip, NewVideoClip,
                IncludeVideoStream, IncludeAudioStream, UseFrameGrabber,
                UseCurrentVideoCompressor, UseCurrentAudioCompressor);
        }

        public void RefreshDevicesAndCompressorsLists()
        {
            _RefreshDevicesAndCompressorsLists(m_VideoGrabber);
        }

        public void RefreshPlayerOverlays()
        {
            _RefreshPlayerOverlays(m_VideoGrabber);
        }

        /// <summary>
        /// ResetPreview, ResumePreview and ResumeRecording return the callee's bool, while
        /// StopPreview and StopRecording return void.
        /// </summary>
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

        /// <summary>
        /// OriginalX and OriginalY are ref, so callers must assign them before the call; X and Y go
        /// in by value.
        /// </summary>
        public void RetrieveInitialXYAfterRotation(int X, int Y,
            ref int OriginalX, ref int OriginalY)
        {
            _RetrieveInitialXYAfterRotation(m_VideoGrabber, X, Y, ref OriginalX,
                ref OriginalY);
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

        /// <summary>
        /// Enabled comes first, and the four coordinates follow in left, top, width, height order.
        /// </summary>
        public bool ScreenRecordingUsingCoordinates(bool Enabled, int scLeft,
            int scTop, int scWidth, int scHeight)
        {
            return _ScreenRecordingUsingCoordinates(m_VideoGrabber, Enabled, scLeft,
                scTop, scWidth, scHeight);
        }

        public bool SendCameraCommand(int Pan, int Tilt, bool Relative)
        {
            return _SendCameraCommand(m_VideoGrabber, Pan, Tilt, Relative);
        }

        public bool SendDVCommand(TDVCommand DVCommand)
        {
            return _SendDVCommand(m_VideoGrabber, DVCommand);
        }

        /// <summary>
        /// BitmapHandle travels as an int, and CanFreeBitmapHandle and EndOfData are forwarded as
        /// given.
        /// </summary>
        public bool SendImageToVideoFromBitmaps(string ImageFilePath,
            int BitmapHandle, bool CanFreeBitmapHandle, bool EndOfData)
        {
            return _SendImageToVideoFromBitmaps(m_VideoGrabber, ImageFilePath,
                BitmapHandle, CanFreeBitmapHandle, EndOfData);
        }

        public bool SendIPCameraCommand(string IPCameraCommand)
        {
            return _SendIPCameraCommand(m_VideoGrabber, IPCameraCommand);
        }

        /// <summary>
        /// This method returns void, so the caller gets no result back after passing the
        /// credentials.
        /// </summary>
        public void SetAuthentication(TAuthenticationType AuthenticationType,
            string UserName, string Password)
        {
            _SetAuthentication(m_VideoGrabber, AuthenticationType, UserName,
                Password);
        }

        public void SetAVIMuxConfig(TAVIMuxConfig AVIMuxSetting, int Value)
        {
            _SetAVIMuxConfig(m_VideoGrabber, AVIMuxSetting, Value);
        }

        /// <summary>
        /// SetAuto, SetDefault and SetValue always go through together, and the callee decides how
        /// they combine. SetVideoQuality uses the same four-argument shape with a TVideoQuality
        /// selector.
        /// </summary>
        public bool SetCameraControl(TCameraControl Setting, bool SetAuto,
            bool SetDefault, int SetValue)
        {
            return _SetCameraControl(m_VideoGrabber, Setting, SetAuto, SetDefault,
                SetValue);
        }

        /// <summary>
        /// Uses the same THeaderAttribute selector as AVIHeaderInfo. ClearHeaderAttributes takes no
        /// selector.
        /// </summary>
        public void SetHeaderAttribute(THeaderAttribute HeaderAttribute,
            string Value)
        {
            _SetHeaderAttribute(m_VideoGrabber, HeaderAttribute, Value);
        }

        /// <summary>
        /// The nine values keep the same order as the matching parameters of DrawBitmapOverFrame,
        /// from LeftLocation through AlphaBlendValue, with the width and height named
        /// StretchedWidth and StretchedHeight.
        /// </summary>
        public void SetImageOverlayAttributes(int LeftLocation,
            int TopLocation, int StretchedWidth, int StretchedHeight,
            bool Transparent, bool UseTransparentColor, int TransparentColorValue,
            bool AlphaBlend, int AlphaBlendValue)
        {

            _SetImageOverlayAttributes(m_VideoGrabber, LeftLocation, TopLocation,
                StretchedWidth, StretchedHeight, Transparent, UseTransparentColor,
                TransparentColorValue, AlphaBlend, AlphaBlendValue);
        }

        /// <summary>
        /// The overlay has four sources: a BMP file, a bitmap passed as an int, any image file, or
        /// a JPEG file. Each returns the callee's bool.
        /// </summary>
        public bool SetImageOverlayFromBMPFile(string FileName)
        {
            return _SetImageOverlayFromBMPFile(m_VideoGrabber, FileName);
        }

        public bool SetImageOverlayFromHBitmap(int Bitmap)
        {
            return _SetImageOverlayFromHBitmap(m_VideoGrabber, Bitmap);
        }

        public bool SetImageOverlayFromImageFile(string FileName)
        {
            return _SetImageOverlayFromImageFile(m_VideoGrabber, FileName);
        }

        public bool SetImageOverlayFromJPEGFile(string FileName)
        {
            return _SetImageOverlayFromJPEGFile(m_VideoGrabber, FileName);
        }

        public bool SetIPCameraSetting(TIPCameraSetting Setting, int Value)
        {
            return _SetIPCameraSetting(m_VideoGrabber, Setting, Value);
        }

        public void SetLocation(int lLeft, int lTop, int lWidth, int lHeight)
        {
            _SetLocation(m_VideoGrabber, lLeft, lTop, lWidth, lHeight);
        }

        /// <summary>
        /// The logo has three sources: a BMP file, a bitmap passed as an int, or a JPEG file.
        /// </summary>
        public bool SetLogoFromBMPFile(string FileName)
        {
            return _SetLogoFromBMPFile(m_VideoGrabber, FileName);
        }

        public bool SetLogoFromHBitmap(int Bitmap)
        {
            return _SetLogoFromHBitmap(m_VideoGrabber, Bitmap);
        }

        public bool SetLogoFromJPEGFile(string FileName)
        {
            return _SetLogoFromJPEGFile(m_VideoGrabber, FileName);
        }

        public void SetMultiplexerFilterByName(
            string MultiplexerFilterName)
        {
            _SetMultiplexerFilterByName(m_VideoGrabber,
                MultiplexerFilterName);
        }

        /// <summary>
        /// TextOverlaySelector and VarIndex are plain ints, forwarded without a range check.
        /// </summary>
        public void SetTextOverlayCustomVar(int TextOverlaySelector,
            int VarIndex, string VarText)
        {
            _SetTextOverlayCustomVar(m_VideoGrabber, TextOverlaySelector,
                VarIndex, VarText);
        }

        public bool SetVideoCompressionDefaults()
        {
            return _SetVideoCompressionDefaults(m_VideoGrabber);
        }

        /// <summary>
        /// DataRate, KeyFrameRate, PFramesPerKeyFrame, WindowSize and Quality use the order in
        /// which GetVideoCompressionSettings returns them, so values read there can be passed back
        /// as they are.
        /// </summary>
        public bool SetVideoCompressionSettings(int DataRate,
            int KeyFrameRate, int PFramesPerKeyFrame, int WindowSize,
            double Quality)
        {
            return _SetVideoCompressionSettings(m_VideoGrabber, DataRate,
                KeyFrameRate, PFramesPerKeyFrame, WindowSize, Quality);
        }

        /// <summary>
        /// Four bools pass by position, so swapping any two still compiles.
        /// </summary>
        public bool SetVideoControlMode(bool FlipHorizontal,
            bool FlipVertical, bool ExternalTriggerEnable, bool Trigger)
        {
            return _SetVideoControlMode(m_VideoGrabber, FlipHorizontal,
                FlipVertical, ExternalTriggerEnable, Trigger);
        }

        public bool SetVideoQuality(TVideoQuality Setting, bool SetAuto,
            bool SetDefault, int SetValue)
        {
            return _SetVideoQuality(m_VideoGrabber, Setting, SetAuto, SetDefault,
                SetValue);
        }

        /// <summary>
        /// Value is not clamped here; FixRange is forwarded with it.
        /// </summary>
        public bool SetVMR9ImageAdjustmentValue(bool MainDisplay,
            TVMR9ImageAdjustment VMR9ControlSetting, int Value, bool FixRange)
        {

            return _SetVMR9ImageAdjustmentValue(m_VideoGrabber, MainDisplay,
                VMR9ControlSetting, Value, FixRange);
        }

        /// <summary>
        /// Mirrors GetVUMeterSetting: it takes the same unsigned channel and selector, plus a uint
        /// value.
        /// </summary>
        public void SetVUMeterSetting(uint ChannelIndex,
            TVUMeterSetting VUMeterSetting, uint Value)
        {
            _SetVUMeterSetting(m_VideoGrabber, ChannelIndex, VUMeterSetting, Value);
        }

        public bool SetWindowRecordingByHandle(int Window_Handle)
        {
            return _SetWindowRecordingByHandle(m_VideoGrabber, Window_Handle);
        }

        public bool SetWindowRecordingByName(string WindowName,
            bool ExactMatch)
        {
            return _SetWindowRecordingByName(m_VideoGrabber, WindowName, ExactMatch);
        }

        /// <summary>
        /// WndHandle travels as an int, and AlphaValue is forwarded without a range check.
        /// </summary>
        public bool SetWindowTransparency(int WndHandle, bool UseColorKey,
            bool UseAlpha, int AlphaValue)
        {
            return _SetWindowTransparency(m_VideoGrabber, WndHandle, UseColorKey,
                UseAlpha, AlphaValue);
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
            return _StartRecording(m_VideoGrabber);
        }

        public bool StartReencoding()
        {
            return _StartReencoding(m_VideoGrabber);
        }

        public bool Stop()
        {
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

        /// <summary>
        /// Returns the callee's int. ThirdPartyFilter_Enable, RemoveFromList and ShowDialog
        /// identify an entry by an int Index together with the same Location.
        /// </summary>
        public int ThirdPartyFilter_AddToList(TThirdPartyFilterList Location,
            string GUIDString, string Name, bool Enable,
            bool CanSaveFilterState)
        {
            return _ThirdPartyFilter_AddToList(m_VideoGrabber, Location, GUIDString,
                Name, Enable, CanSaveFilterState);
        }

        public bool ThirdPartyFilter_ClearList(TThirdPartyFilterList Location)
        {
            return _ThirdPartyFilter_ClearList(m_VideoGrabber, Location);
        }

        public bool ThirdPartyFilter_Enable(TThirdPartyFilterList Location,
            int Index, bool Enable)
        {
            return _ThirdPartyFilter_Enable(m_VideoGrabber, Location, Index, Enable);
        }

        public bool ThirdPartyFilter_RemoveFromList(
            TThirdPartyFilterList Location, int Index)
        {
            return _ThirdPartyFilter_RemoveFromList(m_VideoGrabber, Location, Index);
        }

        public bool ThirdPartyFilter_ShowDialog(TThirdPartyFilterList Location,
            int Index)
        {
            return _ThirdPartyFilter_ShowDialog(m_VideoGrabber, Location, Index);
        }

        public bool TVClearFrequencyOverrides()
        {
            return _TVClearFrequencyOverrides(m_VideoGrabber);
        }

        /// <summary>
        /// MinChannel and MaxChannel are ref, so callers must assign them first.
        /// TVStartAutoScanChannels takes a pair with the same names.
        /// </summary>
        public bool TVGetMinMaxChannels(ref int MinChannel, ref int MaxChannel)
        {
            return _TVGetMinMaxChannels(m_VideoGrabber, ref MinChannel, ref MaxChannel);
        }

        /// <summary>
        /// TVChannel and FrequencyInHz pass through unchanged.
        /// </summary>
        public int TVSetChannelFrequencyOverride(int TVChannel,
            int FrequencyInHz)
        {
            return _TVSetChannelFrequencyOverride(m_VideoGrabber, TVChannel,
                FrequencyInHz);
        }

        public bool TVStartAutoScan()
        {
            return _TVStartAutoScan(m_VideoGrabber);
        }

        public bool TVStartAutoScanChannels(int MinChannel, int MaxChannel,
            int Interval_ms)
        {
            return _TVStartAutoScanChannels(m_VideoGrabber, MinChannel,
                MaxChannel, Interval_ms);
        }

        public bool TVStopAutoScan()
        {
            return _TVStopAutoScan(m_VideoGrabber);
        }

        /// <summary>
        /// Returns void. GetNearestVideoSize takes the same two preferred values and reports a size
        /// through out parameters.
        /// </summary>
        public void UseNearestVideoSize(int PreferredWidth, int PreferredHeight,
            bool Stretch)
        {
            _UseNearestVideoSize(m_VideoGrabber, PreferredWidth, PreferredHeight,
                Stretch);
        }

        /// <summary>
        /// The VDEC getters report through out ints and return a bool; the VDECPut methods take
        /// plain ints.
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
            return _VDECGetVCRHorizontalLocking(m_VideoGrabber,
                out plVCRHorizontalLocking);
        }

        public bool VDECPutOutputEnable(int lOutputEnable)
        {
            return _VDECPutOutputEnable(m_VideoGrabber, lOutputEnable);
        }

        /// <summary>
        /// lAnalogVideoStandard is a plain int and is forwarded unchecked.
        /// </summary>
        public bool VDECPutTVFormat(int lAnalogVideoStandard)
        {
            return _VDECPutTVFormat(m_VideoGrabber, lAnalogVideoStandard);
        }

        public bool VDECPutVCRHorizontalLocking(int lVCRHorizontalLocking)
        {
            return _VDECPutVCRHorizontalLocking(m_VideoGrabber, lVCRHorizontalLocking);
        }
    }
}
