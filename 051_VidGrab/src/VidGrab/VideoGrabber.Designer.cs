namespace VidGrab
{
	public partial class VideoGrabber : System.Windows.Forms.UserControl
	{
        #region Properties

        [System.ComponentModel.Browsable(true)]
        public TAudioChannelRenderMode AudioChannelRenderMode
        {
            get { return _GetAudioChannelRenderMode(m_VideoGrabber); }
            set { _SetAudioChannelRenderMode(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int AudioCompressor
        {
            get { return _GetAudioCompressor(m_VideoGrabber); }
            set { _SetAudioCompressor(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int AudioDevice
        {
            get { return _GetAudioDevice(m_VideoGrabber); }
            set { _SetAudioDevice(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AudioDeviceRendering
        {
            get { return _GetAudioDeviceRendering(m_VideoGrabber); }
            set { _SetAudioDeviceRendering(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TAudioFormat AudioFormat
        {
            get { return _GetAudioFormat(m_VideoGrabber); }
            set { _SetAudioFormat(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int AudioInput
        {
            get { return _GetAudioInput(m_VideoGrabber); }
            set { _SetAudioInput(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AudioPeakEvent
        {
            get { return _GetAudioPeakEvent(m_VideoGrabber); }
            set { _SetAudioPeakEvent(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AudioRecording
        {
            get { return _GetAudioRecording(m_VideoGrabber); }
            set { _SetAudioRecording(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int AudioRenderer
        {
            get { return _GetAudioRenderer(m_VideoGrabber); }
            set { _SetAudioRenderer(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int AudioStreamNumber
        {
            get { return _GetAudioStreamNumber(m_VideoGrabber); }
            set { _SetAudioStreamNumber(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AudioSyncAdjustmentEnabled
        {
            get { return _GetAudioSyncAdjustmentEnabled(m_VideoGrabber); }
            set { _SetAudioSyncAdjustmentEnabled(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int AudioSyncAdjustment
        {
            get { return _GetAudioSyncAdjustment(m_VideoGrabber); }
            set { _SetAudioSyncAdjustment(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TAudioSource AudioSource
        {
            get { return _GetAudioSource(m_VideoGrabber); }
            set { _SetAudioSource(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AutoConnectRelatedPins
        {
            get { return _GetAutoConnectRelatedPins(m_VideoGrabber); }
            set { _SetAutoConnectRelatedPins(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TAutoFileName AutoFileName
        {
            get { return _GetAutoFileName(m_VideoGrabber); }
            set { _SetAutoFileName(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int AutoFileNameMinDigits
        {
            get { return _GetAutoFileNameMinDigits(m_VideoGrabber); }
            set { _SetAutoFileNameMinDigits(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public string AutoFilePrefix
        {
            get { return IntPtToStr(_GetAutoFilePrefix(m_VideoGrabber)); }
            set { _SetAutoFilePrefix(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AutoRefreshPreview
        {
            get { return _GetAutoRefreshPreview(m_VideoGrabber); }
            set { _SetAutoRefreshPreview(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AutoStartPlayer
        {
            get { return _GetAutoStartPlayer(m_VideoGrabber); }
            set { _SetAutoStartPlayer(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AVIFormatOpenDML
        {
            get { return _GetAVIFormatOpenDML(m_VideoGrabber); }
            set { _SetAVIFormatOpenDML(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AVIFormatOpenDMLCompatibilityIndex
        {
            get { return _GetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber); }
            set { _SetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int BackgroundColor
        {
            get { return _GetBackgroundColor(m_VideoGrabber); }
            set { _SetBackgroundColor(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int BurstCount
        {
            get { return _GetBurstCount(m_VideoGrabber); }
            set { _SetBurstCount(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int BurstInterval
        {
            get { return _GetBurstInterval(m_VideoGrabber); }
            set { _SetBurstInterval(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool BurstMode
        {
            get { return _GetBurstMode(m_VideoGrabber); }
            set { _SetBurstMode(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TFrameCaptureDest BurstType
        {
            get { return _GetBurstType(m_VideoGrabber); }
            set { _SetBurstType(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool CameraControlSettings
        {
            get { return _GetCameraControlSettings(m_VideoGrabber); }
            set { _SetCameraControlSettings(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public string CaptureFileExt
        {
            get { return IntPtToStr(_GetCaptureFileExt(m_VideoGrabber)); }
            set { _SetCaptureFileExt(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ColorKey
        {
            get { return _GetColorKey(m_VideoGrabber); }
            set { _SetColorKey(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ColorKeyEnabled
        {
            get { return _GetColorKeyEnabled(m_VideoGrabber); }
            set { _SetColorKeyEnabled(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TCompressionMode CompressionMode
        {
            get { return _GetCompressionMode(m_VideoGrabber); }
            set { _SetCompressionMode(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TCompressionType CompressionType
        {
            get { return _GetCompressionType(m_VideoGrabber); }
            set { _SetCompressionType(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_Active
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 0); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 0, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_AlphaBlendEnabled
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 5); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 5, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_AlphaBlendValue
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 16); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 16, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_AutoSize
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 2); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 2, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TAspectRatio Display_AspectRatio
        {
            get { return _GetDisplayAspectRatio(m_VideoGrabber, 0); }
            set { _SetDisplayAspectRatio(m_VideoGrabber, 0, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_Embedded
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 3); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 3, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_FullScreen
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 6); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 6, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_Height
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 13); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 13, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_Left
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 17); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 17, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_Monitor
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 10); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 10, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_MouseMovesWindow
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 8); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 8, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_PanScanRatio
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 14); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 14, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_StayOnTop
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 7); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 7, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_Top
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 18); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 18, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_TransparentColorEnabled
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 4); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 4, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_TransparentColorValue
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 15); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 15, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_VideoPortEnabled
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 9); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 9, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Display_Visible
        {
            get { return _GetDisplayBoolProperties(m_VideoGrabber, 1); }
            set { _SetDisplayBoolProperties(m_VideoGrabber, 1, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Display_Width
        {
            get { return _GetDisplayLongProperties(m_VideoGrabber, 12); }
            set { _SetDisplayLongProperties(m_VideoGrabber, 12, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DroppedFramesPollingInterval
        {
            get { return _GetDroppedFramesPollingInterval(m_VideoGrabber); }
            set { _SetDroppedFramesPollingInterval(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_Active
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 0); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 0, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_AlphaBlendEnabled
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 5); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 5, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_AlphaBlendValue
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 16); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 16, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_TransparentColorEnabled
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 4); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 4, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_TransparentColorValue
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 15); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 15, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_AutoSize
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 2); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 2, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TAspectRatio DualDisplay_AspectRatio
        {
            get { return _GetDisplayAspectRatio(m_VideoGrabber, 1); }
            set { _SetDisplayAspectRatio(m_VideoGrabber, 1, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_Embedded
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 3); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 3, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_FullScreen
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 6); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 6, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_Height
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 13); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 13, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_Left
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 17); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 17, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_Monitor
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 10); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 10, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_MouseMovesWindow
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 8); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 8, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_PanScanRatio
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 14); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 14, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_StayOnTop
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 7); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 7, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_Top
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 18); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 18, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_VideoPortEnabled
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 9); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 9, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DualDisplay_Visible
        {
            get { return _GetDisplay2BoolProperties(m_VideoGrabber, 1); }
            set { _SetDisplay2BoolProperties(m_VideoGrabber, 1, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DualDisplay_Width
        {
            get { return _GetDisplay2LongProperties(m_VideoGrabber, 12); }
            set { _SetDisplay2LongProperties(m_VideoGrabber, 12, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DVDateTimeEnabled
        {
            get { return _GetDVDateTimeEnabled(m_VideoGrabber); }
            set { _SetDVDateTimeEnabled(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DVDTitle
        {
            get { return _GetDVDTitle(m_VideoGrabber); }
            set { _SetDVDTitle(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int DVDiscontinuityMinimumInterval
        {
            get { return _GetDVDiscontinuityMinimumInterval(m_VideoGrabber); }
            set { _SetDVDiscontinuityMinimumInterval(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TDVVideoFormat DVEncoder_VideoFormat
        {
            get { return _GetDVEncoder_VideoFormat(m_VideoGrabber); }
            set { _SetDVEncoder_VideoFormat(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TDVSize DVEncoder_VideoResolution
        {
            get { return _GetDVEncoder_VideoResolution(m_VideoGrabber); }
            set { _SetDVEncoder_VideoResolution(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TDVVideoStandard DVEncoder_VideoStandard
        {
            get { return _GetDVEncoder_VideoStandard(m_VideoGrabber); }
            set { _SetDVEncoder_VideoStandard(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DVRgb219
        {
            get { return _GetDVRgb219(m_VideoGrabber); }
            set { _SetDVRgb219(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DVReduceFrameRate
        {
            get { return _GetDVReduceFrameRate(m_VideoGrabber); }
            set { _SetDVReduceFrameRate(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DVRecordingInNativeFormatSeparatesStreams
        {
            get { return _GetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber); }
            set { _SetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DVTimeCodeEnabled
        {
            get { return _GetDVTimeCodeEnabled(m_VideoGrabber); }
            set { _SetDVTimeCodeEnabled(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool EventNotificationSynchrone
        {
            get { return _GetEventNotificationSynchrone(m_VideoGrabber); }
            set { _SetEventNotificationSynchrone(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Cropping_Enabled
        {
            get { return _GetCropping_Enabled(m_VideoGrabber); }
            set { _SetCropping_Enabled(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Cropping_Height
        {
            get { return _GetCropping_Height(m_VideoGrabber); }
            set { _SetCropping_Height(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Cropping_Outbounds
        {
            get { return _GetCropping_Outbounds(m_VideoGrabber); }
            set { _SetCropping_Outbounds(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Cropping_Width
        {
            get { return _GetCropping_Width(m_VideoGrabber); }
            set { _SetCropping_Width(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Cropping_X
        {
            get { return _GetCropping_X(m_VideoGrabber); }
            set { _SetCropping_X(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int Cropping_Y
        {
            get { return _GetCropping_Y(m_VideoGrabber); }
            set { _SetCropping_Y(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public double Cropping_Zoom
        {
            get { return _GetCropping_Zoom(m_VideoGrabber); }
            set { _SetCropping_Zoom(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool FixFlickerOrBlackCapture
        {
            get { return _GetFixFlickerOrBlackCapture(m_VideoGrabber); }
            set { _SetFixFlickerOrBlackCapture(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool FrameCaptureWithoutOverlay
        {
            get { return _GetFrameCaptureWithoutOverlay(m_VideoGrabber); }
            set { _SetFrameCaptureWithoutOverlay(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int FrameCaptureHeight
        {
            get { return _GetFrameCaptureHeight(m_VideoGrabber); }
            set { _SetFrameCaptureHeight(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int FrameCaptureWidth
        {
            get { return _GetFrameCaptureWidth(m_VideoGrabber); }
            set { _SetFrameCaptureWidth(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int FrameCaptureZoomSize
        {
            get { return _GetFrameCaptureZoomSize(m_VideoGrabber); }
            set { _SetFrameCaptureZoomSize(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TFrameGrabber FrameGrabber
        {
            get { return _GetFrameGrabber(m_VideoGrabber); }
            set { _SetFrameGrabber(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TFrameGrabberRGBFormat FrameGrabberRGBFormat
        {
            get { return _GetFrameGrabberRGBFormat(m_VideoGrabber); }
            set { _SetFrameGrabberRGBFormat(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool FrameNumberStartsFromZero
        {
            get { return _GetFrameNumberStartsFromZero(m_VideoGrabber); }
            set { _SetFrameNumberStartsFromZero(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public double FrameRate
        {
            get { return _GetFrameRate(m_VideoGrabber); }
            set { _SetFrameRate(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ImageOverlay_AlphaBlend
        {
            get { return _GetImageOverlay_AlphaBlend(m_VideoGrabber); }
            set { _SetImageOverlay_AlphaBlend(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_AlphaBlendValue
        {
            get { return _GetImageOverlay_AlphaBlendValue(m_VideoGrabber); }
            set { _SetImageOverlay_AlphaBlendValue(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ImageOverlay_ChromaKey
        {
            get { return _GetImageOverlay_ChromaKey(m_VideoGrabber); }
            set { _SetImageOverlay_ChromaKey(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_ChromaKeyLeewayPercent
        {
            get { return _GetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber); }
            set { _SetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_ChromaKeyRGBColor
        {
            get { return _GetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber); }
            set { _SetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_Height
        {
            get { return _GetImageOverlay_Height(m_VideoGrabber); }
            set { _SetImageOverlay_Height(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_LeftLocation
        {
            get { return _GetImageOverlay_LeftLocation(m_VideoGrabber); }
            set { _SetImageOverlay_LeftLocation(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public double ImageOverlay_RotationAngle
        {
            get { return _GetImageOverlay_RotationAngle(m_VideoGrabber); }
            set { _SetImageOverlay_RotationAngle(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ImageOverlay_StretchToVideoSize
        {
            get { return _GetImageOverlay_StretchToVideoSize(m_VideoGrabber); }
            set { _SetImageOverlay_StretchToVideoSize(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_TopLocation
        {
            get { return _GetImageOverlay_TopLocation(m_VideoGrabber); }
            set { _SetImageOverlay_TopLocation(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ImageOverlay_Transparent
        {
            get { return _GetImageOverlay_Transparent(m_VideoGrabber); }
            set { _SetImageOverlay_Transparent(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_TransparentColorValue
        {
            get { return _GetImageOverlay_TransparentColorValue(m_VideoGrabber); }
            set { _SetImageOverlay_TransparentColorValue(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ImageOverlay_UseTransparentColor
        {
            get { return _GetImageOverlay_UseTransparentColor(m_VideoGrabber); }
            set { _SetImageOverlay_UseTransparentColor(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int ImageOverlay_Width
        {
            get { return _GetImageOverlay_Width(m_VideoGrabber); }
            set { _SetImageOverlay_Width(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ImageOverlayEnabled
        {
            get { return _GetImageOverlayEnabled(m_VideoGrabber); }
            set { _SetImageOverlayEnabled(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public string IPCameraURL
        {
            get { return IntPtToStr(_GetIPCameraURL(m_VideoGrabber)); }
            set { _SetIPCameraURL(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public TJPEGPerformance JPEGPerformance
        {
            get { return _GetJPEGPerformance(m_VideoGrabber); }
            set { _SetJPEGPerformance(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public bool JPEGProgressiveDisplay
        {
            get { return _GetJPEGProgressiveDisplay(m_VideoGrabber); }
            set { _SetJPEGProgressiveDisplay(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public int JPEGQuality
        {
            get { return _GetJPEGQuality(m_VideoGrabber); }
            set { _SetJPEGQuality(m_VideoGrabber, value); }
        }

        [System.ComponentModel.Browsable(true)]
        public string LicenseString
        {
            get { return IntPtToStr(_GetLicenseString(m_VideoGrabber)); }
            set { _SetLicenseString(m_VideoGrabber, value); }
        }

        #endregion
    }
}
