/*
 * Exposes recording, display, overlay, motion detection, player and notification settings of the
 * video grabber as .NET properties, grouped roughly from A to R. Every getter and setter is a
 * single pass-through call to a matching underscore-prefixed _Get or _Set helper, with
 * m_VideoGrabber as the first argument. This file declares no fields, so each read fetches the
 * current value again. Each write goes straight through with no range or null check here. String
 * getters supply a fixed 4096-character StringBuilder for the helper to fill. Display and
 * audio-mix settings share indexed helpers, where an integer argument selects the setting.
 */
namespace VidGrabNoForm
{
using System;
using System.Windows.Forms;
using VidGrab;
public partial class VideoGrabber: System.MarshalByRefObject, System.IDisposable
{
	/// <summary>
	/// String getters here follow one pattern: allocate a StringBuilder, pass it by ref together
	/// with a capacity number, and return the builder's text. This pattern is repeated in
	/// CaptureFileExt, IPCameraURL, LicenseString, MotionDetector_Grid, PlayerFileName,
	/// PlayerForcedCodec, PreallocCapFileName and RecordingFileName.
	/// </summary>
	public string AutoFilePrefix
	{
		get
		{
			// The capacity given to the constructor and the size argument passed on the next line
			// are both 4096. If one of them is changed, change the other too, so the size the
			// helper is told matches the buffer it is given.
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetAutoFilePrefix(m_VideoGrabber, ref ret, 4096);
			// A new StringBuilder(4096) has length 0, so if the helper leaves the builder's
			// contents unchanged, this getter returns an empty string rather than null.
			return ret.ToString();
		}
		set
		{			
			// The setter passes the string exactly as received. Null and empty values are not
			// filtered here, so their handling depends entirely on _SetAutoFilePrefix.
			_SetAutoFilePrefix(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Boolean properties use the simplest form of the pattern: the getter returns the helper's
	/// result directly, and the setter forwards the value. Nothing is stored on the managed side,
	/// so reading right after writing reflects whatever the helper reports, not a cached copy.
	/// </summary>
	public bool AutoRefreshPreview
	{
		get
		{
			return _GetAutoRefreshPreview(m_VideoGrabber);
		}
		set
		{			
			_SetAutoRefreshPreview(m_VideoGrabber, value);
		}
	}
	
	public bool AutoStartPlayer
	{
		get
		{
			return _GetAutoStartPlayer(m_VideoGrabber);
		}
		set
		{			
			_SetAutoStartPlayer(m_VideoGrabber, value);
		}
	}
	
	public bool AVIFormatOpenDML
	{
		get
		{
			return _GetAVIFormatOpenDML(m_VideoGrabber);
		}
		set
		{			
			_SetAVIFormatOpenDML(m_VideoGrabber, value);
		}
	}
	
	public bool AVIFormatOpenDMLCompatibilityIndex
	{
		get
		{
			return _GetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber);
		}
		set
		{			
			_SetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber, value);
		}
	}
	
	
	/// <summary>
	/// The colour is carried as a plain int with no conversion or range check here. Any packing of
	/// colour channels is whatever the helpers expect.
	/// </summary>
	public int BackgroundColor
	{
		get
		{
			return _GetBackgroundColor(m_VideoGrabber);
		}
		set
		{			
			_SetBackgroundColor(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// BurstCount, BurstInterval, BurstMode and BurstType are read and written independently.
	/// Setting one of them makes no call that touches the others, so a caller configuring a burst
	/// has to set each one it needs.
	/// </summary>
	public int BurstCount
	{
		get
		{
			return _GetBurstCount(m_VideoGrabber);
		}
		set
		{			
			_SetBurstCount(m_VideoGrabber, value);
		}
	}
	
	public int BurstInterval
	{
		get
		{
			return _GetBurstInterval(m_VideoGrabber);
		}
		set
		{			
			_SetBurstInterval(m_VideoGrabber, value);
		}
	}
	
	public bool BurstMode
	{
		get
		{
			return _GetBurstMode(m_VideoGrabber);
		}
		set
		{			
			_SetBurstMode(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Enum-typed properties pass the enum value through unchanged. C# allows an int outside the
	/// declared members to be cast to the enum, and nothing here rejects such a value.
	/// </summary>
	public TFrameCaptureDest BurstType
	{
		get
		{
			return _GetBurstType(m_VideoGrabber);
		}
		set
		{			
			_SetBurstType(m_VideoGrabber, value);
		}
	}
	
	public bool CameraControlSettings
	{
		get
		{
			return _GetCameraControlSettings(m_VideoGrabber);
		}
		set
		{			
			_SetCameraControlSettings(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Uses the same 4096-character buffer pattern as AutoFilePrefix.
	/// </summary>
	public string CaptureFileExt
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetCaptureFileExt(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetCaptureFileExt(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// ColorKey holds the key value and ColorKeyEnabled is a separate switch. Each setter calls
	/// only its own helper, so changing the key does not enable it.
	/// </summary>
	public int ColorKey
	{
		get
		{
			return _GetColorKey(m_VideoGrabber);
		}
		set
		{			
			_SetColorKey(m_VideoGrabber, value);
		}
	}
	
	public bool ColorKeyEnabled
	{
		get
		{
			return _GetColorKeyEnabled(m_VideoGrabber);
		}
		set
		{			
			_SetColorKeyEnabled(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Mode and type are two separate enum settings with their own helpers. Setting one does not
	/// change the other from this code.
	/// </summary>
	public TCompressionMode CompressionMode
	{
		get
		{
			return _GetCompressionMode(m_VideoGrabber);
		}
		set
		{			
			_SetCompressionMode(m_VideoGrabber, value);
		}
	}
	
	public TCompressionType CompressionType
	{
		get
		{
			return _GetCompressionType(m_VideoGrabber);
		}
		set
		{			
			_SetCompressionType(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The primary display's boolean settings share one indexed helper pair, and the second
	/// argument selects which one. The mapping is: 0 is Active, 1 is Visible, 2 is AutoSize, 3 is
	/// Embedded, 4 is FullScreen, 5 is StayOnTop, 6 is MouseMovesWindow and 7 is VideoPortEnabled.
	/// For example, setting Display_FullScreen = true calls
	/// _SetDisplayBoolProperties(m_VideoGrabber, 4, true). If a new property reuses an index
	/// already taken, it will read and write the same setting as the existing one.
	/// </summary>
	public bool Display_Active
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 0);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 0, value);
		}
	}
	
	public bool Display_AutoSize
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 2);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 2, value);
		}
	}
	
	/// <summary>
	/// The aspect ratio is the only display setting here addressed by display rather than by
	/// setting. Argument 0 selects the primary display, and DualDisplay_AspectRatio passes 1 to the
	/// same helper pair instead of using a Display2 helper.
	/// </summary>
	public TAspectRatio Display_AspectRatio
	{
		get
		{
			return _GetDisplayAspectRatio(m_VideoGrabber, 0);
		}
		set
		{			
			_SetDisplayAspectRatio(m_VideoGrabber, 0, value);
		}
	}
	
	public bool Display_Embedded
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 3);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 3, value);
		}
	}
	
	public bool Display_FullScreen
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 4);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 4, value);
		}
	}
	
	/// <summary>
	/// Integer display settings use a second indexed helper pair with their own indices: 8 is
	/// Monitor, 10 is Width, 11 is Height, 12 is PanScanRatio, 13 is Left and 14 is Top. These
	/// numbers are passed to a different helper than the boolean indices 0 to 7, so the two sets of
	/// numbers are separate.
	/// </summary>
	public int Display_Height
	{
		get
		{
			return _GetDisplayLongIntProperties(m_VideoGrabber, 11);
		}
		set
		{			
			_SetDisplayLongIntProperties(m_VideoGrabber, 11, value);
		}
	}
	
	/// <summary>
	/// Left and Top are written by separate calls. Moving the window on both axes therefore takes
	/// two setter calls, and the helper sees an intermediate position between them.
	/// </summary>
	public int Display_Left
	{
		get
		{
			return _GetDisplayLongIntProperties(m_VideoGrabber, 13);
		}
		set
		{			
			_SetDisplayLongIntProperties(m_VideoGrabber, 13, value);
		}
	}
	
	public int Display_Monitor
	{
		get
		{
			return _GetDisplayLongIntProperties(m_VideoGrabber, 8);
		}
		set
		{			
			_SetDisplayLongIntProperties(m_VideoGrabber, 8, value);
		}
	}
	
	public bool Display_MouseMovesWindow
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 6);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 6, value);
		}
	}
	
	public int Display_PanScanRatio
	{
		get
		{
			return _GetDisplayLongIntProperties(m_VideoGrabber, 12);
		}
		set
		{			
			_SetDisplayLongIntProperties(m_VideoGrabber, 12, value);
		}
	}
	
	public bool Display_StayOnTop
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 5);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 5, value);
		}
	}
	
	public int Display_Top
	{
		get
		{
			return _GetDisplayLongIntProperties(m_VideoGrabber, 14);
		}
		set
		{			
			_SetDisplayLongIntProperties(m_VideoGrabber, 14, value);
		}
	}
	
	public bool Display_VideoPortEnabled
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 7);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 7, value);
		}
	}
	
	public bool Display_Visible
	{
		get
		{
			return _GetDisplayBoolProperties(m_VideoGrabber, 1);
		}
		set
		{			
			_SetDisplayBoolProperties(m_VideoGrabber, 1, value);
		}
	}
	
	public int Display_Width
	{
		get
		{
			return _GetDisplayLongIntProperties(m_VideoGrabber, 10);
		}
		set
		{			
			_SetDisplayLongIntProperties(m_VideoGrabber, 10, value);
		}
	}
	
	/// <summary>
	/// Passed through as an int. Its unit and valid range are not checked here.
	/// </summary>
	public int DroppedFramesPollingInterval
	{
		get
		{
			return _GetDroppedFramesPollingInterval(m_VideoGrabber);
		}
		set
		{			
			_SetDroppedFramesPollingInterval(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The DualDisplay_ properties mirror the Display_ ones with the same indices, but call the
	/// Display2 helpers. For example, DualDisplay_Active and Display_Active both pass 0, to
	/// _GetDisplay2BoolProperties and _GetDisplayBoolProperties respectively. When adding a
	/// setting, keep the index the same in both families.
	/// </summary>
	public bool DualDisplay_Active
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 0);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 0, value);
		}
	}
	
	public bool DualDisplay_AutoSize
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 2);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 2, value);
		}
	}
	
	/// <summary>
	/// Unlike the other DualDisplay_ properties, this one calls _GetDisplayAspectRatio and
	/// _SetDisplayAspectRatio with display argument 1, not a Display2 helper.
	/// </summary>
	public TAspectRatio DualDisplay_AspectRatio
	{
		get
		{
			return _GetDisplayAspectRatio(m_VideoGrabber, 1);
		}
		set
		{			
			_SetDisplayAspectRatio(m_VideoGrabber, 1, value);
		}
	}
	
	public bool DualDisplay_Embedded
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 3);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 3, value);
		}
	}
	
	public bool DualDisplay_FullScreen
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 4);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 4, value);
		}
	}
	
	/// <summary>
	/// Index 11 here matches Display_Height. Width, Left, Top, Monitor and PanScanRatio follow the
	/// same one-to-one index mapping.
	/// </summary>
	public int DualDisplay_Height
	{
		get
		{
			return _GetDisplay2LongIntProperties(m_VideoGrabber, 11);
		}
		set
		{			
			_SetDisplay2LongIntProperties(m_VideoGrabber, 11, value);
		}
	}
	
	public int DualDisplay_Left
	{
		get
		{
			return _GetDisplay2LongIntProperties(m_VideoGrabber, 13);
		}
		set
		{			
			_SetDisplay2LongIntProperties(m_VideoGrabber, 13, value);
		}
	}
	
	public int DualDisplay_Monitor
	{
		get
		{
			return _GetDisplay2LongIntProperties(m_VideoGrabber, 8);
		}
		set
		{			
			_SetDisplay2LongIntProperties(m_VideoGrabber, 8, value);
		}
	}
	
	public bool DualDisplay_MouseMovesWindow
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 6);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 6, value);
		}
	}
	
	public int DualDisplay_PanScanRatio
	{
		get
		{
			return _GetDisplay2LongIntProperties(m_VideoGrabber, 12);
		}
		set
		{			
			_SetDisplay2LongIntProperties(m_VideoGrabber, 12, value);
		}
	}
	
	public bool DualDisplay_StayOnTop
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 5);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 5, value);
		}
	}
	
	public int DualDisplay_Top
	{
		get
		{
			return _GetDisplay2LongIntProperties(m_VideoGrabber, 14);
		}
		set
		{			
			_SetDisplay2LongIntProperties(m_VideoGrabber, 14, value);
		}
	}
	
	public bool DualDisplay_VideoPortEnabled
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 7);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 7, value);
		}
	}
	
	public bool DualDisplay_Visible
	{
		get
		{
			return _GetDisplay2BoolProperties(m_VideoGrabber, 1);
		}
		set
		{			
			_SetDisplay2BoolProperties(m_VideoGrabber, 1, value);
		}
	}
	
	public int DualDisplay_Width
	{
		get
		{
			return _GetDisplay2LongIntProperties(m_VideoGrabber, 10);
		}
		set
		{			
			_SetDisplay2LongIntProperties(m_VideoGrabber, 10, value);
		}
	}
	
	/// <summary>
	/// The DV properties that follow each have their own dedicated helper pair. Booleans are
	/// returned directly, and DVDiscontinuityMinimumInterval is an unchecked int.
	/// </summary>
	public bool DVDateTimeEnabled
	{
		get
		{
			return _GetDVDateTimeEnabled(m_VideoGrabber);
		}
		set
		{			
			_SetDVDateTimeEnabled(m_VideoGrabber, value);
		}
	}
	
	public int DVDiscontinuityMinimumInterval
	{
		get
		{
			return _GetDVDiscontinuityMinimumInterval(m_VideoGrabber);
		}
		set
		{			
			_SetDVDiscontinuityMinimumInterval(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The three DVEncoder_ settings are separate enums: format, resolution and standard. Each is
	/// written by its own call, so changing one leaves the others as the helper last stored them.
	/// </summary>
	public TDVVideoFormat DVEncoder_VideoFormat
	{
		get
		{
			return _GetDVEncoder_VideoFormat(m_VideoGrabber);
		}
		set
		{			
			_SetDVEncoder_VideoFormat(m_VideoGrabber, value);
		}
	}
	
	public TDVSize DVEncoder_VideoResolution
	{
		get
		{
			return _GetDVEncoder_VideoResolution(m_VideoGrabber);
		}
		set
		{			
			_SetDVEncoder_VideoResolution(m_VideoGrabber, value);
		}
	}
	
	public TDVVideoStandard DVEncoder_VideoStandard
	{
		get
		{
			return _GetDVEncoder_VideoStandard(m_VideoGrabber);
		}
		set
		{			
			_SetDVEncoder_VideoStandard(m_VideoGrabber, value);
		}
	}
	
	public bool DVRgb219
	{
		get
		{
			return _GetDVRgb219(m_VideoGrabber);
		}
		set
		{			
			_SetDVRgb219(m_VideoGrabber, value);
		}
	}
	
	public bool DVReduceFrameRate
	{
		get
		{
			return _GetDVReduceFrameRate(m_VideoGrabber);
		}
		set
		{			
			_SetDVReduceFrameRate(m_VideoGrabber, value);
		}
	}
	
	public bool DVRecordingInNativeFormatSeparatesStreams
	{
		get
		{
			return _GetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber);
		}
		set
		{			
			_SetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber, value);
		}
	}
	
	public bool DVTimeCodeEnabled
	{
		get
		{
			return _GetDVTimeCodeEnabled(m_VideoGrabber);
		}
		set
		{			
			_SetDVTimeCodeEnabled(m_VideoGrabber, value);
		}
	}
	
	public bool EventNotificationSynchrone
	{
		get
		{
			return _GetEventNotificationSynchrone(m_VideoGrabber);
		}
		set
		{			
			_SetEventNotificationSynchrone(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The cropping region is set one field at a time: Enabled, X, Y, Width, Height, Outbounds and
	/// Zoom each have their own helper. Changing the region takes several setter calls, and each
	/// intermediate combination is passed to the helper as it happens.
	/// </summary>
	public bool Cropping_Enabled
	{
		get
		{
			return _GetCropping_Enabled(m_VideoGrabber);
		}
		set
		{			
			_SetCropping_Enabled(m_VideoGrabber, value);
		}
	}
	
	public int Cropping_Height
	{
		get
		{
			return _GetCropping_Height(m_VideoGrabber);
		}
		set
		{			
			_SetCropping_Height(m_VideoGrabber, value);
		}
	}
	
	public bool Cropping_Outbounds
	{
		get
		{
			return _GetCropping_Outbounds(m_VideoGrabber);
		}
		set
		{			
			_SetCropping_Outbounds(m_VideoGrabber, value);
		}
	}
	
	public int Cropping_Width
	{
		get
		{
			return _GetCropping_Width(m_VideoGrabber);
		}
		set
		{			
			_SetCropping_Width(m_VideoGrabber, value);
		}
	}
	
	public int Cropping_X
	{
		get
		{
			return _GetCropping_X(m_VideoGrabber);
		}
		set
		{			
			_SetCropping_X(m_VideoGrabber, value);
		}
	}
	
	public int Cropping_Y
	{
		get
		{
			return _GetCropping_Y(m_VideoGrabber);
		}
		set
		{			
			_SetCropping_Y(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Zoom is a double passed through without rounding or range checks.
	/// </summary>
	public double Cropping_Zoom
	{
		get
		{
			return _GetCropping_Zoom(m_VideoGrabber);
		}
		set
		{			
			_SetCropping_Zoom(m_VideoGrabber, value);
		}
	}
	
	public bool FixFlickerOrBlackCapture
	{
		get
		{
			return _GetFixFlickerOrBlackCapture(m_VideoGrabber);
		}
		set
		{			
			_SetFixFlickerOrBlackCapture(m_VideoGrabber, value);
		}
	}
	
	public bool FrameCaptureWithoutOverlay
	{
		get
		{
			return _GetFrameCaptureWithoutOverlay(m_VideoGrabber);
		}
		set
		{			
			_SetFrameCaptureWithoutOverlay(m_VideoGrabber, value);
		}
	}

		
	/// <summary>
	/// Height and width of frame capture are separate properties and separate calls. Setting one
	/// does not adjust the other, so any aspect ratio is up to the caller.
	/// </summary>
	public int FrameCaptureHeight
	{
		get
		{
			return _GetFrameCaptureHeight(m_VideoGrabber);
		}
		set
		{			
			_SetFrameCaptureHeight(m_VideoGrabber, value);
		}
	}
	
	public int FrameCaptureWidth
	{
		get
		{
			return _GetFrameCaptureWidth(m_VideoGrabber);
		}
		set
		{			
			_SetFrameCaptureWidth(m_VideoGrabber, value);
		}
	}
	
	public int FrameCaptureZoomSize
	{
		get
		{
			return _GetFrameCaptureZoomSize(m_VideoGrabber);
		}
		set
		{			
			_SetFrameCaptureZoomSize(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// FrameGrabber and FrameGrabberRGBFormat are independent enum settings, each with its own
	/// helper pair.
	/// </summary>
	public TFrameGrabber FrameGrabber
	{
		get
		{
			return _GetFrameGrabber(m_VideoGrabber);
		}
		set
		{			
			_SetFrameGrabber(m_VideoGrabber, value);
		}
	}
	
	public TFrameGrabberRGBFormat FrameGrabberRGBFormat
	{
		get
		{
			return _GetFrameGrabberRGBFormat(m_VideoGrabber);
		}
		set
		{			
			_SetFrameGrabberRGBFormat(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// FrameRate is passed as a double unchanged. Fractional rates reach the helper as given.
	/// </summary>
	public double FrameRate
	{
		get
		{
			return _GetFrameRate(m_VideoGrabber);
		}
		set
		{			
			_SetFrameRate(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The ImageOverlay_ settings each map to a separate helper. AlphaBlend, ChromaKey and the
	/// transparency flag are booleans, and their numeric companions are set through separate int
	/// properties.
	/// </summary>
	public bool ImageOverlay_AlphaBlend
	{
		get
		{
			return _GetImageOverlay_AlphaBlend(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_AlphaBlend(m_VideoGrabber, value);
		}
	}
	
	public int ImageOverlay_AlphaBlendValue
	{
		get
		{
			return _GetImageOverlay_AlphaBlendValue(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_AlphaBlendValue(m_VideoGrabber, value);
		}
	}
	
	public bool ImageOverlay_ChromaKey
	{
		get
		{
			return _GetImageOverlay_ChromaKey(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_ChromaKey(m_VideoGrabber, value);
		}
	}
	
	public int ImageOverlay_ChromaKeyLeewayPercent
	{
		get
		{
			return _GetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The chroma-key colour is a plain int, like BackgroundColor and ColorKey, with no conversion
	/// here.
	/// </summary>
	public int ImageOverlay_ChromaKeyRGBColor
	{
		get
		{
			return _GetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber, value);
		}
	}
	/// <summary>
	/// The overlay's position (LeftLocation, TopLocation) and size (Width, Height) are four
	/// independent int properties. Repositioning and resizing takes up to four calls.
	/// </summary>
	public int ImageOverlay_Height
	{
		get
		{
			return _GetImageOverlay_Height(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_Height(m_VideoGrabber, value);
		}
	}
	
	public int ImageOverlay_LeftLocation
	{
		get
		{
			return _GetImageOverlay_LeftLocation(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_LeftLocation(m_VideoGrabber, value);
		}
	}
	
	public bool ImageOverlay_StretchToVideoSize
	{
		get
		{
			return _GetImageOverlay_StretchToVideoSize(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_StretchToVideoSize(m_VideoGrabber, value);
		}
	}
	
	public int ImageOverlay_TopLocation
	{
		get
		{
			return _GetImageOverlay_TopLocation(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_TopLocation(m_VideoGrabber, value);
		}
	}
	
	public bool ImageOverlay_Transparent
	{
		get
		{
			return _GetImageOverlay_Transparent(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_Transparent(m_VideoGrabber, value);
		}
	}
	
	public int ImageOverlay_TransparentColorValue
	{
		get
		{
			return _GetImageOverlay_TransparentColorValue(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_TransparentColorValue(m_VideoGrabber, value);
		}
	}
	
	public bool ImageOverlay_UseTransparentColor
	{
		get
		{
			return _GetImageOverlay_UseTransparentColor(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_UseTransparentColor(m_VideoGrabber, value);
		}
	}
	
	public int ImageOverlay_Width
	{
		get
		{
			return _GetImageOverlay_Width(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlay_Width(m_VideoGrabber, value);
		}
	}
	/// <summary>
	/// ImageOverlayEnabled is separate from the ImageOverlay_ settings above. Setting those values
	/// makes no call to enable the overlay.
	/// </summary>
	public bool ImageOverlayEnabled
	{
		get
		{
			return _GetImageOverlayEnabled(m_VideoGrabber);
		}
		set
		{			
			_SetImageOverlayEnabled(m_VideoGrabber, value);
		}
	}

	/// <summary>
	/// Uses the same 4096-character buffer pattern as AutoFilePrefix. The setter forwards the
	/// string unchanged.
	/// </summary>
	public string IPCameraURL
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetIPCameraURL(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetIPCameraURL(m_VideoGrabber, value);
		}
	}
	
	public TJPEGPerformance JPEGPerformance
	{
		get
		{
			return _GetJPEGPerformance(m_VideoGrabber);
		}
		set
		{			
			_SetJPEGPerformance(m_VideoGrabber, value);
		}
	}
	
	public bool JPEGProgressiveDisplay
	{
		get
		{
			return _GetJPEGProgressiveDisplay(m_VideoGrabber);
		}
		set
		{			
			_SetJPEGProgressiveDisplay(m_VideoGrabber, value);
		}
	}
	
	public int JPEGQuality
	{
		get
		{
			return _GetJPEGQuality(m_VideoGrabber);
		}
		set
		{			
			_SetJPEGQuality(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Uses the same buffer pattern. The value is returned from the helper and is not held anywhere
	/// in this class.
	/// </summary>
	public string LicenseString
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetLicenseString(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetLicenseString(m_VideoGrabber, value);
		}
	}
	
	public bool LogoDisplayed
	{
		get
		{
			return _GetLogoDisplayed(m_VideoGrabber);
		}
		set
		{			
			_SetLogoDisplayed(m_VideoGrabber, value);
		}
	}
	
	public TLogoLayout LogoLayout
	{
		get
		{
			return _GetLogoLayout(m_VideoGrabber);
		}
		set
		{			
			_SetLogoLayout(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Both audio-mix levels share one helper pair, and the index selects the source: 0 is the
	/// current source and 1 is the external source. For example,
	/// MixAudioSamples_ExternalSourceLevel = 50 calls _SetMixAudioSamplesLevel(m_VideoGrabber, 1,
	/// 50).
	/// </summary>
	public int MixAudioSamples_CurrentSourceLevel
	{
		get
		{
			return _GetMixAudioSamplesLevel(m_VideoGrabber,0);
		}
		set
		{			
			_SetMixAudioSamplesLevel(m_VideoGrabber,0, value);
		}
	}
	
	public int MixAudioSamples_ExternalSourceLevel
	{
		get
		{
			return _GetMixAudioSamplesLevel(m_VideoGrabber,1);
		}
		set
		{			
			_SetMixAudioSamplesLevel(m_VideoGrabber,1, value);
		}
	}
	
	/// <summary>
	/// Columns and lines of the mosaic are set separately. Any grid layout comes from the pair of
	/// values together.
	/// </summary>
	public int Mixer_MosaicColumns
	{
		get
		{
			return _GetMixer_MosaicColumns(m_VideoGrabber);
		}
		set
		{			
			_SetMixer_MosaicColumns(m_VideoGrabber, value);
		}
	}
	
	public int Mixer_MosaicLines
	{
		get
		{
			return _GetMixer_MosaicLines(m_VideoGrabber);
		}
		set
		{			
			_SetMixer_MosaicLines(m_VideoGrabber, value);
		}
	}
	
	public bool MotionDetector_CompareBlue
	{
		get
		{
			return _GetMotionDetector_CompareBlue(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_CompareBlue(m_VideoGrabber, value);
		}
	}
	
	public bool MotionDetector_CompareGreen
	{
		get
		{
			return _GetMotionDetector_CompareGreen(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_CompareGreen(m_VideoGrabber, value);
		}
	}
	
	public bool MotionDetector_GreyScale
	{
		get
		{
			return _GetMotionDetector_GreyScale(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_GreyScale(m_VideoGrabber, value);
		}
	}
	
	public bool MotionDetector_CompareRed
	{
		get
		{
			return _GetMotionDetector_CompareRed(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_CompareRed(m_VideoGrabber, value);
		}
	}
	
	public bool MotionDetector_Enabled
	{
		get
		{
			return _GetMotionDetector_Enabled(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_Enabled(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The motion-detection grid is exchanged as a string through the 4096-character buffer
	/// pattern. Its format is not parsed or checked here.
	/// </summary>
	public string MotionDetector_Grid
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetMotionDetector_Grid(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetMotionDetector_Grid(m_VideoGrabber, value);
		}
	}
	
	public double MotionDetector_MaxDetectionsPerSecond
	{
		get
		{
			return _GetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber, value);
		}
	}
	
	public int MotionDetector_ReduceCPULoad
	{
		get
		{
			return _GetMotionDetector_ReduceCPULoad(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_ReduceCPULoad(m_VideoGrabber, value);
		}
	}
	
	public bool MotionDetector_ReduceVideoNoise
	{
		get
		{
			return _GetMotionDetector_ReduceVideoNoise(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_ReduceVideoNoise(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Triggered has both a getter and a setter. Both go straight to the helper pair, so a write is
	/// forwarded like any other setting.
	/// </summary>
	public bool MotionDetector_Triggered
	{
		get
		{
			return _GetMotionDetector_Triggered(m_VideoGrabber);
		}
		set
		{			
			_SetMotionDetector_Triggered(m_VideoGrabber, value);
		}
	}
	
	public bool MouseWheelEventEnabled
	{
		get
		{
			return _GetMouseWheelEventEnabled(m_VideoGrabber);
		}
		set
		{			
			_SetMouseWheelEventEnabled(m_VideoGrabber, value);
		}
	}
	
	public bool MultiplexedInputEmulation
	{
		get
		{
			return _GetMultiplexedInputEmulation(m_VideoGrabber);
		}
		set
		{			
			_SetMultiplexedInputEmulation(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The multiplexed role is an enum. The switch and stabilization delays that follow are
	/// independent unchecked ints.
	/// </summary>
	public TMultiplexedRole MultiplexedRole
	{
		get
		{
			return _GetMultiplexedRole(m_VideoGrabber);
		}
		set
		{			
			_SetMultiplexedRole(m_VideoGrabber, value);
		}
	}
	
	public int MultiplexedSwitchDelay
	{
		get
		{
			return _GetMultiplexedSwitchDelay(m_VideoGrabber);
		}
		set
		{			
			_SetMultiplexedSwitchDelay(m_VideoGrabber, value);
		}
	}
	
	public int MultiplexedStabilizationDelay
	{
		get
		{
			return _GetMultiplexedStabilizationDelay(m_VideoGrabber);
		}
		set
		{			
			_SetMultiplexedStabilizationDelay(m_VideoGrabber, value);
		}
	}
	
	public bool MuteAudioRendering
	{
		get
		{
			return _GetMuteAudioRendering(m_VideoGrabber);
		}
		set
		{			
			_SetMuteAudioRendering(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// NotificationMethod, NotificationSleepTime and NotificationPriority are three separate
	/// settings, each forwarded by its own call, with no dependency enforced between them here.
	/// </summary>
	public TNotificationMethod NotificationMethod
	{
		get
		{
			return _GetNotificationMethod(m_VideoGrabber);
		}
		set
		{			
			_SetNotificationMethod(m_VideoGrabber, value);
		}
	}
	
	public int NotificationSleepTime
	{
		get
		{
			return _GetNotificationSleepTime(m_VideoGrabber);
		}
		set
		{			
			_SetNotificationSleepTime(m_VideoGrabber, value);
		}
	}
	
	public TThreadPriority NotificationPriority
	{
		get
		{
			return _GetNotificationPriority(m_VideoGrabber);
		}
		set
		{			
			_SetNotificationPriority(m_VideoGrabber, value);
		}
	}
	
	public bool OverlayAfterTransform
	{
		get
		{
			return _GetOverlayAfterTransform(m_VideoGrabber);
		}
		set
		{			
			_SetOverlayAfterTransform(m_VideoGrabber, value);
		}
	}
	
	public bool PlayerAudioRendering
	{
		get
		{
			return _GetPlayerAudioRendering(m_VideoGrabber);
		}
		set
		{			
			_SetPlayerAudioRendering(m_VideoGrabber, value);
		}
	}
	
	public TDVSize PlayerDVSize
	{
		get
		{
			return _GetPlayerDVSize(m_VideoGrabber);
		}
		set
		{			
			_SetPlayerDVSize(m_VideoGrabber, value);
		}
	}
	
	public int PlayerFastSeekSpeedRatio
	{
		get
		{
			return _GetPlayerFastSeekSpeedRatio(m_VideoGrabber);
		}
		set
		{			
			_SetPlayerFastSeekSpeedRatio(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Uses the same 4096-character buffer pattern. Setting the name only forwards the string, and
	/// nothing in this property opens or checks the file.
	/// </summary>
	public string PlayerFileName
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetPlayerFileName(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetPlayerFileName(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Uses the same buffer pattern as PlayerFileName.
	/// </summary>
	public string PlayerForcedCodec
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetPlayerForcedCodec(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetPlayerForcedCodec(m_VideoGrabber, value);
		}
	}
	
	public bool PlayerRefreshPausedDisplay
	{
		get
		{
			return _GetPlayerRefreshPausedDisplay(m_VideoGrabber);
		}
		set
		{			
			_SetPlayerRefreshPausedDisplay(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// This is a double rate, separate from the PlayerRefreshPausedDisplay switch above it. Each is
	/// forwarded on its own.
	/// </summary>
	public double PlayerRefreshPausedDisplayFrameRate
	{
		get
		{
			return _GetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber);
		}
		set
		{			
			_SetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber, value);
		}
	}
	
	public double PlayerSpeedRatio
	{
		get
		{
			return _GetPlayerSpeedRatio(m_VideoGrabber);
		}
		set
		{			
			_SetPlayerSpeedRatio(m_VideoGrabber, value);
		}
	}
	
	public bool PreallocCapFileCopiedAfterRecording
	{
		get
		{
			return _GetPreallocCapFileCopiedAfterRecording(m_VideoGrabber);
		}
		set
		{			
			_SetPreallocCapFileCopiedAfterRecording(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// The preallocated capture file is configured by four independent properties: enabled flag,
	/// file name, size in MB and copy-after-recording flag. The name uses the 4096-character buffer
	/// pattern.
	/// </summary>
	public bool PreallocCapFileEnabled
	{
		get
		{
			return _GetPreallocCapFileEnabled(m_VideoGrabber);
		}
		set
		{			
			_SetPreallocCapFileEnabled(m_VideoGrabber, value);
		}
	}
	
	public string PreallocCapFileName
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetPreallocCapFileName(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetPreallocCapFileName(m_VideoGrabber, value);
		}
	}
	
	public int PreallocCapFileSizeInMB
	{
		get
		{
			return _GetPreallocCapFileSizeInMB(m_VideoGrabber);
		}
		set
		{			
			_SetPreallocCapFileSizeInMB(m_VideoGrabber, value);
		}
	}
	
	public int PreviewZoomSize
	{
		get
		{
			return _GetPreviewZoomSize(m_VideoGrabber);
		}
		set
		{			
			_SetPreviewZoomSize(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// Uses the same 4096-character buffer pattern. The setter forwards the name without checking
	/// it.
	/// </summary>
	public string RecordingFileName
	{
		get
		{
			System.Text.StringBuilder ret=new System.Text.StringBuilder(4096);
			_GetRecordingFileName(m_VideoGrabber, ref ret, 4096);
			return ret.ToString();
		}
		set
		{			
			_SetRecordingFileName(m_VideoGrabber, value);
		}
	}
	
	public bool RecordingInNativeFormat
	{
		get
		{
			return _GetRecordingInNativeFormat(m_VideoGrabber);
		}
		set
		{			
			_SetRecordingInNativeFormat(m_VideoGrabber, value);
		}
	}
	
	public TRecordingMethod RecordingMethod
	{
		get
		{
			return _GetRecordingMethod(m_VideoGrabber);
		}
		set
		{			
			_SetRecordingMethod(m_VideoGrabber, value);
		}
	}
	
	public bool RecordingPauseCreatesNewFile
	{
		get
		{
			return _GetRecordingPauseCreatesNewFile(m_VideoGrabber);
		}
		set
		{			
			_SetRecordingPauseCreatesNewFile(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// RecordingOnMotion_Enabled and the double RecordingOnMotion_MotionThreshold are set
	/// separately. The threshold is passed without any range check here.
	/// </summary>
	public bool RecordingOnMotion_Enabled
	{
		get
		{
			return _GetRecordingOnMotion_Enabled(m_VideoGrabber);
		}
		set
		{			
			_SetRecordingOnMotion_Enabled(m_VideoGrabber, value);
		}
	}
	
	public double RecordingOnMotion_MotionThreshold
	{
		get
		{
			return _GetRecordingOnMotion_MotionThreshold(m_VideoGrabber);
		}
		set
		{			
			_SetRecordingOnMotion_MotionThreshold(m_VideoGrabber, value);
		}
	}
	
	/// <summary>
	/// RecordingTimer is an enum and RecordingTimerInterval an unchecked int. Each is forwarded by
	/// its own call, and neither setter reads the other's value.
	/// </summary>
	public TRecordingTimer RecordingTimer
	{
		get
		{
			return _GetRecordingTimer(m_VideoGrabber);
		}
		set
		{			
			_SetRecordingTimer(m_VideoGrabber, value);
		}
	}
	
	public int RecordingTimerInterval
	{
		get
		{
			return _GetRecordingTimerInterval(m_VideoGrabber);
		}
		set
		{			
			_SetRecordingTimerInterval(m_VideoGrabber, value);
		}
	}
}
}
