/*
 * Exposes settings of an underlying grabber, referenced by m_VideoGrabber, as designer-visible
 * properties of the control, and declares private events for its notifications. No property keeps
 * state in this class: each getter passes m_VideoGrabber to a matching _Get function, and each
 * setter passes it with the new value to a matching _Set function. Reads therefore return whatever
 * the paired function reports at that moment, not a copy held here. String properties differ only
 * on read, where the returned value goes through IntPtToStr before reaching the caller. The events
 * are private members with a trailing underscore, so only code inside VideoGrabber can add
 * handlers to them or raise them.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using VidGrab;

namespace VidGrab
{
	public partial class VideoGrabber : UserControl,
		IDisposable
	{
		#region Properties
		/// <summary>
		/// Browsable(true) keeps the property listed in the Windows Forms designer's property grid.
		/// Every property in this region carries the same attribute and follows the same
		/// one-call-per-accessor pattern.
		/// </summary>
		[Browsable(true)]
		public TFileSort VideoFromImages_BitmapsSortedBy
		{
			// The enum value comes straight back from the paired function with no mapping or
			// validation here, so an undefined TFileSort value would pass through unchanged.
			get { return _GetVideoFromImages_BitmapsSortedBy(m_VideoGrabber); }
			set { _SetVideoFromImages_BitmapsSortedBy(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public bool VideoFromImages_RepeatIndefinitely
		{
			get { return _GetVideoFromImages_RepeatIndefinitely(m_VideoGrabber); }
			set { _SetVideoFromImages_RepeatIndefinitely(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public string VideoFromImages_SourceDirectory
		{
			// Only the read path converts, through IntPtToStr; the setter hands the managed string
			// over as is. A null or empty value is not checked in this code before it reaches
			// _SetVideoFromImages_SourceDirectory.
			get { return IntPtToStr(_GetVideoFromImages_SourceDirectory(m_VideoGrabber)); }
			set { _SetVideoFromImages_SourceDirectory(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public string VideoFromImages_TemporaryFile
		{
			// Same read/write asymmetry as SourceDirectory: a converted value on get, the raw
			// string on set.
			get { return IntPtToStr(_GetVideoFromImages_TemporaryFile(m_VideoGrabber)); }
			set { _SetVideoFromImages_TemporaryFile(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoInput
		{
			get { return _GetVideoInput(m_VideoGrabber); }
			set { _SetVideoInput(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoProcessing_Brightness
		{
			// Brightness, Contrast, Hue, Saturation and Pixellization are plain ints with no range
			// check in this class. Any limit or clamping is left to the paired set function, so a
			// read after a write may not return the written number.
			get { return _GetVideoProcessingBrightness(m_VideoGrabber); }
			set { _SetVideoProcessingBrightness(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoProcessing_Contrast
		{
			get { return _GetVideoProcessingContrast(m_VideoGrabber); }
			set { _SetVideoProcessingContrast(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public TVideoDeinterlacing VideoProcessing_Deinterlacing
		{
			// The deinterlacing enum is forwarded unchanged in both directions, like the other
			// enum-typed properties here.
			get { return _GetVideoProcessingDeinterlacing(m_VideoGrabber); }
			set { _SetVideoProcessingDeinterlacing(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public bool VideoProcessing_FlipHorizontal
		{
			// The public name and the backing function name differ: FlipHorizontal reads and
			// writes through the LeftRight pair. Searching by property name will not find the
			// call.
			get { return _GetVideoProcessingLeftRight(m_VideoGrabber); }
			set { _SetVideoProcessingLeftRight(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public bool VideoProcessing_FlipVertical
		{
			// Likewise FlipVertical maps to the TopDown pair, not to a function named after the
			// property.
			get { return _GetVideoProcessingTopDown(m_VideoGrabber); }
			set { _SetVideoProcessingTopDown(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public bool VideoProcessing_GrayScale
		{
			get { return _GetVideoProcessingGrayScale(m_VideoGrabber); }
			set { _SetVideoProcessingGrayScale(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoProcessing_Hue
		{
			get { return _GetVideoProcessingHue(m_VideoGrabber); }
			set { _SetVideoProcessingHue(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public bool VideoProcessing_InvertColors
		{
			get { return _GetVideoProcessingInvertColors(m_VideoGrabber); }
			set { _SetVideoProcessingInvertColors(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoProcessing_Pixellization
		{
			get { return _GetVideoProcessingPixellization(m_VideoGrabber); }
			set { _SetVideoProcessingPixellization(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoProcessing_Saturation
		{
			get { return _GetVideoProcessingSaturation(m_VideoGrabber); }
			set { _SetVideoProcessingSaturation(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public TVideoRotation VideoProcessing_Rotation
		{
			// Rotation and RotationCustomAngle are separate calls. Setting one here does not touch
			// the other, so any link between the enum choice and the custom angle lives outside
			// this class.
			get { return _GetVideoProcessingRotation(m_VideoGrabber); }
			set { _SetVideoProcessingRotation(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public double VideoProcessing_RotationCustomAngle
		{
			// The double is passed through without rounding or normalising, so an angle such as
			// 450.0 reaches the set function as 450.0.
			get { return _GetVideoProcessingRotationCustomAngle(m_VideoGrabber); }
			set { _SetVideoProcessingRotationCustomAngle(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public bool VideoQualitySettings
		{
			get { return _GetVideoQualitySettings(m_VideoGrabber); }
			set { _SetVideoQualitySettings(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public TVideoRenderer VideoRenderer
		{
			// VideoRenderer, VideoRendererExternal and VideoRendererExternalIndex each map to
			// their own function pair. This code enforces no order between them, and setting one
			// does not reset the others.
			get { return _GetVideoRenderer(m_VideoGrabber); }
			set { _SetVideoRenderer(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public TVideoRendererExternal VideoRendererExternal
		{
			get { return _GetVideoRendererExternal(m_VideoGrabber); }
			set { _SetVideoRendererExternal(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoRendererExternalIndex
		{
			get { return _GetVideoRendererExternalIndex(m_VideoGrabber); }
			set { _SetVideoRendererExternalIndex(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoSize
		{
			get { return _GetVideoSize(m_VideoGrabber); }
			set { _SetVideoSize(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public TVideoSource VideoSource
		{
			get { return _GetVideoSource(m_VideoGrabber); }
			set { _SetVideoSource(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public string VideoSource_FileOrURL
		{
			// The source path or URL follows the same pattern as the other strings: converted on
			// read, passed raw on write.
			get { return IntPtToStr(_GetVideoSource_FileOrURL(m_VideoGrabber)); }
			set { _SetVideoSource_FileOrURL(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public long VideoSource_FileOrURL_StartTime
		{
			// StartTime and StopTime are independent long values. Nothing here checks that start
			// is below stop, and a value of zero is forwarded like any other.
			get { return _GetVideoSource_FileOrURL_StartTime(m_VideoGrabber); }
			set { _SetVideoSource_FileOrURL_StartTime(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public long VideoSource_FileOrURL_StopTime
		{
			get { return _GetVideoSource_FileOrURL_StopTime(m_VideoGrabber); }
			set { _SetVideoSource_FileOrURL_StopTime(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VideoSubtype
		{
			// VideoSubtype, like VideoSize and VideoInput, is exposed as a bare int rather than an
			// enum. The meaning of each number is defined by the paired functions, not here.
			get { return _GetVideoSubtype(m_VideoGrabber); }
			set { _SetVideoSubtype(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public bool VideoVisibleWhenStopped
		{
			get { return _GetVideoVisibleWhenStopped(m_VideoGrabber); }
			set { _SetVideoVisibleWhenStopped(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VirtualVideoStreamControl
		{
			// The virtual video and audio stream control values are separate ints. Writing one
			// does not affect the other in this class.
			get { return _GetVirtualVideoStreamControl(m_VideoGrabber); }
			set { _SetVirtualVideoStreamControl(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int VirtualAudioStreamControl
		{
			get { return _GetVirtualAudioStreamControl(m_VideoGrabber); }
			set { _SetVirtualAudioStreamControl(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public TVuMeter VuMeter
		{
			get { return _GetVuMeter(m_VideoGrabber); }
			set { _SetVuMeter(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public TWebcamStillCaptureButton WebcamStillCaptureButton
		{
			// The enum is forwarded as is. Whether a still-capture button press raises any of the
			// events below is not decided in this property.
			get { return _GetWebcamStillCaptureButton(m_VideoGrabber); }
			set { _SetWebcamStillCaptureButton(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int ZoomCoeff
		{
			// ZoomCoeff, ZoomXCenter and ZoomYCenter are set one call at a time. A change to the
			// zoom and both centres therefore takes three separate setter calls with no grouping.
			get { return _GetZoomCoeff(m_VideoGrabber); }
			set { _SetZoomCoeff(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int ZoomXCenter
		{
			get { return _GetZoomXCenter(m_VideoGrabber); }
			set { _SetZoomXCenter(m_VideoGrabber, value); }
		}

		[Browsable(true)]
		public int ZoomYCenter
		{
			get { return _GetZoomYCenter(m_VideoGrabber); }
			set { _SetZoomYCenter(m_VideoGrabber, value); }
		}
		#endregion						// Properties

		#region Events
		/// <summary>
		/// Plain EventHandler fields carry no event-specific data. The typed handlers that follow
		/// each use their own delegate type, so each one's argument shape is set by that delegate.
		/// </summary>
		private event EventHandler OnAudioDeviceSelected_;
		private event OnAudioPeakEventHandler OnAudioPeak_;
		private event OnAuthenticationNeededEventHandler OnAuthenticationNeeded_;
		private event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated_;
		private event EventHandler OnBacktimedFramesCountReached_;
		private event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress_;
		private event EventHandler OnClick_;
		private event OnClientConnectionEventHandler OnClientConnection_;
		private event OnColorKeyChangeEventHandler OnColorKeyChange_;
		private event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted_;
		private event OnCopyPreallocDataProgressEventHandler OnCopyPreallocDataProgress_;
		private event OnCopyPreallocDataStartedEventHandler OnCopyPreallocDataStarted_;
		private event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted_;
		private event OnCreatePreallocFileProgressEventHandler OnCreatePreallocFileProgress_;
		private event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted_;
		private event EventHandler OnDblClick_;
		private event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval_;
		private event EventHandler OnDeviceLost_;
		private event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl_;
		private event EventHandler OnDiskFull_;
		private event OnDragDropEventHandler OnDragDrop_;
		private event OnDragOverEventHandler OnDragOver_;
		private event OnDVCommandCompletedEventHandler OnDVCommandCompleted_;
		private event OnDVDiscontinuityEventHandler OnDVDiscontinuity_;
		private event OnEnumerateWindowsEventHandler OnEnumerateWindows_;
		private event OnFilterSelectedEventHandler OnFilterSelected_;
		private event EventHandler OnFirstFrameReceived_;
		/// <summary>
		/// The frame-related events, both bitmap and overlay handlers, are declared here alongside
		/// the rest. Because they are private, outside code cannot subscribe to these fields
		/// directly.
		/// </summary>
		private event OnFrameBitmapEventHandler OnFrameBitmap_;
		private event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted_;
		private event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC_;
		private event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB_;
		private event OnFrameProgressEventHandler OnFrameProgress_;
		private event OnFrameProgress2EventHandler OnFrameProgress2_;
		private event EventHandler OnGraphBuilt_;
		private event EventHandler OnInactive_;
		private event OnKeyPressEventHandler OnKeyPress_;
		private event EventHandler OnLastCommandCompleted_;
		/// <summary>
		/// OnLog_ uses its own delegate type rather than EventHandler, so the shape of its
		/// arguments is fixed by OnLogEventHandler.
		/// </summary>
		private event OnLogEventHandler OnLog_;
		private event OnMotionDetectedEventHandler OnMotionDetected_;
		private event OnMotionNotDetectedEventHandler OnMotionNotDetected_;
		private event OnMouseDownEventHandler OnMouseDown_;
		private event OnMouseMoveEventHandler OnMouseMove_;
		private event OnMouseUpEventHandler OnMouseUp_;
		private event OnMouseWheelEventHandler OnMouseWheel_;
		private event EventHandler OnNoVideoDevices_;
		private event OnPlayerBufferingDataEventHandler OnPlayerBufferingData_;
		private event EventHandler OnPlayerEndOfPlaylist_;
		private event EventHandler OnPlayerEndOfStream_;
		private event EventHandler OnPlayerOpened_;
		private event OnPlayerStateChangedEventHandler OnPlayerStateChanged_;
		private event OnPlayerUpdateTrackbarPositionEventHandler OnPlayerUpdateTrackbarPosition_;
		private event EventHandler OnPreviewStarted_;
		/// <summary>
		/// The raw audio sample event closes the list. Like every field in this region, it is
		/// private and null until a handler is added from within the class.
		/// </summary>
		private event OnRawAudioSampleEventHandler OnRawAudioSample_;
		#endregion						// Events

	}	// class
}	// namespace
