/*
 * Exposes settings of the grabber as properties of this control, grouped by value type: booleans,
 * enums, ints, longs, strings and doubles. No property keeps a backing field: each setter hands
 * m_VideoGrabber and the new value to a matching _Set function, and each getter returns what the
 * matching _Get function reports for m_VideoGrabber. All state therefore lives behind
 * m_VideoGrabber, which every accessor here reads, so these properties work only as far as that
 * field and those calls do. String getters also pass the result through IntPtToStr, and the two
 * audio-mix levels share one function pair, chosen by an index.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace VidGrab
{
    public partial class VideoGrabber : UserControl, IDisposable
    {
        #region Properties

        #region Bool

        /// <summary>
        /// Browsable(true) lists the property in the Visual Studio Properties window. The grid
        /// reads each getter to show its value, so these calls run whenever the grid refreshes, not
        /// only when application code reads the property.
        /// </summary>
        [Browsable(true)]
        public bool LogoDisplayed
        {
            // Accessor blocks list set before get, but C# treats both orders the same. Every
            // property in this file follows the set-then-get layout, so copying it keeps the file
            // uniform.
            set { _SetLogoDisplayed(m_VideoGrabber, value); }
            // The value is never cached on the managed side. Each read queries m_VideoGrabber
            // again, so two reads in a row can differ if the grabber changes the setting in
            // between.
            get { return _GetLogoDisplayed(m_VideoGrabber); }
        }

        /// <summary>
        /// The compare flags come as separate red, green and blue switches plus a grey-scale
        /// switch. Each is stored on its own through its own function, so setting one leaves the
        /// others as they were.
        /// </summary>
        [Browsable(true)]
        public bool MotionDetector_CompareBlue
        {
            set { _SetMotionDetector_CompareBlue(m_VideoGrabber, value); }
            get { return _GetMotionDetector_CompareBlue(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool MotionDetector_CompareGreen
        {
            set { _SetMotionDetector_CompareGreen(m_VideoGrabber, value); }
            get { return _GetMotionDetector_CompareGreen(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool MotionDetector_GreyScale
        {
            set { _SetMotionDetector_GreyScale(m_VideoGrabber, value); }
            get { return _GetMotionDetector_GreyScale(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool MotionDetector_CompareRed
        {
            set { _SetMotionDetector_CompareRed(m_VideoGrabber, value); }
            get { return _GetMotionDetector_CompareRed(m_VideoGrabber); }
        }

        /// <summary>
        /// Turning detection on is one call like any other bool here. The other MotionDetector_
        /// settings are not applied in any order this file enforces, so a caller who needs them in
        /// place first must set them before this one.
        /// </summary>
        [Browsable(true)]
        public bool MotionDetector_Enabled
        {
            set { _SetMotionDetector_Enabled(m_VideoGrabber, value); }
            get { return _GetMotionDetector_Enabled(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool MotionDetector_ReduceVideoNoise
        {
            set { _SetMotionDetector_ReduceVideoNoise(m_VideoGrabber, value); }
            get { return _GetMotionDetector_ReduceVideoNoise(m_VideoGrabber); }
        }

        /// <summary>
        /// The property has a setter as well as a getter, so callers can write this flag directly.
        /// Whatever the grabber does with a written value happens inside
        /// _SetMotionDetector_Triggered, not here.
        /// </summary>
        [Browsable(true)]
        public bool MotionDetector_Triggered
        {
            set { _SetMotionDetector_Triggered(m_VideoGrabber, value); }
            get { return _GetMotionDetector_Triggered(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool MouseWheelEventEnabled
        {
            set { _SetMouseWheelEventEnabled(m_VideoGrabber, value); }
            get { return _GetMouseWheelEventEnabled(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool MultiplexedInputEmulation
        {
            set { _SetMultiplexedInputEmulation(m_VideoGrabber, value); }
            get { return _GetMultiplexedInputEmulation(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool MuteAudioRendering
        {
            set { _SetMuteAudioRendering(m_VideoGrabber, value); }
            get { return _GetMuteAudioRendering(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool OverlayAfterTransform
        {
            set { _SetOverlayAfterTransform(m_VideoGrabber, value); }
            get { return _GetOverlayAfterTransform(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool PlayerAudioRendering
        {
            set { _SetPlayerAudioRendering(m_VideoGrabber, value); }
            get { return _GetPlayerAudioRendering(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool PlayerRefreshPausedDisplay
        {
            set { _SetPlayerRefreshPausedDisplay(m_VideoGrabber, value); }
            get { return _GetPlayerRefreshPausedDisplay(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool PlayerTrackBarSynchrone
        {
            set { _SetPlayerTrackBarSynchrone(m_VideoGrabber, value); }
            get { return _GetPlayerTrackBarSynchrone(m_VideoGrabber); }
        }

        /// <summary>
        /// The two PreallocCapFile flags and their size and name properties further down are
        /// independent accessors. Nothing in this file ties them together or checks that a file
        /// name is set when the feature is enabled.
        /// </summary>
        [Browsable(true)]
        public bool PreallocCapFileCopiedAfterRecording
        {
            set { _SetPreallocCapFileCopiedAfterRecording(m_VideoGrabber, value); }
            get { return _GetPreallocCapFileCopiedAfterRecording(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool PreallocCapFileEnabled
        {
            set { _SetPreallocCapFileEnabled(m_VideoGrabber, value); }
            get { return _GetPreallocCapFileEnabled(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool RecordingInNativeFormat
        {
            set { _SetRecordingInNativeFormat(m_VideoGrabber, value); }
            get { return _GetRecordingInNativeFormat(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool RecordingPauseCreatesNewFile
        {
            set { _SetRecordingPauseCreatesNewFile(m_VideoGrabber, value); }
            get { return _GetRecordingPauseCreatesNewFile(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool RecordingOnMotion_Enabled
        {
            set { _SetRecordingOnMotion_Enabled(m_VideoGrabber, value); }
            get { return _GetRecordingOnMotion_Enabled(m_VideoGrabber); }
        }

        /// <summary>
        /// From here the public name keeps an underscore after Reencoding, but the called function
        /// drops it (_SetReencodingIncludeAudioStream). Search for the function name without the
        /// underscore when tracing these into the rest of the class.
        /// </summary>
        [Browsable(true)]
        public bool Reencoding_IncludeAudioStream
        {
            set { _SetReencodingIncludeAudioStream(m_VideoGrabber, value); }
            get { return _GetReencodingIncludeAudioStream(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool Reencoding_IncludeVideoStream
        {
            set { _SetReencodingIncludeVideoStream(m_VideoGrabber, value); }
            get { return _GetReencodingIncludeVideoStream(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool Reencoding_UseAudioCompressor
        {
            set { _SetReencodingUseAudioCompressor(m_VideoGrabber, value); }
            get { return _GetReencodingUseAudioCompressor(m_VideoGrabber); }
        }

        /// <summary>
        /// Like the other Reencoding_ flags, this one is forwarded unchanged. Whether it conflicts
        /// with Reencoding_UseVideoCompressor or Reencoding_WMVOutput is not checked on the managed
        /// side.
        /// </summary>
        [Browsable(true)]
        public bool Reencoding_UseFrameGrabber
        {
            set { _SetReencodingUseFrameGrabber(m_VideoGrabber, value); }
            get { return _GetReencodingUseFrameGrabber(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool Reencoding_UseVideoCompressor
        {
            set { _SetReencodingUseVideoCompressor(m_VideoGrabber, value); }
            get { return _GetReencodingUseVideoCompressor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool Reencoding_WMVOutput
        {
            set { _SetReencodingWMVOutput(m_VideoGrabber, value); }
            get { return _GetReencodingWMVOutput(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool QuickDeviceInitialization
        {
            set { _SetQuickDeviceInitialization(m_VideoGrabber, value); }
            get { return _GetQuickDeviceInitialization(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool RawAudioSampleCapture
        {
            set { _SetRawAudioSampleCapture(m_VideoGrabber, value); }
            get { return _GetRawAudioSampleCapture(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool RawCaptureAsyncEvent
        {
            set { _SetRawCaptureAsyncEvent(m_VideoGrabber, value); }
            get { return _GetRawCaptureAsyncEvent(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool RawVideoSampleCapture
        {
            set { _SetRawVideoSampleCapture(m_VideoGrabber, value); }
            get { return _GetRawVideoSampleCapture(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool ScreenRecordingLayeredWindows
        {
            set { _SetScreenRecordingLayeredWindows(m_VideoGrabber, value); }
            get { return _GetScreenRecordingLayeredWindows(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool ScreenRecordingNonVisibleWindows
        {
            set { _SetScreenRecordingNonVisibleWindows(m_VideoGrabber, value); }
            get { return _GetScreenRecordingNonVisibleWindows(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool ScreenRecordingThroughClipboard
        {
            set { _SetScreenRecordingThroughClipboard(m_VideoGrabber, value); }
            get { return _GetScreenRecordingThroughClipboard(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool ScreenRecordingWithCursor
        {
            set { _SetScreenRecordingWithCursor(m_VideoGrabber, value); }
            get { return _GetScreenRecordingWithCursor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool SpeakerControl
        {
            set { _SetSpeakerControl(m_VideoGrabber, value); }
            get { return _GetSpeakerControl(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool StoreDeviceSettingsInRegistry
        {
            set { _SetStoreDeviceSettingsInRegistry(m_VideoGrabber, value); }
            get { return _GetStoreDeviceSettingsInRegistry(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool Synchronized
        {
            set { _SetSynchronized(m_VideoGrabber, value); }
            get { return _GetSynchronized(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool SyncCommands
        {
            set { _SetSyncCommands(m_VideoGrabber, value); }
            get { return _GetSyncCommands(m_VideoGrabber); }
        }

        /// <summary>
        /// The TextOverlay_ family uses the same naming split as Reencoding_. The public name has
        /// the underscore and the called functions do not, for example _SetTextOverlayEnabled.
        /// </summary>
        [Browsable(true)]
        public bool TextOverlay_Enabled
        {
            set { _SetTextOverlayEnabled(m_VideoGrabber, value); }
            get { return _GetTextOverlayEnabled(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool TextOverlay_Scrolling
        {
            set { _SetTextOverlayScrolling(m_VideoGrabber, value); }
            get { return _GetTextOverlayScrolling(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool TextOverlay_Shadow
        {
            set { _SetTextOverlayShadow(m_VideoGrabber, value); }
            get { return _GetTextOverlayShadow(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool TextOverlay_Transparent
        {
            set { _SetTextOverlayTransparent(m_VideoGrabber, value); }
            get { return _GetTextOverlayTransparent(m_VideoGrabber); }
        }

        /// <summary>
        /// This and the other bools pass a plain C# bool. Any conversion to another boolean form
        /// happens in the called function, not in this accessor.
        /// </summary>
        [Browsable(true)]
        public bool TranslateMouseCoordinates
        {
            set { _SetTranslateMouseCoordinates(m_VideoGrabber, value); }
            get { return _GetTranslateMouseCoordinates(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool TVUseFrequencyOverrides
        {
            set { _SetTVUseFrequencyOverrides(m_VideoGrabber, value); }
            get { return _GetTVUseFrequencyOverrides(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool UseClock
        {
            set { _SetUseClock(m_VideoGrabber, value); }
            get { return _GetUseClock(m_VideoGrabber); }
        }

        [Browsable(true)]
        public bool VideoControlSettings
        {
            set { _SetVideoControlSettings(m_VideoGrabber, value); }
            get { return _GetVideoControlSettings(m_VideoGrabber); }
        }


        #endregion

        #region Enum

        /// <summary>
        /// Enum properties pass the enum value itself. Because C# allows casting any integer of the
        /// underlying type to an enum, a value outside the declared members, such as
        /// (TLogoLayout)99, is forwarded unchecked.
        /// </summary>
        [Browsable(true)]
        public TLogoLayout LogoLayout
        {
            // No validation or mapping happens before the call. The enum member is handed over
            // exactly as received, so reordering or renumbering TLogoLayout members changes what
            // the grabber receives.
            set { _SetLogoLayout(m_VideoGrabber, value); }
            get { return _GetLogoLayout(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TMultiplexedRole MultiplexedRole
        {
            set { _SetMultiplexedRole(m_VideoGrabber, value); }
            get { return _GetMultiplexedRole(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TNetworkStreaming NetworkStreaming
        {
            set { _SetNetworkStreaming(m_VideoGrabber, value); }
            get { return _GetNetworkStreaming(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TNetworkStreamingType NetworkStreamingType
        {
            set { _SetNetworkStreamingType(m_VideoGrabber, value); }
            get { return _GetNetworkStreamingType(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TNotificationMethod NotificationMethod
        {
            set { _SetNotificationMethod(m_VideoGrabber, value); }
            get { return _GetNotificationMethod(m_VideoGrabber); }
        }

        /// <summary>
        /// The notification priority is typed TThreadPriority, a type separate from
        /// System.Threading.ThreadPriority. Passing a System.Threading value needs an explicit cast
        /// and is not converted here.
        /// </summary>
        [Browsable(true)]
        public TThreadPriority NotificationPriority
        {
            set { _SetNotificationPriority(m_VideoGrabber, value); }
            get { return _GetNotificationPriority(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TDVSize PlayerDVSize
        {
            set { _SetPlayerDVSize(m_VideoGrabber, value); }
            get { return _GetPlayerDVSize(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TRecordingMethod RecordingMethod
        {
            set { _SetRecordingMethod(m_VideoGrabber, value); }
            get { return _GetRecordingMethod(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TRecordingTimer RecordingTimer
        {
            set { _SetRecordingTimer(m_VideoGrabber, value); }
            get { return _GetRecordingTimer(m_VideoGrabber); }
        }

        /// <summary>
        /// Reencoding_Method reuses the TRecordingMethod type of RecordingMethod but goes through
        /// its own _SetReencodingMethod and _GetReencodingMethod pair. Setting one property
        /// therefore does not touch the other here.
        /// </summary>
        [Browsable(true)]
        public TRecordingMethod Reencoding_Method
        {
            set { _SetReencodingMethod(m_VideoGrabber, value); }
            get { return _GetReencodingMethod(m_VideoGrabber); }
        }

        /// <summary>
        /// The three cursor properties share the TCursors type yet each has its own function pair,
        /// so busy, video and normal cursors are stored separately.
        /// </summary>
        [Browsable(true)]
        public TCursors BusyCursor
        {
            set { _SetBusyCursor(m_VideoGrabber, value); }
            get { return _GetBusyCursor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TCursors VideoCursor
        {
            set { _SetVideoCursor(m_VideoGrabber, value); }
            get { return _GetVideoCursor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TCursors NormalCursor
        {
            set { _SetNormalCursor(m_VideoGrabber, value); }
            get { return _GetNormalCursor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TRawSampleCaptureLocation RawSampleCaptureLocation
        {
            set { _SetRawSampleCaptureLocation(m_VideoGrabber, value); }
            get { return _GetRawSampleCaptureLocation(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TRecordingSize RecordingSize
        {
            set { _SetRecordingSize(m_VideoGrabber, value); }
            get { return _GetRecordingSize(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TSynchronizationRole SynchronizationRole
        {
            set { _SetSynchronizationRole(m_VideoGrabber, value); }
            get { return _GetSynchronizationRole(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TSyncPreview SyncPreview
        {
            set { _SetSyncPreview(m_VideoGrabber, value); }
            get { return _GetSyncPreview(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TCardinalDirection TextOverlay_ShadowDirection
        {
            set { _SetTextOverlayShadowDirection(m_VideoGrabber, value); }
            get { return _GetTextOverlayShadowDirection(m_VideoGrabber); }
        }

        [Browsable(true)]
        public TTextOverlayAlign TextOverlay_Align
        {
            set { _SetTextOverlayAlign(m_VideoGrabber, value); }
            get { return _GetTextOverlayAlign(m_VideoGrabber); }
        }


        #endregion

        #region Int

        /// <summary>
        /// Both MixAudioSamples_ levels call the same _SetMixAudioSamplesLevel and
        /// _GetMixAudioSamplesLevel pair. The integer after m_VideoGrabber selects the source: 0
        /// here for the current source, and 1 in the next property for the external one.
        /// </summary>
        [Browsable(true)]
        public int MixAudioSamples_CurrentSourceLevel
        {
            // Worked case: setting MixAudioSamples_CurrentSourceLevel = 50 calls
            // _SetMixAudioSamplesLevel(m_VideoGrabber, 0, 50), and reading it calls
            // _GetMixAudioSamplesLevel(m_VideoGrabber, 0). The setter and getter must keep the
            // same index, or a write and a read would address different sources.
            set { _SetMixAudioSamplesLevel(m_VideoGrabber, 0, value); }
            get { return _GetMixAudioSamplesLevel(m_VideoGrabber, 0); }
        }

        [Browsable(true)]
        public int MixAudioSamples_ExternalSourceLevel
        {
            // Index 1 selects the external source. Swapping the 0 and 1 between these two
            // properties would silently exchange which level each name controls.
            set { _SetMixAudioSamplesLevel(m_VideoGrabber, 1, value); }
            get { return _GetMixAudioSamplesLevel(m_VideoGrabber, 1); }
        }

        /// <summary>
        /// Mosaic columns and lines are set separately, with no check that their product fits any
        /// number of sources. Zero or negative values go through unchanged.
        /// </summary>
        [Browsable(true)]
        public int Mixer_MosaicColumns
        {
            set { _SetMixer_MosaicColumns(m_VideoGrabber, value); }
            get { return _GetMixer_MosaicColumns(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int Mixer_MosaicLines
        {
            set { _SetMixer_MosaicLines(m_VideoGrabber, value); }
            get { return _GetMixer_MosaicLines(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int MotionDetector_ReduceCPULoad
        {
            set { _SetMotionDetector_ReduceCPULoad(m_VideoGrabber, value); }
            get { return _GetMotionDetector_ReduceCPULoad(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int MultiplexedSwitchDelay
        {
            // The two multiplex delays are plain ints with no unit conversion here. Whatever unit
            // the grabber expects is passed through as given.
            set { _SetMultiplexedSwitchDelay(m_VideoGrabber, value); }
            get { return _GetMultiplexedSwitchDelay(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int MultiplexedStabilizationDelay
        {
            set { _SetMultiplexedStabilizationDelay(m_VideoGrabber, value); }
            get { return _GetMultiplexedStabilizationDelay(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int Multiplexer
        {
            set { _SetMultiplexer(m_VideoGrabber, value); }
            get { return _GetMultiplexer(m_VideoGrabber); }
        }

        /// <summary>
        /// Ints are not range-checked in this file. Zero, negative and very large values reach the
        /// _Set function as given, so any limits lie outside these accessors.
        /// </summary>
        [Browsable(true)]
        public int NotificationSleepTime
        {
            set { _SetNotificationSleepTime(m_VideoGrabber, value); }
            get { return _GetNotificationSleepTime(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int PlayerFastSeekSpeedRatio
        {
            set { _SetPlayerFastSeekSpeedRatio(m_VideoGrabber, value); }
            get { return _GetPlayerFastSeekSpeedRatio(m_VideoGrabber); }
        }

        /// <summary>
        /// The size is an int taken to be in megabytes by its name. No multiplication happens here,
        /// so 512 is passed as 512, not as a byte count.
        /// </summary>
        [Browsable(true)]
        public int PreallocCapFileSizeInMB
        {
            set { _SetPreallocCapFileSizeInMB(m_VideoGrabber, value); }
            get { return _GetPreallocCapFileSizeInMB(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int PreviewZoomSize
        {
            set { _SetPreviewZoomSize(m_VideoGrabber, value); }
            get { return _GetPreviewZoomSize(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int RecordingAudioBitRate
        {
            set { _SetRecordingAudioBitRate(m_VideoGrabber, value); }
            get { return _GetRecordingAudioBitRate(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int RecordingVideoBitRate
        {
            set { _SetRecordingVideoBitRate(m_VideoGrabber, value); }
            get { return _GetRecordingVideoBitRate(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int RecordingTimerInterval
        {
            set { _SetRecordingTimerInterval(m_VideoGrabber, value); }
            get { return _GetRecordingTimerInterval(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int RecordingOnMotion_NoMotionPauseDelayMs
        {
            // This is the only int property whose name states its unit (milliseconds). The value
            // is forwarded without conversion, so 3000 reaches the grabber as 3000.
            set { _SetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber, value); }
            get { return _GetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int ScreenRecordingMonitor
        {
            set { _SetScreenRecordingMonitor(m_VideoGrabber, value); }
            get { return _GetScreenRecordingMonitor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int TextOverlay_Left
        {
            set { _SetTextOverlayLeft(m_VideoGrabber, value); }
            get { return _GetTextOverlayLeft(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int TextOverlay_Top
        {
            set { _SetTextOverlayTop(m_VideoGrabber, value); }
            get { return _GetTextOverlayTop(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int TextOverlay_Right
        {
            set { _SetTextOverlayRight(m_VideoGrabber, value); }
            get { return _GetTextOverlayRight(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int TextOverlay_ScrollingSpeed
        {
            set { _SetTextOverlayScrollingSpeed(m_VideoGrabber, value); }
            get { return _GetTextOverlayScrollingSpeed(m_VideoGrabber); }
        }

        /// <summary>
        /// The three text-overlay colors are plain ints, not System.Drawing.Color. A caller holding
        /// a Color must pack it into an int in the form the _SetTextOverlay color functions take,
        /// since no conversion happens here.
        /// </summary>
        [Browsable(true)]
        public int TextOverlay_ShadowColor
        {
            set { _SetTextOverlayShadowColor(m_VideoGrabber, value); }
            get { return _GetTextOverlayShadowColor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int TextOverlay_BkColor
        {
            set { _SetTextOverlayBkColor(m_VideoGrabber, value); }
            get { return _GetTextOverlayBkColor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int TextOverlay_FontColor
        {
            set { _SetTextOverlayFontColor(m_VideoGrabber, value); }
            get { return _GetTextOverlayFontColor(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int TunerFrequency
        {
            set { _SetTunerFrequency(m_VideoGrabber, value); }
            get { return _GetTunerFrequency(m_VideoGrabber); }
        }

        /// <summary>
        /// The device is chosen by an int handed straight to _SetVideoDevice. This accessor does
        /// not check that the number matches an existing device.
        /// </summary>
        [Browsable(true)]
        public int VideoDevice
        {
            set { _SetVideoDevice(m_VideoGrabber, value); }
            get { return _GetVideoDevice(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int VideoCompression_DataRate
        {
            set { _SetVideoCompression_DataRate(m_VideoGrabber, value); }
            get { return _GetVideoCompression_DataRate(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int VideoCompression_KeyFrameRate
        {
            set { _SetVideoCompression_KeyFrameRate(m_VideoGrabber, value); }
            get { return _GetVideoCompression_KeyFrameRate(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int VideoCompression_PFramesPerKeyFrame
        {
            set { _SetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber, value); }
            get { return _GetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int VideoCompression_WindowSize
        {
            set { _SetVideoCompression_WindowSize(m_VideoGrabber, value); }
            get { return _GetVideoCompression_WindowSize(m_VideoGrabber); }
        }

        [Browsable(true)]
        public int VideoCompressor
        {
            set { _SetVideoCompressor(m_VideoGrabber, value); }
            get { return _GetVideoCompressor(m_VideoGrabber); }
        }

        /// <summary>
        /// VideoFormat, like VideoDevice and VideoCompressor, is an int selector with no lookup or
        /// bounds check on the managed side.
        /// </summary>
        [Browsable(true)]
        public int VideoFormat
        {
            set { _SetVideoFormat(m_VideoGrabber, value); }
            get { return _GetVideoFormat(m_VideoGrabber); }
        }

        #endregion

        #region Long

        /// <summary>
        /// The re-encoding range is exposed twice, as times and as frames, through four separate
        /// long properties. Nothing here keeps start before stop or keeps the time and frame forms
        /// consistent.
        /// </summary>
        [Browsable(true)]
        public long Reencoding_StartTime
        {
            // The value is a 64-bit long and is passed without narrowing. A large value cannot
            // overflow in this accessor, and what fits depends only on the called function.
            set { _SetReencodingStartTime(m_VideoGrabber, value); }
            get { return _GetReencodingStartTime(m_VideoGrabber); }
        }

        [Browsable(true)]
        public long Reencoding_StartFrame
        {
            set { _SetReencodingStartFrame(m_VideoGrabber, value); }
            get { return _GetReencodingStartFrame(m_VideoGrabber); }
        }

        [Browsable(true)]
        public long Reencoding_StopTime
        {
            set { _SetReencodingStopTime(m_VideoGrabber, value); }
            get { return _GetReencodingStopTime(m_VideoGrabber); }
        }

        /// <summary>
        /// Stop frame pairs with Reencoding_StartFrame, but each is written on its own. A caller
        /// setting both must keep the pair ordered.
        /// </summary>
        [Browsable(true)]
        public long Reencoding_StopFrame
        {
            set { _SetReencodingStopFrame(m_VideoGrabber, value); }
            get { return _GetReencodingStopFrame(m_VideoGrabber); }
        }


        #endregion

        #region String

        /// <summary>
        /// String properties are asymmetric. The setter passes the managed string directly, while
        /// the getter takes what _GetMotionDetector_Grid returns and converts it with IntPtToStr
        /// before returning.
        /// </summary>
        [Browsable(true)]
        public string MotionDetector_Grid
        {
            // A null or empty string is forwarded unchanged, because this setter adds no check.
            // How the grabber treats it is decided by _SetMotionDetector_Grid.
            set { _SetMotionDetector_Grid(m_VideoGrabber, value); }
            // The getter's result is only as fresh as the call. The string is rebuilt through
            // IntPtToStr on every read, so callers that read it often get a new string each time.
            get { return IntPtToStr(_GetMotionDetector_Grid(m_VideoGrabber)); }
        }

        [Browsable(true)]
        public string PlayerFileName
        {
            set { _SetPlayerFileName(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetPlayerFileName(m_VideoGrabber)); }
        }

        [Browsable(true)]
        public string PlayerForcedCodec
        {
            set { _SetPlayerForcedCodec(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetPlayerForcedCodec(m_VideoGrabber)); }
        }

        [Browsable(true)]
        public string PreallocCapFileName
        {
            set { _SetPreallocCapFileName(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetPreallocCapFileName(m_VideoGrabber)); }
        }

        /// <summary>
        /// Setting the file name only stores it through _SetRecordingFileName. Nothing here
        /// creates, opens or validates the path.
        /// </summary>
        [Browsable(true)]
        public string RecordingFileName
        {
            set { _SetRecordingFileName(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetRecordingFileName(m_VideoGrabber)); }
        }

        [Browsable(true)]
        public string Reencoding_NewVideoClip
        {
            set { _SetReencodingNewVideoClip(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetReencodingNewVideoClip(m_VideoGrabber)); }
        }

        [Browsable(true)]
        public string Reencoding_SourceVideoClip
        {
            set { _SetReencodingSourceVideoClip(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetReencodingSourceVideoClip(m_VideoGrabber)); }
        }

        /// <summary>
        /// StoragePath is forwarded as given, with no trailing separator added or removed. Code
        /// that combines it with a file name must handle separators itself.
        /// </summary>
        [Browsable(true)]
        public string StoragePath
        {
            set { _SetStoragePath(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetStoragePath(m_VideoGrabber)); }
        }

        [Browsable(true)]
        public string TextOverlay_String
        {
            set { _SetTextOverlayString(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetTextOverlayString(m_VideoGrabber)); }
        }

        [Browsable(true)]
        public string ThirdPartyDeinterlacer
        {
            set { _SetThirdPartyDeinterlacer(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetThirdPartyDeinterlacer(m_VideoGrabber)); }
        }

        /// <summary>
        /// Version has a setter as well as a getter, both routed through _SetVersion and
        /// _GetVersion. Writing it therefore reaches the grabber like any other string property.
        /// </summary>
        [Browsable(true)]
        public string Version
        {
            set { _SetVersion(m_VideoGrabber, value); }
            get { return IntPtToStr(_GetVersion(m_VideoGrabber)); }
        }

        #endregion

        #region Double

        /// <summary>
        /// Doubles are forwarded without rounding or clamping. A value such as 0.5 reaches the
        /// grabber as 0.5, and NaN or infinity would be passed through as well.
        /// </summary>
        [Browsable(true)]
        public double MotionDetector_MaxDetectionsPerSecond
        {
            set { _SetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber, value); }
            get { return _GetMotionDetector_MaxDetectionsPerSecond(m_VideoGrabber); }
        }

        [Browsable(true)]
        public double PlayerRefreshPausedDisplayFrameRate
        {
            set { _SetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber, value); }
            get { return _GetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber); }
        }

        /// <summary>
        /// The speed ratio is a double rather than the int used by PlayerFastSeekSpeedRatio. The
        /// two are separate settings with separate function pairs.
        /// </summary>
        [Browsable(true)]
        public double PlayerSpeedRatio
        {
            set { _SetPlayerSpeedRatio(m_VideoGrabber, value); }
            get { return _GetPlayerSpeedRatio(m_VideoGrabber); }
        }

        [Browsable(true)]
        public double RecordingOnMotion_MotionThreshold
        {
            set { _SetRecordingOnMotion_MotionThreshold(m_VideoGrabber, value); }
            get { return _GetRecordingOnMotion_MotionThreshold(m_VideoGrabber); }
        }

        /// <summary>
        /// Quality is the only double in the VideoCompression_ group. The other compression
        /// settings above are ints, so mixing them up fails to compile rather than converting
        /// silently.
        /// </summary>
        [Browsable(true)]
        public double VideoCompression_Quality
        {
            set { _SetVideoCompression_Quality(m_VideoGrabber, value); }
            get { return _GetVideoCompression_Quality(m_VideoGrabber); }
        }

        #endregion

        #endregion
    }
}
