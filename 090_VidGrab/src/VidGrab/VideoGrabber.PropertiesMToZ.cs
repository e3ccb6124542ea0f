/*
 * Exposes a long run of designer-visible settings on the VideoGrabber user control; none of them
 * keeps a value in C#, and each forwards its reads and writes to a matching pair of _Get and _Set
 * calls that take m_VideoGrabber as their first argument. Boolean, int, double, Int64 and enum
 * values pass straight through in both directions. Text values are read by handing the getter call
 * a StringBuilder with capacity 4096, along with the number 4096, and then returning the builder's
 * contents. No property here validates, caches or orders its values, so any rule about ranges or
 * timing lives behind those calls.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;

namespace VidGrab
{
    //
    // Summary:
    //     Allows you to capture, show, encode and broadcast video
    public partial class VideoGrabber : UserControl { 

    // properties

    
    [Browsable(true)]
    public bool MotionDetector_Triggered 
    { 
      // Every getter in this file makes a fresh call on each read. Two reads in a row can
      // therefore differ if the state behind m_VideoGrabber changes between them, so copy the
      // value into a local when it must stay stable.
      get { return _GetMotionDetector_Triggered(m_VideoGrabber); }
      // The setter forwards the value exactly as given. A later get returns whatever the backing
      // call reports, and nothing in this code makes that equal to the value written.
      set { _SetMotionDetector_Triggered(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Browsable(true) lists the property in the Windows Forms designer's property grid. The grid
    /// reads each listed property through its getter, so showing the control in the designer also
    /// triggers these forwarding calls.
    /// </summary>
    [Browsable(true)]
    public bool MouseWheelEventEnabled 
    { 
      get { return _GetMouseWheelEventEnabled(m_VideoGrabber); }
      set { _SetMouseWheelEventEnabled(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool MultiplexedInputEmulation 
    { 
      get { return _GetMultiplexedInputEmulation(m_VideoGrabber); }
      set { _SetMultiplexedInputEmulation(m_VideoGrabber, value); }
    }


    /// <summary>
    /// No Enum.IsDefined check is made on enum-typed properties. A cast such as
    /// (TMultiplexedRole)99 compiles and reaches _SetMultiplexedRole unchanged.
    /// </summary>
    [Browsable(true)]
    public TMultiplexedRole MultiplexedRole 
    { 
      get { return _GetMultiplexedRole(m_VideoGrabber); }
      set { _SetMultiplexedRole(m_VideoGrabber, value); }
    }

    /// <summary>
    /// MultiplexedSwitchDelay and MultiplexedStabilizationDelay are independent ints. Neither
    /// setter checks sign or bounds, so a value such as -1 is forwarded as is.
    /// </summary>
    [Browsable(true)]
    public int MultiplexedSwitchDelay 
    { 
      get { return _GetMultiplexedSwitchDelay(m_VideoGrabber); }
      set { _SetMultiplexedSwitchDelay(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int MultiplexedStabilizationDelay 
    { 
      get { return _GetMultiplexedStabilizationDelay(m_VideoGrabber); }
      set { _SetMultiplexedStabilizationDelay(m_VideoGrabber, value); }
    }


    [Browsable(true)]
    public bool MuteAudioRendering 
    { 
      get { return _GetMuteAudioRendering(m_VideoGrabber); }
      set { _SetMuteAudioRendering(m_VideoGrabber, value); }
    }

    /// <summary>
    /// NotificationMethod, NotificationSleepTime and NotificationPriority are set through three
    /// separate backing pairs. Changing one does not touch the others in this code.
    /// </summary>
    [Browsable(true)]
    public TNotificationMethod NotificationMethod 
    { 
      get { return _GetNotificationMethod(m_VideoGrabber); }
      set { _SetNotificationMethod(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int NotificationSleepTime 
    { 
      get { return _GetNotificationSleepTime(m_VideoGrabber); }
      set { _SetNotificationSleepTime(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The property type is TThreadPriority, a different type from System.Threading.ThreadPriority.
    /// A value of the latter must be converted explicitly before it can be assigned here.
    /// </summary>
    [Browsable(true)]
    public TThreadPriority NotificationPriority 
    { 
      get { return _GetNotificationPriority(m_VideoGrabber); }
      set { _SetNotificationPriority(m_VideoGrabber, value); }
    }


    [Browsable(true)]
    public bool OverlayAfterTransform 
    { 
      get { return _GetOverlayAfterTransform(m_VideoGrabber); }
      set { _SetOverlayAfterTransform(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool PlayerAudioRendering 
    { 
      get { return _GetPlayerAudioRendering(m_VideoGrabber); }
      set { _SetPlayerAudioRendering(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public TDVSize PlayerDVSize 
    { 
      get { return _GetPlayerDVSize(m_VideoGrabber); }
      set { _SetPlayerDVSize(m_VideoGrabber, value); }
    }

    /// <summary>
    /// This ratio is an int, while PlayerSpeedRatio below is a double. A value of 1.5 can go
    /// straight into PlayerSpeedRatio, but here it needs an explicit cast, which truncates it to 1.
    /// </summary>
    [Browsable(true)]
    public int PlayerFastSeekSpeedRatio 
    { 
      get { return _GetPlayerFastSeekSpeedRatio(m_VideoGrabber); }
      set { _SetPlayerFastSeekSpeedRatio(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string PlayerFileName 
    { 
      // Reads the text by creating a StringBuilder with capacity 4096 and passing it by ref,
      // together with 4096 as the third argument. The two numbers belong together, so change both
      // or neither. Because s is passed by ref, the returned string comes from whichever builder s
      // refers to after the call.
      get { StringBuilder s = new StringBuilder(4096); _GetPlayerFileName(m_VideoGrabber, ref s, 4096); return s.ToString();}
      // The setter hands the string over directly. It does no null check here and no length check
      // against the 4096 used by the getter.
      set { _SetPlayerFileName(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string PlayerForcedCodec 
    { 
      // Uses the same read pattern as PlayerFileName. Each read allocates a new 4096-capacity
      // builder, so reading this in a tight loop allocates on every pass.
      get { StringBuilder s = new StringBuilder(4096); _GetPlayerForcedCodec(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetPlayerForcedCodec(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool PlayerRefreshPausedDisplay 
    { 
      get { return _GetPlayerRefreshPausedDisplay(m_VideoGrabber); }
      set { _SetPlayerRefreshPausedDisplay(m_VideoGrabber, value); }
    }

    /// <summary>
    /// This double is not filtered for NaN, infinity or negative numbers. The setter forwards the
    /// raw value.
    /// </summary>
    [Browsable(true)]
    public double PlayerRefreshPausedDisplayFrameRate 
    { 
      get { return _GetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber); }
      set { _SetPlayerRefreshPausedDisplayFrameRate(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public double PlayerSpeedRatio 
    { 
      get { return _GetPlayerSpeedRatio(m_VideoGrabber); }
      set { _SetPlayerSpeedRatio(m_VideoGrabber, value); }
    }

    /// <summary>
    /// PreallocCapFileCopiedAfterRecording, PreallocCapFileEnabled, PreallocCapFileName and
    /// PreallocCapFileSizeInMB are written one at a time, and no order is imposed among them. A
    /// caller that needs them consistent must set all of them itself before relying on them.
    /// </summary>
    [Browsable(true)]
    public bool PreallocCapFileCopiedAfterRecording 
    { 
      get { return _GetPreallocCapFileCopiedAfterRecording(m_VideoGrabber); }
      set { _SetPreallocCapFileCopiedAfterRecording(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool PreallocCapFileEnabled 
    { 
      get { return _GetPreallocCapFileEnabled(m_VideoGrabber); }
      set { _SetPreallocCapFileEnabled(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string PreallocCapFileName 
    { 
      get { StringBuilder s = new StringBuilder(4096); _GetPreallocCapFileName(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetPreallocCapFileName(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The name ends in InMB, but this code does no unit conversion. The number written is the
    /// number forwarded, so 500 stays 500.
    /// </summary>
    [Browsable(true)]
    public int PreallocCapFileSizeInMB 
    { 
      get { return _GetPreallocCapFileSizeInMB(m_VideoGrabber); }
      set { _SetPreallocCapFileSizeInMB(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int PreviewZoomSize 
    { 
      get { return _GetPreviewZoomSize(m_VideoGrabber); }
      set { _SetPreviewZoomSize(m_VideoGrabber, value); }
    }


    [Browsable(true)]
    public string RecordingFileName 
    { 
      // Uses the same 4096 buffer read as the other string properties. The setter sends the file
      // name without any path checks in this code.
      get { StringBuilder s = new StringBuilder(4096); _GetRecordingFileName(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetRecordingFileName(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool RecordingInNativeFormat 
    { 
      get { return _GetRecordingInNativeFormat(m_VideoGrabber); }
      set { _SetRecordingInNativeFormat(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Reencoding_Method further down uses the same TRecordingMethod type but its own backing pair.
    /// Setting one therefore does not change the other through this code.
    /// </summary>
    [Browsable(true)]
    public TRecordingMethod RecordingMethod 
    { 
      get { return _GetRecordingMethod(m_VideoGrabber); }
      set { _SetRecordingMethod(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool RecordingPauseCreatesNewFile 
    { 
      get { return _GetRecordingPauseCreatesNewFile(m_VideoGrabber); }
      set { _SetRecordingPauseCreatesNewFile(m_VideoGrabber, value); }
    }

    /// <summary>
    /// RecordingOnMotion_Enabled, RecordingOnMotion_MotionThreshold and
    /// RecordingOnMotion_NoMotionPauseDelayMs are separate values. They can be set in any order
    /// here, and none is checked against the others.
    /// </summary>
    [Browsable(true)]
    public bool RecordingOnMotion_Enabled 
    { 
      get { return _GetRecordingOnMotion_Enabled(m_VideoGrabber); }
      set { _SetRecordingOnMotion_Enabled(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The threshold is a double passed through with no clamping. Values outside whatever range the
    /// backing call accepts are not caught here.
    /// </summary>
    [Browsable(true)]
    public double RecordingOnMotion_MotionThreshold 
    { 
      get { return _GetRecordingOnMotion_MotionThreshold(m_VideoGrabber); }
      set { _SetRecordingOnMotion_MotionThreshold(m_VideoGrabber, value); }
    }

    /// <summary>
    /// RecordingTimer and RecordingTimerInterval are independent. Setting the interval does not
    /// change the timer mode in this code, and the reverse also holds.
    /// </summary>
    [Browsable(true)]
    public TRecordingTimer RecordingTimer 
    { 
      get { return _GetRecordingTimer(m_VideoGrabber); }
      set { _SetRecordingTimer(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int RecordingTimerInterval 
    { 
      get { return _GetRecordingTimerInterval(m_VideoGrabber); }
      set { _SetRecordingTimerInterval(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int RecordingOnMotion_NoMotionPauseDelayMs 
    { 
      get { return _GetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber); }
      set { _SetRecordingOnMotion_NoMotionPauseDelayMs(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The property name has an underscore that its backing calls lack: they are
    /// _GetReencodingNewVideoClip and _SetReencodingNewVideoClip. When tracing, search by the call
    /// name, and do the same for Reencoding_SourceVideoClip.
    /// </summary>
    [Browsable(true)]
    public string Reencoding_NewVideoClip 
    { 
      get { StringBuilder s = new StringBuilder(4096); _GetReencodingNewVideoClip(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetReencodingNewVideoClip(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string Reencoding_SourceVideoClip 
    { 
      get { StringBuilder s = new StringBuilder(4096); _GetReencodingSourceVideoClip(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetReencodingSourceVideoClip(m_VideoGrabber, value); }
    }

    /// <summary>
    /// BusyCursor, VideoCursor and NormalCursor use TCursors, not System.Windows.Forms.Cursor. They
    /// are separate from the Cursor property inherited from Control, which none of these setters
    /// touch.
    /// </summary>
    [Browsable(true)]
    public TCursors BusyCursor 
    { 
      get { return _GetBusyCursor(m_VideoGrabber); }
      set { _SetBusyCursor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public TCursors VideoCursor
    { 
      get { return _GetVideoCursor(m_VideoGrabber); }
      set { _SetVideoCursor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public TCursors NormalCursor
    { 
      get { return _GetNormalCursor(m_VideoGrabber); }
      set { _SetNormalCursor(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Reencoding_StartTime, Reencoding_StartFrame, Reencoding_StopTime and Reencoding_StopFrame
    /// are four independent Int64 values. Nothing here checks that stop follows start or that the
    /// time and frame bounds agree, so StartTime 100 with StopTime 50 is forwarded unchanged.
    /// </summary>
    [Browsable(true)]
    public Int64 Reencoding_StartTime 
    { 
      get { return _GetReencodingStartTime(m_VideoGrabber); }
      set { _SetReencodingStartTime(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public Int64 Reencoding_StartFrame 
    { 
      get { return _GetReencodingStartFrame(m_VideoGrabber); }
      set { _SetReencodingStartFrame(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public Int64 Reencoding_StopTime 
    { 
      get { return _GetReencodingStopTime(m_VideoGrabber); }
      set { _SetReencodingStopTime(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public Int64 Reencoding_StopFrame 
    { 
      get { return _GetReencodingStopFrame(m_VideoGrabber); }
      set { _SetReencodingStopFrame(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Reencoding_IncludeAudioStream and Reencoding_IncludeVideoStream are set separately. This
    /// code allows both to be false at once.
    /// </summary>
    [Browsable(true)]
    public bool Reencoding_IncludeAudioStream 
    { 
      get { return _GetReencodingIncludeAudioStream(m_VideoGrabber); }
      set { _SetReencodingIncludeAudioStream(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool Reencoding_IncludeVideoStream 
    { 
      get { return _GetReencodingIncludeVideoStream(m_VideoGrabber); }
      set { _SetReencodingIncludeVideoStream(m_VideoGrabber, value); }
    }


    [Browsable(true)]
    public TRecordingMethod Reencoding_Method 
    { 
      get { return _GetReencodingMethod(m_VideoGrabber); }
      set { _SetReencodingMethod(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The compressor, frame grabber and WMV output flags each map to their own backing pair. No
    /// combination of them is rejected here.
    /// </summary>
    [Browsable(true)]
    public bool Reencoding_UseAudioCompressor 
    { 
      get { return _GetReencodingUseAudioCompressor(m_VideoGrabber); }
      set { _SetReencodingUseAudioCompressor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool Reencoding_UseFrameGrabber 
    { 
      get { return _GetReencodingUseFrameGrabber(m_VideoGrabber); }
      set { _SetReencodingUseFrameGrabber(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool Reencoding_UseVideoCompressor 
    { 
      get { return _GetReencodingUseVideoCompressor(m_VideoGrabber); }
      set { _SetReencodingUseVideoCompressor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool Reencoding_WMVOutput 
    { 
      get { return _GetReencodingWMVOutput(m_VideoGrabber); }
      set { _SetReencodingWMVOutput(m_VideoGrabber, value); }
    }

    /// <summary>
    /// RawSampleCaptureLocation, RawVideoSampleCapture, RawAudioSampleCapture and
    /// RawCaptureAsyncEvent are independent. Turning on one capture flag does not set the location
    /// or the async flag in this code.
    /// </summary>
    [Browsable(true)]
    public TRawSampleCaptureLocation RawSampleCaptureLocation
    { 
      get { return _GetRawSampleCaptureLocation(m_VideoGrabber); }
      set { _SetRawSampleCaptureLocation(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool RawVideoSampleCapture
    { 
      get { return _GetRawVideoSampleCapture(m_VideoGrabber); }
      set { _SetRawVideoSampleCapture(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool RawAudioSampleCapture
    { 
      get { return _GetRawAudioSampleCapture(m_VideoGrabber); }
      set { _SetRawAudioSampleCapture(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool RawCaptureAsyncEvent 
    { 
      get { return _GetRawCaptureAsyncEvent(m_VideoGrabber); }
      set { _SetRawCaptureAsyncEvent(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public TRecordingSize RecordingSize 
    { 
      get { return _GetRecordingSize(m_VideoGrabber); }
      set { _SetRecordingSize(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The monitor number is forwarded without comparing it to the monitors actually present. For
    /// example, 5 is accepted here on a machine with one screen.
    /// </summary>
    [Browsable(true)]
    public int ScreenRecordingMonitor 
    { 
      get { return _GetScreenRecordingMonitor(m_VideoGrabber); }
      set { _SetScreenRecordingMonitor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool ScreenRecordingThroughClipboard 
    { 
      get { return _GetScreenRecordingThroughClipboard(m_VideoGrabber); }
      set { _SetScreenRecordingThroughClipboard(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool ScreenRecordingWithCursor 
    { 
      get { return _GetScreenRecordingWithCursor(m_VideoGrabber); }
      set { _SetScreenRecordingWithCursor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool SpeakerControl 
    { 
      get { return _GetSpeakerControl(m_VideoGrabber); }
      set { _SetSpeakerControl(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string StoragePath 
    { 
      // Uses the same 4096 builder read. The setter does not check that the folder exists.
      get { StringBuilder s = new StringBuilder(4096); _GetStoragePath(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetStoragePath(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool StoreDeviceSettingsInRegistry 
    { 
      get { return _GetStoreDeviceSettingsInRegistry(m_VideoGrabber); }
      set { _SetStoreDeviceSettingsInRegistry(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Synchronized and SyncCommands look alike but are separate booleans with separate backing
    /// calls. Setting one leaves the other as it was in this code.
    /// </summary>
    [Browsable(true)]
    public bool Synchronized 
    { 
      get { return _GetSynchronized(m_VideoGrabber); }
      set { _SetSynchronized(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool SyncCommands
    {
        get { return _GetSyncCommands(m_VideoGrabber); }
        set { _SetSyncCommands(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public TSyncPreview SyncPreview 
    { 
      get { return _GetSyncPreview(m_VideoGrabber); }
      set { _SetSyncPreview(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The TextOverlay_ properties each forward to calls named without the underscore, such as
    /// _SetTextOverlayEnabled. Left, Top and Right are plain ints with no ordering check, so a Left
    /// greater than Right is forwarded unchanged.
    /// </summary>
    [Browsable(true)]
    public bool TextOverlay_Enabled 
    { 
      get { return _GetTextOverlayEnabled(m_VideoGrabber); }
      set { _SetTextOverlayEnabled(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int TextOverlay_Left 
    { 
      get { return _GetTextOverlayLeft(m_VideoGrabber); }
      set { _SetTextOverlayLeft(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int TextOverlay_Top 
    { 
      get { return _GetTextOverlayTop(m_VideoGrabber); }
      set { _SetTextOverlayTop(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int TextOverlay_Right 
    { 
      get { return _GetTextOverlayRight(m_VideoGrabber); }
      set { _SetTextOverlayRight(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool TextOverlay_Shadow 
    { 
      get { return _GetTextOverlayShadow(m_VideoGrabber); }
      set { _SetTextOverlayShadow(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The shadow, background and font colors are ints passed through untouched. Any conversion
    /// from System.Drawing.Color has to happen in the caller.
    /// </summary>
    [Browsable(true)]
    public int TextOverlay_ShadowColor 
    { 
      get { return _GetTextOverlayShadowColor(m_VideoGrabber); }
      set { _SetTextOverlayShadowColor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public TCardinalDirection TextOverlay_ShadowDirection 
    { 
      get { return _GetTextOverlayShadowDirection(m_VideoGrabber); }
      set { _SetTextOverlayShadowDirection(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int TextOverlay_BkColor 
    { 
      get { return _GetTextOverlayBkColor(m_VideoGrabber); }
      set { _SetTextOverlayBkColor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public TTextOverlayAlign TextOverlay_Align 
    { 
      get { return _GetTextOverlayAlign(m_VideoGrabber); }
      set { _SetTextOverlayAlign(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int TextOverlay_FontColor 
    { 
      get { return _GetTextOverlayFontColor(m_VideoGrabber); }
      set { _SetTextOverlayFontColor(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string TextOverlay_String 
    { 
      // Text set here is sent whole, while reading it back goes through the same 4096-capacity
      // builder as the other string properties.
      get { StringBuilder s = new StringBuilder(4096); _GetTextOverlayString(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetTextOverlayString(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool TextOverlay_Transparent 
    { 
      get { return _GetTextOverlayTransparent(m_VideoGrabber); }
      set { _SetTextOverlayTransparent(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool TranslateMouseCoordinates 
    { 
      get { return _GetTranslateMouseCoordinates(m_VideoGrabber); }
      set { _SetTranslateMouseCoordinates(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool TVUseFrequencyOverrides 
    { 
      get { return _GetTVUseFrequencyOverrides(m_VideoGrabber); }
      set { _SetTVUseFrequencyOverrides(m_VideoGrabber, value); }
    }

    /// <summary>
    /// The frequency is an int forwarded with no range check. TVUseFrequencyOverrides above is a
    /// separate flag that this setter does not change.
    /// </summary>
    [Browsable(true)]
    public int TunerFrequency 
    { 
      get { return _GetTunerFrequency(m_VideoGrabber); }
      set { _SetTunerFrequency(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool UseClock 
    { 
      get { return _GetUseClock(m_VideoGrabber); }
      set { _SetUseClock(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string Version 
    { 
      // Version is read through the 4096 builder pattern. It also has a setter, which forwards to
      // _SetVersion just as the other setters forward to their calls.
      get { StringBuilder s = new StringBuilder(4096); _GetVersion(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetVersion(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int VideoDevice 
    { 
      get { return _GetVideoDevice(m_VideoGrabber); }
      set { _SetVideoDevice(m_VideoGrabber, value); }
    }

    /// <summary>
    /// VideoCompression_DataRate, VideoCompression_KeyFrameRate,
    /// VideoCompression_PFramesPerKeyFrame and VideoCompression_WindowSize are ints, while
    /// VideoCompression_Quality is a double. None of them is validated or cross-checked here.
    /// </summary>
    [Browsable(true)]
    public int VideoCompression_DataRate 
    { 
      get { return _GetVideoCompression_DataRate(m_VideoGrabber); }
      set { _SetVideoCompression_DataRate(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int VideoCompression_KeyFrameRate 
    { 
      get { return _GetVideoCompression_KeyFrameRate(m_VideoGrabber); }
      set { _SetVideoCompression_KeyFrameRate(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int VideoCompression_PFramesPerKeyFrame 
    { 
      get { return _GetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber); }
      set { _SetVideoCompression_PFramesPerKeyFrame(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public double VideoCompression_Quality 
    { 
      get { return _GetVideoCompression_Quality(m_VideoGrabber); }
      set { _SetVideoCompression_Quality(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int VideoCompression_WindowSize 
    { 
      get { return _GetVideoCompression_WindowSize(m_VideoGrabber); }
      set { _SetVideoCompression_WindowSize(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool VideoControlSettings 
    { 
      get { return _GetVideoControlSettings(m_VideoGrabber); }
      set { _SetVideoControlSettings(m_VideoGrabber, value); }
    }

    /// <summary>
    /// VideoFromImages_BitmapsSortedBy, VideoFromImages_RepeatIndefinitely,
    /// VideoFromImages_SourceDirectory and VideoFromImages_TemporaryFile are set independently, in
    /// any order. Nothing here checks that the directory or the file path exists.
    /// </summary>
    [Browsable(true)]
    public TFileSort VideoFromImages_BitmapsSortedBy 
    { 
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
      get 
      { 
          // This getter is written over several lines but behaves the same as the one-line string
          // getters: a 4096-capacity builder, 4096 passed alongside, and the builder's text
          // returned.
          StringBuilder s = new StringBuilder(4096); 
          _GetVideoFromImages_SourceDirectory(m_VideoGrabber, ref s, 4096);
        return s.ToString();
      }
      set { _SetVideoFromImages_SourceDirectory(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string VideoFromImages_TemporaryFile 
    { 
      get { StringBuilder s = new StringBuilder(4096); _GetVideoFromImages_TemporaryFile(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetVideoFromImages_TemporaryFile(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int VideoProcessing_Brightness 
    { 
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
      get { return _GetVideoProcessingDeinterlacing(m_VideoGrabber); }
      set { _SetVideoProcessingDeinterlacing(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool VideoProcessing_FlipHorizontal 
    { 
      // The names differ from the calls behind them. VideoProcessing_FlipHorizontal maps to
      // _GetVideoProcessingLeftRight and _SetVideoProcessingLeftRight, and
      // VideoProcessing_FlipVertical below maps to the TopDown pair.
      get { return _GetVideoProcessingLeftRight(m_VideoGrabber); }
      set { _SetVideoProcessingLeftRight(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool VideoProcessing_FlipVertical 
    { 
      get { return _GetVideoProcessingTopDown(m_VideoGrabber); }
      set { _SetVideoProcessingTopDown(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public bool VideoProcessing_GrayScale 
    { 
      get { return _GetVideoProcessingGrayScale(m_VideoGrabber); }
      set { _SetVideoProcessingGrayScale(m_VideoGrabber, value); }
    }

    /// <summary>
    /// Brightness, Contrast, Hue, Saturation and Pixellization are ints forwarded without clamping.
    /// A value such as -1000 reaches the backing call as is.
    /// </summary>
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
      get { return _GetVideoProcessingRotation(m_VideoGrabber); }
      set { _SetVideoProcessingRotation(m_VideoGrabber, value); }
    }

    /// <summary>
    /// VideoProcessing_RotationCustomAngle is stored separately from VideoProcessing_Rotation. This
    /// code does not tie the angle to any particular rotation value, and setting one does not
    /// change the other.
    /// </summary>
    [Browsable(true)]
    public double VideoProcessing_RotationCustomAngle 
    { 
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
      // VideoRenderer and VideoRendererExternal use different enum types and different backing
      // pairs. Assigning one does not affect the other here.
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
    public TVideoSource VideoSource 
    { 
      get { return _GetVideoSource(m_VideoGrabber); }
      set { _SetVideoSource(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public string VideoSource_FileOrURL 
    { 
      // VideoSource_FileOrURL uses the 4096 builder read. Its start and stop times below are
      // separate Int64 values with no ordering check.
      get { StringBuilder s = new StringBuilder(4096); _GetVideoSource_FileOrURL(m_VideoGrabber, ref s, 4096); return s.ToString();}
      set { _SetVideoSource_FileOrURL(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public Int64 VideoSource_FileOrURL_StartTime 
    { 
      get { return _GetVideoSource_FileOrURL_StartTime(m_VideoGrabber); }
      set { _SetVideoSource_FileOrURL_StartTime(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public Int64 VideoSource_FileOrURL_StopTime 
    { 
      get { return _GetVideoSource_FileOrURL_StopTime(m_VideoGrabber); }
      set { _SetVideoSource_FileOrURL_StopTime(m_VideoGrabber, value); }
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
      // VirtualVideoStreamControl and VirtualAudioStreamControl are plain ints, each forwarded to
      // its own backing pair without any check.
      get { return _GetVirtualVideoStreamControl(m_VideoGrabber); }
      set { _SetVirtualVideoStreamControl(m_VideoGrabber, value); }
    }

    [Browsable(true)]
    public int VirtualAudioStreamControl 
    { 
      get { return _GetVirtualAudioStreamControl(m_VideoGrabber); }
      set { _SetVirtualAudioStreamControl(m_VideoGrabber, value); }
    }
  }
}
