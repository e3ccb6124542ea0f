/*
 * Exposes a block of the grabber's settings as .NET properties, each one a pass-through to a
 * paired _GetX and _SetX function that takes the m_VideoGrabber handle as its first argument. No
 * property here keeps a field or checks its value. Reads and writes go straight through, so the
 * object behind m_VideoGrabber holds all the state and every accessor in this file shares it.
 * String getters route the returned value through IntPtToStr before handing it back, while string
 * setters pass the managed string on unchanged. The closing region declares private events, some
 * typed as plain EventHandler and the rest as dedicated delegate types.
 */
using System;
using System.Windows.Forms;

namespace VidGrabNoForm
{
    public partial class VideoGrabber : MarshalByRefObject, IDisposable
    {
        #region Properties

        /// <summary>
        /// This is the shape of every property below. The getter returns whatever
        /// _GetX(m_VideoGrabber) gives back, and the setter calls _SetX(m_VideoGrabber, value).
        /// Nothing is cached in this class, so a read right after a write reports what the
        /// underlying object holds, and nothing here makes it equal the value just written.
        /// </summary>
        public Boolean PlayerRefreshPausedDisplay {
            get {
                return _GetPlayerRefreshPausedDisplay(m_VideoGrabber);
            }
            set {
                _SetPlayerRefreshPausedDisplay(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The value crosses as a Double with no range check in this wrapper. Zero, a negative
        /// number or NaN is forwarded exactly as given.
        /// </summary>
        public Double PlayerRefreshPausedDisplayFrameRate {
            get {
                return _GetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber);
            }
            set {
                _SetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The class derives from MarshalByRefObject, so a caller in another application domain
        /// reaches it through a proxy. There, each get or set here becomes one cross-domain call. A
        /// loop that reads PlayerSpeedRatio ten times makes ten calls, because no copy is kept
        /// locally.
        /// </summary>
        public Double PlayerSpeedRatio {
            get {
                return _GetPlayerSpeedRatio(m_VideoGrabber);
            }
            set {
                _SetPlayerSpeedRatio(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean pass-through with no side effects in this class beyond the single _Set call.
        /// </summary>
        public Boolean PlayerTrackBarSynchrone {
            get {
                return _GetPlayerTrackBarSynchrone(m_VideoGrabber);
            }
            set {
                _SetPlayerTrackBarSynchrone(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The four PreallocCapFile settings are forwarded independently, the moment each is
        /// assigned. This wrapper enforces no order or consistency among them, so whether enabling
        /// before naming matters is decided entirely on the other side.
        /// </summary>
        public Boolean PreallocCapFileCopiedAfterRecording {
            get {
                return _GetPreallocCapFileCopiedAfterRecording(m_VideoGrabber);
            }
            set {
                _SetPreallocCapFileCopiedAfterRecording(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Flipping this flag here does not touch PreallocCapFileName or PreallocCapFileSizeInMB.
        /// Each of those keeps whatever the underlying object last stored.
        /// </summary>
        public Boolean PreallocCapFileEnabled {
            get {
                return _GetPreallocCapFileEnabled(m_VideoGrabber);
            }
            set {
                _SetPreallocCapFileEnabled(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// For string properties, the getter does not return the _Get result directly. It passes
        /// that result through IntPtToStr, defined elsewhere in the class, and returns the
        /// converted String. The setter hands value to _SetPreallocCapFileName as is, so an
        /// assigned null is passed on as null rather than turned into an empty string here.
        /// </summary>
        public String PreallocCapFileName {
            get {
                return IntPtToStr(_GetPreallocCapFileName(m_VideoGrabber));
            }
            set {
                _SetPreallocCapFileName(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// An Int32 forwarded without validation. Zero or a negative size reaches
        /// _SetPreallocCapFileSizeInMB unchanged, and any rejection has to come from there.
        /// </summary>
        public Int32 PreallocCapFileSizeInMB {
            get {
                return _GetPreallocCapFileSizeInMB(m_VideoGrabber);
            }
            set {
                _SetPreallocCapFileSizeInMB(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The integer code is forwarded as is. This wrapper does not map it to or from any enum.
        /// </summary>
        public Int32 PreviewZoomSize {
            get {
                return _GetPreviewZoomSize(m_VideoGrabber);
            }
            set {
                _SetPreviewZoomSize(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// There is no range check on the audio bit rate here. For example, assigning 0 calls
        /// _SetRecordingAudioBitRate(m_VideoGrabber, 0) directly.
        /// </summary>
        public Int32 RecordingAudioBitRate {
            get {
                return _GetRecordingAudioBitRate(m_VideoGrabber);
            }
            set {
                _SetRecordingAudioBitRate(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The video bit rate is handled the same way as the audio one: an unchecked Int32 sent
        /// straight to its _Set call.
        /// </summary>
        public Int32 RecordingVideoBitRate {
            get {
                return _GetRecordingVideoBitRate(m_VideoGrabber);
            }
            set {
                _SetRecordingVideoBitRate(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Follows the string pattern: IntPtToStr converts on read, and the managed string goes
        /// through untouched on write.
        /// </summary>
        public String RecordingFileName {
            get {
                return IntPtToStr(_GetRecordingFileName(m_VideoGrabber));
            }
            set {
                _SetRecordingFileName(m_VideoGrabber, value);
            }
        }

        public Boolean RecordingInNativeFormat {
            get {
                return _GetRecordingInNativeFormat(m_VideoGrabber);
            }
            set {
                _SetRecordingInNativeFormat(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Enum properties pass the enum type through directly. C# lets an enum variable hold an
        /// undefined number, and this setter does not call Enum.IsDefined. So (TRecordingMethod)99
        /// would be forwarded unchanged to _SetRecordingMethod.
        /// </summary>
        public TRecordingMethod RecordingMethod {
            get {
                return _GetRecordingMethod(m_VideoGrabber);
            }
            set {
                _SetRecordingMethod(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean forwarded on its own. It has no link in this code to RecordingFileName or
        /// RecordingMethod.
        /// </summary>
        public Boolean RecordingPauseCreatesNewFile {
            get {
                return _GetRecordingPauseCreatesNewFile(m_VideoGrabber);
            }
            set {
                _SetRecordingPauseCreatesNewFile(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// RecordingOnMotion_Enabled, RecordingOnMotion_MotionThreshold and
        /// RecordingOnMotion_NoMotionPauseDelayMs keep the underscore in their _Get and _Set
        /// function names. Reencoding_, TextOverlay_ and VideoProcessing_ members drop it, so
        /// searching for the paired function needs the exact spelling used in each getter.
        /// </summary>
        public Boolean RecordingOnMotion_Enabled {
            get {
                return _GetRecordingOnMotion_Enabled(m_VideoGrabber);
            }
            set {
                _SetRecordingOnMotion_Enabled(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The threshold is a Double with no clamping here. A value outside whatever range the
        /// other side accepts still reaches _SetRecordingOnMotion_MotionThreshold.
        /// </summary>
        public Double RecordingOnMotion_MotionThreshold {
            get {
                return _GetRecordingOnMotion_MotionThreshold(m_VideoGrabber);
            }
            set {
                _SetRecordingOnMotion_MotionThreshold(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// TRecordingTimer is forwarded as an enum. The interval that goes with it is a separate
        /// property and a separate call.
        /// </summary>
        public TRecordingTimer RecordingTimer {
            get {
                return _GetRecordingTimer(m_VideoGrabber);
            }
            set {
                _SetRecordingTimer(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The interval is stored through its own _Set call. Changing it does not resend
        /// RecordingTimer, and changing RecordingTimer does not resend it.
        /// </summary>
        public Int32 RecordingTimerInterval {
            get {
                return _GetRecordingTimerInterval(m_VideoGrabber);
            }
            set {
                _SetRecordingTimerInterval(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// This member sits apart from the other two RecordingOnMotion_ properties but follows the
        /// same rule: an unchecked Int32 forwarded as is.
        /// </summary>
        public Int32 RecordingOnMotion_NoMotionPauseDelayMs {
            get {
                return _GetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber);
            }
            set {
                _SetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The public name carries an underscore that the function name lacks:
        /// Reencoding_NewVideoClip maps to _GetReencodingNewVideoClip and
        /// _SetReencodingNewVideoClip. The getter converts its result through IntPtToStr like the
        /// other string properties.
        /// </summary>
        public String Reencoding_NewVideoClip {
            get {
                return IntPtToStr(_GetReencodingNewVideoClip(m_VideoGrabber));
            }
            set {
                _SetReencodingNewVideoClip(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The source clip string uses the same asymmetric pattern. The read is converted by
        /// IntPtToStr, and the write is passed unchanged.
        /// </summary>
        public String Reencoding_SourceVideoClip {
            get {
                return IntPtToStr(_GetReencodingSourceVideoClip(m_VideoGrabber));
            }
            set {
                _SetReencodingSourceVideoClip(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// BusyCursor, VideoCursor and NormalCursor share the TCursors type but each has its own
        /// pair of functions. Setting one leaves the other two as they were on the underlying
        /// object.
        /// </summary>
        public TCursors BusyCursor {
            get {
                return _GetBusyCursor(m_VideoGrabber);
            }
            set {
                _SetBusyCursor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// An independent TCursors pass-through, with no relation in this code to BusyCursor or
        /// NormalCursor.
        /// </summary>
        public TCursors VideoCursor {
            get {
                return _GetVideoCursor(m_VideoGrabber);
            }
            set {
                _SetVideoCursor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The third cursor setting, forwarded through _GetNormalCursor and _SetNormalCursor with
        /// no interaction with the other two.
        /// </summary>
        public TCursors NormalCursor {
            get {
                return _GetNormalCursor(m_VideoGrabber);
            }
            set {
                _SetNormalCursor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Start and stop are each set by time and by frame, all as Int64 through four separate
        /// calls. This wrapper checks neither that start is below stop nor which pair is in use.
        /// For example, a start time of 5000 with a stop time of 1000 is forwarded without
        /// complaint.
        /// </summary>
        public Int64 Reencoding_StartTime {
            get {
                return _GetReencodingStartTime(m_VideoGrabber);
            }
            set {
                _SetReencodingStartTime(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The frame-based start value goes to its own function. Setting it does not clear
        /// Reencoding_StartTime here.
        /// </summary>
        public Int64 Reencoding_StartFrame {
            get {
                return _GetReencodingStartFrame(m_VideoGrabber);
            }
            set {
                _SetReencodingStartFrame(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The stop time is forwarded unchecked, independently of Reencoding_StartTime.
        /// </summary>
        public Int64 Reencoding_StopTime {
            get {
                return _GetReencodingStopTime(m_VideoGrabber);
            }
            set {
                _SetReencodingStopTime(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The stop frame is forwarded unchecked, independently of Reencoding_StartFrame.
        /// </summary>
        public Int64 Reencoding_StopFrame {
            get {
                return _GetReencodingStopFrame(m_VideoGrabber);
            }
            set {
                _SetReencodingStopFrame(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The audio and video include flags are separate. Both can be set false through this class
        /// with no error raised here.
        /// </summary>
        public Boolean Reencoding_IncludeAudioStream {
            get {
                return _GetReencodingIncludeAudioStream(m_VideoGrabber);
            }
            set {
                _SetReencodingIncludeAudioStream(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The counterpart of Reencoding_IncludeAudioStream, stored through its own pair of calls.
        /// </summary>
        public Boolean Reencoding_IncludeVideoStream {
            get {
                return _GetReencodingIncludeVideoStream(m_VideoGrabber);
            }
            set {
                _SetReencodingIncludeVideoStream(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// This property uses the same TRecordingMethod type as RecordingMethod but calls a
        /// different pair of functions. As far as this code shows, the two are independent
        /// settings.
        /// </summary>
        public TRecordingMethod Reencoding_Method {
            get {
                return _GetReencodingMethod(m_VideoGrabber);
            }
            set {
                _SetReencodingMethod(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The Reencoding_Use* and Reencoding_WMVOutput flags are four independent Booleans. This
        /// class does not combine or check them against each other.
        /// </summary>
        public Boolean Reencoding_UseAudioCompressor {
            get {
                return _GetReencodingUseAudioCompressor(m_VideoGrabber);
            }
            set {
                _SetReencodingUseAudioCompressor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Another independent re-encoding flag, forwarded on assignment.
        /// </summary>
        public Boolean Reencoding_UseFrameGrabber {
            get {
                return _GetReencodingUseFrameGrabber(m_VideoGrabber);
            }
            set {
                _SetReencodingUseFrameGrabber(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Forwarded through _SetReencodingUseVideoCompressor. It does not change VideoCompressor,
        /// which has its own calls further down.
        /// </summary>
        public Boolean Reencoding_UseVideoCompressor {
            get {
                return _GetReencodingUseVideoCompressor(m_VideoGrabber);
            }
            set {
                _SetReencodingUseVideoCompressor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A plain Boolean pass-through, with the underscore dropped in the function name as in the
        /// rest of the Reencoding_ group.
        /// </summary>
        public Boolean Reencoding_WMVOutput {
            get {
                return _GetReencodingWMVOutput(m_VideoGrabber);
            }
            set {
                _SetReencodingWMVOutput(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// A Boolean forwarded at once. Any effect depends on when the underlying object reads it,
        /// which is not governed here.
        /// </summary>
        public Boolean QuickDeviceInitialization {
            get {
                return _GetQuickDeviceInitialization(m_VideoGrabber);
            }
            set {
                _SetQuickDeviceInitialization(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// RawAudioSampleCapture, RawCaptureAsyncEvent, RawSampleCaptureLocation and
        /// RawVideoSampleCapture are four separate settings. Enabling audio capture here does not
        /// enable video, and the reverse is also true.
        /// </summary>
        public Boolean RawAudioSampleCapture {
            get {
                return _GetRawAudioSampleCapture(m_VideoGrabber);
            }
            set {
                _SetRawAudioSampleCapture(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean pass-through, unrelated in this code to the capture flags around it except by
        /// name.
        /// </summary>
        public Boolean RawCaptureAsyncEvent {
            get {
                return _GetRawCaptureAsyncEvent(m_VideoGrabber);
            }
            set {
                _SetRawCaptureAsyncEvent(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The TRawSampleCaptureLocation enum is passed through unchecked, like the other enum
        /// properties.
        /// </summary>
        public TRawSampleCaptureLocation RawSampleCaptureLocation {
            get {
                return _GetRawSampleCaptureLocation(m_VideoGrabber);
            }
            set {
                _SetRawSampleCaptureLocation(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The video counterpart of RawAudioSampleCapture, stored through its own calls.
        /// </summary>
        public Boolean RawVideoSampleCapture {
            get {
                return _GetRawVideoSampleCapture(m_VideoGrabber);
            }
            set {
                _SetRawVideoSampleCapture(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// TRecordingSize is forwarded as an enum. It is distinct from VideoSize, which is an Int32
        /// with its own functions.
        /// </summary>
        public TRecordingSize RecordingSize {
            get {
                return _GetRecordingSize(m_VideoGrabber);
            }
            set {
                _SetRecordingSize(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The ScreenRecording flags below are independent Booleans. Setting one leaves the others
        /// unchanged here.
        /// </summary>
        public Boolean ScreenRecordingLayeredWindows {
            get {
                return _GetScreenRecordingLayeredWindows(m_VideoGrabber);
            }
            set {
                _SetScreenRecordingLayeredWindows(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// An Int32 forwarded without a bounds check. A negative or too-large index reaches
        /// _SetScreenRecordingMonitor as given.
        /// </summary>
        public Int32 ScreenRecordingMonitor {
            get {
                return _GetScreenRecordingMonitor(m_VideoGrabber);
            }
            set {
                _SetScreenRecordingMonitor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// An independent ScreenRecording flag, forwarded on assignment.
        /// </summary>
        public Boolean ScreenRecordingNonVisibleWindows {
            get {
                return _GetScreenRecordingNonVisibleWindows(m_VideoGrabber);
            }
            set {
                _SetScreenRecordingNonVisibleWindows(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Forwarded as is. This wrapper makes no use of the clipboard itself.
        /// </summary>
        public Boolean ScreenRecordingThroughClipboard {
            get {
                return _GetScreenRecordingThroughClipboard(m_VideoGrabber);
            }
            set {
                _SetScreenRecordingThroughClipboard(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The last ScreenRecording flag, which also goes straight to its _Set call.
        /// </summary>
        public Boolean ScreenRecordingWithCursor {
            get {
                return _GetScreenRecordingWithCursor(m_VideoGrabber);
            }
            set {
                _SetScreenRecordingWithCursor(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// A Boolean pass-through with no further logic in this class.
        /// </summary>
        public Boolean SpeakerControl {
            get {
                return _GetSpeakerControl(m_VideoGrabber);
            }
            set {
                _SetSpeakerControl(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A string property: the getter converts through IntPtToStr, and the setter forwards the
        /// managed string, null included.
        /// </summary>
        public String StoragePath {
            get {
                return IntPtToStr(_GetStoragePath(m_VideoGrabber));
            }
            set {
                _SetStoragePath(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Forwarded as a Boolean only. Nothing in this class reads or writes the registry.
        /// </summary>
        public Boolean StoreDeviceSettingsInRegistry {
            get {
                return _GetStoreDeviceSettingsInRegistry(m_VideoGrabber);
            }
            set {
                _SetStoreDeviceSettingsInRegistry(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The TSynchronizationRole enum goes through unchecked. It is a separate value from the
        /// Synchronized flag below.
        /// </summary>
        public TSynchronizationRole SynchronizationRole {
            get {
                return _GetSynchronizationRole(m_VideoGrabber);
            }
            set {
                _SetSynchronizationRole(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Synchronized, SyncCommands and SyncPreview are each set through their own function. This
        /// wrapper does not require SynchronizationRole to be set first.
        /// </summary>
        public Boolean Synchronized {
            get {
                return _GetSynchronized(m_VideoGrabber);
            }
            set {
                _SetSynchronized(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// An independent Boolean, forwarded on assignment.
        /// </summary>
        public Boolean SyncCommands {
            get {
                return _GetSyncCommands(m_VideoGrabber);
            }
            set {
                _SetSyncCommands(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// TSyncPreview is forwarded as an enum with no Enum.IsDefined check.
        /// </summary>
        public TSyncPreview SyncPreview {
            get {
                return _GetSyncPreview(m_VideoGrabber);
            }
            set {
                _SetSyncPreview(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// TextOverlay_ members drop the underscore in their function names. For example,
        /// TextOverlay_Enabled calls _GetTextOverlayEnabled and _SetTextOverlayEnabled.
        /// </summary>
        public Boolean TextOverlay_Enabled {
            get {
                return _GetTextOverlayEnabled(m_VideoGrabber);
            }
            set {
                _SetTextOverlayEnabled(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Left, Top and Right are separate Int32 values. This class checks neither that Left is
        /// below Right nor that any value is non-negative.
        /// </summary>
        public Int32 TextOverlay_Left {
            get {
                return _GetTextOverlayLeft(m_VideoGrabber);
            }
            set {
                _SetTextOverlayLeft(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The top position is forwarded as is, independently of the other coordinates.
        /// </summary>
        public Int32 TextOverlay_Top {
            get {
                return _GetTextOverlayTop(m_VideoGrabber);
            }
            set {
                _SetTextOverlayTop(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The right position is forwarded as is. A Right smaller than TextOverlay_Left is not
        /// rejected here.
        /// </summary>
        public Int32 TextOverlay_Right {
            get {
                return _GetTextOverlayRight(m_VideoGrabber);
            }
            set {
                _SetTextOverlayRight(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The scrolling flag and the scrolling speed below are set through separate calls.
        /// Changing one does not resend the other.
        /// </summary>
        public Boolean TextOverlay_Scrolling {
            get {
                return _GetTextOverlayScrolling(m_VideoGrabber);
            }
            set {
                _SetTextOverlayScrolling(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The speed is an unchecked Int32. Zero or a negative value goes through unchanged.
        /// </summary>
        public Int32 TextOverlay_ScrollingSpeed {
            get {
                return _GetTextOverlayScrollingSpeed(m_VideoGrabber);
            }
            set {
                _SetTextOverlayScrollingSpeed(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The shadow flag, color and direction are three independent settings, with no defaulting
        /// between them in this class.
        /// </summary>
        public Boolean TextOverlay_Shadow {
            get {
                return _GetTextOverlayShadow(m_VideoGrabber);
            }
            set {
                _SetTextOverlayShadow(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Colors in this file are plain Int32 values. No conversion from System.Drawing.Color
        /// happens here, so callers must supply the integer form the underlying object expects.
        /// </summary>
        public Int32 TextOverlay_ShadowColor {
            get {
                return _GetTextOverlayShadowColor(m_VideoGrabber);
            }
            set {
                _SetTextOverlayShadowColor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// TCardinalDirection is forwarded directly, like the other enum properties.
        /// </summary>
        public TCardinalDirection TextOverlay_ShadowDirection {
            get {
                return _GetTextOverlayShadowDirection(m_VideoGrabber);
            }
            set {
                _SetTextOverlayShadowDirection(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The background color is another raw Int32, with the same caller-supplied encoding as
        /// TextOverlay_ShadowColor.
        /// </summary>
        public Int32 TextOverlay_BkColor {
            get {
                return _GetTextOverlayBkColor(m_VideoGrabber);
            }
            set {
                _SetTextOverlayBkColor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// TTextOverlayAlign is passed through unchecked.
        /// </summary>
        public TTextOverlayAlign TextOverlay_Align {
            get {
                return _GetTextOverlayAlign(m_VideoGrabber);
            }
            set {
                _SetTextOverlayAlign(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The font color is a raw Int32, forwarded without conversion.
        /// </summary>
        public Int32 TextOverlay_FontColor {
            get {
                return _GetTextOverlayFontColor(m_VideoGrabber);
            }
            set {
                _SetTextOverlayFontColor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The overlay text follows the string pattern: IntPtToStr on read, and the unchanged
        /// managed string on write.
        /// </summary>
        public String TextOverlay_String {
            get {
                return IntPtToStr(_GetTextOverlayString(m_VideoGrabber));
            }
            set {
                _SetTextOverlayString(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean forwarded at once, independent of TextOverlay_BkColor in this code.
        /// </summary>
        public Boolean TextOverlay_Transparent {
            get {
                return _GetTextOverlayTransparent(m_VideoGrabber);
            }
            set {
                _SetTextOverlayTransparent(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// A string property using IntPtToStr on read. The assigned string is forwarded without any
        /// lookup here.
        /// </summary>
        public String ThirdPartyDeinterlacer {
            get {
                return IntPtToStr(_GetThirdPartyDeinterlacer(m_VideoGrabber));
            }
            set {
                _SetThirdPartyDeinterlacer(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean pass-through with no coordinate handling in this class.
        /// </summary>
        public Boolean TranslateMouseCoordinates {
            get {
                return _GetTranslateMouseCoordinates(m_VideoGrabber);
            }
            set {
                _SetTranslateMouseCoordinates(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The override flag and TunerFrequency are separate. Setting the frequency does not turn
        /// the flag on.
        /// </summary>
        public Boolean TVUseFrequencyOverrides {
            get {
                return _GetTVUseFrequencyOverrides(m_VideoGrabber);
            }
            set {
                _SetTVUseFrequencyOverrides(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The frequency is an Int32 with no range check before _SetTunerFrequency.
        /// </summary>
        public Int32 TunerFrequency {
            get {
                return _GetTunerFrequency(m_VideoGrabber);
            }
            set {
                _SetTunerFrequency(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Forwarded as a Boolean, with nothing else done here.
        /// </summary>
        public Boolean UseClock {
            get {
                return _GetUseClock(m_VideoGrabber);
            }
            set {
                _SetUseClock(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Both accessors forward like every other string property. The getter converts through
        /// IntPtToStr, and the setter hands the string to _SetVersion unchanged.
        /// </summary>
        public String Version {
            get {
                return IntPtToStr(_GetVersion(m_VideoGrabber));
            }
            set {
                _SetVersion(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A device index as Int32, forwarded without a bounds check. VideoInput, VideoFormat and
        /// VideoSubtype are each set through separate calls.
        /// </summary>
        public Int32 VideoDevice {
            get {
                return _GetVideoDevice(m_VideoGrabber);
            }
            set {
                _SetVideoDevice(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The VideoCompression_ members keep the underscore in their function names. Each is an
        /// independent value with no cross-check here.
        /// </summary>
        public Int32 VideoCompression_DataRate {
            get {
                return _GetVideoCompression_DataRate(m_VideoGrabber);
            }
            set {
                _SetVideoCompression_DataRate(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The key frame rate is an unchecked Int32, forwarded as is.
        /// </summary>
        public Int32 VideoCompression_KeyFrameRate {
            get {
                return _GetVideoCompression_KeyFrameRate(m_VideoGrabber);
            }
            set {
                _SetVideoCompression_KeyFrameRate(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Forwarded unchecked. Its relation to VideoCompression_KeyFrameRate is not enforced here.
        /// </summary>
        public Int32 VideoCompression_PFramesPerKeyFrame {
            get {
                return _GetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber);
            }
            set {
                _SetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The quality value is a Double forwarded without clamping.
        /// </summary>
        public Double VideoCompression_Quality {
            get {
                return _GetVideoCompression_Quality(m_VideoGrabber);
            }
            set {
                _SetVideoCompression_Quality(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The window size is an unchecked Int32, forwarded as is.
        /// </summary>
        public Int32 VideoCompression_WindowSize {
            get {
                return _GetVideoCompression_WindowSize(m_VideoGrabber);
            }
            set {
                _SetVideoCompression_WindowSize(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The compressor is an Int32 index, distinct from the Reencoding_UseVideoCompressor flag
        /// and forwarded without validation.
        /// </summary>
        public Int32 VideoCompressor {
            get {
                return _GetVideoCompressor(m_VideoGrabber);
            }
            set {
                _SetVideoCompressor(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean pass-through with no further logic here.
        /// </summary>
        public Boolean VideoControlSettings {
            get {
                return _GetVideoControlSettings(m_VideoGrabber);
            }
            set {
                _SetVideoControlSettings(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The format is an Int32 sent as is. It is not derived from VideoSize or VideoSubtype in
        /// this class.
        /// </summary>
        public Int32 VideoFormat {
            get {
                return _GetVideoFormat(m_VideoGrabber);
            }
            set {
                _SetVideoFormat(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// TFileSort is forwarded as an enum and does no sorting itself. The VideoFromImages_
        /// members keep the underscore in their function names.
        /// </summary>
        public TFileSort VideoFromImages_BitmapsSortedBy {
            get {
                return _GetVideoFromImages_BitmapsSortedBy(m_VideoGrabber);
            }
            set {
                _SetVideoFromImages_BitmapsSortedBy(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// A Boolean forwarded independently of the directory and temporary file settings.
        /// </summary>
        public Boolean VideoFromImages_RepeatIndefinitely {
            get {
                return _GetVideoFromImages_RepeatIndefinitely(m_VideoGrabber);
            }
            set {
                _SetVideoFromImages_RepeatIndefinitely(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A directory path using the string pattern. No existence check is made before forwarding.
        /// </summary>
        public String VideoFromImages_SourceDirectory {
            get {
                return IntPtToStr(_GetVideoFromImages_SourceDirectory(m_VideoGrabber));
            }
            set {
                _SetVideoFromImages_SourceDirectory(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A file path using the string pattern, forwarded without touching the file system here.
        /// </summary>
        public String VideoFromImages_TemporaryFile {
            get {
                return IntPtToStr(_GetVideoFromImages_TemporaryFile(m_VideoGrabber));
            }
            set {
                _SetVideoFromImages_TemporaryFile(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// An Int32 index forwarded unchecked.
        /// </summary>
        public Int32 VideoInput {
            get {
                return _GetVideoInput(m_VideoGrabber);
            }
            set {
                _SetVideoInput(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// VideoProcessing_ members drop the underscore in their function names. The numeric
        /// adjustments such as brightness, contrast, hue and saturation are unchecked Int32 values.
        /// </summary>
        public Int32 VideoProcessing_Brightness {
            get {
                return _GetVideoProcessingBrightness(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingBrightness(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Contrast is forwarded as is, independently of brightness.
        /// </summary>
        public Int32 VideoProcessing_Contrast {
            get {
                return _GetVideoProcessingContrast(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingContrast(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// TVideoDeinterlacing is passed through. It does not involve ThirdPartyDeinterlacer in
        /// this code.
        /// </summary>
        public TVideoDeinterlacing VideoProcessing_Deinterlacing {
            get {
                return _GetVideoProcessingDeinterlacing(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingDeinterlacing(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The public name differs from the function: FlipHorizontal reads and writes through
        /// _GetVideoProcessingLeftRight and _SetVideoProcessingLeftRight.
        /// </summary>
        public Boolean VideoProcessing_FlipHorizontal {
            get {
                return _GetVideoProcessingLeftRight(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingLeftRight(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// FlipVertical maps to _GetVideoProcessingTopDown and _SetVideoProcessingTopDown, not to a
        /// function named after the property.
        /// </summary>
        public Boolean VideoProcessing_FlipVertical {
            get {
                return _GetVideoProcessingTopDown(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingTopDown(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean pass-through.
        /// </summary>
        public Boolean VideoProcessing_GrayScale {
            get {
                return _GetVideoProcessingGrayScale(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingGrayScale(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Hue is an unchecked Int32.
        /// </summary>
        public Int32 VideoProcessing_Hue {
            get {
                return _GetVideoProcessingHue(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingHue(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean pass-through, independent of VideoProcessing_GrayScale here.
        /// </summary>
        public Boolean VideoProcessing_InvertColors {
            get {
                return _GetVideoProcessingInvertColors(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingInvertColors(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The pixellization level is an unchecked Int32.
        /// </summary>
        public Int32 VideoProcessing_Pixellization {
            get {
                return _GetVideoProcessingPixellization(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingPixellization(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Saturation is an unchecked Int32.
        /// </summary>
        public Int32 VideoProcessing_Saturation {
            get {
                return _GetVideoProcessingSaturation(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingSaturation(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The TVideoRotation enum and the custom angle below are separate calls. Setting the angle
        /// does not change the enum value here.
        /// </summary>
        public TVideoRotation VideoProcessing_Rotation {
            get {
                return _GetVideoProcessingRotation(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingRotation(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The angle is a Double forwarded without normalization, so 370 stays 370 in this wrapper.
        /// </summary>
        public Double VideoProcessing_RotationCustomAngle {
            get {
                return _GetVideoProcessingRotationCustomAngle(m_VideoGrabber);
            }
            set {
                _SetVideoProcessingRotationCustomAngle(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// A Boolean pass-through, separate from VideoControlSettings.
        /// </summary>
        public Boolean VideoQualitySettings {
            get {
                return _GetVideoQualitySettings(m_VideoGrabber);
            }
            set {
                _SetVideoQualitySettings(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// TVideoRenderer, TVideoRendererExternal and VideoRendererExternalIndex are three
        /// independent settings, none of which is adjusted when another changes.
        /// </summary>
        public TVideoRenderer VideoRenderer {
            get {
                return _GetVideoRenderer(m_VideoGrabber);
            }
            set {
                _SetVideoRenderer(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// TVideoRendererExternal is forwarded as an enum with no check.
        /// </summary>
        public TVideoRendererExternal VideoRendererExternal {
            get {
                return _GetVideoRendererExternal(m_VideoGrabber);
            }
            set {
                _SetVideoRendererExternal(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The index is an unchecked Int32.
        /// </summary>
        public Int32 VideoRendererExternalIndex {
            get {
                return _GetVideoRendererExternalIndex(m_VideoGrabber);
            }
            set {
                _SetVideoRendererExternalIndex(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// An Int32, unlike RecordingSize which is an enum. Both are forwarded without conversion.
        /// </summary>
        public Int32 VideoSize {
            get {
                return _GetVideoSize(m_VideoGrabber);
            }
            set {
                _SetVideoSize(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// TVideoSource is forwarded as an enum. The FileOrURL settings below are stored
        /// separately, whichever source is chosen.
        /// </summary>
        public TVideoSource VideoSource {
            get {
                return _GetVideoSource(m_VideoGrabber);
            }
            set {
                _SetVideoSource(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A file or URL string using the string pattern. No path or URL parsing happens here.
        /// </summary>
        public String VideoSource_FileOrURL {
            get {
                return IntPtToStr(_GetVideoSource_FileOrURL(m_VideoGrabber));
            }
            set {
                _SetVideoSource_FileOrURL(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Start and stop are Int64 values set through separate calls. This wrapper does not check
        /// that the start is before the stop.
        /// </summary>
        public Int64 VideoSource_FileOrURL_StartTime {
            get {
                return _GetVideoSource_FileOrURL_StartTime(m_VideoGrabber);
            }
            set {
                _SetVideoSource_FileOrURL_StartTime(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The stop time is forwarded as is, independently of VideoSource_FileOrURL_StartTime.
        /// </summary>
        public Int64 VideoSource_FileOrURL_StopTime {
            get {
                return _GetVideoSource_FileOrURL_StopTime(m_VideoGrabber);
            }
            set {
                _SetVideoSource_FileOrURL_StopTime(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// An Int32 subtype forwarded unchecked.
        /// </summary>
        public Int32 VideoSubtype {
            get {
                return _GetVideoSubtype(m_VideoGrabber);
            }
            set {
                _SetVideoSubtype(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// A Boolean pass-through.
        /// </summary>
        public Boolean VideoVisibleWhenStopped {
            get {
                return _GetVideoVisibleWhenStopped(m_VideoGrabber);
            }
            set {
                _SetVideoVisibleWhenStopped(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The video and audio stream controls are independent Int32 values, forwarded without
        /// range checks.
        /// </summary>
        public Int32 VirtualVideoStreamControl {
            get {
                return _GetVirtualVideoStreamControl(m_VideoGrabber);
            }
            set {
                _SetVirtualVideoStreamControl(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The audio counterpart, set through its own pair of calls.
        /// </summary>
        public Int32 VirtualAudioStreamControl {
            get {
                return _GetVirtualAudioStreamControl(m_VideoGrabber);
            }
            set {
                _SetVirtualAudioStreamControl(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// TVuMeter is forwarded as an enum with no check.
        /// </summary>
        public TVuMeter VuMeter {
            get {
                return _GetVuMeter(m_VideoGrabber);
            }
            set {
                _SetVuMeter(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// TWebcamStillCaptureButton is passed through unchecked.
        /// </summary>
        public TWebcamStillCaptureButton WebcamStillCaptureButton {
            get {
                return _GetWebcamStillCaptureButton(m_VideoGrabber);
            }
            set {
                _SetWebcamStillCaptureButton(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The zoom coefficient and the two center coordinates are separate calls. Changing the
        /// coefficient does not recenter here, and no value is clamped.
        /// </summary>
        public Int32 ZoomCoeff {
            get {
                return _GetZoomCoeff(m_VideoGrabber);
            }
            set {
                _SetZoomCoeff(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The X center is an unchecked Int32.
        /// </summary>
        public Int32 ZoomXCenter {
            get {
                return _GetZoomXCenter(m_VideoGrabber);
            }
            set {
                _SetZoomXCenter(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// The Y center is an unchecked Int32, forwarded independently of ZoomXCenter.
        /// </summary>
        public Int32 ZoomYCenter {
            get {
                return _GetZoomYCenter(m_VideoGrabber);
            }
            set {
                _SetZoomYCenter(m_VideoGrabber, value);
            }
        }
        #endregion
        #region Events
        
        /// <summary>
        /// These events are private, so code outside the class cannot subscribe to them directly. A
        /// field-like event with no handlers is null, so anything raising one must check for null
        /// first.
        /// </summary>
        private event EventHandler OnAudioDeviceSelected_;

        /// <summary>
        /// A dedicated delegate type rather than EventHandler, so handlers must match
        /// OnAudioPeakEventHandler's signature.
        /// </summary>
        private event OnAudioPeakEventHandler OnAudioPeak_;

        private event OnAuthenticationNeededEventHandler OnAuthenticationNeeded_;

        private event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated_;

        /// <summary>
        /// A plain EventHandler, so handlers receive only a sender and EventArgs.
        /// </summary>
        private event EventHandler OnBacktimedFramesCountReached_;

        private event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress_;

        private event OnClientConnectionEventHandler OnClientConnection_;

        private event OnColorKeyChangeEventHandler OnColorKeyChange_;

        /// <summary>
        /// The prealloc copy events (Started, Progress, Completed) each have their own delegate
        /// type, so one handler method cannot serve all three unless the signatures match.
        /// </summary>
        private event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted_;

        private event OnCopyPreallocDataProgressEventHandler OnCopyPreallocDataProgress_;

        private event OnCopyPreallocDataStartedEventHandler OnCopyPreallocDataStarted_;

        /// <summary>
        /// The prealloc file creation events have separate Progress and Completed delegate types,
        /// distinct from the copy events above.
        /// </summary>
        private event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted_;

        private event OnCreatePreallocFileProgressEventHandler OnCreatePreallocFileProgress_;
        #endregion
    }
}
