/*
 * Exposes the state of the wrapped m_VideoGrabber value as public members of the VideoGrabber user
 * control, each one a thin pass-through. Every getter calls an underscore-prefixed function with
 * m_VideoGrabber as its first argument and returns the result unchanged, and every setter hands
 * value to its matching function the same way; nothing in this part of the class is cached,
 * validated or converted. Text values come back through a fresh StringBuilder of capacity 0x1000
 * that is passed by ref together with that same size. The only state the members share is
 * m_VideoGrabber, read at call time and never checked here, so every member depends on whatever
 * that field holds when it is used.
 */
namespace VidGrab
{
    using System.ComponentModel;
    using System.Text;
    using System.Windows.Forms;

    public partial class VideoGrabber : UserControl
    {
        /// <summary>
        /// Passes the caller's string and the wrapped m_VideoGrabber straight through and returns
        /// the callee's int as is. Nothing here checks Value for null or empty, so those cases
        /// reach the callee unchanged, and any int that comes back, negative or not, is handed on
        /// without interpretation.
        /// </summary>
        public int VideoCompressorIndex(string Value)
        {
            return _VideoCompressorIndex(this.m_VideoGrabber, Value);
        }

        /// <summary>
        /// Same string-in, int-out pass-through as VideoCompressorIndex. The result is not
        /// remembered, so calling twice with the same string makes two calls to the callee.
        /// </summary>
        public int VideoDeviceIndex(string Value)
        {
            return _VideoDeviceIndex(this.m_VideoGrabber, Value);
        }

        /// <summary>
        /// Forwards Value unchanged; whether the returned int fits the range that the VideoFormat
        /// setter accepts is left entirely to the callee, since this class neither compares it with
        /// VideoFormatsCount nor stores it.
        /// </summary>
        public int VideoFormatIndex(string Value)
        {
            return _VideoFormatIndex(this.m_VideoGrabber, Value);
        }

        /// <summary>
        /// Takes no input besides m_VideoGrabber and reports the callee's bool directly. Any work
        /// the call triggers happens inside the callee; this method keeps no flag of its own, so
        /// repeating the call reaches the callee again.
        /// </summary>
        public bool VideoFromImages_CreateSetOfBitmaps()
        {
            return _VideoFromImages_CreateSetOfBitmaps(this.m_VideoGrabber);
        }

        /// <summary>
        /// String-to-int pass-through for the input family. A caller that feeds the result into the
        /// VideoInput setter passes it through unchecked on both legs, because neither member
        /// compares it with VideoInputsCount.
        /// </summary>
        public int VideoInputIndex(string Value)
        {
            return _VideoInputIndex(this.m_VideoGrabber, Value);
        }

        /// <summary>
        /// The six VideoQuality methods take the same TVideoQuality selector and make exactly one
        /// call each. This one returns a bool, while the other five return an int.
        /// </summary>
        public bool VideoQualityAuto(TVideoQuality Setting)
        {
            return _VideoQualityAuto(this.m_VideoGrabber, Setting);
        }

        /// <summary>
        /// Returns the callee's int for the given Setting. Nothing in this class ties Default, Min,
        /// Max, Step and Value together, so any relation among them comes only from the callee.
        /// </summary>
        public int VideoQualityDefault(TVideoQuality Setting)
        {
            return _VideoQualityDefault(this.m_VideoGrabber, Setting);
        }

        /// <summary>
        /// Int pass-through for the given TVideoQuality. Each read reaches the callee again, so two
        /// reads can differ if the device state changes between them.
        /// </summary>
        public int VideoQualityMax(TVideoQuality Setting)
        {
            return _VideoQualityMax(this.m_VideoGrabber, Setting);
        }

        /// <summary>
        /// Same single-call shape as VideoQualityMax. No check here stops Min from coming back
        /// larger than Max.
        /// </summary>
        public int VideoQualityMin(TVideoQuality Setting)
        {
            return _VideoQualityMin(this.m_VideoGrabber, Setting);
        }

        /// <summary>
        /// Forwards Setting and returns the callee's int unchanged. A zero result is passed on as
        /// is; nothing here divides by it.
        /// </summary>
        public int VideoQualityStep(TVideoQuality Setting)
        {
            return _VideoQualityStep(this.m_VideoGrabber, Setting);
        }

        /// <summary>
        /// Returns the current int for Setting. The value is not clamped against VideoQualityMin or
        /// VideoQualityMax in this class.
        /// </summary>
        public int VideoQualityValue(TVideoQuality Setting)
        {
            return _VideoQualityValue(this.m_VideoGrabber, Setting);
        }

