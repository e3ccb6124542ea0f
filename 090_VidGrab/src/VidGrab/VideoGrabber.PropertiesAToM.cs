/*
 * Exposes the control's audio, capture-file, burst, display, DV, cropping, frame-capture, overlay,
 * JPEG, licence, mixer and motion-detection settings as designer-visible properties of
 * VideoGrabber. Each accessor forwards straight to a matching _Get or _Set function and passes
 * m_VideoGrabber as the first argument. None of these accessors caches a value, so each read makes
 * a fresh call. String getters fill a 4096-capacity StringBuilder and return its text. The display
 * and dual-display properties share indexed accessor families, which pick the setting by a numeric
 * selector. No accessor checks m_VideoGrabber or the incoming value before forwarding, so any
 * range handling rests with the called functions.
 */
using System.ComponentModel;
using System.Timers;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;


namespace VidGrab
{
	public partial class VideoGrabber : UserControl
	{
		/// <summary>
		/// Browsable(true) from System.ComponentModel keeps the property listed in a designer's
		/// property grid. Every property in this file carries the same attribute.
		/// </summary>
		[Browsable(true)]
		public int AudioRenderer
			{
			// The getter keeps no backing field, so two reads in a row can differ if the called
			// function's state changed between them.
			get { return _GetAudioRenderer(m_VideoGrabber); }
			// The value is forwarded unchanged. Any clamping or rejection of out-of-range values
			// happens in the called function, not here.
			set { _SetAudioRenderer(m_VideoGrabber, value); }
			}

