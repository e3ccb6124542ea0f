/*
 * Exposes the grabber's settings as .NET properties, from audio streams through player options,
 * each one a thin pass-through. A getter calls the matching _Get function and a setter calls the
 * matching _Set function, both given the m_VideoGrabber handle that the whole partial class
 * shares. No property keeps a value of its own, so every read asks m_VideoGrabber afresh and every
 * write goes straight to it. String getters pass the returned value through IntPtToStr before
 * handing it back, while string setters pass the .NET string on unchanged. The main and dual
 * display settings go through shared indexed accessors, where a small integer chooses which
 * setting is read or written.
 */
using System;

namespace VidGrabNoForm
{
  public partial class VideoGrabber : MarshalByRefObject, IDisposable
  {
    /// <summary>
    /// There is no backing field. The getter returns whatever _GetAudioStreamNumber reports at the
    /// moment of the call, and the setter's value is not kept here. A read right after a write
    /// therefore reflects m_VideoGrabber's state, not a copy held by this class.
    /// </summary>
    public int AudioStreamNumber
    {
      get { return _GetAudioStreamNumber(m_VideoGrabber); }
      set { _SetAudioStreamNumber(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The flag here and the amount in AudioSyncAdjustment are two separate calls, and this class
    /// does not link them. Setting one leaves the other as m_VideoGrabber holds it, and the caller
    /// chooses the order.
    /// </summary>
    public bool AudioSyncAdjustmentEnabled
    {
      get { return _GetAudioSyncAdjustmentEnabled(m_VideoGrabber); }
      set { _SetAudioSyncAdjustmentEnabled(m_VideoGrabber, value); }
    }

    public int AudioSyncAdjustment
    {
      get { return _GetAudioSyncAdjustment(m_VideoGrabber); }
      set { _SetAudioSyncAdjustment(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The enum value is passed on as it is, with no range check in this class. An integer cast to
    /// TAudioSource outside its named members would reach _SetAudioSource unchanged.
    /// </summary>
    public TAudioSource AudioSource
    {
      get { return _GetAudioSource(m_VideoGrabber); }
      set { _SetAudioSource(m_VideoGrabber, value); }
    }

    public bool AutoConnectRelatedPins
    {
      get { return _GetAutoConnectRelatedPins(m_VideoGrabber); }
      set { _SetAutoConnectRelatedPins(m_VideoGrabber, value); }
    }

    /// <summary>
    /// AutoFileName, AutoFileNameMinDigits and AutoFilePrefix are three independent pass-throughs.
    /// None of them checks or combines the others, so keeping them consistent is left to
    /// m_VideoGrabber.
    /// </summary>
    public TAutoFileName AutoFileName
    {
      get { return _GetAutoFileName(m_VideoGrabber); }
      set { _SetAutoFileName(m_VideoGrabber, value); }
    }

    public int AutoFileNameMinDigits
    {
      get { return _GetAutoFileNameMinDigits(m_VideoGrabber); }
      set { _SetAutoFileNameMinDigits(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The getter's raw result goes through IntPtToStr to become a string. The setter hands value
    /// straight to _SetAutoFilePrefix, and nothing here checks it for null or empty first.
    /// </summary>
    public string AutoFilePrefix
    {
      get { return IntPtToStr(_GetAutoFilePrefix(m_VideoGrabber)); }
      set { _SetAutoFilePrefix(m_VideoGrabber, value); }
    }

    public bool AutoRefreshPreview
    {
      get { return _GetAutoRefreshPreview(m_VideoGrabber); }
      set { _SetAutoRefreshPreview(m_VideoGrabber, value); }
    }

    public bool AutoStartPlayer
    {
      get { return _GetAutoStartPlayer(m_VideoGrabber); }
      set { _SetAutoStartPlayer(m_VideoGrabber, value); }
    }

    public bool AVIFormatOpenDML
    {
      get { return _GetAVIFormatOpenDML(m_VideoGrabber); }
      set { _SetAVIFormatOpenDML(m_VideoGrabber, value); }
    }

    public bool AVIFormatOpenDMLCompatibilityIndex
    {
      get { return _GetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber); }
      set { _SetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The colour is carried as a plain int. This class does no packing, unpacking or range
    /// checking, so the caller's bits reach _SetBackgroundColor exactly as given.
    /// </summary>
    public int BackgroundColor
    {
      get { return _GetBackgroundColor(m_VideoGrabber); }
      set { _SetBackgroundColor(m_VideoGrabber, value); }
    }

    /// <summary>
    /// BurstCount, BurstInterval, BurstMode and BurstType are four separate calls with no check
    /// between them here. Setting BurstCount alone does not change BurstMode, and the reverse is
    /// also true.
    /// </summary>
    public int BurstCount
    {
      get { return _GetBurstCount(m_VideoGrabber); }
      set { _SetBurstCount(m_VideoGrabber, value); }
    }

    public int BurstInterval
    {
      get { return _GetBurstInterval(m_VideoGrabber); }
      set { _SetBurstInterval(m_VideoGrabber, value); }
    }

    public bool BurstMode
    {
      get { return _GetBurstMode(m_VideoGrabber); }
      set { _SetBurstMode(m_VideoGrabber, value); }
    }

    public TFrameCaptureDest BurstType
    {
      get { return _GetBurstType(m_VideoGrabber); }
      set { _SetBurstType(m_VideoGrabber, value); }
    }

    public bool CameraControlSettings
    {
      get { return _GetCameraControlSettings(m_VideoGrabber); }
      set { _SetCameraControlSettings(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Like the other string properties, reading converts through IntPtToStr and writing passes the
    /// string directly. No leading dot or other format is added or removed in this class.
    /// </summary>
    public string CaptureFileExt
    {
      get { return IntPtToStr(_GetCaptureFileExt(m_VideoGrabber)); }
      set { _SetCaptureFileExt(m_VideoGrabber, value); }
    }

    /// <summary>
    /// ColorKey holds the colour value and ColorKeyEnabled holds the switch, and each is its own
    /// call. Setting the colour does not turn the switch on here.
    /// </summary>
    public int ColorKey
    {
      get { return _GetColorKey(m_VideoGrabber); }
      set { _SetColorKey(m_VideoGrabber, value); }
    }

    public bool ColorKeyEnabled
    {
      get { return _GetColorKeyEnabled(m_VideoGrabber); }
      set { _SetColorKeyEnabled(m_VideoGrabber, value); }
    }

    /// <summary>
    /// CompressionMode and CompressionType travel as their enum values, one call each. This class
    /// performs no cross-check between the two.
    /// </summary>
    public TCompressionMode CompressionMode
    {
      get { return _GetCompressionMode(m_VideoGrabber); }
      set { _SetCompressionMode(m_VideoGrabber, value); }
    }

    public TCompressionType CompressionType
    {
      get { return _GetCompressionType(m_VideoGrabber); }
      set { _SetCompressionType(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Boolean settings of the main display share one getter/setter pair, and the second argument
    /// chooses which setting is meant. Index 0 is used here. A getter and its setter must pass the
    /// same index, or a write would land on a different setting than the one the read returns.
    /// </summary>
    public bool Display_Active
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 0); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 0, value); }
    }

    /// <summary>
    /// Index 5 of the boolean family holds the switch, while the amount lives in
    /// Display_AlphaBlendValue at index 16 of the integer family. Turning one on does not set the
    /// other.
    /// </summary>
    public bool Display_AlphaBlendEnabled
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 5); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 5, value); }
    }

    /// <summary>
    /// Integer settings of the main display use _GetDisplayLongProperties and
    /// _SetDisplayLongProperties. In this file the integer indices are 10 and 12 to 18, and the
    /// boolean indices are 0 to 9.
    /// </summary>
    public int Display_AlphaBlendValue
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 16); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 16, value); }
    }

    public bool Display_AutoSize
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 2); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 2, value); }
    }