        /// <summary>
        /// String-to-int pass-through. It pairs by name with the VideoSize setter and the
        /// VideoSizesCount reader, but none of the three checks the others.
        /// </summary>
        public int VideoSizeIndex(string Value)
        {
            return _VideoSizeIndex(this.m_VideoGrabber, Value);
        }

        /// <summary>
        /// Pass-through with no null check on Value, matching the other string-taking methods
        /// above.
        /// </summary>
        public int VideoSubtypeIndex(string Value)
        {
            return _VideoSubtypeIndex(this.m_VideoGrabber, Value);
        }

        /// <summary>
        /// Read-write int with no backing field: the getter and setter both go to the callee. A
        /// read right after a write therefore returns whatever the callee reports, not a copy of
        /// what was set.
        /// </summary>
        public int AnalogVideoStandard
        {
            get
            {
                return _GetAnalogVideoStandard(this.m_VideoGrabber);
            }
            set
            {
                _SetAnalogVideoStandard(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Read-only string built with the buffer pattern shared by every text getter in this
        /// class.
        /// </summary>
        public string AnalogVideoStandards
        {
            get
            {
                // Allocates a new builder on each read with capacity 0x1000, which is 4096
                // characters. Because of this, two reads never share a buffer, and concurrent
                // reads cannot overwrite each other's text at this level.
                StringBuilder Value = new StringBuilder(0x1000);
                // Passes the builder by ref along with the same 0x1000 size, so the callee is told
                // exactly the capacity allocated on the line above. Because the parameter is ref,
                // the callee may hand back a different builder, and the return below reads
                // whichever builder Value refers to after the call. If nothing is written,
                // ToString yields an empty string.
                _GetAnalogVideoStandards(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Int count read fresh from the callee each time. It is not derived from the
        /// AnalogVideoStandards text, so the two are only consistent if the callee keeps them so.
        /// </summary>
        public int AnalogVideoStandardsCount
        {
            get
            {
                return _GetAnalogVideoStandardsCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Text getter using the same 4096-character builder and size pair as AnalogVideoStandards.
        /// </summary>
        public string ASFProfiles
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetASFProfiles(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Count read from the callee. Nothing here splits the ASFProfiles string to compute it.
        /// </summary>
        public int ASFProfilesCount
        {
            get
            {
                return _GetASFProfilesCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-write int forwarded both ways. Out-of-range values go to the callee untouched,
        /// since no clamping happens here.
        /// </summary>
        public int AudioBalance
        {
            get
            {
                return _GetAudioBalance(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioBalance(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int setting that sits beside AudioCompressorName, AudioCompressors and
        /// AudioCompressorsCount. Setting it does not refresh or cache any of those three; each is
        /// read from the callee when asked.
        /// </summary>
        public int AudioCompressor
        {
            get
            {
                return _GetAudioCompressor(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioCompressor(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Text read after any AudioCompressor change goes to the callee again, so it reflects the
        /// callee's state at the moment of the read.
        /// </summary>
        public string AudioCompressorName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioCompressorName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Buffer-pattern getter. It pairs with AudioCompressorsCount below, but the two are
        /// fetched by separate calls.
        /// </summary>
        public string AudioCompressors
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioCompressors(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int AudioCompressorsCount
        {
            get
            {
                return _GetAudioCompressorsCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Int pass-through. The index is not compared with AudioInputsCount before it is sent.
        /// </summary>
        public int AudioInput
        {
            get
            {
                return _GetAudioInput(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioInput(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Read-write int for input balance. Whether the device supports it is reported separately
        /// by IsAudioInputBalanceAvailable, and this setter does not consult that value first.
        /// </summary>
        public int AudioInputBalance
        {
            get
            {
                return _GetAudioInputBalance(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioInputBalance(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int level forwarded in both directions without range checks.
        /// </summary>
        public int AudioInputLevel
        {
            get
            {
                return _GetAudioInputLevel(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioInputLevel(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Bool setting forwarded as is. The getter returns the callee's answer rather than the
        /// last value written.
        /// </summary>
        public bool AudioInputMono
        {
            get
            {
                return _GetAudioInputMono(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioInputMono(this.m_VideoGrabber, value);
            }
        }

        public string AudioInputs
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioInputs(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int AudioInputsCount
        {
            get
            {
                return _GetAudioInputsCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Text getter that follows the same 0x1000-capacity pattern. The string is produced per
        /// read.
        /// </summary>
        public string AudioDeviceName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioDeviceName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// List text from the callee. AudioDevicesCount below is a separate query, not computed
        /// from this string.
        /// </summary>
        public string AudioDevices
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioDevices(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int AudioDevicesCount
        {
            get
            {
                return _GetAudioDevicesCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Text getter. This class has no matching count member, and the settable AudioFormat near
        /// the end uses the TAudioFormat type instead of an index.
        /// </summary>
        public string AudioFormats
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioFormats(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Buffer-pattern getter for the renderer name, with AudioRenderers and AudioRenderersCount
        /// below as separate calls.
        /// </summary>
        public string AudioRendererName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioRendererName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public string AudioRenderers
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioRenderers(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int AudioRenderersCount
        {
            get
            {
                return _GetAudioRenderersCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-write int forwarded unchanged. SpeakerVolume further down is a distinct pair of
        /// calls.
        /// </summary>
        public int AudioVolume
        {
            get
            {
                return _GetAudioVolume(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioVolume(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int setting passed through. Zero or negative values are not rejected here.
        /// </summary>
        public int BufferCount
        {
            get
            {
                return _GetBufferCount(this.m_VideoGrabber);
            }
            set
            {
                _SetBufferCount(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Read-only bool with no setter. It is queried fresh each time, so a polling loop sees
        /// changes as they happen inside the callee.
        /// </summary>
        public bool Busy
        {
            get
            {
                return _GetBusy(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Returns a double straight from the callee. The units are whatever the callee uses;
        /// nothing is converted.
        /// </summary>
        public double RecordingDuration
        {
            get
            {
                return _GetRecordingDuration(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Text getter using the shared 4096-character builder pattern.
        /// </summary>
        public string RecordingFourCC
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetRecordingFourCC(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Read-only int. Cropping_XMax below comes from its own call, so the two bounds are read
        /// at slightly different times.
        /// </summary>
        public int Cropping_YMax
        {
            get
            {
                return _GetCropping_YMax(this.m_VideoGrabber);
            }
        }

        public int Cropping_XMax
        {
            get
            {
                return _GetCropping_XMax(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Double read each time it is asked for. It is not averaged or smoothed in this class.
        /// </summary>
        public double CurrentFrameRate
        {
            get
            {
                return _GetCurrentFrameRate(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Returns the callee's TCurrentState value unchanged, with no mapping or default applied.
        /// </summary>
        public TCurrentState CurrentState
        {
            get
            {
                return _GetCurrentState(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Uses a long, while DroppedFrames below uses an int.
        /// </summary>
        public long DeliveredFrames
        {
            get
            {
                return _GetDeliveredFrames(this.m_VideoGrabber);
            }
        }

        public int Display_VideoHeight
        {
            get
            {
                return _GetDisplay_VideoHeight(this.m_VideoGrabber);
            }
        }

        public int Display_VideoWidth
        {
            get
            {
                return _GetDisplay_VideoWidth(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Window handle returned as an int exactly as the callee gives it. No IntPtr conversion
        /// happens here.
        /// </summary>
        public int Display_VideoWindowHandle
        {
            get
            {
                return _GetDisplay_VideoWindowHandle(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Same int handle pass-through as Display_VideoWindowHandle, for the second display.
        /// </summary>
        public int DualDisplay_VideoWindowHandle
        {
            get
            {
                return _GetDualDisplay_VideoWindowHandle(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// The callee's name differs from the property's: it reads _GetDroppedFrameCount.
        /// </summary>
        public int DroppedFrames
        {
            get
            {
                return _GetDroppedFrameCount(this.m_VideoGrabber);
            }
        }

        public int DualDisplay_VideoHeight
        {
            get
            {
                return _GetDualDisplay_VideoHeight(this.m_VideoGrabber);
            }
        }

        public int DualDisplay_VideoWidth
        {
            get
            {
                return _GetDualDisplay_VideoWidth(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-only enum pass-through of TFrameGrabberRGBFormat.
        /// </summary>
        public TFrameGrabberRGBFormat FrameGrabberCurrentRGBFormat
        {
            get
            {
                return _GetFrameGrabberCurrentRGBFormat(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-write bool. The getter reports the callee's state, which may differ from the last
        /// value written.
        /// </summary>
        public bool HoldRecording
        {
            get
            {
                return _GetHoldRecording(this.m_VideoGrabber);
            }
            set
            {
                _SetHoldRecording(this.m_VideoGrabber, value);
            }
        }

        public int ImageOverlaySelector
        {
            get
            {
                return _GetImageOverlaySelector(this.m_VideoGrabber);
            }
            set
            {
                _SetImageOverlaySelector(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Double computed inside the callee. This class does not divide width by height itself.
        /// </summary>
        public double ImageRatio
        {
            get
            {
                return _GetImageRatio(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Bool that can be read from any caller. It is fetched on each access rather than tracked
        /// here.
        /// </summary>
        public bool InFrameProgressEvent
        {
            get
            {
                return _GetInFrameProgressEvent(this.m_VideoGrabber);
            }
        }

        public bool IsAnalogVideoDecoderAvailable
        {
            get
            {
                return _GetIsAnalogVideoDecoderAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsAudioCrossbarAvailable
        {
            get
            {
                return _GetIsAudioCrossbarAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsAudioDeviceASoundCard
        {
            get
            {
                return _GetIsAudioDeviceASoundCard(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Returns a TTriState rather than a bool, unlike the neighbouring Is members. The value is
        /// passed on unchanged, so callers see whatever third state the callee reports.
        /// </summary>
        public TTriState IsAudioInputBalanceAvailable
        {
            get
            {
                return _GetIsAudioInputBalanceAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsCameraControlAvailable
        {
            get
            {
                return _GetIsCameraControlAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsDigitalVideoIn
        {
            get
            {
                return _GetIsDigitalVideoIn(this.m_VideoGrabber);
            }
        }

        public bool IsDVCommandAvailable
        {
            get
            {
                return _GetIsDVCommandAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsHorizontalSyncLocked
        {
            get
            {
                return _GetIsHorizontalSyncLocked(this.m_VideoGrabber);
            }
        }

        public bool IsMpegStream
        {
            get
            {
                return _GetIsMpegStream(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Another TTriState pass-through, alongside IsPlayerVideoStreamAvailable below.
        /// </summary>
        public TTriState IsPlayerAudioStreamAvailable
        {
            get
            {
                return _GetIsPlayerAudioStreamAvailable(this.m_VideoGrabber);
            }
        }

        public TTriState IsPlayerVideoStreamAvailable
        {
            get
            {
                return _GetIsPlayerVideoStreamAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsRecordingPaused
        {
            get
            {
                return _GetIsRecordingPaused(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Backed by _GetTimeCodeReaderAvailable, whose name lacks the Is prefix that the property
        /// has.
        /// </summary>
        public bool IsTimeCodeReaderAvailable
        {
            get
            {
                return _GetTimeCodeReaderAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsTVTunerAvailable
        {
            get
            {
                return _GetIsTVTunerAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsTVAutoTuneRunning
        {
            get
            {
                return _GetIsTVAutoTuneRunning(this.m_VideoGrabber);
            }
        }

        public bool IsTVAudioAvailable
        {
            get
            {
                return _GetIsTVAudioAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsVideoControlAvailable
        {
            get
            {
                return _GetIsVideoControlAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsVideoCrossbarAvailable
        {
            get
            {
                return _GetIsVideoCrossbarAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsVideoInterlaced
        {
            get
            {
                return _GetIsVideoInterlaced(this.m_VideoGrabber);
            }
        }

        public bool IsVideoQualityAvailable
        {
            get
            {
                return _GetIsVideoQualityAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsVideoPortAvailable
        {
            get
            {
                return _GetIsVideoPortAvailable(this.m_VideoGrabber);
            }
        }

        public bool IsWDMVideoDriver
        {
            get
            {
                return _GetIsWDMVideoDriver(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Text getter. Each of the four Last_ members below builds its own 4096-character builder.
        /// </summary>
        public string Last_BurstFrameCapture_FileName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetLast_BurstFrameCapture_FileName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public string Last_CaptureFrameTo_FileName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetLast_CaptureFrameTo_FileName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public string Last_Recording_FileName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetLast_Recording_FileName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public string Last_Clip_Played
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetLast_Clip_Played(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Double read from the callee. The grid counts below are separate int queries.
        /// </summary>
        public double MotionDetector_GlobalMotionRatio
        {
            get
            {
                return _GetMotionDetector_GlobalMotionRatio(this.m_VideoGrabber);
            }
        }

        public int MotionDetector_GridXCount
        {
            get
            {
                return _GetMotionDetector_GridXCount(this.m_VideoGrabber);
            }
        }

        public int MotionDetector_GridYCount
        {
            get
            {
                return _GetMotionDetector_GridYCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Bool read fresh on each access. Nothing here ties it to the two grid counts above.
        /// </summary>
        public bool MotionDetector_IsGridValid
        {
            get
            {
                return _GetMotionDetector_IsGridValid(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-write TMpegStreamType forwarded both ways. The enum value is not range-checked
        /// before it is sent.
        /// </summary>
        public TMpegStreamType MpegStreamType
        {
            get
            {
                return _GetMpegStreamType(this.m_VideoGrabber);
            }
            set
            {
                _SetMpegStreamType(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int window value forwarded both ways with no conversion to or from IntPtr.
        /// </summary>
        public int ParentWindow
        {
            get
            {
                return _GetParentWindow(this.m_VideoGrabber);
            }
            set
            {
                _SetParentWindow(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int playlist position passed through unchecked.
        /// </summary>
        public int PlaylistIndex
        {
            get
            {
                return _GetPlaylistIndex(this.m_VideoGrabber);
            }
            set
            {
                _SetPlaylistIndex(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Backed by _GetAudioCodec, a callee whose name lacks the Player prefix.
        /// </summary>
        public string PlayerAudioCodec
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetAudioCodec(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Read-write long. The setter sends the caller's value unchanged.
        /// </summary>
        public long PlayerDuration
        {
            get
            {
                return _GetPlayerDuration(this.m_VideoGrabber);
            }
            set
            {
                _SetPlayerDuration(this.m_VideoGrabber, value);
            }
        }

        public long PlayerFrameCount
        {
            get
            {
                return _GetPlayerFrameCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Long frame position. Seeking by frame through this setter and by time through
        /// PlayerTimePosition reach different callees.
        /// </summary>
        public long PlayerFramePosition
        {
            get
            {
                return _GetPlayerFramePosition(this.m_VideoGrabber);
            }
            set
            {
                _SetPlayerFramePosition(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int percentage straight from the callee. It is not clamped to 0 through 100 here.
        /// </summary>
        public int PlayerOpenProgressPercent
        {
            get
            {
                return _GetPlayerOpenProgressPercent(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-only TPlayerState, separate from CurrentState above.
        /// </summary>
        public TPlayerState PlayerState
        {
            get
            {
                return _GetPlayerState(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-write long forwarded both ways, in whatever units the callee uses.
        /// </summary>
        public long PlayerTimePosition
        {
            get
            {
                return _GetPlayerTimePosition(this.m_VideoGrabber);
            }
            set
            {
                _SetPlayerTimePosition(this.m_VideoGrabber, value);
            }
        }

        public double PlayerFrameRate
        {
            get
            {
                return _GetPlayerFrameRate(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Backed by _GetVideoCodec and built with the same buffer pattern as PlayerAudioCodec.
        /// </summary>
        public string PlayerVideoCodec
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoCodec(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Read-write int count passed through with no check for negative values.
        /// </summary>
        public int RecordingBacktimedFramesCount
        {
            get
            {
                return _GetRecordingBacktimedFramesCount(this.m_VideoGrabber);
            }
            set
            {
                _SetRecordingBacktimedFramesCount(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Bool setting forwarded. The getter does not echo a stored copy of what was written.
        /// </summary>
        public bool RecordingCanPause
        {
            get
            {
                return _GetRecordingCanPause(this.m_VideoGrabber);
            }
            set
            {
                _SetRecordingCanPause(this.m_VideoGrabber, value);
            }
        }

        public int RecordingHeight
        {
            get
            {
                return _GetRecordingHeight(this.m_VideoGrabber);
            }
        }

        public int RecordingWidth
        {
            get
            {
                return _GetRecordingWidth(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Int index forwarded both ways, unchecked.
        /// </summary>
        public int SendToDV_DeviceIndex
        {
            get
            {
                return _GetSendToDV_DeviceIndex(this.m_VideoGrabber);
            }
            set
            {
                _SetSendToDV_DeviceIndex(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Speaker pair, distinct from the AudioBalance and AudioVolume calls above.
        /// </summary>
        public int SpeakerBalance
        {
            get
            {
                return _GetSpeakerBalance(this.m_VideoGrabber);
            }
            set
            {
                _SetSpeakerBalance(this.m_VideoGrabber, value);
            }
        }

        public int SpeakerVolume
        {
            get
            {
                return _GetSpeakerVolume(this.m_VideoGrabber);
            }
            set
            {
                _SetSpeakerVolume(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Text getter using the same 0x1000-sized builder.
        /// </summary>
        public string StreamingURL
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetStreamingURL(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public string SystemTempPath
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetSystemTempPath(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// Int font value passed through as is.
        /// </summary>
        public int TextOverlay_Font
        {
            get
            {
                return _GetTextOverlay_Font(this.m_VideoGrabber);
            }
            set
            {
                _SetTextOverlay_Font(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The callee names drop the underscore: _GetTextOverlaySelector and
        /// _SetTextOverlaySelector.
        /// </summary>
        public int TextOverlay_Selector
        {
            get
            {
                return _GetTextOverlaySelector(this.m_VideoGrabber);
            }
            set
            {
                _SetTextOverlaySelector(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int channel forwarded both ways. Autotune progress is reported separately by
        /// IsTVAutoTuneRunning.
        /// </summary>
        public int TVChannel
        {
            get
            {
                return _GetTVChannel(this.m_VideoGrabber);
            }
            set
            {
                _SetTVChannel(this.m_VideoGrabber, value);
            }
        }

        public int TVCountryCode
        {
            get
            {
                return _GetTVCountryCode(this.m_VideoGrabber);
            }
            set
            {
                _SetTVCountryCode(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Enum pair forwarded unchanged, next to TunerMode below.
        /// </summary>
        public TTunerInputType TVTunerInputType
        {
            get
            {
                return _GetTVTunerInputType(this.m_VideoGrabber);
            }
            set
            {
                _SetTVTunerInputType(this.m_VideoGrabber, value);
            }
        }

        public TTunerMode TunerMode
        {
            get
            {
                return _GetTunerMode(this.m_VideoGrabber);
            }
            set
            {
                _SetTunerMode(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Read-only int identifier taken from the callee on each read.
        /// </summary>
        public int UniqueID
        {
            get
            {
                return _GetUniqueID(this.m_VideoGrabber);
            }
        }

        public bool VCRHorizontalLocking
        {
            get
            {
                return _GetVCRHorizontalLocking(this.m_VideoGrabber);
            }
            set
            {
                _SetVCRHorizontalLocking(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int index. VideoCompressorIndex, VideoCompressors and VideoCompressorsCount are separate
        /// calls that this setter does not consult.
        /// </summary>
        public int VideoCompressor
        {
            get
            {
                return _GetVideoCompressor(this.m_VideoGrabber);
            }
            set
            {
                _SetVideoCompressor(this.m_VideoGrabber, value);
            }
        }

        public string VideoCompressorName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoCompressorName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public string VideoCompressors
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoCompressors(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int VideoCompressorsCount
        {
            get
            {
                return _GetVideoCompressorsCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Int format index sent as is. The VideoFormatIndex method above can produce an int for
        /// it, but nothing here links the two.
        /// </summary>
        public int VideoFormat
        {
            get
            {
                return _GetVideoFormat(this.m_VideoGrabber);
            }
            set
            {
                _SetVideoFormat(this.m_VideoGrabber, value);
            }
        }

        public string VideoFormats
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoFormats(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int VideoFormatsCount
        {
            get
            {
                return _GetVideoFormatsCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Int input index forwarded both ways, unchecked against VideoInputsCount.
        /// </summary>
        public int VideoInput
        {
            get
            {
                return _GetVideoInput(this.m_VideoGrabber);
            }
            set
            {
                _SetVideoInput(this.m_VideoGrabber, value);
            }
        }

        public string VideoInputs
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoInputs(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int VideoInputsCount
        {
            get
            {
                return _GetVideoInputsCount(this.m_VideoGrabber);
            }
        }

        public string VideoDeviceName
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoDeviceName(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public string VideoDevices
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoDevices(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        /// <summary>
        /// A third text getter about video devices, alongside VideoDevices and VideoDeviceName,
        /// each with its own buffer.
        /// </summary>
        public string VideoDevicesId
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoDevicesId(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int VideoDevicesCount
        {
            get
            {
                return _GetVideoDevicesCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Read-only int. The _PreferredAspectRatio variants below are separate callee queries, not
        /// values computed here.
        /// </summary>
        public int VideoHeight
        {
            get
            {
                return _GetVideoHeight(this.m_VideoGrabber);
            }
        }

        public int VideoHeight_PreferredAspectRatio
        {
            get
            {
                return _GetVideoHeight_PreferredAspectRatio(this.m_VideoGrabber);
            }
        }

        public int VideoWidth
        {
            get
            {
                return _GetVideoWidth(this.m_VideoGrabber);
            }
        }

        public int VideoWidth_PreferredAspectRatio
        {
            get
            {
                return _GetVideoWidth_PreferredAspectRatio(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Int size index forwarded both ways. It pairs with VideoSizeIndex, VideoSizes and
        /// VideoSizesCount by name only.
        /// </summary>
        public int VideoSize
        {
            get
            {
                return _GetVideoSize(this.m_VideoGrabber);
            }
            set
            {
                _SetVideoSize(this.m_VideoGrabber, value);
            }
        }

        public string VideoSizes
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoSizes(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int VideoSizesCount
        {
            get
            {
                return _GetVideoSizesCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Buffer-pattern getter with a separate count query below.
        /// </summary>
        public string VideoSources
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoSources(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int VideoSourcesCount
        {
            get
            {
                return _GetVideoSourcesCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Int subtype index forwarded unchanged in both directions.
        /// </summary>
        public int VideoSubtype
        {
            get
            {
                return _GetVideoSubtype(this.m_VideoGrabber);
            }
            set
            {
                _SetVideoSubtype(this.m_VideoGrabber, value);
            }
        }

        public string VideoSubtypes
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetVideoSubtypes(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
        }

        public int VideoSubtypesCount
        {
            get
            {
                return _GetVideoSubtypesCount(this.m_VideoGrabber);
            }
        }

        /// <summary>
        /// Browsable(true) marks the property as shown in a design-time property grid. Public
        /// properties without the attribute are shown by default too, so the marking states this
        /// explicitly rather than changing it. The accessors work like the others: each get and set
        /// goes straight to the callee.
        /// </summary>
        [Browsable(true)]
        public bool AdjustPixelAspectRatio
        {
            get
            {
                return _GetAdjustPixelAspectRatio(this.m_VideoGrabber);
            }
            set
            {
                _SetAdjustPixelAspectRatio(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Enum setting of type TApplicationPriority passed through both ways.
        /// </summary>
        [Browsable(true)]
        public TApplicationPriority ApplicationPriority
        {
            get
            {
                return _GetApplicationPriority(this.m_VideoGrabber);
            }
            set
            {
                _SetApplicationPriority(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int bit rate forwarded. Zero or negative values reach the callee unchanged.
        /// </summary>
        [Browsable(true)]
        public int ASFAudioBitRate
        {
            get
            {
                return _GetASFAudioBitRate(this.m_VideoGrabber);
            }
            set
            {
                _SetASFAudioBitRate(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFAudioChannels
        {
            get
            {
                return _GetASFAudioChannels(this.m_VideoGrabber);
            }
            set
            {
                _SetASFAudioChannels(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public TASFDeinterlaceMode ASFDeinterlaceMode
        {
            get
            {
                return _GetASFDeinterlaceMode(this.m_VideoGrabber);
            }
            set
            {
                _SetASFDeinterlaceMode(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public bool ASFFixedFrameRate
        {
            get
            {
                return _GetASFFixedFrameRate(this.m_VideoGrabber);
            }
            set
            {
                _SetASFFixedFrameRate(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// The getter uses the 4096-character builder pattern, but the setter passes the .NET
        /// string directly with no builder and no length argument. A value read back may therefore
        /// come through a different path from the one it was written by.
        /// </summary>
        [Browsable(true)]
        public string ASFMediaServerPublishingPoint
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetASFMediaServerPublishingPoint(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
            set
            {
                _SetASFMediaServerPublishingPoint(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Same asymmetric string pair as ASFMediaServerPublishingPoint.
        /// </summary>
        [Browsable(true)]
        public string ASFMediaServerTemplatePublishingPoint
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetASFMediaServerTemplatePublishingPoint(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
            set
            {
                _SetASFMediaServerTemplatePublishingPoint(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public bool ASFMediaServerRemovePublishingPointAfterDisconnect
        {
            get
            {
                return _GetASFMediaServerRemovePublishingPointAfterDisconnect(this.m_VideoGrabber);
            }
            set
            {
                _SetASFMediaServerRemovePublishingPointAfterDisconnect(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int port number passed through without a range check in this class.
        /// </summary>
        [Browsable(true)]
        public int ASFNetworkPort
        {
            get
            {
                return _GetASFNetworkPort(this.m_VideoGrabber);
            }
            set
            {
                _SetASFNetworkPort(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFNetworkMaxUsers
        {
            get
            {
                return _GetASFNetworkMaxUsers(this.m_VideoGrabber);
            }
            set
            {
                _SetASFNetworkMaxUsers(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFProfile
        {
            get
            {
                return _GetASFProfile(this.m_VideoGrabber);
            }
            set
            {
                _SetASFProfile(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// String setting with the same get-through-builder, set-directly split as the publishing
        /// point properties.
        /// </summary>
        [Browsable(true)]
        public string ASFProfileFromCustomFile
        {
            get
            {
                StringBuilder Value = new StringBuilder(0x1000);
                _GetASFProfileFromCustomFile(this.m_VideoGrabber, ref Value, 0x1000);
                return Value.ToString();
            }
            set
            {
                _SetASFProfileFromCustomFile(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public TASFProfileVersion ASFProfileVersion
        {
            get
            {
                return _GetASFProfileVersion(this.m_VideoGrabber);
            }
            set
            {
                _SetASFProfileVersion(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFVideoBitRate
        {
            get
            {
                return _GetASFVideoBitRate(this.m_VideoGrabber);
            }
            set
            {
                _SetASFVideoBitRate(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Double frame rate forwarded both ways unchanged.
        /// </summary>
        [Browsable(true)]
        public double ASFVideoFrameRate
        {
            get
            {
                return _GetASFVideoFrameRate(this.m_VideoGrabber);
            }
            set
            {
                _SetASFVideoFrameRate(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFVideoHeight
        {
            get
            {
                return _GetASFVideoHeight(this.m_VideoGrabber);
            }
            set
            {
                _SetASFVideoHeight(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFVideoMaxKeyFrameSpacing
        {
            get
            {
                return _GetASFVideoMaxKeyFrameSpacing(this.m_VideoGrabber);
            }
            set
            {
                _SetASFVideoMaxKeyFrameSpacing(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFVideoQuality
        {
            get
            {
                return _GetASFVideoQuality(this.m_VideoGrabber);
            }
            set
            {
                _SetASFVideoQuality(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ASFVideoWidth
        {
            get
            {
                return _GetASFVideoWidth(this.m_VideoGrabber);
            }
            set
            {
                _SetASFVideoWidth(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Enum setting. The related NetworkStreamingType below is a separate pair of calls, and
        /// setting one does not touch the other here.
        /// </summary>
        [Browsable(true)]
        public TNetworkStreaming NetworkStreaming
        {
            get
            {
                return _GetNetworkStreaming(this.m_VideoGrabber);
            }
            set
            {
                _SetNetworkStreaming(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public TNetworkStreamingType NetworkStreamingType
        {
            get
            {
                return _GetNetworkStreamingType(this.m_VideoGrabber);
            }
            set
            {
                _SetNetworkStreamingType(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public bool AssociateAudioAndVideoDevices
        {
            get
            {
                return _GetAssociateAudioAndVideoDevices(this.m_VideoGrabber);
            }
            set
            {
                _SetAssociateAudioAndVideoDevices(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public bool AVIDurationUpdated
        {
            get
            {
                return _GetAVIDurationUpdated(this.m_VideoGrabber);
            }
            set
            {
                _SetAVIDurationUpdated(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Int device index, paired by name with AudioDevices, AudioDevicesCount and
        /// AudioDeviceName above. It is sent unchecked.
        /// </summary>
        [Browsable(true)]
        public int AudioDevice
        {
            get
            {
                return _GetAudioDevice(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioDevice(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// TAudioFormat enum, unlike the AudioFormats text getter above, which has no index
        /// counterpart.
        /// </summary>
        [Browsable(true)]
        public TAudioFormat AudioFormat
        {
            get
            {
                return _GetAudioFormat(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioFormat(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public bool AudioDeviceRendering
        {
            get
            {
                return _GetAudioDeviceRendering(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioDeviceRendering(this.m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public bool AudioPeakEvent
        {
            get
            {
                return _GetAudioPeakEvent(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioPeakEvent(this.m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Bool setting forwarded both ways, like every other read-write member in this part of the
        /// class.
        /// </summary>
        [Browsable(true)]
        public bool AudioRecording
        {
            get
            {
                return _GetAudioRecording(this.m_VideoGrabber);
            }
            set
            {
                _SetAudioRecording(this.m_VideoGrabber, value);
            }
        }
    }
}
