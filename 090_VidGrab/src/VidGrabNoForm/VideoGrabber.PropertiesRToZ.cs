using VidGrab;
namespace VidGrabNoForm
{
	public partial class VideoGrabber : System.MarshalByRefObject, System.IDisposable
	{
		/// 
		/// RecordingOnMotion_NoMotionPauseDelayMs Property
		/// 
		/// Set to the maximum number of milliseconds allowed to pass between frames before setting OnMotion = False.
		/// 
		public int RecordingOnMotion_NoMotionPauseDelayMs 
		{
			// No managed copy of this setting is kept. Every read asks the native instance behind
			// m_VideoGrabber, and every write goes straight to it. The same holds for each
			// property in this class. A value of 2000 lets two seconds pass without a new frame
			// before OnMotion turns False.
			get{return _GetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber);}
			// The value is passed through without a range check here, so zero or negative delays
			// reach the native side as given.
			set{_SetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_NewVideoClip Property
		/// 
		/// Set to the filename for a new video re-encode file. May have extensions AVI or WMV. \r\n<br>\r\n
		/// AVI format is used if no extension is assigned.
		/// 
		public string Reencoding_NewVideoClip 
		{
			// A new 4096-character buffer is made on each read, and its size is passed as the last
			// argument. The two numbers must stay equal, or the native call is told of more or
			// less room than the buffer has. The returned string is whatever the native side wrote
			// into the buffer.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetReencodingNewVideoClip(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetReencodingNewVideoClip(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_SourceVideoClip Property
		/// 
		/// Set to the source video clip filename for reencoding. May have extensions AVI or WMV.
		/// 
		public string Reencoding_SourceVideoClip 
		{
			// Same buffer pattern as Reencoding_NewVideoClip. The capacity and the size argument
			// must change together.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetReencodingSourceVideoClip(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetReencodingSourceVideoClip(m_VideoGrabber, value);}
		}


		/// 
		/// BusyCursor Property
		/// 
		/// Set to an integer that translates to one of:\r\n<br>\r\n
		/// 0 = Arrow\r\n<br>\r\n
		/// 1 = Busy\r\n<br>\r\n
		/// 2 = Crosshair\r\n<br>\r\n
		/// 3 = Hand\r\n<br>\r\n
		/// 4 = Help\r\n<br>\r\n
		/// 5 = Hidden\r\n<br>\r\n
		/// 6 = IBeam\r\n<br>\r\n
		/// 7 = No\r\n<br>\r\n
		/// 8 = None\r\n<br>\r\n
		/// 9 = Normal\r\n<br>\r\n
		/// 10 = SizeAll\r\n<br>\r\n
		/// 11 = SizeNESW\r\n<br>\r\n
		/// 12 = SizeNS\r\n<br>\r\n
		/// 13 = SizeNWSE\r\n<br>\r\n
		/// 14 = User\r\n<br>\r\n
		/// This value is used while the graph is being built and when busy methods are called, \r\n<br>\r\n
		/// such as Configure, EnumDevices, EnumFrequencies, EnumFPS, EnumPins, EnumSizes and ShowPropertyPage.
		/// 
		/// NOTE: This is persistent between instances.
		/// 
		public TCursors BusyCursor 
		{
			// The enum reaches the native call as its number, so the numbering listed above is
			// what the native side receives. Reordering TCursors would change which cursor is
			// shown.
			get{return _GetBusyCursor(m_VideoGrabber);}
			set{_SetBusyCursor(m_VideoGrabber, value);}
		}


		/// 
		/// VideoCursor Property
		/// 
		/// Set to an integer that translates to one of:\r\n<br>\r\n
		/// 0 = Arrow\r\n<br>\r\n
		/// 1 = Busy\r\n<br>\r\n
		/// 2 = Crosshair\r\n<br>\r\n
		/// 3 = Hand\r\n<br>\r\n
		/// 4 = Help\r\n<br>\r\n
		/// 5 = Hidden\r\n<br>\r\n
		/// 6 = IBeam\r\n<br>\r\n
		/// 7 = No\r\n<br>\r\n
		/// 8 = None\r\n<br>\r\n
		/// 9 = Normal\r\n<br>\r\n
		/// 10 = SizeAll\r\n<br>\r\n
		/// 11 = SizeNESW\r\n<br>\r\n
		/// 12 = SizeNS\r\n<br>\r\n
		/// 13 = SizeNWSE\r\n<br>\r\n
		/// 14 = User\r\n<br>\r\n
		/// This value is used after the graph is built and when there is no activity, such as accepting preview frames.
		/// 
		/// NOTE: This is persistent between instances.
		/// 
		public TCursors VideoCursor 
		{
			// Same numbering rule as BusyCursor. Both properties share the TCursors list.
			get{return _GetVideoCursor(m_VideoGrabber);}
			set{_SetVideoCursor(m_VideoGrabber, value);}
		}


		/// 
		/// NormalCursor Property
		/// 
		/// Set to an integer that translates to one of:\r\n<br>\r\n
		/// 0 = Arrow\r\n<br>\r\n
		/// 1 = Busy\r\n<br>\r\n
		/// 2 = Crosshair\r\n<br>\r\n
		/// 3 = Hand\r\n<br>\r\n
		/// 4 = Help\r\n<br>\r\n
		/// 5 = Hidden\r\n<br>\r\n
		/// 6 = IBeam\r\n<br>\r\n
		/// 7 = No\r\n<br>\r\n
		/// 8 = None\r\n<br>\r\n
		/// 9 = Normal\r\n<br>\r\n
		/// 10 = SizeAll\r\n<br>\r\n
		/// 11 = SizeNESW\r\n<br>\r\n
		/// 12 = SizeNS\r\n<br>\r\n
		/// 13 = SizeNWSE\r\n<br>\r\n
		/// 14 = User\r\n<br>\r\n
		/// 
		/// NOTE: This is persistent between instances.
		/// 
		public TCursors NormalCursor 
		{
			// Same numbering rule as BusyCursor.
			get{return _GetNormalCursor(m_VideoGrabber);}
			set{_SetNormalCursor(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_StartTime Property
		/// 
		/// Set to the time (in milliseconds) within the source video clip to begin encoding.
		/// 
		public long Reencoding_StartTime 
		{
			// Times are in milliseconds of the source clip, so 5000 means five seconds in.
			get{return _GetReencodingStartTime(m_VideoGrabber);}
			set{_SetReencodingStartTime(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_StartFrame Property
		/// 
		/// Set to the frame number within the source video clip to begin encoding. \r\n<br>\r\n
		/// This has no effect when Reencoding_Method is eRecordToTime.
		/// 
		public long Reencoding_StartFrame 
		{
			get{return _GetReencodingStartFrame(m_VideoGrabber);}
			set{_SetReencodingStartFrame(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_StopTime Property
		/// 
		/// Set to the time (in milliseconds) to stop encoding.
		/// 
		public long Reencoding_StopTime 
		{
			// With Reencoding_StartTime at 5000 and this at 15000, the re-encode spans ten seconds
			// of the source.
			get{return _GetReencodingStopTime(m_VideoGrabber);}
			set{_SetReencodingStopTime(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_StopFrame Property
		/// 
		/// Set to the frame number to stop encoding. \r\n<br>\r\n
		/// This has no effect when Reencoding_Method is eRecordToTime.
		/// 
		public long Reencoding_StopFrame 
		{
			// Frame numbers are counted in the source clip, not in the new file.
			get{return _GetReencodingStopFrame(m_VideoGrabber);}
			set{_SetReencodingStopFrame(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_IncludeAudioStream Property
		/// 
		/// Set to True or False to include the audio stream of the source clip in the re-encode.
		/// 
		public bool Reencoding_IncludeAudioStream 
		{
			get{return _GetReencodingIncludeAudioStream(m_VideoGrabber);}
			set{_SetReencodingIncludeAudioStream(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_IncludeVideoStream Property
		/// 
		/// Set to True or False to include the video stream of the source clip in the re-encode.
		/// 
		public bool Reencoding_IncludeVideoStream 
		{
			get{return _GetReencodingIncludeVideoStream(m_VideoGrabber);}
			set{_SetReencodingIncludeVideoStream(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_Method Property
		/// 
		/// Set to one of:\r\n<br>\r\n
		/// eDoNotRecord = 0\r\n<br>\r\n
		/// eCopySourceFrameRate = 1\r\n<br>\r\n
		/// eForceFrameRateAndFreeze = 2\r\n<br>\r\n
		/// eForceFrameRateAndIgnoreSourceFrameRate = 3\r\n<br>\r\n
		/// eRecordToTime = 4
		/// 
		public TRecordingMethod Reencoding_Method 
		{
			// The numbers listed above are the values the native side receives, so the order of
			// TRecordingMethod must stay as listed.
			get{return _GetReencodingMethod(m_VideoGrabber);}
			set{_SetReencodingMethod(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_UseAudioCompressor Property
		/// 
		/// Set to True to use the codec specified by the AudioCompression properties. \r\n<br>\r\n
		/// Set to False to use the codec already in use by the source video clip.
		/// 
		public bool Reencoding_UseAudioCompressor 
		{
			// Only the choice of codec is set here. The codec itself comes from the
			// AudioCompression properties.
			get{return _GetReencodingUseAudioCompressor(m_VideoGrabber);}
			set{_SetReencodingUseAudioCompressor(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_UseFrameGrabber Property
		/// 
		/// Set to True to process the source video clip through the frame grabber. \r\n<br>\r\n
		/// Set to False to skip the frame grabber.
		/// 
		public bool Reencoding_UseFrameGrabber 
		{
			get{return _GetReencodingUseFrameGrabber(m_VideoGrabber);}
			set{_SetReencodingUseFrameGrabber(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_UseVideoCompressor Property
		/// 
		/// Set to True to use the codec specified by the VideoCompression properties. \r\n<br>\r\n
		/// Set to False to use the codec already in use by the source video clip.
		/// 
		public bool Reencoding_UseVideoCompressor 
		{
			// Only the choice of codec is set here. The codec itself comes from the
			// VideoCompression properties.
			get{return _GetReencodingUseVideoCompressor(m_VideoGrabber);}
			set{_SetReencodingUseVideoCompressor(m_VideoGrabber, value);}
		}


		/// 
		/// Reencoding_WMVOutput Property
		/// 
		/// Set to True to render a WMV file. Set to False to render an AVI file.
		/// 
		public bool Reencoding_WMVOutput 
		{
			get{return _GetReencodingWMVOutput(m_VideoGrabber);}
			set{_SetReencodingWMVOutput(m_VideoGrabber, value);}
		}


		/// 
		/// RawSampleCaptureLocation Property
		/// 
		/// This read/write property may be set to 0=eSourceConnection or 1=eOutputPin to determine the location for raw sample capture.
		/// 
		public TRawSampleCaptureLocation RawSampleCaptureLocation 
		{
			// Only 0 and 1 are listed for this setting. Any other number of the enum type is
			// passed on unchecked.
			get{return _GetRawSampleCaptureLocation(m_VideoGrabber);}
			set{_SetRawSampleCaptureLocation(m_VideoGrabber, value);}
		}


		/// 
		/// RawVideoSampleCapture Property
		/// 
		/// This read/write property may be set True or False. Set it to True if you wish to\r\n<br>\r\n
		/// have raw video samples returned to your OnRawVideoSample event.
		/// 
		public bool RawVideoSampleCapture 
		{
			// Samples arrive through OnRawVideoSample only while this is True.
			get{return _GetRawVideoSampleCapture(m_VideoGrabber);}
			set{_SetRawVideoSampleCapture(m_VideoGrabber, value);}
		}


		/// 
		/// RawAudioSampleCapture Property
		/// 
		/// This read/write property may be set True or False. Set it to True if you wish to \r\n<br>\r\n
		/// have raw audio samples returned to your OnRawAudioSample event.
		/// 
		public bool RawAudioSampleCapture 
		{
			// Samples arrive through OnRawAudioSample only while this is True.
			get{return _GetRawAudioSampleCapture(m_VideoGrabber);}
			set{_SetRawAudioSampleCapture(m_VideoGrabber, value);}
		}


		/// 
		/// RawCaptureAsyncEvent Property
		/// 
		/// This read/write property may be set True or False. Set it True to use asynchronous events \r\n<br>\r\n
		/// while capturing raw samples.
		/// 
		public bool RawCaptureAsyncEvent 
		{
			get{return _GetRawCaptureAsyncEvent(m_VideoGrabber);}
			set{_SetRawCaptureAsyncEvent(m_VideoGrabber, value);}
		}


		/// 
		/// RecordingSize Property
		/// 
		/// This Read/Write property determines the screen recording size.
		/// 
		public TRecordingSize RecordingSize 
		{
			get{return _GetRecordingSize(m_VideoGrabber);}
			set{_SetRecordingSize(m_VideoGrabber, value);}
		}


		/// 
		/// ScreenRecordingMonitor Property
		/// 
		/// Set to the index of the monitor to record.
		/// 
		public int ScreenRecordingMonitor 
		{
			// The index goes to the native side without a range check here, so a monitor index
			// that does not exist is not caught in this class.
			get{return _GetScreenRecordingMonitor(m_VideoGrabber);}
			set{_SetScreenRecordingMonitor(m_VideoGrabber, value);}
		}


		/// 
		/// ScreenRecordingThroughClipboard Property
		/// 
		/// Set to True to grab screens through the clipboard.\r\n<br>\r\n
		/// Set to False to grab screens directly.
		/// 
		public bool ScreenRecordingThroughClipboard 
		{
			get{return _GetScreenRecordingThroughClipboard(m_VideoGrabber);}
			set{_SetScreenRecordingThroughClipboard(m_VideoGrabber, value);}
		}


		/// 
		/// ScreenRecordingWithCursor Property
		/// 
		/// Set to True to include the mouse cursor in the video.
		/// 
		public bool ScreenRecordingWithCursor 
		{
			get{return _GetScreenRecordingWithCursor(m_VideoGrabber);}
			set{_SetScreenRecordingWithCursor(m_VideoGrabber, value);}
		}


		/// 
		/// SpeakerControl Property
		/// 
		/// Set to True to allow the user to control the volume of the sound device. \r\n<br>\r\n
		/// Set to False to prevent the user from controlling the volume.
		/// 
		public bool SpeakerControl 
		{
			get{return _GetSpeakerControl(m_VideoGrabber);}
			set{_SetSpeakerControl(m_VideoGrabber, value);}
		}


		/// 
		/// StoragePath Property
		/// 
		/// Set to the default path used for saved files.
		/// 
		public string StoragePath 
		{
			// Same 4096-character buffer pattern as Reencoding_NewVideoClip. Keep the capacity and
			// the size argument equal.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetStoragePath(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetStoragePath(m_VideoGrabber, value);}
		}


		/// 
		/// StoreDeviceSettingsInRegistry Property
		/// 
		/// If you set this property to True, the settings of a device are saved\r\n<br>\r\n
		/// as the last ones used for that device.
		/// 
		public bool StoreDeviceSettingsInRegistry 
		{
			get{return _GetStoreDeviceSettingsInRegistry(m_VideoGrabber);}
			set{_SetStoreDeviceSettingsInRegistry(m_VideoGrabber, value);}
		}


		/// 
		/// Synchronized Property
		/// 
		public bool Synchronized 
		{
			get{return _GetSynchronized(m_VideoGrabber);}
			set{_SetSynchronized(m_VideoGrabber, value);}
		}


		/// 
		/// SyncCommands Property
		/// 
		/// Set to True to synchronize the start and stop commands.
		/// 
		public bool SyncCommands 
		{
			get{return _GetSyncCommands(m_VideoGrabber);}
			set{_SetSyncCommands(m_VideoGrabber, value);}
		}


		/// 
		/// SyncPreview Property
		/// 
		/// This Read/Write property determines how the preview is synchronized.
		/// 
		public TSyncPreview SyncPreview 
		{
			get{return _GetSyncPreview(m_VideoGrabber);}
			set{_SetSyncPreview(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_Enabled Property
		/// 
		public bool TextOverlay_Enabled 
		{
			get{return _GetTextOverlayEnabled(m_VideoGrabber);}
			set{_SetTextOverlayEnabled(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_Left Property
		/// 
		/// Set to the number of pixels of margin to leave between the Left edge of the video frame and the edge of the text.
		/// 
		public int TextOverlay_Left 
		{
			get{return _GetTextOverlayLeft(m_VideoGrabber);}
			set{_SetTextOverlayLeft(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_Top Property
		/// 
		/// Set to the number of pixels of margin to leave between the Top edge of the video frame and the edge of the text.
		/// 
		public int TextOverlay_Top 
		{
			get{return _GetTextOverlayTop(m_VideoGrabber);}
			set{_SetTextOverlayTop(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_Right Property
		/// 
		/// Set to the number of pixels of margin to leave between the Right edge of the video frame and the edge of the text.
		/// 
		public int TextOverlay_Right 
		{
			get{return _GetTextOverlayRight(m_VideoGrabber);}
			set{_SetTextOverlayRight(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_Shadow Property
		/// 
		/// Set to True to display a text shadow. Set to False to prevent displaying a textshadow.
		/// 
		public bool TextOverlay_Shadow 
		{
			get{return _GetTextOverlayShadow(m_VideoGrabber);}
			set{_SetTextOverlayShadow(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_ShadowColor Property
		/// 
		/// Set to an integer color value.
		/// 
		public int TextOverlay_ShadowColor 
		{
			get{return _GetTextOverlayShadowColor(m_VideoGrabber);}
			set{_SetTextOverlayShadowColor(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_ShadowDirection Property
		/// 
		/// Set to a value reprisenting the direction to place the shadow in relation to the text.
		/// 
		public TCardinalDirection TextOverlay_ShadowDirection 
		{
			get{return _GetTextOverlayShadowDirection(m_VideoGrabber);}
			set{_SetTextOverlayShadowDirection(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_BkColor Property
		/// 
		/// Set to an integer color value.
		/// 
		public int TextOverlay_BkColor 
		{
			get{return _GetTextOverlayBkColor(m_VideoGrabber);}
			set{_SetTextOverlayBkColor(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_Align Property
		/// 
		/// Set to a value reprisenting the alignment for the text.
		/// 
		public TTextOverlayAlign TextOverlay_Align 
		{
			get{return _GetTextOverlayAlign(m_VideoGrabber);}
			set{_SetTextOverlayAlign(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_FontColor Property
		/// 
		/// Set to an integer color value.
		/// 
		public int TextOverlay_FontColor 
		{
			get{return _GetTextOverlayFontColor(m_VideoGrabber);}
			set{_SetTextOverlayFontColor(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_String Property
		/// 
		/// Set to a string of text to overlay on the frame.
		/// 
		public string TextOverlay_String 
		{
			// Same buffer pattern. Overlay text read back is limited to what fits in the
			// 4096-character buffer.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetTextOverlayString(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetTextOverlayString(m_VideoGrabber, value);}
		}


		/// 
		/// TextOverlay_Transparent Property
		/// 
		public bool TextOverlay_Transparent 
		{
			get{return _GetTextOverlayTransparent(m_VideoGrabber);}
			set{_SetTextOverlayTransparent(m_VideoGrabber, value);}
		}


		/// 
		/// TranslateMouseCoordinates Property
		/// 
		public bool TranslateMouseCoordinates 
		{
			get{return _GetTranslateMouseCoordinates(m_VideoGrabber);}
			set{_SetTranslateMouseCoordinates(m_VideoGrabber, value);}
		}


		/// 
		/// TVUseFrequencyOverrides Property
		/// 
		/// Set to True to use overridden tuner frequencies. Set to False\r\n<br>\r\n
		/// to use the Tuner frequency defaults.
		/// 
		public bool TVUseFrequencyOverrides 
		{
			get{return _GetTVUseFrequencyOverrides(m_VideoGrabber);}
			set{_SetTVUseFrequencyOverrides(m_VideoGrabber, value);}
		}


		/// 
		/// TunerFrequency Property
		/// 
		public int TunerFrequency 
		{
			get{return _GetTunerFrequency(m_VideoGrabber);}
			set{_SetTunerFrequency(m_VideoGrabber, value);}
		}


		/// 
		/// UseClock Property
		/// 
		/// Set to True to use a clock for synchronizing the graph.
		/// 
		public bool UseClock 
		{
			get{return _GetUseClock(m_VideoGrabber);}
			set{_SetUseClock(m_VideoGrabber, value);}
		}


		/// 
		/// Version Property
		/// 
		public string Version 
		{
			// Same 4096-character buffer pattern as the other string properties.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetVersion(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetVersion(m_VideoGrabber, value);}
		}


		/// 
		/// VideoDevice Property
		/// 
		/// This read/write property may be set to -1 (for None), or to one of the devices listed in the video device list.
		/// 
		public int VideoDevice 
		{
			// -1 selects no device. Other values are indexes into the video device list and are
			// not range-checked here.
			get{return _GetVideoDevice(m_VideoGrabber);}
			set{_SetVideoDevice(m_VideoGrabber, value);}
		}


		/// 
		/// VideoCompression_DataRate Property
		/// 
		/// Set to the Data Rate which VidGrab will need to use when encoding frames.
		/// 
		public int VideoCompression_DataRate 
		{
			get{return _GetVideoCompression_DataRate(m_VideoGrabber);}
			set{_SetVideoCompression_DataRate(m_VideoGrabber, value);}
		}


		/// 
		/// VideoCompression_KeyFrameRate Property
		/// 
		/// Set to the Key Frame Rate which VidGrab will need to use when encoding frames.
		/// 
		public int VideoCompression_KeyFrameRate 
		{
			get{return _GetVideoCompression_KeyFrameRate(m_VideoGrabber);}
			set{_SetVideoCompression_KeyFrameRate(m_VideoGrabber, value);}
		}


		/// 
		/// VideoCompression_PFramesPerKeyFrame Property
		/// 
		/// Set to the number of P frames which VidGrab will need to use when encoding frames.
		/// 
		public int VideoCompression_PFramesPerKeyFrame 
		{
			get{return _GetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber);}
			set{_SetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber, value);}
		}


		/// 
		/// VideoCompression_Quality Property
		/// 
		/// Set to the Quality which VidGrab will need to use when encoding frames.
		/// 
		public double VideoCompression_Quality 
		{
			// Quality is a double, unlike the integer compression settings beside it, so
			// fractional values are passed on as they are.
			get{return _GetVideoCompression_Quality(m_VideoGrabber);}
			set{_SetVideoCompression_Quality(m_VideoGrabber, value);}
		}


		/// 
		/// VideoCompression_WindowSize Property
		/// 
		/// Set to the Windows Size which VidGrab will need to use when encoding frames.
		/// 
		public int VideoCompression_WindowSize 
		{
			get{return _GetVideoCompression_WindowSize(m_VideoGrabber);}
			set{_SetVideoCompression_WindowSize(m_VideoGrabber, value);}
		}


		/// 
		/// VideoControlSettings Property
		/// 
		/// Set to True to access the vendor's video control properties.
		/// 
		public bool VideoControlSettings 
		{
			get{return _GetVideoControlSettings(m_VideoGrabber);}
			set{_SetVideoControlSettings(m_VideoGrabber, value);}
		}


		/// 
		/// VideoFromImages_BitmapsSortedBy Property
		/// 
		/// Set to an integer that translates to one of: 0="eAlpha" or 1="eModifyDate".
		/// 
		public TFileSort VideoFromImages_BitmapsSortedBy 
		{
			get{return _GetVideoFromImages_BitmapsSortedBy(m_VideoGrabber);}
			set{_SetVideoFromImages_BitmapsSortedBy(m_VideoGrabber, value);}
		}


		/// 
		/// VideoFromImages_RepeatIndefinitely Property
		/// 
		/// Set to True to repeat your still images indefinitely. \r\n<br>\r\n
		/// Set False to disable this feature.
		/// 
		public bool VideoFromImages_RepeatIndefinitely 
		{
			get{return _GetVideoFromImages_RepeatIndefinitely(m_VideoGrabber);}
			set{_SetVideoFromImages_RepeatIndefinitely(m_VideoGrabber, value);}
		}


		/// 
		/// VideoFromImages_SourceDirectory Property
		/// 
		public string VideoFromImages_SourceDirectory 
		{
			// Same 4096-character buffer pattern. A longer directory path cannot be read back in
			// full through this buffer.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetVideoFromImages_SourceDirectory(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetVideoFromImages_SourceDirectory(m_VideoGrabber, value);}
		}


		/// 
		/// VideoFromImages_TemporaryFile Property
		/// 
		/// After source images have been rendered into a \r\n<br>\r\n
		/// temporary file you may retrieve its name and path from here.
		/// 
		public string VideoFromImages_TemporaryFile 
		{
			// Same 4096-character buffer pattern as the other string properties.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetVideoFromImages_TemporaryFile(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetVideoFromImages_TemporaryFile(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_Brightness Property
		/// 
		/// Increase Value to brighten, \r\n<br>\r\n
		/// decrease to darken.
		/// 
		public int VideoProcessing_Brightness 
		{
			get{return _GetVideoProcessingBrightness(m_VideoGrabber);}
			set{_SetVideoProcessingBrightness(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_Contrast Property
		/// 
		/// Set to the increase or decrease of contrast.
		/// 
		public int VideoProcessing_Contrast 
		{
			get{return _GetVideoProcessingContrast(m_VideoGrabber);}
			set{_SetVideoProcessingContrast(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_Deinterlacing Property
		/// 
		public TVideoDeinterlacing VideoProcessing_Deinterlacing 
		{
			get{return _GetVideoProcessingDeinterlacing(m_VideoGrabber);}
			set{_SetVideoProcessingDeinterlacing(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_FlipHorizontal Property
		/// 
		/// To turn on the Horizontal Flip.
		/// 
		public bool VideoProcessing_FlipHorizontal 
		{
			// The horizontal flip is carried by the native LeftRight setting. Search for that name
			// when tracing this property.
			get{return _GetVideoProcessingLeftRight(m_VideoGrabber);}
			set{_SetVideoProcessingLeftRight(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_FlipVertical Property
		/// 
		/// To turn on the Vertical Flip.
		/// 
		public bool VideoProcessing_FlipVertical 
		{
			// The vertical flip is carried by the native TopDown setting. Search for that name
			// when tracing this property.
			get{return _GetVideoProcessingTopDown(m_VideoGrabber);}
			set{_SetVideoProcessingTopDown(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_GrayScale Property
		/// 
		/// To turn on GreyScale.
		/// 
		public bool VideoProcessing_GrayScale 
		{
			get{return _GetVideoProcessingGrayScale(m_VideoGrabber);}
			set{_SetVideoProcessingGrayScale(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_Hue Property
		/// 
		/// This shifts the rainbow of colors by the number of degrees.
		/// 
		public int VideoProcessing_Hue 
		{
			// The value is in degrees. Shifting by 180 moves each hue to the opposite side of the
			// colour wheel.
			get{return _GetVideoProcessingHue(m_VideoGrabber);}
			set{_SetVideoProcessingHue(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_InvertColors Property
		/// 
		/// Set "True" to invert the colors.
		/// 
		public bool VideoProcessing_InvertColors 
		{
			get{return _GetVideoProcessingInvertColors(m_VideoGrabber);}
			set{_SetVideoProcessingInvertColors(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_Pixellization Property
		/// 
		/// Set to the number of pixels to create per blockset.
		/// 
		public int VideoProcessing_Pixellization 
		{
			get{return _GetVideoProcessingPixellization(m_VideoGrabber);}
			set{_SetVideoProcessingPixellization(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_Saturation Property
		/// 
		public int VideoProcessing_Saturation 
		{
			get{return _GetVideoProcessingSaturation(m_VideoGrabber);}
			set{_SetVideoProcessingSaturation(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_Rotation Property
		/// 
		/// Set to one of the rotation options. For a custom rotation also set the property VideoProcessing_RotationCustomAngle.
		/// 
		public TVideoRotation VideoProcessing_Rotation 
		{
			get{return _GetVideoProcessingRotation(m_VideoGrabber);}
			set{_SetVideoProcessingRotation(m_VideoGrabber, value);}
		}


		/// 
		/// VideoProcessing_RotationCustomAngle Property
		/// 
		/// Set to the custom rotation angle in degrees.
		/// 
		public double VideoProcessing_RotationCustomAngle 
		{
			// This angle is used together with VideoProcessing_Rotation set to its custom option.
			// A value of 90 is a quarter turn.
			get{return _GetVideoProcessingRotationCustomAngle(m_VideoGrabber);}
			set{_SetVideoProcessingRotationCustomAngle(m_VideoGrabber, value);}
		}


		/// 
		/// VideoQualitySettings Property
		/// 
		/// Set to True to access the codecs video compression properties.
		/// 
		public bool VideoQualitySettings 
		{
			get{return _GetVideoQualitySettings(m_VideoGrabber);}
			set{_SetVideoQualitySettings(m_VideoGrabber, value);}
		}


		/// 
		/// VideoRenderer Property
		/// 
		public TVideoRenderer VideoRenderer 
		{
			get{return _GetVideoRenderer(m_VideoGrabber);}
			set{_SetVideoRenderer(m_VideoGrabber, value);}
		}


		/// 
		/// VideoRendererExternal Property
		/// 
		public TVideoRendererExternal VideoRendererExternal 
		{
			get{return _GetVideoRendererExternal(m_VideoGrabber);}
			set{_SetVideoRendererExternal(m_VideoGrabber, value);}
		}


		/// 
		/// VideoSource Property
		/// 
		public TVideoSource VideoSource 
		{
			get{return _GetVideoSource(m_VideoGrabber);}
			set{_SetVideoSource(m_VideoGrabber, value);}
		}


		/// 
		/// VideoSource_FileOrURL Property
		/// 
		/// Read/Write property. Use this property to specify what file or network stream VidGrab will try to play.\r\n<br>\r\n
		/// See VideoSource property
		/// 
		public string VideoSource_FileOrURL 
		{
			// Same 4096-character buffer pattern. Long URLs must fit in 4096 characters to be read
			// back whole.
			get{System.Text.StringBuilder temp = new System.Text.StringBuilder(4096); _GetVideoSource_FileOrURL(m_VideoGrabber, ref temp, 4096); return temp.ToString();}
			set{_SetVideoSource_FileOrURL(m_VideoGrabber, value);}
		}


		/// 
		/// VideoSource_FileOrURL_StartTime Property
		/// 
		/// An optional read/write property. Set this property to a time value to tell VidGrab\r\n<br>\r\n
		/// when to start the source file. See VideoSource property
		/// 
		public long VideoSource_FileOrURL_StartTime 
		{
			get{return _GetVideoSource_FileOrURL_StartTime(m_VideoGrabber);}
			set{_SetVideoSource_FileOrURL_StartTime(m_VideoGrabber, value);}
		}


		/// 
		/// VideoSource_FileOrURL_StopTime Property
		/// 
		/// An optional read/write property. Set this property to a time value to tell VidGrab\r\n<br>\r\n
		/// when to stop the source file. See VideoSource property
		/// 
		public long VideoSource_FileOrURL_StopTime 
		{
			get{return _GetVideoSource_FileOrURL_StopTime(m_VideoGrabber);}
			set{_SetVideoSource_FileOrURL_StopTime(m_VideoGrabber, value);}
		}


		/// 
		/// VideoVisibleWhenStopped Property
		/// 
		/// Set to True to keep the video window visible while stopped.\r\n<br>\r\n
		/// Set to False to hide the video window while stopped.
		/// 
		public bool VideoVisibleWhenStopped 
		{
			get{return _GetVideoVisibleWhenStopped(m_VideoGrabber);}
			set{_SetVideoVisibleWhenStopped(m_VideoGrabber, value);}
		}


		/// 
		/// VirtualVideoStreamControl Property
		/// 
		/// This Read/Write property determines whether or not we use a virtual video source.
		/// 
		public int VirtualVideoStreamControl 
		{
			// The value is an int rather than a bool, so more than two states can be passed to the
			// native side.
			get{return _GetVirtualVideoStreamControl(m_VideoGrabber);}
			set{_SetVirtualVideoStreamControl(m_VideoGrabber, value);}
		}


		/// 
		/// VirtualAudioStreamControl Property
		/// 
		/// This Read/Write property determines whether or not we use a virtual audio source.
		/// 
		public int VirtualAudioStreamControl 
		{
			// The value is an int rather than a bool, like VirtualVideoStreamControl.
			get{return _GetVirtualAudioStreamControl(m_VideoGrabber);}
			set{_SetVirtualAudioStreamControl(m_VideoGrabber, value);}
		}


		/// 
		/// ZoomCoeff Property
		/// 
		/// Set to an optional value.
		/// 
		public int ZoomCoeff 
		{
			get{return _GetZoomCoeff(m_VideoGrabber);}
			set{_SetZoomCoeff(m_VideoGrabber, value);}
		}


		/// 
		/// ZoomXCenter Property
		/// 
		/// Set to an optional value in addition to ZoomCoeff.
		/// 
		public int ZoomXCenter 
		{
			// Zoom centre values are used together with ZoomCoeff, as the note above says.
			get{return _GetZoomXCenter(m_VideoGrabber);}
			set{_SetZoomXCenter(m_VideoGrabber, value);}
		}


		/// 
		/// ZoomYCenter Property
		/// 
		/// Set to an optional value in addition to ZoomCoeff and ZoomXCenter.
		/// 
		public int ZoomYCenter 
		{
			get{return _GetZoomYCenter(m_VideoGrabber);}
			set{_SetZoomYCenter(m_VideoGrabber, value);}
		}
		#region Event Sources
		
		/// <summary>
		/// These events are private, so code outside this class cannot subscribe to them directly.
		/// Adding or removing handlers has to go through members of this class.
		/// </summary>
		private event System.EventHandler OnAudioDeviceSelected_;
		
		private event OnAudioPeakEventHandler OnAudioPeak_;
		
		private event OnAuthenticationNeededEventHandler OnAuthenticationNeeded_;
		
		private event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated_;
		
		private event System.EventHandler OnBacktimedFramesCountReached_;
		
		private event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress_;
		
		private event OnClientConnectionEventHandler OnClientConnection_;
		
		private event OnColorKeyChangeEventHandler OnColorKeyChange_;
		
	
		/// <summary>
		/// The three prealloc-data copy events follow a started, progress, completed sequence,
		/// going by their names.
		/// </summary>
		private event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted_;
		
		private event OnCopyPreallocDataProgressEventHandler OnCopyPreallocDataProgress_;
		
		private event OnCopyPreallocDataStartedEventHandler OnCopyPreallocDataStarted_;
		
		/// <summary>
		/// The prealloc-file events follow the same started, progress, completed naming.
		/// </summary>
		private event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted_;
		
		private event OnCreatePreallocFileProgressEventHandler OnCreatePreallocFileProgress_;
		
		private event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted_;
		
		private event System.EventHandler OnDblClick_;
		
		private event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval_;
		
		private event System.EventHandler OnDeviceLost_;
		
		private event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl_;
		
		private event System.EventHandler OnDiskFull_;
		
		private event OnDVCommandCompletedEventHandler OnDVCommandCompleted_;
		
		private event OnDVDiscontinuityEventHandler OnDVDiscontinuity_;
		
		private event OnEnumerateWindowsEventHandler OnEnumerateWindows_;
		
		private event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted_;
		
		private event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC_;
		
		private event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB_;
		
		private event OnFrameProgressEventHandler OnFrameProgress_;
		
		private event System.EventHandler OnGraphBuilt_;
		
		private event System.EventHandler OnInactive_;
		
		private event System.EventHandler OnLastCommandCompleted_;
		
		/// <summary>
		/// OnLog_ uses its own handler type, unlike the plain System.EventHandler events above that
		/// carry no data.
		/// </summary>
		private event OnLogEventHandler OnLog_;
		#endregion
	}
}