		/// <summary>
		/// This is an int passed through as-is, with no lower or upper bound checked on this side.
		/// </summary>
		[Browsable(true)]
		public int AudioStreamNumber
			{
			get { return _GetAudioStreamNumber(m_VideoGrabber); }
			set { _SetAudioStreamNumber(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// This flag is paired with AudioSyncAdjustment below. The two are separate calls, and
		/// neither setter touches the other's value.
		/// </summary>
		[Browsable(true)]
		public bool AudioSyncAdjustmentEnabled
			{
			get { return _GetAudioSyncAdjustmentEnabled(m_VideoGrabber); }
			set { _SetAudioSyncAdjustmentEnabled(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// Setting the adjustment amount does not turn AudioSyncAdjustmentEnabled on, because each
		/// property reaches only its own function.
		/// </summary>
		[Browsable(true)]
		public int AudioSyncAdjustment
			{
			get { return _GetAudioSyncAdjustment(m_VideoGrabber); }
			set { _SetAudioSyncAdjustment(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// The enum value passes straight through, so a cast integer outside TAudioSource's named
		/// members is still handed on unchanged.
		/// </summary>
		[Browsable(true)]
		public TAudioSource AudioSource
			{
			get { return _GetAudioSource(m_VideoGrabber); }
			set { _SetAudioSource(m_VideoGrabber, value); }
			}

		/// <summary>
		/// Like every enum-typed property here, it relies on the called function to handle the
		/// values it receives.
		/// </summary>
		[Browsable(true)]
		public TVuMeter VuMeter
			{
			get { return _GetVuMeter(m_VideoGrabber); }
			set { _SetVuMeter(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// This is a plain boolean forward, with no side effects in this accessor.
		/// </summary>
		[Browsable(true)]
		public bool AutoConnectRelatedPins
			{
			get { return _GetAutoConnectRelatedPins(m_VideoGrabber); }
			set { _SetAutoConnectRelatedPins(m_VideoGrabber, value); }
			}

		/// <summary>
		/// AutoFileName, AutoFileNameMinDigits and AutoFilePrefix are set through three separate
		/// calls. Setting one here never resets the others.
		/// </summary>
		[Browsable(true)]
		public TAutoFileName AutoFileName
			{
			get { return _GetAutoFileName(m_VideoGrabber); }
			set { _SetAutoFileName(m_VideoGrabber, value); }
			}

		/// <summary>
		/// No check on this side keeps the digit count positive, so zero or negative values reach
		/// the called function as given.
		/// </summary>
		[Browsable(true)]
		public int AutoFileNameMinDigits
			{
			get { return _GetAutoFileNameMinDigits(m_VideoGrabber); }
			set { _SetAutoFileNameMinDigits(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public string AutoFilePrefix
			{
			get
				{
				// A fixed capacity of 4096 is allocated on each read. The same number is passed as
				// the size argument on the next line, so the two must be changed together.
				StringBuilder sb = new StringBuilder(4096);
				// The builder is passed by ref together with its size, and the getter then reads
				// back whatever text the builder holds afterwards.
				_GetAutoFilePrefix(m_VideoGrabber, ref sb, 4096);
				// If the call leaves the builder empty, the property returns an empty string
				// rather than null.
				return sb.ToString();
				}
			// The setter passes the .NET string directly, with no buffer and no length limit
			// applied here. A null value is forwarded as null.
			set { _SetAutoFilePrefix(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// This is a plain boolean forward to the matching _Set and _Get pair.
		/// </summary>
		[Browsable(true)]
		public bool AutoRefreshPreview
			{
			get { return _GetAutoRefreshPreview(m_VideoGrabber); }
			set { _SetAutoRefreshPreview(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool AutoStartPlayer
			{
			get { return _GetAutoStartPlayer(m_VideoGrabber); }
			set { _SetAutoStartPlayer(m_VideoGrabber, value); }
			}

		/// <summary>
		/// AVIFormatOpenDML and the compatibility-index flag below are independent calls. Setting
		/// one does not change the other on this side.
		/// </summary>
		[Browsable(true)]
		public bool AVIFormatOpenDML
			{
			get { return _GetAVIFormatOpenDML(m_VideoGrabber); }
			set { _SetAVIFormatOpenDML(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool AVIFormatOpenDMLCompatibilityIndex
			{
			get { return _GetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber); }
			set { _SetAVIFormatOpenDMLCompatibilityIndex(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The colour is carried as a raw int, with no System.Drawing.Color conversion in this
		/// accessor.
		/// </summary>
		[Browsable(true)]
		public int BackgroundColor
			{
			get { return _GetBackgroundColor(m_VideoGrabber); }
			set { _SetBackgroundColor(m_VideoGrabber, value); }
			}

		/// <summary>
		/// BurstCount, BurstInterval, BurstMode and BurstType are four independent forwards. This
		/// file enforces no order for setting them.
		/// </summary>
		[Browsable(true)]
		public int BurstCount
			{
			get { return _GetBurstCount(m_VideoGrabber); }
			set { _SetBurstCount(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int BurstInterval
			{
			get { return _GetBurstInterval(m_VideoGrabber); }
			set { _SetBurstInterval(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool BurstMode
			{
			get { return _GetBurstMode(m_VideoGrabber); }
			set { _SetBurstMode(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The burst destination uses the TFrameCaptureDest enum and passes it through without
		/// validation.
		/// </summary>
		[Browsable(true)]
		public TFrameCaptureDest BurstType
			{
			get { return _GetBurstType(m_VideoGrabber); }
			set { _SetBurstType(m_VideoGrabber, value); }
			}

		/// <summary>
		/// This is a boolean forward with no extra logic.
		/// </summary>
		[Browsable(true)]
		public bool CameraControlSettings
			{
			get { return _GetCameraControlSettings(m_VideoGrabber); }
			set { _SetCameraControlSettings(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public string CaptureFileExt
			{
			get
				{
				// This getter uses the same 4096-capacity buffer pattern as AutoFilePrefix, so the
				// capacity and the size argument must stay equal.
				StringBuilder sb = new StringBuilder(4096);
				_GetCaptureFileExt(m_VideoGrabber, ref sb, 4096);
				return sb.ToString();
				}
			set { _SetCaptureFileExt(m_VideoGrabber, value); }
			}

		/// <summary>
		/// ColorKey holds the raw int colour, and ColorKeyEnabled separately decides whether it is
		/// applied. The two are set independently.
		/// </summary>
		[Browsable(true)]
		public int ColorKey
			{
			get { return _GetColorKey(m_VideoGrabber); }
			set { _SetColorKey(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool ColorKeyEnabled
			{
			get { return _GetColorKeyEnabled(m_VideoGrabber); }
			set { _SetColorKeyEnabled(m_VideoGrabber, value); }
			}

		/// <summary>
		/// CompressionMode and CompressionType are separate enum forwards, and neither setter
		/// adjusts the other.
		/// </summary>
		[Browsable(true)]
		public TCompressionMode CompressionMode
			{
			get { return _GetCompressionMode(m_VideoGrabber); }
			set { _SetCompressionMode(m_VideoGrabber, value); }
			}


		[Browsable(true)]
		public TCompressionType CompressionType
			{
			get { return _GetCompressionType(m_VideoGrabber); }
			set { _SetCompressionType(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// Display_ bool properties all go through _GetDisplayBoolProperties and
		/// _SetDisplayBoolProperties, and the second argument selects which flag is read or
		/// written. Active uses 0, Visible 1, AutoSize 2, Embedded 3, FullScreen 4, StayOnTop 5,
		/// MouseMovesWindow 6 and VideoPortEnabled 7.
		/// </summary>
		[Browsable(true)]
		public bool Display_Active
			{
			// The getter and setter must pass the same selector. A mismatch would make a property
			// read back a different flag from the one it writes.
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 0); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 0, value); }
			}
		
		[Browsable(true)]
		public bool Display_AutoSize
			{
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 2); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 2, value); }
			}
		
		/// <summary>
		/// The aspect ratio has its own accessor pair. Selector 0 here means the primary display,
		/// and DualDisplay_AspectRatio uses 1 with the same functions.
		/// </summary>
		[Browsable(true)]
		public TAspectRatio Display_AspectRatio
			{
			get { return _GetDisplayAspectRatio(m_VideoGrabber, 0); }
			set { _SetDisplayAspectRatio(m_VideoGrabber, 0, value); }
			}

		[Browsable(true)]
		public bool Display_Embedded
			{
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 3); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 3, value); }
			}

		[Browsable(true)]
		public bool Display_FullScreen
			{
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 4); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 4, value); }
			}
		
		/// <summary>
		/// Display_ int properties share _GetDisplayLongIntProperties and
		/// _SetDisplayLongIntProperties. Monitor uses 8, Width 10, Height 11, PanScanRatio 12, Left
		/// 13 and Top 14, and each property must keep its pair of selectors identical.
		/// </summary>
		[Browsable(true)]
		public int Display_Height
			{
			get { return _GetDisplayLongIntProperties(m_VideoGrabber, 11); }
			set { _SetDisplayLongIntProperties(m_VideoGrabber, 11, value); }
			}
		
		/// <summary>
		/// Left and Top are written as separate calls, so moving the display takes two setter
		/// invocations.
		/// </summary>
		[Browsable(true)]
		public int Display_Left
			{
			get { return _GetDisplayLongIntProperties(m_VideoGrabber, 13); }
			set { _SetDisplayLongIntProperties(m_VideoGrabber, 13, value); }
			}
		
		[Browsable(true)]
		public int Display_Monitor
			{
			get { return _GetDisplayLongIntProperties(m_VideoGrabber, 8); }
			set { _SetDisplayLongIntProperties(m_VideoGrabber, 8, value); }
			}

		[Browsable(true)]
		public bool Display_MouseMovesWindow
			{
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 6); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 6, value); }
			}

		[Browsable(true)]
		public int Display_PanScanRatio
			{
			get { return _GetDisplayLongIntProperties(m_VideoGrabber, 12); }
			set { _SetDisplayLongIntProperties(m_VideoGrabber, 12, value); }
			}
		
		[Browsable(true)]
		public bool Display_StayOnTop
			{
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 5); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 5, value); }
			}
		
		[Browsable(true)]
		public int Display_Top
			{
			get { return _GetDisplayLongIntProperties(m_VideoGrabber, 14); }
			set { _SetDisplayLongIntProperties(m_VideoGrabber, 14, value); }
			}
		
		[Browsable(true)]
		public bool Display_VideoPortEnabled
			{
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 7); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 7, value); }
			}
		
		[Browsable(true)]
		public bool Display_Visible
			{
			get { return _GetDisplayBoolProperties(m_VideoGrabber, 1); }
			set { _SetDisplayBoolProperties(m_VideoGrabber, 1, value); }
			}
		
		/// <summary>
		/// Width and Height are likewise independent calls, and nothing here keeps them in
		/// proportion.
		/// </summary>
		[Browsable(true)]
		public int Display_Width
			{
			get { return _GetDisplayLongIntProperties(m_VideoGrabber, 10); }
			set { _SetDisplayLongIntProperties(m_VideoGrabber, 10, value); }
			}

		/// <summary>
		/// This is an int passed through with no range check.
		/// </summary>
		[Browsable(true)]
		public int DroppedFramesPollingInterval
			{
			get { return _GetDroppedFramesPollingInterval(m_VideoGrabber); }
			set { _SetDroppedFramesPollingInterval(m_VideoGrabber, value); }
			}

		/// <summary>
		/// DualDisplay_ properties call the Display2 accessor families, not the Display ones, but
		/// reuse the same selector numbers. DualDisplay_Active, for example, is selector 0 just
		/// like Display_Active.
		/// </summary>
		[Browsable(true)]
		public bool DualDisplay_Active
			{
			// Copying a line from the Display_ group without changing Display to Display2 would
			// silently make the property act on the primary display.
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 0); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 0, value); }
			}
		
		[Browsable(true)]
		public bool DualDisplay_AutoSize
			{
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 2); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 2, value); }
			}
		
		/// <summary>
		/// This is the only DualDisplay property that calls the shared Display aspect-ratio
		/// functions, and it tells them apart from the primary display by selector 1 instead of 0.
		/// </summary>
		[Browsable(true)]
		public TAspectRatio DualDisplay_AspectRatio
			{
			get { return _GetDisplayAspectRatio(m_VideoGrabber, 1); }
			set { _SetDisplayAspectRatio(m_VideoGrabber, 1, value); }
			}

		[Browsable(true)]
		public bool DualDisplay_Embedded
			{
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 3); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 3, value); }
			}

		[Browsable(true)]
		public bool DualDisplay_FullScreen
			{
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 4); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 4, value); }
			}
		
		/// <summary>
		/// The selector numbers for Height, Left, Monitor, PanScanRatio, Top and Width match those
		/// of the primary display: 11, 13, 8, 12, 14 and 10.
		/// </summary>
		[Browsable(true)]
		public int DualDisplay_Height
			{
			get { return _GetDisplay2LongIntProperties(m_VideoGrabber, 11); }
			set { _SetDisplay2LongIntProperties(m_VideoGrabber, 11, value); }
			}
		
		[Browsable(true)]
		public int DualDisplay_Left
			{
			get { return _GetDisplay2LongIntProperties(m_VideoGrabber, 13); }
			set { _SetDisplay2LongIntProperties(m_VideoGrabber, 13, value); }
			}
		
		[Browsable(true)]
		public int DualDisplay_Monitor
			{
			get { return _GetDisplay2LongIntProperties(m_VideoGrabber, 8); }
			set { _SetDisplay2LongIntProperties(m_VideoGrabber, 8, value); }
			}

		[Browsable(true)]
		public bool DualDisplay_MouseMovesWindow
			{
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 6); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 6, value); }
			}

		[Browsable(true)]
		public int DualDisplay_PanScanRatio
			{
			get { return _GetDisplay2LongIntProperties(m_VideoGrabber, 12); }
			set { _SetDisplay2LongIntProperties(m_VideoGrabber, 12, value); }
			}
		
		[Browsable(true)]
		public bool DualDisplay_StayOnTop
			{
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 5); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 5, value); }
			}
		
		[Browsable(true)]
		public int DualDisplay_Top
			{
			get { return _GetDisplay2LongIntProperties(m_VideoGrabber, 14); }
			set { _SetDisplay2LongIntProperties(m_VideoGrabber, 14, value); }
			}
		
		[Browsable(true)]
		public bool DualDisplay_VideoPortEnabled
			{
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 7); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 7, value); }
			}
		
		[Browsable(true)]
		public bool DualDisplay_Visible
			{
			get { return _GetDisplay2BoolProperties(m_VideoGrabber, 1); }
			set { _SetDisplay2BoolProperties(m_VideoGrabber, 1, value); }
			}
		
		/// <summary>
		/// As on the primary display, width and height are set one at a time with no coupling.
		/// </summary>
		[Browsable(true)]
		public int DualDisplay_Width
			{
			get { return _GetDisplay2LongIntProperties(m_VideoGrabber, 10); }
			set { _SetDisplay2LongIntProperties(m_VideoGrabber, 10, value); }
			}

		/// <summary>
		/// The DV flags and values from here to DVTimeCodeEnabled each map to their own dedicated
		/// accessor pair, with no selector argument.
		/// </summary>
		[Browsable(true)]
		public bool DVDateTimeEnabled
			{
			get { return _GetDVDateTimeEnabled(m_VideoGrabber); }
			set { _SetDVDateTimeEnabled(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int DVDiscontinuityMinimumInterval
			{
			get { return _GetDVDiscontinuityMinimumInterval(m_VideoGrabber); }
			set { _SetDVDiscontinuityMinimumInterval(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The three DVEncoder_ enums are set through three separate calls, so format, resolution
		/// and standard change independently.
		/// </summary>
		[Browsable(true)]
		public TDVVideoFormat DVEncoder_VideoFormat
			{
			get { return _GetDVEncoder_VideoFormat(m_VideoGrabber); }
			set { _SetDVEncoder_VideoFormat(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public TDVSize DVEncoder_VideoResolution
			{
			get { return _GetDVEncoder_VideoResolution(m_VideoGrabber); }
			set { _SetDVEncoder_VideoResolution(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public TDVVideoStandard DVEncoder_VideoStandard
			{
			get { return _GetDVEncoder_VideoStandard(m_VideoGrabber); }
			set { _SetDVEncoder_VideoStandard(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool DVRgb219
			{
			get { return _GetDVRgb219(m_VideoGrabber); }
			set { _SetDVRgb219(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool DVReduceFrameRate
			{
			get { return _GetDVReduceFrameRate(m_VideoGrabber); }
			set { _SetDVReduceFrameRate(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool DVRecordingInNativeFormatSeparatesStreams
			{
			get { return _GetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber); }
			set { _SetDVRecordingInNativeFormatSeparatesStreams(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool DVTimeCodeEnabled
			{
			get { return _GetDVTimeCodeEnabled(m_VideoGrabber); }
			set { _SetDVTimeCodeEnabled(m_VideoGrabber, value); }
			}

		/// <summary>
		/// This is a boolean forward, and the accessor itself does not change how or when events
		/// are raised.
		/// </summary>
		[Browsable(true)]
		public bool EventNotificationSynchrone
			{
			get { return _GetEventNotificationSynchrone(m_VideoGrabber); }
			set { _SetEventNotificationSynchrone(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The Cropping_ properties use one accessor pair each. Setting X, Y, Width or Height does
		/// not enable cropping on its own, because Cropping_Enabled is a separate call.
		/// </summary>
		[Browsable(true)]
		public bool Cropping_Enabled
			{
			get { return _GetCropping_Enabled(m_VideoGrabber); }
			set { _SetCropping_Enabled(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int Cropping_Height
			{
			get { return _GetCropping_Height(m_VideoGrabber); }
			set { _SetCropping_Height(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool Cropping_Outbounds
			{
			get { return _GetCropping_Outbounds(m_VideoGrabber); }
			set { _SetCropping_Outbounds(m_VideoGrabber, value); }
			}
 
		[Browsable(true)]
		public int Cropping_Width
			{
			get { return _GetCropping_Width(m_VideoGrabber); }
			set { _SetCropping_Width(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int Cropping_X
			{
			get { return _GetCropping_X(m_VideoGrabber); }
			set { _SetCropping_X(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int Cropping_Y
			{
			get { return _GetCropping_Y(m_VideoGrabber); }
			set { _SetCropping_Y(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The zoom is a double passed straight through, so zero, negative or non-finite values
		/// reach the called function unchanged.
		/// </summary>
		[Browsable(true)]
		public double Cropping_Zoom
			{
			get { return _GetCropping_Zoom(m_VideoGrabber); }
			set { _SetCropping_Zoom(m_VideoGrabber, value); }
			}

		/// <summary>
		/// This is a boolean forward with no logic in the accessor.
		/// </summary>
		[Browsable(true)]
		public bool FixFlickerOrBlackCapture
			{
			get { return _GetFixFlickerOrBlackCapture(m_VideoGrabber); }
			set { _SetFixFlickerOrBlackCapture(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool FrameCaptureWithoutOverlay
			{
			get { return _GetFrameCaptureWithoutOverlay(m_VideoGrabber); }
			set { _SetFrameCaptureWithoutOverlay(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// FrameCaptureHeight and FrameCaptureWidth are separate forwards, and nothing here keeps
		/// an aspect ratio between them.
		/// </summary>
		[Browsable(true)]
		public int FrameCaptureHeight
			{
			get { return _GetFrameCaptureHeight(m_VideoGrabber); }
			set { _SetFrameCaptureHeight(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public int FrameCaptureWidth
			{
			get { return _GetFrameCaptureWidth(m_VideoGrabber); }
			set { _SetFrameCaptureWidth(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int FrameCaptureZoomSize
			{
			get { return _GetFrameCaptureZoomSize(m_VideoGrabber); }
			set { _SetFrameCaptureZoomSize(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The frame-grabber choice and its RGB format below are independent enum forwards.
		/// </summary>
		[Browsable(true)]
		public TFrameGrabber FrameGrabber
			{
			get { return _GetFrameGrabber(m_VideoGrabber); }
			set { _SetFrameGrabber(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public TFrameGrabberRGBFormat FrameGrabberRGBFormat
			{
			get { return _GetFrameGrabberRGBFormat(m_VideoGrabber); }
			set { _SetFrameGrabberRGBFormat(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The frame rate is a double with no range check on this side.
		/// </summary>
		[Browsable(true)]
		public double FrameRate
			{
			get { return _GetFrameRate(m_VideoGrabber); }
			set { _SetFrameRate(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The ImageOverlay_ settings each have their own accessor pair. ImageOverlayEnabled is set
		/// separately from all of them.
		/// </summary>
		[Browsable(true)]
		public bool ImageOverlay_AlphaBlend
			{
			get { return _GetImageOverlay_AlphaBlend(m_VideoGrabber); }
			set { _SetImageOverlay_AlphaBlend(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The alpha value is a raw int with no bounds applied here.
		/// </summary>
		[Browsable(true)]
		public int ImageOverlay_AlphaBlendValue
			{
			get { return _GetImageOverlay_AlphaBlendValue(m_VideoGrabber); }
			set { _SetImageOverlay_AlphaBlendValue(m_VideoGrabber, value); }
			}

		/// <summary>
		/// ImageOverlay_ChromaKey switches the feature, while the leeway percentage and RGB colour
		/// below are stored through their own calls.
		/// </summary>
		[Browsable(true)]
		public bool ImageOverlay_ChromaKey
			{
			get { return _GetImageOverlay_ChromaKey(m_VideoGrabber); }
			set { _SetImageOverlay_ChromaKey(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int ImageOverlay_ChromaKeyLeewayPercent
			{
			get { return _GetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber); }
			set { _SetImageOverlay_ChromaKeyLeewayPercent(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// The colour travels as a raw int, in the same way as the other colour properties in this
		/// file.
		/// </summary>
		[Browsable(true)]
		public int ImageOverlay_ChromaKeyRGBColor
			{
			get { return _GetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber); }
			set { _SetImageOverlay_ChromaKeyRGBColor(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int ImageOverlay_Height
			{
			get { return _GetImageOverlay_Height(m_VideoGrabber); }
			set { _SetImageOverlay_Height(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int ImageOverlay_LeftLocation
			{
			get { return _GetImageOverlay_LeftLocation(m_VideoGrabber); }
			set { _SetImageOverlay_LeftLocation(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public bool ImageOverlay_StretchToVideoSize
			{
			get { return _GetImageOverlay_StretchToVideoSize(m_VideoGrabber); }
			set { _SetImageOverlay_StretchToVideoSize(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int ImageOverlay_TopLocation
			{
			get { return _GetImageOverlay_TopLocation(m_VideoGrabber); }
			set { _SetImageOverlay_TopLocation(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool ImageOverlay_Transparent
			{
			get { return _GetImageOverlay_Transparent(m_VideoGrabber); }
			set { _SetImageOverlay_Transparent(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The transparent colour value and ImageOverlay_UseTransparentColor are set independently,
		/// so assigning a colour does not turn its use on.
		/// </summary>
		[Browsable(true)]
		public int ImageOverlay_TransparentColorValue
			{
			get { return _GetImageOverlay_TransparentColorValue(m_VideoGrabber); }
			set { _SetImageOverlay_TransparentColorValue(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool ImageOverlay_UseTransparentColor
			{
			get { return _GetImageOverlay_UseTransparentColor(m_VideoGrabber); }
			set { _SetImageOverlay_UseTransparentColor(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public int ImageOverlay_Width
			{
			get { return _GetImageOverlay_Width(m_VideoGrabber); }
			set { _SetImageOverlay_Width(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// This flag is separate from the individual overlay settings above, which can be assigned
		/// whether or not it is set.
		/// </summary>
		[Browsable(true)]
		public bool ImageOverlayEnabled
			{
			get { return _GetImageOverlayEnabled(m_VideoGrabber); }
			set { _SetImageOverlayEnabled(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public string IPCameraURL
			{
			get
				{
				// This getter uses the same 4096-capacity buffer read as the other string getters,
				// and the setter passes the string directly.
				StringBuilder sb = new StringBuilder(4096);
				_GetIPCameraURL(m_VideoGrabber, ref sb, 4096);
				return sb.ToString();
				}
			set { _SetIPCameraURL(m_VideoGrabber, value); }
			}

		/// <summary>
		/// The JPEG performance, progressive display and quality settings are independent forwards.
		/// JPEGQuality is an int with no range check here.
		/// </summary>
		[Browsable(true)]
		public TJPEGPerformance JPEGPerformance
			{
			get { return _GetJPEGPerformance(m_VideoGrabber); }
			set { _SetJPEGPerformance(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool JPEGProgressiveDisplay
			{
			get { return _GetJPEGProgressiveDisplay(m_VideoGrabber); }
			set { _SetJPEGProgressiveDisplay(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public int JPEGQuality
			{
			get { return _GetJPEGQuality(m_VideoGrabber); }
			set { _SetJPEGQuality(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public string LicenseString
			{
			get
				{
				// This getter follows the same 4096-capacity buffer pattern, so changing the
				// capacity means changing the size argument on the next line too.
				StringBuilder sb = new StringBuilder(4096);
				_GetLicenseString(m_VideoGrabber, ref sb, 4096);
				return sb.ToString();
				}
			set { _SetLicenseString(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool LogoDisplayed
			{
			get { return _GetLogoDisplayed(m_VideoGrabber); }
			set { _SetLogoDisplayed(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public TLogoLayout LogoLayout
			{
			get { return _GetLogoLayout(m_VideoGrabber); }
			set { _SetLogoLayout(m_VideoGrabber, value); }
			}

		/// <summary>
		/// Both mix levels share _GetMixAudioSamplesLevel and _SetMixAudioSamplesLevel. Selector 0
		/// here is the current source, and MixAudioSamples_ExternalSourceLevel uses 1.
		/// </summary>
		[Browsable(true)]
		public int MixAudioSamples_CurrentSourceLevel
			{
			get { return _GetMixAudioSamplesLevel(m_VideoGrabber, 0); }
			set { _SetMixAudioSamplesLevel(m_VideoGrabber, 0, value); }
			}

		/// <summary>
		/// The getter and setter must keep the same selector, or the external level would read one
		/// source and write the other.
		/// </summary>
		[Browsable(true)]
		public int MixAudioSamples_ExternalSourceLevel
			{
			get { return _GetMixAudioSamplesLevel(m_VideoGrabber, 1); }
			set { _SetMixAudioSamplesLevel(m_VideoGrabber, 1, value); }
			}
		
		/// <summary>
		/// Columns and lines are set in two calls, and nothing here checks that they are positive.
		/// </summary>
		[Browsable(true)]
		public int Mixer_MosaicColumns
			{
			get { return _GetMixer_MosaicColumns(m_VideoGrabber); }
			set { _SetMixer_MosaicColumns(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public int Mixer_MosaicLines
			{
			get { return _GetMixer_MosaicLines(m_VideoGrabber); }
			set { _SetMixer_MosaicLines(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// The three colour-compare flags and MotionDetector_GreyScale are separate forwards, and
		/// none of them clears another on this side.
		/// </summary>
		[Browsable(true)]
		public bool MotionDetector_CompareBlue
			{
			get { return _GetMotionDetector_CompareBlue(m_VideoGrabber); }
			set { _SetMotionDetector_CompareBlue(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool MotionDetector_CompareGreen
			{
			get { return _GetMotionDetector_CompareGreen(m_VideoGrabber); }
			set { _SetMotionDetector_CompareGreen(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool MotionDetector_GreyScale
			{
			get { return _GetMotionDetector_GreyScale(m_VideoGrabber); }
			set { _SetMotionDetector_GreyScale(m_VideoGrabber, value); }
			}

		[Browsable(true)]
		public bool MotionDetector_CompareRed
			{
			get { return _GetMotionDetector_CompareRed(m_VideoGrabber); }
			set { _SetMotionDetector_CompareRed(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// This flag is independent of the grid and the threshold-style settings around it.
		/// </summary>
		[Browsable(true)]
		public bool MotionDetector_Enabled
			{
			get { return _GetMotionDetector_Enabled(m_VideoGrabber); }
			set { _SetMotionDetector_Enabled(m_VideoGrabber, value); }
			}
		
		[Browsable(true)]
		public string MotionDetector_Grid
			{
			get
				{
				// The grid text is read through the same 4096-capacity buffer pattern. A grid
				// longer than the buffer would depend on how the called function handles the size
				// argument.
				StringBuilder sb = new StringBuilder(4096);
				_GetMotionDetector_Grid(m_VideoGrabber, ref sb, 4096);
				return sb.ToString();
				}
			set { _SetMotionDetector_Grid(m_VideoGrabber, value); }
			}
		
		/// <summary>
		/// This is a double passed straight through with no range check.
		/// </summary>
		[Browsable(true)]
		public double MotionDetector_MaxDetectionsPerSecond
			{
			get { return _GetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber); }
			set { _SetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber, value); }
			}

		/// <summary>
		/// This is an int forwarded unchanged.
		/// </summary>
		[Browsable(true)]
		public int MotionDetector_ReduceCPULoad
			{
			get { return _GetMotionDetector_ReduceCPULoad(m_VideoGrabber); }
			set { _SetMotionDetector_ReduceCPULoad(m_VideoGrabber, value); }
			}

		/// <summary>
		/// This is a boolean forward. Like every accessor in the file, it holds no state of its own
		/// between calls.
		/// </summary>
		[Browsable(true)]
		public bool MotionDetector_ReduceVideoNoise
			{
			get { return _GetMotionDetector_ReduceVideoNoise(m_VideoGrabber); }
			set { _SetMotionDetector_ReduceVideoNoise(m_VideoGrabber, value); }
			}
		}
	}