    /// <summary>
    /// The aspect ratio uses its own pair, _GetDisplayAspectRatio and _SetDisplayAspectRatio. Here
    /// the integer chooses the display, not the setting: 0 is used for the main display, and
    /// DualDisplay_AspectRatio passes 1 to the same pair.
    /// </summary>
    public TAspectRatio Display_AspectRatio
    {
      get { return _GetDisplayAspectRatio(m_VideoGrabber, 0); }
      set { _SetDisplayAspectRatio(m_VideoGrabber, 0, value); }
    }

    public bool Display_Embedded
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 3); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 3, value); }
    }

    /// <summary>
    /// Boolean index 6 is used here. Display_StayOnTop at 7 and Display_MouseMovesWindow at 8 are
    /// separate settings, even though all three sit close together in the same index range.
    /// </summary>
    public bool Display_FullScreen
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 6); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 6, value); }
    }

    /// <summary>
    /// Height is integer index 13 and width is index 12, so resizing takes two calls. For example,
    /// setting Display_Width = 640 and then Display_Height = 480 calls the setter with (12, 640)
    /// and then (13, 480), in that order.
    /// </summary>
    public int Display_Height
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 13); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 13, value); }
    }

    /// <summary>
    /// Left is integer index 17 and top is index 18. Moving the window means setting both, one call
    /// each, with nothing here grouping them into one step.
    /// </summary>
    public int Display_Left
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 17); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 17, value); }
    }

    /// <summary>
    /// Integer index 10 is used for the monitor setting. The value is passed through as given, with
    /// no check against how many monitors exist.
    /// </summary>
    public int Display_Monitor
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 10); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 10, value); }
    }

    public bool Display_MouseMovesWindow
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 8); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 8, value); }
    }

    /// <summary>
    /// Integer index 14 is used here. The int goes through unchanged, so any scaling of the ratio
    /// is up to the called function, not this class.
    /// </summary>
    public int Display_PanScanRatio
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 14); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 14, value); }
    }

    public bool Display_StayOnTop
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 7); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 7, value); }
    }

    public int Display_Top
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 18); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 18, value); }
    }

    /// <summary>
    /// The transparent colour switch is boolean index 4, and its colour is integer index 15 in
    /// Display_TransparentColorValue. Both must be set for the pair to be in a known state.
    /// </summary>
    public bool Display_TransparentColorEnabled
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 4); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 4, value); }
    }

    public int Display_TransparentColorValue
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 15); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 15, value); }
    }

    public bool Display_VideoPortEnabled
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 9); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 9, value); }
    }

    /// <summary>
    /// Display_Visible is boolean index 1 and Display_Active is index 0. These are two separate
    /// settings, so setting one does not change the other here.
    /// </summary>
    public bool Display_Visible
    {
      get { return _GetDisplayBoolProperties(m_VideoGrabber, 1); }
      set { _SetDisplayBoolProperties(m_VideoGrabber, 1, value); }
    }

    public int Display_Width
    {
      get { return _GetDisplayLongProperties(m_VideoGrabber, 12); }
      set { _SetDisplayLongProperties(m_VideoGrabber, 12, value); }
    }

    public int DroppedFramesPollingInterval
    {
      get { return _GetDroppedFramesPollingInterval(m_VideoGrabber); }
      set { _SetDroppedFramesPollingInterval(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The dual display reuses the main display's index numbers but calls the Display2 function
    /// pair. For example, Display_Active and DualDisplay_Active both pass 0, yet they reach
    /// different functions.
    /// </summary>
    public bool DualDisplay_Active
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 0); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 0, value); }
    }

    public bool DualDisplay_AlphaBlendEnabled
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 5); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 5, value); }
    }

    /// <summary>
    /// Integer index 16 of the Display2 family is used, matching Display_AlphaBlendValue on the
    /// main display. Editing one index without the other would make the two displays disagree about
    /// which setting 16 is.
    /// </summary>
    public int DualDisplay_AlphaBlendValue
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 16); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 16, value); }
    }

    public bool DualDisplay_TransparentColorEnabled
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 4); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 4, value); }
    }

    public int DualDisplay_TransparentColorValue
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 15); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 15, value); }
    }

    public bool DualDisplay_AutoSize
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 2); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 2, value); }
    }

    /// <summary>
    /// Unlike the other DualDisplay properties, this one does not use a Display2 function. It calls
    /// the shared aspect-ratio pair with display index 1, the counterpart of the 0 used by
    /// Display_AspectRatio.
    /// </summary>
    public TAspectRatio DualDisplay_AspectRatio
    {
      get { return _GetDisplayAspectRatio(m_VideoGrabber, 1); }
      set { _SetDisplayAspectRatio(m_VideoGrabber, 1, value); }
    }

    public bool DualDisplay_Embedded
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 3); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 3, value); }
    }

    public bool DualDisplay_FullScreen
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 6); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 6, value); }
    }

    public int DualDisplay_Height
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 13); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 13, value); }
    }

    public int DualDisplay_Left
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 17); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 17, value); }
    }

    /// <summary>
    /// Integer index 10 of the Display2 family is used here, the same number that Display_Monitor
    /// uses with the main display's pair.
    /// </summary>
    public int DualDisplay_Monitor
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 10); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 10, value); }
    }

    public bool DualDisplay_MouseMovesWindow
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 8); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 8, value); }
    }

    public int DualDisplay_PanScanRatio
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 14); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 14, value); }
    }

    public bool DualDisplay_StayOnTop
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 7); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 7, value); }
    }

    public int DualDisplay_Top
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 18); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 18, value); }
    }

    public bool DualDisplay_VideoPortEnabled
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 9); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 9, value); }
    }

    public bool DualDisplay_Visible
    {
      get { return _GetDisplay2BoolProperties(m_VideoGrabber, 1); }
      set { _SetDisplay2BoolProperties(m_VideoGrabber, 1, value); }
    }

    /// <summary>
    /// Integer index 12 of the Display2 family is used. For example, DualDisplay_Width = 320 calls
    /// _SetDisplay2LongProperties(m_VideoGrabber, 12, 320), and the next read calls
    /// _GetDisplay2LongProperties(m_VideoGrabber, 12).
    /// </summary>
    public int DualDisplay_Width
    {
      get { return _GetDisplay2LongProperties(m_VideoGrabber, 12); }
      set { _SetDisplay2LongProperties(m_VideoGrabber, 12, value); }
    }

    /// <summary>
    /// DVDateTimeEnabled and DVTimeCodeEnabled are separate flags with separate calls. Setting one
    /// leaves the other untouched in this class.
    /// </summary>
    public bool DVDateTimeEnabled
    {
      get { return _GetDVDateTimeEnabled(m_VideoGrabber); }
      set { _SetDVDateTimeEnabled(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The title number is passed through as a plain int, with no lower or upper bound checked
    /// here.
    /// </summary>
    public int DVDTitle
    {
      get { return _GetDVDTitle(m_VideoGrabber); }
      set { _SetDVDTitle(m_VideoGrabber, value); }
    }

    public int DVDiscontinuityMinimumInterval
    {
      get { return _GetDVDiscontinuityMinimumInterval(m_VideoGrabber); }
      set { _SetDVDiscontinuityMinimumInterval(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The three DVEncoder properties for format, resolution and standard are independent calls.
    /// Nothing here checks that a chosen combination fits together.
    /// </summary>
    public TDVVideoFormat DVEncoder_VideoFormat
    {
      get { return _GetDVEncoder_VideoFormat(m_VideoGrabber); }
      set { _SetDVEncoder_VideoFormat(m_VideoGrabber, value); }
    }

    public TDVSize DVEncoder_VideoResolution
    {
      get { return _GetDVEncoder_VideoResolution(m_VideoGrabber); }
      set { _SetDVEncoder_VideoResolution(m_VideoGrabber, value); }
    }

    public TDVVideoStandard DVEncoder_VideoStandard
    {
      get { return _GetDVEncoder_VideoStandard(m_VideoGrabber); }
      set { _SetDVEncoder_VideoStandard(m_VideoGrabber, value); }
    }

    public bool DVRgb219
    {
      get { return _GetDVRgb219(m_VideoGrabber); }
      set { _SetDVRgb219(m_VideoGrabber, value); }
    }

    public bool DVReduceFrameRate
    {
      get { return _GetDVReduceFrameRate(m_VideoGrabber); }
      set { _SetDVReduceFrameRate(m_VideoGrabber, value); }
    }

    public bool DVRecordingInNativeFormatSeparatesStreams
    {
      get { return _GetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber); }
      set { _SetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber, value); }
    }

    public bool DVTimeCodeEnabled
    {
      get { return _GetDVTimeCodeEnabled(m_VideoGrabber); }
      set { _SetDVTimeCodeEnabled(m_VideoGrabber, value); }
    }

    /// <summary>
    /// This is a single boolean pass-through. Any change in how events are delivered happens behind
    /// the call, not in this property.
    /// </summary>
    public bool EventNotificationSynchrone
    {
      get { return _GetEventNotificationSynchrone(m_VideoGrabber); }
      set { _SetEventNotificationSynchrone(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Cropping_Enabled, the X and Y position, the width and height, Cropping_Outbounds and
    /// Cropping_Zoom are all separate calls. A full crop set-up therefore takes several writes, and
    /// nothing here validates the rectangle.
    /// </summary>
    public bool Cropping_Enabled
    {
      get { return _GetCropping_Enabled(m_VideoGrabber); }
      set { _SetCropping_Enabled(m_VideoGrabber, value); }
    }

    public int Cropping_Height
    {
      get { return _GetCropping_Height(m_VideoGrabber); }
      set { _SetCropping_Height(m_VideoGrabber, value); }
    }

    public bool Cropping_Outbounds
    {
      get { return _GetCropping_Outbounds(m_VideoGrabber); }
      set { _SetCropping_Outbounds(m_VideoGrabber, value); }
    }

    public int Cropping_Width
    {
      get { return _GetCropping_Width(m_VideoGrabber); }
      set { _SetCropping_Width(m_VideoGrabber, value); }
    }

    public int Cropping_X
    {
      get { return _GetCropping_X(m_VideoGrabber); }
      set { _SetCropping_X(m_VideoGrabber, value); }
    }

    public int Cropping_Y
    {
      get { return _GetCropping_Y(m_VideoGrabber); }
      set { _SetCropping_Y(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The zoom factor travels as a double, unchanged. NaN, infinity or negative values are not
    /// filtered by this property.
    /// </summary>
    public double Cropping_Zoom
    {
      get { return _GetCropping_Zoom(m_VideoGrabber); }
      set { _SetCropping_Zoom(m_VideoGrabber, value); }
    }

    public bool FixFlickerOrBlackCapture
    {
      get { return _GetFixFlickerOrBlackCapture(m_VideoGrabber); }
      set { _SetFixFlickerOrBlackCapture(m_VideoGrabber, value); }
    }

    public bool FrameCaptureWithoutOverlay
    {
      get { return _GetFrameCaptureWithoutOverlay(m_VideoGrabber); }
      set { _SetFrameCaptureWithoutOverlay(m_VideoGrabber, value); }
    }

    /// <summary>
    /// FrameCaptureHeight and FrameCaptureWidth are set one at a time. This class keeps no aspect
    /// ratio between them and does not relate them to FrameCaptureZoomSize.
    /// </summary>
    public int FrameCaptureHeight
    {
      get { return _GetFrameCaptureHeight(m_VideoGrabber); }
      set { _SetFrameCaptureHeight(m_VideoGrabber, value); }
    }

    public int FrameCaptureWidth
    {
      get { return _GetFrameCaptureWidth(m_VideoGrabber); }
      set { _SetFrameCaptureWidth(m_VideoGrabber, value); }
    }

    public int FrameCaptureZoomSize
    {
      get { return _GetFrameCaptureZoomSize(m_VideoGrabber); }
      set { _SetFrameCaptureZoomSize(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The frame grabber choice and its RGB format in FrameGrabberRGBFormat are two enum
    /// pass-throughs. They are not checked against each other here.
    /// </summary>
    public TFrameGrabber FrameGrabber
    {
      get { return _GetFrameGrabber(m_VideoGrabber); }
      set { _SetFrameGrabber(m_VideoGrabber, value); }
    }

    public TFrameGrabberRGBFormat FrameGrabberRGBFormat
    {
      get { return _GetFrameGrabberRGBFormat(m_VideoGrabber); }
      set { _SetFrameGrabberRGBFormat(m_VideoGrabber, value); }
    }

    public bool FrameNumberStartsFromZero
    {
      get { return _GetFrameNumberStartsFromZero(m_VideoGrabber); }
      set { _SetFrameNumberStartsFromZero(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The rate is a double, passed as given. Fractional values such as 29.97 reach _SetFrameRate
    /// without any rounding in this class.
    /// </summary>
    public double FrameRate
    {
      get { return _GetFrameRate(m_VideoGrabber); }
      set { _SetFrameRate(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Image overlay settings are split across many single-value calls. ImageOverlayEnabled is its
    /// own property, so adjusting alpha, chroma key or position here does not switch the overlay
    /// on.
    /// </summary>
    public bool ImageOverlay_AlphaBlend
    {
      get { return _GetImageOverlay_AlphaBlend(m_VideoGrabber); }
      set { _SetImageOverlay_AlphaBlend(m_VideoGrabber, value); }
    }

    public int ImageOverlay_AlphaBlendValue
    {
      get { return _GetImageOverlay_AlphaBlendValue(m_VideoGrabber); }
      set { _SetImageOverlay_AlphaBlendValue(m_VideoGrabber, value); }
    }

    public bool ImageOverlay_ChromaKey
    {
      get { return _GetImageOverlay_ChromaKey(m_VideoGrabber); }
      set { _SetImageOverlay_ChromaKey(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The leeway value is an int handed over unchanged. This class does not clamp it to a 0 to 100
    /// range.
    /// </summary>
    public int ImageOverlay_ChromaKeyLeewayPercent
    {
      get { return _GetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber); }
      set { _SetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber, value); }
    }

    public int ImageOverlay_ChromaKeyRGBColor
    {
      get { return _GetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber); }
      set { _SetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The overlay's height, width and left and top location are four separate integer calls.
    /// ImageOverlay_StretchToVideoSize is another independent flag.
    /// </summary>
    public int ImageOverlay_Height
    {
      get { return _GetImageOverlay_Height(m_VideoGrabber); }
      set { _SetImageOverlay_Height(m_VideoGrabber, value); }
    }

    public int ImageOverlay_LeftLocation
    {
      get { return _GetImageOverlay_LeftLocation(m_VideoGrabber); }
      set { _SetImageOverlay_LeftLocation(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The angle is a double passed through without normalising. A value such as 450 reaches the
    /// setter as 450, not 90.
    /// </summary>
    public double ImageOverlay_RotationAngle
    {
      get { return _GetImageOverlay_RotationAngle(m_VideoGrabber); }
      set { _SetImageOverlay_RotationAngle(m_VideoGrabber, value); }
    }

    public bool ImageOverlay_StretchToVideoSize
    {
      get { return _GetImageOverlay_StretchToVideoSize(m_VideoGrabber); }
      set { _SetImageOverlay_StretchToVideoSize(m_VideoGrabber, value); }
    }

    public int ImageOverlay_TopLocation
    {
      get { return _GetImageOverlay_TopLocation(m_VideoGrabber); }
      set { _SetImageOverlay_TopLocation(m_VideoGrabber, value); }
    }

    /// <summary>
    /// ImageOverlay_Transparent, ImageOverlay_UseTransparentColor and
    /// ImageOverlay_TransparentColorValue are three separate calls. This class does not make one
    /// depend on another.
    /// </summary>
    public bool ImageOverlay_Transparent
    {
      get { return _GetImageOverlay_Transparent(m_VideoGrabber); }
      set { _SetImageOverlay_Transparent(m_VideoGrabber, value); }
    }

    public int ImageOverlay_TransparentColorValue
    {
      get { return _GetImageOverlay_TransparentColorValue(m_VideoGrabber); }
      set { _SetImageOverlay_TransparentColorValue(m_VideoGrabber, value); }
    }

    public bool ImageOverlay_UseTransparentColor
    {
      get { return _GetImageOverlay_UseTransparentColor(m_VideoGrabber); }
      set { _SetImageOverlay_UseTransparentColor(m_VideoGrabber, value); }
    }

    public int ImageOverlay_Width
    {
      get { return _GetImageOverlay_Width(m_VideoGrabber); }
      set { _SetImageOverlay_Width(m_VideoGrabber, value); }
    }

    public bool ImageOverlayEnabled
    {
      get { return _GetImageOverlayEnabled(m_VideoGrabber); }
      set { _SetImageOverlayEnabled(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The getter converts through IntPtToStr, and the setter passes the string as written. The URL
    /// is not parsed or checked here.
    /// </summary>
    public string IPCameraURL
    {
      get { return IntPtToStr(_GetIPCameraURL(m_VideoGrabber)); }
      set { _SetIPCameraURL(m_VideoGrabber, value); }
    }

    public TJPEGPerformance JPEGPerformance
    {
      get { return _GetJPEGPerformance(m_VideoGrabber); }
      set { _SetJPEGPerformance(m_VideoGrabber, value); }
    }

    public bool JPEGProgressiveDisplay
    {
      get { return _GetJPEGProgressiveDisplay(m_VideoGrabber); }
      set { _SetJPEGProgressiveDisplay(m_VideoGrabber, value); }
    }

    /// <summary>
    /// JPEGQuality, JPEGPerformance and JPEGProgressiveDisplay are independent pass-throughs. The
    /// quality int is not range-checked in this class.
    /// </summary>
    public int JPEGQuality
    {
      get { return _GetJPEGQuality(m_VideoGrabber); }
      set { _SetJPEGQuality(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Same string pattern as the other text properties: IntPtToStr on read, direct pass on write.
    /// </summary>
    public string LicenseString
    {
      get { return IntPtToStr(_GetLicenseString(m_VideoGrabber)); }
      set { _SetLicenseString(m_VideoGrabber, value); }
    }

    public bool LogoDisplayed
    {
      get { return _GetLogoDisplayed(m_VideoGrabber); }
      set { _SetLogoDisplayed(m_VideoGrabber, value); }
    }

    public TLogoLayout LogoLayout
    {
      get { return _GetLogoLayout(m_VideoGrabber); }
      set { _SetLogoLayout(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Both mix levels share one getter/setter pair. Index 0 selects the current source here, and
    /// MixAudioSamples_ExternalSourceLevel passes 1.
    /// </summary>
    public int MixAudioSamples_CurrentSourceLevel
    {
      get { return _GetMixAudioSamplesLevel(m_VideoGrabber, 0); }
      set { _SetMixAudioSamplesLevel(m_VideoGrabber, 0, value); }
    }

    public int MixAudioSamples_ExternalSourceLevel
    {
      get { return _GetMixAudioSamplesLevel(m_VideoGrabber, 1); }
      set { _SetMixAudioSamplesLevel(m_VideoGrabber, 1, value); }
    }

    /// <summary>
    /// Columns and lines of the mosaic are two separate calls. For example, a 2 by 3 grid takes two
    /// writes, Mixer_MosaicColumns = 2 and Mixer_MosaicLines = 3.
    /// </summary>
    public int Mixer_MosaicColumns
    {
      get { return _GetMixer_MosaicColumns(m_VideoGrabber); }
      set { _SetMixer_MosaicColumns(m_VideoGrabber, value); }
    }

    public int Mixer_MosaicLines
    {
      get { return _GetMixer_MosaicLines(m_VideoGrabber); }
      set { _SetMixer_MosaicLines(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The three colour comparison flags and MotionDetector_GreyScale are four independent
    /// booleans. None of them is cleared or set when another changes.
    /// </summary>
    public bool MotionDetector_CompareBlue
    {
      get { return _GetMotionDetector_CompareBlue(m_VideoGrabber); }
      set { _SetMotionDetector_CompareBlue(m_VideoGrabber, value); }
    }

    public bool MotionDetector_CompareGreen
    {
      get { return _GetMotionDetector_CompareGreen(m_VideoGrabber); }
      set { _SetMotionDetector_CompareGreen(m_VideoGrabber, value); }
    }

    public bool MotionDetector_GreyScale
    {
      get { return _GetMotionDetector_GreyScale(m_VideoGrabber); }
      set { _SetMotionDetector_GreyScale(m_VideoGrabber, value); }
    }

    public bool MotionDetector_CompareRed
    {
      get { return _GetMotionDetector_CompareRed(m_VideoGrabber); }
      set { _SetMotionDetector_CompareRed(m_VideoGrabber, value); }
    }

    public bool MotionDetector_Enabled
    {
      get { return _GetMotionDetector_Enabled(m_VideoGrabber); }
      set { _SetMotionDetector_Enabled(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The grid is carried as a string, read through IntPtToStr and written directly. Its format is
    /// not parsed or validated in this class.
    /// </summary>
    public string MotionDetector_Grid
    {
      get { return IntPtToStr(_GetMotionDetector_Grid(m_VideoGrabber)); }
      set { _SetMotionDetector_Grid(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The rate is a double, passed through without any lower or upper bound here.
    /// </summary>
    public double MotionDetector_MaxDetectionsPerSecond
    {
      get { return _GetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber); }
      set { _SetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber, value); }
    }

    public int MotionDetector_ReduceCPULoad
    {
      get { return _GetMotionDetector_ReduceCPULoad(m_VideoGrabber); }
      set { _SetMotionDetector_ReduceCPULoad(m_VideoGrabber, value); }
    }

    public bool MotionDetector_ReduceVideoNoise
    {
      get { return _GetMotionDetector_ReduceVideoNoise(m_VideoGrabber); }
      set { _SetMotionDetector_ReduceVideoNoise(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Both read and write go straight to m_VideoGrabber, like the other flags. This property keeps
    /// no latch of its own.
    /// </summary>
    public bool MotionDetector_Triggered
    {
      get { return _GetMotionDetector_Triggered(m_VideoGrabber); }
      set { _SetMotionDetector_Triggered(m_VideoGrabber, value); }
    }

    public bool MouseWheelEventEnabled
    {
      get { return _GetMouseWheelEventEnabled(m_VideoGrabber); }
      set { _SetMouseWheelEventEnabled(m_VideoGrabber, value); }
    }

    public bool MultiplexedInputEmulation
    {
      get { return _GetMultiplexedInputEmulation(m_VideoGrabber); }
      set { _SetMultiplexedInputEmulation(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Role, switch delay, stabilization delay and the Multiplexer number are separate calls, set
    /// one at a time. Their order is up to the caller.
    /// </summary>
    public TMultiplexedRole MultiplexedRole
    {
      get { return _GetMultiplexedRole(m_VideoGrabber); }
      set { _SetMultiplexedRole(m_VideoGrabber, value); }
    }

    public int MultiplexedSwitchDelay
    {
      get { return _GetMultiplexedSwitchDelay(m_VideoGrabber); }
      set { _SetMultiplexedSwitchDelay(m_VideoGrabber, value); }
    }

    public int MultiplexedStabilizationDelay
    {
      get { return _GetMultiplexedStabilizationDelay(m_VideoGrabber); }
      set { _SetMultiplexedStabilizationDelay(m_VideoGrabber, value); }
    }

    public int Multiplexer
    {
      get { return _GetMultiplexer(m_VideoGrabber); }
      set { _SetMultiplexer(m_VideoGrabber, value); }
    }

    public bool MuteAudioRendering
    {
      get { return _GetMuteAudioRendering(m_VideoGrabber); }
      set { _SetMuteAudioRendering(m_VideoGrabber, value); }
    }

    /// <summary>
    /// NetworkStreaming and NetworkStreamingType are two enum pass-throughs with no cross-check in
    /// this class.
    /// </summary>
    public TNetworkStreaming NetworkStreaming
    {
      get { return _GetNetworkStreaming(m_VideoGrabber); }
      set { _SetNetworkStreaming(m_VideoGrabber, value); }
    }

    public TNetworkStreamingType NetworkStreamingType
    {
      get { return _GetNetworkStreamingType(m_VideoGrabber); }
      set { _SetNetworkStreamingType(m_VideoGrabber, value); }
    }

    /// <summary>
    /// NotificationMethod, NotificationSleepTime and NotificationPriority are independent settings.
    /// NotificationPriority uses the TThreadPriority type, passed through unchanged.
    /// </summary>
    public TNotificationMethod NotificationMethod
    {
      get { return _GetNotificationMethod(m_VideoGrabber); }
      set { _SetNotificationMethod(m_VideoGrabber, value); }
    }

    public int NotificationSleepTime
    {
      get { return _GetNotificationSleepTime(m_VideoGrabber); }
      set { _SetNotificationSleepTime(m_VideoGrabber, value); }
    }

    public TThreadPriority NotificationPriority
    {
      get { return _GetNotificationPriority(m_VideoGrabber); }
      set { _SetNotificationPriority(m_VideoGrabber, value); }
    }

    public bool OverlayAfterTransform
    {
      get { return _GetOverlayAfterTransform(m_VideoGrabber); }
      set { _SetOverlayAfterTransform(m_VideoGrabber, value); }
    }

    /// <summary>
    /// PlayerAudioRendering and MuteAudioRendering are separate flags with separate calls. This
    /// class does not tie them together.
    /// </summary>
    public bool PlayerAudioRendering
    {
      get { return _GetPlayerAudioRendering(m_VideoGrabber); }
      set { _SetPlayerAudioRendering(m_VideoGrabber, value); }
    }

    public TDVSize PlayerDVSize
    {
      get { return _GetPlayerDVSize(m_VideoGrabber); }
      set { _SetPlayerDVSize(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The speed ratio is a plain int, not checked for zero or negative values here.
    /// </summary>
    public int PlayerFastSeekSpeedRatio
    {
      get { return _GetPlayerFastSeekSpeedRatio(m_VideoGrabber); }
      set { _SetPlayerFastSeekSpeedRatio(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The getter converts the returned value with IntPtToStr. The setter passes the path
    /// unchanged, and nothing here checks that the file exists.
    /// </summary>
    public string PlayerFileName
    {
      get { return IntPtToStr(_GetPlayerFileName(m_VideoGrabber)); }
      set { _SetPlayerFileName(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Same string pattern as PlayerFileName: IntPtToStr when reading and a direct pass when
    /// writing, with no check on the codec text in this class.
    /// </summary>
    public string PlayerForcedCodec
    {
      get { return IntPtToStr(_GetPlayerForcedCodec(m_VideoGrabber)); }
      set { _SetPlayerForcedCodec(m_VideoGrabber, value); }
    }
  }
}
