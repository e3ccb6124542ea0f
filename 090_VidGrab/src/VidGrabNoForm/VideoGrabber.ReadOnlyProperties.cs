/*
 * Turns the state of one VideoGrabber instance into .NET members by forwarding each access to an
 * underscore-prefixed routine that receives the shared field m_VideoGrabber as its first argument.
 * Number, bool, double, long and enum properties pass values straight through, and the few methods
 * forward a single TVideoQuality or string argument. String getters allocate a fresh
 * 4096-character StringBuilder per read, hand it and that size to the routine, and return its
 * text. Nothing is cached, checked or converted here, so every read asks the routine again.
 * Because the class derives from MarshalByRefObject, callers in another application domain reach
 * each member through a proxy.
 */
using System;
using VidGrab;

namespace VidGrabNoForm
{

	public partial class VideoGrabber: System.MarshalByRefObject, IDisposable
	{
        /// <summary>
        /// Returns the int that _VideoInputIndex reports for Value, unchanged; the wrapper makes no
        /// null or empty check on Value and no range check on the result, so those cases are
        /// decided entirely by the routine.
        /// </summary>
        public int VideoInputIndex(string Value)
       {
            return _VideoInputIndex(m_VideoGrabber, Value);
       }
        
        /// <summary>
        /// This is the first of six VideoQuality methods (Auto, Default, Max, Min, Step, Value),
        /// each a separate call for the same Setting, so reading all six costs six calls and the
        /// device state can change between them.
        /// </summary>
        public bool VideoQualityAuto(TVideoQuality Setting)
        {
            return _VideoQualityAuto(m_VideoGrabber, Setting);
        }
        
        /// <summary>
        /// The default for Setting is returned as reported; nothing here compares it with the Min
        /// and Max calls below.
        /// </summary>
        public int VideoQualityDefault(TVideoQuality Setting)
        {
            return _VideoQualityDefault(m_VideoGrabber, Setting);
        }
        
        /// <summary>
        /// Max and Min come from independent calls, and the wrapper never checks that Min is at
        /// most Max.
        /// </summary>
        public int VideoQualityMax(TVideoQuality Setting)
        {
            return _VideoQualityMax(m_VideoGrabber, Setting);
        }
        
        
        /// <summary>
        /// Nothing here clamps VideoQualityValue into the range formed by this value and
        /// VideoQualityMax.
        /// </summary>
        public int VideoQualityMin(TVideoQuality Setting)
        {
            return _VideoQualityMin(m_VideoGrabber, Setting);
        }
        
        /// <summary>
        /// Step is returned unfiltered, so a caller that divides the Max minus Min span by it must
        /// handle a Step of 0 itself.
        /// </summary>
        public int VideoQualityStep(TVideoQuality Setting)
        {
            return _VideoQualityStep(m_VideoGrabber, Setting);
        }
        
        /// <summary>
        /// The current value is fetched fresh on every call, so two calls a moment apart can return
        /// different numbers.
        /// </summary>
        public int VideoQualityValue(TVideoQuality Setting)
        {
            return _VideoQualityValue(m_VideoGrabber, Setting);
        }
        
        /// <summary>
        /// Works like VideoInputIndex but through _VideoSizeIndex: Value is forwarded as given and
        /// the int comes back unchecked.
        /// </summary>
        public int VideoSizeIndex(string Value)
        {
            return _VideoSizeIndex(m_VideoGrabber, Value);
        }
        
        /// <summary>
        /// Same shape as VideoSizeIndex, through _VideoSubtypeIndex; a caller should not assume a
        /// non-negative result without checking it.
        /// </summary>
        public int VideoSubtypeIndex(string Value)
        {
            return _VideoSubtypeIndex(m_VideoGrabber, Value);
        }
        
        /// <summary>
        /// The setter forwards value with no range check, and the getter reads back through the
        /// routine, so a get after a set returns what the routine reports, not a copy of what was
        /// assigned.
        /// </summary>
        public int AnalogVideoStandard
        {
            get
            {
                return _GetAnalogVideoStandard(m_VideoGrabber);
            }
            set
            {
                _SetAnalogVideoStandard(m_VideoGrabber, value);
            }
        }
        
        public string AnalogVideoStandards
        {
            get
            {
		        // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // The 4096 passed here must match the capacity given to the builder above, because
                // the routine is told the size separately from the builder it fills; change both
                // literals together. An untouched builder turns into an empty string.
                _GetAnalogVideoStandards(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        /// <summary>
        /// The count comes from its own call, not from parsing the text of AnalogVideoStandards, so
        /// the two can disagree if the device changes between the reads.
        /// </summary>
        public int AnalogVideoStandardsCount
        {
            get
            {
                return _GetAnalogVideoStandardsCount(m_VideoGrabber);
            }
        }
        
        public string ASFProfiles
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Each read allocates a new 4096-character builder, so polling this property in a
                // loop allocates on every pass.
                _GetASFProfiles(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        /// <summary>
        /// Separate call from ASFProfiles; it is not derived from that string.
        /// </summary>
        public int ASFProfilesCount
        {
            get
            {
                return _GetASFProfilesCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Plain int passthrough in both directions; the wrapper applies no clamping or sign
        /// handling to the balance.
        /// </summary>
        public int AudioBalance
        {
            get
            {
                return _GetAudioBalance(m_VideoGrabber);
            }
            set
            {
                _SetAudioBalance(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Setting this int does not refresh a stored name here; AudioCompressorName reads the name
        /// again on its own.
        /// </summary>
        public int AudioCompressor
        {
            get
            {
                return _GetAudioCompressor(m_VideoGrabber);
            }
            set
            {
                _SetAudioCompressor(m_VideoGrabber, value);
            }
        }
        
        public string AudioCompressorName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Same buffer pattern as the other string getters: fresh builder, size 4096, and
                // the text the routine left in it.
                _GetAudioCompressorName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string AudioCompressors
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Text is produced by _GetAudioCompressors into a builder of 4096 characters;
                // AudioCompressorsCount below is read independently.
                _GetAudioCompressors(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int AudioCompressorsCount
        {
            get
            {
                // The count is fetched through its own routine rather than computed from the
                // AudioCompressors text.
                return _GetAudioCompressorsCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// The int is forwarded as is in both directions; no validation against AudioInputsCount
        /// happens here.
        /// </summary>
        public int AudioInput
        {
            get
            {
                return _GetAudioInput(m_VideoGrabber);
            }
            set
            {
                _SetAudioInput(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Read and written through _GetAudioInputBalance and _SetAudioInputBalance; see
        /// IsAudioInputBalanceAvailable, which returns TTriState rather than bool.
        /// </summary>
        public int AudioInputBalance
        {
            get
            {
                return _GetAudioInputBalance(m_VideoGrabber);
            }
            set
            {
                _SetAudioInputBalance(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Passthrough of an int level with no clamping in the wrapper.
        /// </summary>
        public int AudioInputLevel
        {
            get
            {
                return _GetAudioInputLevel(m_VideoGrabber);
            }
            set
            {
                _SetAudioInputLevel(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Bool passthrough; the getter reflects what the routine reports after any set.
        /// </summary>
        public bool AudioInputMono
        {
            get
            {
                return _GetAudioInputMono(m_VideoGrabber);
            }
            set
            {
                _SetAudioInputMono(m_VideoGrabber, value);
            }
        }
        
        public string AudioInputs
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Same 4096-character buffer handshake as the other list-style strings in this
                // class.
                _GetAudioInputs(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int AudioInputsCount
        {
            get
            {
                // Independent call; not derived from the AudioInputs text.
                return _GetAudioInputsCount(m_VideoGrabber);
            }
        }
        
        
        public string AudioDeviceName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Reads the name through a fresh builder on every access, so it is never stale but
                // always costs a call and an allocation.
                _GetAudioDeviceName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string AudioDevices
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Filled by _GetAudioDevices; AudioDevicesCount below is a separate call.
                _GetAudioDevices(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int AudioDevicesCount
        {
            get
            {
                // Count returned as reported, with no tie to the text returned by AudioDevices.
                return _GetAudioDevicesCount(m_VideoGrabber);
            }
        }
        
        public string AudioFormats
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // String filled by _GetAudioFormats into a 4096-character builder; the enum-typed
                // AudioFormat property further down is read through a different routine.
                _GetAudioFormats(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string AudioRendererName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Name read fresh through the buffer pattern each time.
                _GetAudioRendererName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string AudioRenderers
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Filled by _GetAudioRenderers; pairs with the separate AudioRenderersCount read.
                _GetAudioRenderers(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int AudioRenderersCount
        {
            get
            {
                // Separate count call, not derived from the AudioRenderers text.
                return _GetAudioRenderersCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Int passthrough in both directions; no range enforcement in the wrapper.
        /// </summary>
        public int AudioVolume
        {
            get
            {
                return _GetAudioVolume(m_VideoGrabber);
            }
            set
            {
                _SetAudioVolume(m_VideoGrabber, value);
            }
        }
        
        
        /// <summary>
        /// The setter forwards any int, including zero or negative values, without checks here.
        /// </summary>
        public int BufferCount
        {
            get
            {
                return _GetBufferCount(m_VideoGrabber);
            }
            set
            {
                _SetBufferCount(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Queried on each read; a caller testing Busy and then acting on it can see the state
        /// change between the two steps.
        /// </summary>
        public bool Busy
        {
            get
            {
                return _GetBusy(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Returned as a double straight from the routine with no unit conversion in this class.
        /// </summary>
        public double    RecordingDuration
        {
            get
            {
                return _GetRecordingDuration(m_VideoGrabber);
            }
        }
        
        public string    RecordingFourCC
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // FourCC text is read into the same 4096-character builder used for longer lists,
                // then returned as its contents.
                _GetRecordingFourCC(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        /// <summary>
        /// Read-only; the wrapper offers no setter for either cropping maximum.
        /// </summary>
        public int Cropping_YMax
        {
            get
            {
                return _GetCropping_YMax(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read through _GetCropping_XMax, independent of the Y maximum above.
        /// </summary>
        public int Cropping_XMax
        {
            get
            {
                return _GetCropping_XMax(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Double passed through unchanged, fetched again on each read.
        /// </summary>
        public double CurrentFrameRate
        {
            get
            {
                return _GetCurrentFrameRate(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Enum value returned as the routine gives it; no mapping or validation here.
        /// </summary>
        public TCurrentState CurrentState
        {
            get
            {
                return _GetCurrentState(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Returned as a long, while DroppedFrames below is an int, so the two counters have
        /// different ranges.
        /// </summary>
        public long DeliveredFrames
        {
            get
            {
                return _GetDeliveredFrames(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Height and width of the display are two separate calls, so reading both is not atomic.
        /// </summary>
        public int Display_VideoHeight
        {
            get
            {
                return _GetDisplay_VideoHeight(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read independently of Display_VideoHeight.
        /// </summary>
        public int Display_VideoWidth
        {
            get
            {
                return _GetDisplay_VideoWidth(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// The handle is exposed as an int, read-only here, and passed through without conversion.
        /// </summary>
        public int Display_VideoWindowHandle
        {
            get
            {
                return _GetDisplay_VideoWindowHandle(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Same int handle form as Display_VideoWindowHandle, through its own routine.
        /// </summary>
        public int DualDisplay_VideoWindowHandle
        {
            get
            {
                return _GetDualDisplay_VideoWindowHandle(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Backed by _GetDroppedFrameCount, whose name differs from the property's; search for that
        /// name when tracing it.
        /// </summary>
        public int DroppedFrames
        {
            get
            {
                return _GetDroppedFrameCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Dual display height, read separately from its width.
        /// </summary>
        public int DualDisplay_VideoHeight
        {
            get
            {
                return _GetDualDisplay_VideoHeight(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read through _GetDualDisplay_VideoWidth, independent of the height call.
        /// </summary>
        public int DualDisplay_VideoWidth
        {
            get
            {
                return _GetDualDisplay_VideoWidth(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read-only enum passthrough; no setter is offered in this class.
        /// </summary>
        public TFrameGrabberRGBFormat FrameGrabberCurrentRGBFormat
        {
            get
            {
                return _GetFrameGrabberCurrentRGBFormat(m_VideoGrabber);
            }
        }
        
        
        /// <summary>
        /// Bool passed both ways; a get after a set returns what the routine reports.
        /// </summary>
        public bool HoldRecording
        {
            get
            {
                return _GetHoldRecording(m_VideoGrabber);
            }
            set
            {
                _SetHoldRecording(m_VideoGrabber, value);
            }
        }
        
        
        /// <summary>
        /// Int selector forwarded both ways with no range check against any overlay count.
        /// </summary>
        public int ImageOverlaySelector
        {
            get
            {
                return _GetImageOverlaySelector(m_VideoGrabber);
            }
            set
            {
                _SetImageOverlaySelector(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Double returned as reported; no division or rounding happens in the wrapper.
        /// </summary>
        public double ImageRatio
        {
            get
            {
                return _GetImageRatio(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read-only flag fetched fresh each time; useful only at the moment it is read.
        /// </summary>
        public bool InFrameProgressEvent
        {
            get
            {
                return _GetInFrameProgressEvent(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// The Is... properties from here on are read-only bools, each one call to its own routine.
        /// </summary>
        public bool IsAnalogVideoDecoderAvailable
        {
            get
            {
                return _GetIsAnalogVideoDecoderAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsAudioCrossbarAvailable.
        /// </summary>
        public bool IsAudioCrossbarAvailable
        {
            get
            {
                return _GetIsAudioCrossbarAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsAudioDeviceASoundCard.
        /// </summary>
        public bool IsAudioDeviceASoundCard
        {
            get
            {
                return _GetIsAudioDeviceASoundCard(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Returns TTriState instead of bool, so callers must compare against that enum's members
        /// rather than test it as a boolean.
        /// </summary>
        public TTriState IsAudioInputBalanceAvailable
        {
            get
            {
                return _GetIsAudioInputBalanceAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsCameraControlAvailable.
        /// </summary>
        public bool IsCameraControlAvailable
        {
            get
            {
                return _GetIsCameraControlAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsDigitalVideoIn.
        /// </summary>
        public bool IsDigitalVideoIn
        {
            get
            {
                return _GetIsDigitalVideoIn(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsDVCommandAvailable.
        /// </summary>
        public bool IsDVCommandAvailable
        {
            get
            {
                return _GetIsDVCommandAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read on demand, so repeated polling reflects the routine's latest answer.
        /// </summary>
        public bool IsHorizontalSyncLocked
        {
            get
            {
                return _GetIsHorizontalSyncLocked(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough; MpegStreamType below is a separate enum property with its own setter.
        /// </summary>
        public bool IsMpegStream
        {
            get
            {
                return _GetIsMpegStream(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// TTriState result, like IsAudioInputBalanceAvailable, not a bool.
        /// </summary>
        public TTriState IsPlayerAudioStreamAvailable
        {
            get
            {
                return _GetIsPlayerAudioStreamAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// TTriState result, read through _GetIsPlayerVideoStreamAvailable.
        /// </summary>
        public TTriState IsPlayerVideoStreamAvailable
        {
            get
            {
                return _GetIsPlayerVideoStreamAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough; RecordingCanPause further down is a separate settable flag.
        /// </summary>
        public bool IsRecordingPaused
        {
            get
            {
                return _GetIsRecordingPaused(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Backed by _GetTimeCodeReaderAvailable, whose name lacks the Is prefix used by the
        /// property.
        /// </summary>
        public bool IsTimeCodeReaderAvailable
        {
            get
            {
                return _GetTimeCodeReaderAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// The extra parentheses around the call do not change the returned value.
        /// </summary>
        public bool IsTVTunerAvailable
        {
            get
            {
                return(_GetIsTVTunerAvailable(m_VideoGrabber));
            }
        }
        
        /// <summary>
        /// Fetched fresh on each read, so a loop polling it sees each new answer.
        /// </summary>
        public bool IsTVAutoTuneRunning
        {
            get
            {
                return _GetIsTVAutoTuneRunning(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsTVAudioAvailable.
        /// </summary>
        public bool IsTVAudioAvailable
        {
            get
            {
                return _GetIsTVAudioAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsVideoControlAvailable.
        /// </summary>
        public bool IsVideoControlAvailable
        {
            get
            {
                return _GetIsVideoControlAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsVideoCrossbarAvailable.
        /// </summary>
        public bool IsVideoCrossbarAvailable
        {
            get
            {
                return _GetIsVideoCrossbarAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsVideoInterlaced.
        /// </summary>
        public bool IsVideoInterlaced
        {
            get
            {
                return _GetIsVideoInterlaced(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough; the VideoQuality methods at the top take a TVideoQuality selector
        /// rather than consulting this flag.
        /// </summary>
        public bool IsVideoQualityAvailable
        {
            get
            {
                return _GetIsVideoQualityAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough through _GetIsVideoPortAvailable.
        /// </summary>
        public bool IsVideoPortAvailable
        {
            get
            {
                return _GetIsVideoPortAvailable(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Last of the read-only Is... flags, passed through unchanged.
        /// </summary>
        public bool IsWDMVideoDriver
        {
            get
            {
                return _GetIsWDMVideoDriver(m_VideoGrabber);
            }
        }
        
        public string Last_BurstFrameCapture_FileName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // The file name is returned as whatever text the routine put in the 4096-character
                // builder; the wrapper adds no path handling.
                _GetLast_BurstFrameCapture_FileName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string Last_CaptureFrameTo_FileName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Same buffer handshake, through _GetLast_CaptureFrameTo_FileName.
                _GetLast_CaptureFrameTo_FileName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();             
            }
        }
        
        public string Last_Recording_FileName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Text from _GetLast_Recording_FileName, read fresh each time.
                _GetLast_Recording_FileName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();             
            }
        }
        
        public string Last_Clip_Played
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Text from _GetLast_Clip_Played, read fresh each time.
                _GetLast_Clip_Played(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();             
            }
        }
        
        /// <summary>
        /// Double ratio returned as reported; no scaling in this class.
        /// </summary>
        public double    MotionDetector_GlobalMotionRatio
        {
            get
            {
                return _GetMotionDetector_GlobalMotionRatio(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Grid X and Y counts are separate calls, so reading both is not atomic.
        /// </summary>
        public int    MotionDetector_GridXCount
        {
            get
            {
                return _GetMotionDetector_GridXCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read independently of MotionDetector_GridXCount.
        /// </summary>
        public int    MotionDetector_GridYCount
        {
            get
            {
                return _GetMotionDetector_GridYCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough; nothing here guards the grid-count reads on this flag.
        /// </summary>
        public bool    MotionDetector_IsGridValid
        {
            get
            {
                return _GetMotionDetector_IsGridValid(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Enum read and written straight through; no validation of the value assigned.
        /// </summary>
        public TMpegStreamType    MpegStreamType
        {
            get
            {
                return _GetMpegStreamType(m_VideoGrabber);
            }
            set
            {
                _SetMpegStreamType(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Parent window passed as an int both ways, with no conversion of the handle value.
        /// </summary>
        public int    ParentWindow
        {
            get
            {
                return _GetParentWindow(m_VideoGrabber);
            }
            set
            {
                _SetParentWindow(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Setter forwards any int; no bounds check happens in the wrapper.
        /// </summary>
        public int    PlaylistIndex
        {
            get
            {
                return _GetPlaylistIndex(m_VideoGrabber);
            }
            set
            {
                _SetPlaylistIndex(m_VideoGrabber, value);
            }
        }
        
        public string PlayerAudioCodec
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Backed by _GetAudioCodec, whose name drops the Player prefix; search for that
                // name when tracing it.
                _GetAudioCodec(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        /// <summary>
        /// Long value passed both ways; unlike the other Player counters, this one has a setter.
        /// </summary>
        public long PlayerDuration
        {
            get
            {
                return _GetPlayerDuration(m_VideoGrabber);
            }
            set
            {
                _SetPlayerDuration(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Read-only long, fetched fresh on each read.
        /// </summary>
        public long PlayerFrameCount
        {
            get
            {
                return _GetPlayerFrameCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Long read and written straight through; a get right after a set returns what the routine
        /// reports.
        /// </summary>
        public long    PlayerFramePosition
        {
            get
            {
                return _GetPlayerFramePosition(m_VideoGrabber);
            }
            set
            {
                _SetPlayerFramePosition(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Int returned as reported; the wrapper does not clamp it.
        /// </summary>
        public int    PlayerOpenProgressPercent
        {
            get
            {
                return _GetPlayerOpenProgressPercent(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Enum state fetched on each read, so it can change between checks.
        /// </summary>
        public TPlayerState    PlayerState
        {
            get
            {
                return _GetPlayerState(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Long time position passed both ways; no unit conversion happens here.
        /// </summary>
        public long    PlayerTimePosition
        {
            get
            {
                return _GetPlayerTimePosition(m_VideoGrabber);
            }
            set
            {
                _SetPlayerTimePosition(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Double rate, read-only here.
        /// </summary>
        public double PlayerFrameRate
        {
            get
            {
                return _GetPlayerFrameRate(m_VideoGrabber);
            }
        }
        
        public string PlayerVideoCodec
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Backed by _GetVideoCodec, whose name drops the Player prefix.
                _GetVideoCodec(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        /// <summary>
        /// Int forwarded both ways; zero or negative values reach the routine unchecked.
        /// </summary>
        public int    RecordingBacktimedFramesCount
        {
            get
            {
                return _GetRecordingBacktimedFramesCount(m_VideoGrabber);
            }
            set
            {
                _SetRecordingBacktimedFramesCount(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Settable bool; IsRecordingPaused above is read through a different routine.
        /// </summary>
        public bool    RecordingCanPause
        {
            get
            {
                return _GetRecordingCanPause(m_VideoGrabber);
            }
            set
            {
                _SetRecordingCanPause(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Height and width of the recording are separate read-only calls.
        /// </summary>
        public int    RecordingHeight
        {
            get
            {
                return _GetRecordingHeight(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read through _GetRecordingWidth, independent of the height call.
        /// </summary>
        public int    RecordingWidth
        {
            get
            {
                return _GetRecordingWidth(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Int device index forwarded both ways with no range check here.
        /// </summary>
        public int    SendToDV_DeviceIndex
        {
            get
            {
                return _GetSendToDV_DeviceIndex(m_VideoGrabber);
            }
            set
            {
                _SetSendToDV_DeviceIndex(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Int passthrough in both directions; no clamping in the wrapper.
        /// </summary>
        public int    SpeakerBalance
        {
            get
            {
                return _GetSpeakerBalance(m_VideoGrabber);
            }
            set
            {
                _SetSpeakerBalance(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Int passthrough in both directions, separate from AudioVolume above.
        /// </summary>
        public int    SpeakerVolume
        {
            get
            {
                return _GetSpeakerVolume(m_VideoGrabber);
            }
            set
            {
                _SetSpeakerVolume(m_VideoGrabber, value);
            }
        }
        
        public string StreamingURL
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Text read into the usual 4096-character builder; read-only here.
                _GetStreamingURL(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string    SystemTempPath
        {
            get
            {
				// VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Path text returned as the routine left it in the builder; no trailing-separator
                // handling is added.
                _GetSystemTempPath(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        /// <summary>
        /// Font exposed as an int in both directions and forwarded unchanged.
        /// </summary>
        public int    TextOverlay_Font
        {
            get
            {
                return _GetTextOverlay_Font(m_VideoGrabber);
            }
            set
            {
                _SetTextOverlay_Font(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Backed by _GetTextOverlaySelector and _SetTextOverlaySelector, without the underscore
        /// that the property name has.
        /// </summary>
        public int    TextOverlay_Selector
        {
            get
            {
                return _GetTextOverlaySelector(m_VideoGrabber);
            }
            set
            {
                _SetTextOverlaySelector(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Channel int forwarded both ways; no check against any tuner availability flag.
        /// </summary>
        public int    TVChannel
        {
            get
            {
                return _GetTVChannel(m_VideoGrabber);
            }
            set
            {
                _SetTVChannel(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Int passthrough in both directions.
        /// </summary>
        public int    TVCountryCode
        {
            get
            {
                return _GetTVCountryCode(m_VideoGrabber);
            }
            set
            {
                _SetTVCountryCode(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Enum passthrough in both directions.
        /// </summary>
        public TTunerInputType    TVTunerInputType
        {
            get
            {
                return _GetTVTunerInputType(m_VideoGrabber);
            }
            set
            {
                _SetTVTunerInputType(m_VideoGrabber, value);
            }
        }
        
        /// <summary>
        /// Enum passthrough, read and written through _GetTunerMode and _SetTunerMode.
        /// </summary>
        public TTunerMode    TunerMode
        {
            get
            {
                return _GetTunerMode(m_VideoGrabber);
            }
            set
            {
                _SetTunerMode(m_VideoGrabber, value);
            }
        }
        
        
        /// <summary>
        /// Read-only int, returned exactly as the routine reports it.
        /// </summary>
        public int UniqueID
        {
            get
            {
                return _GetUniqueID(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool VCRHorizontalLocking
        {
            get
            {
                return _GetVCRHorizontalLocking(m_VideoGrabber);
            }
            set
            {
                _SetVCRHorizontalLocking(m_VideoGrabber, value);
            }
        }       
        
        /// <summary>
        /// Int passthrough; VideoCompressorName reads the name through a separate call.
        /// </summary>
        public int VideoCompressor
        {
            get
            {
                return _GetVideoCompressor(m_VideoGrabber);
            }
            set
            {
                _SetVideoCompressor(m_VideoGrabber, value);
            }
        }
        
        public string VideoCompressorName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Name read fresh through the builder on every access.
                _GetVideoCompressorName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string VideoCompressors
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // List text filled by _GetVideoCompressors; the count below comes from its own
                // call.
                _GetVideoCompressors(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int VideoCompressorsCount
        {
            get
            {
                // Count read independently of the VideoCompressors text.
                return _GetVideoCompressorsCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Int forwarded both ways with no check against VideoFormatsCount.
        /// </summary>
        public int VideoFormat
        {
            get
            {
                return _GetVideoFormat(m_VideoGrabber);
            }
            set
            {
                _SetVideoFormat(m_VideoGrabber, value);
            }
        }
        
        public string VideoFormats
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Filled by _GetVideoFormats into a 4096-character builder.
                _GetVideoFormats(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int VideoFormatsCount
        {
            get
            {
                // Separate count call, not derived from the VideoFormats text.
                return _GetVideoFormatsCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Int forwarded both ways; VideoInputIndex at the top returns an int for a name.
        /// </summary>
        public int VideoInput
        {
            get
            {
                return _GetVideoInput(m_VideoGrabber);
            }
            set
            {
                _SetVideoInput(m_VideoGrabber, value);
            }
        }
        
        public string VideoInputs
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Filled by _GetVideoInputs; VideoInputsCount is a separate call.
                _GetVideoInputs(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int VideoInputsCount
        {
            get
            {
                // Count returned as reported by its own routine.
                return _GetVideoInputsCount(m_VideoGrabber);
            }
        }
        
        public string VideoDeviceName
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Name read through a fresh builder each time.
                _GetVideoDeviceName(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string VideoDevices
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // List text from _GetVideoDevices; VideoDevicesId uses the same pattern through
                // another routine.
                _GetVideoDevices(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public string VideoDevicesId
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Same 4096-character handshake as VideoDevices, through _GetVideoDevicesId.
                _GetVideoDevicesId(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int VideoDevicesCount
        {
            get
            {
                // Separate count call, not derived from either device string.
                return _GetVideoDevicesCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Height and width here are separate reads, so a pair read while the format changes can
        /// mismatch.
        /// </summary>
        public int VideoHeight
        {
            get
            {
                return _GetVideoHeight(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read independently of VideoHeight, through its own routine.
        /// </summary>
        public int VideoHeight_PreferredAspectRatio
        {
            get
            {
                return _GetVideoHeight_PreferredAspectRatio(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read through _GetVideoWidth, separate from the height call.
        /// </summary>
        public int VideoWidth
        {
            get
            {
                return _GetVideoWidth(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Read independently of VideoWidth, through its own routine.
        /// </summary>
        public int VideoWidth_PreferredAspectRatio
        {
            get
            {
                return _GetVideoWidth_PreferredAspectRatio(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Int forwarded both ways; VideoSizeIndex at the top returns an int for a string.
        /// </summary>
        public int VideoSize
        {
            get
            {
                return _GetVideoSize(m_VideoGrabber);
            }
            set
            {
                _SetVideoSize(m_VideoGrabber, value);
            }
        }
        
        public string VideoSizes
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Filled by _GetVideoSizes into a 4096-character builder.
                _GetVideoSizes(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int VideoSizesCount
        {
            get
            {
                // Separate count call, not derived from the VideoSizes text.
                return _GetVideoSizesCount(m_VideoGrabber);
            }
        }
        
        public string VideoSources
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Filled by _GetVideoSources; VideoSourcesCount is read on its own.
                _GetVideoSources(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int VideoSourcesCount
        {
            get
            {
                // Count returned as reported by its own routine.
                return _GetVideoSourcesCount(m_VideoGrabber);
            }
        }
        
        /// <summary>
        /// Int forwarded both ways; VideoSubtypeIndex at the top returns an int for a string.
        /// </summary>
        public int VideoSubtype
        {
            get
            {
                return _GetVideoSubtype(m_VideoGrabber);
            }
            set
            {
                _SetVideoSubtype(m_VideoGrabber, value);
            }
        }
        
        public string VideoSubtypes
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                // Filled by _GetVideoSubtypes into a 4096-character builder.
                _GetVideoSubtypes(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
        }
        
        public int VideoSubtypesCount
        {
            get
            {
                // Separate count call, not derived from the VideoSubtypes text.
                return _GetVideoSubtypesCount(m_VideoGrabber);
            }
        }
        
        #region VideoGrabber Properties that are actively used...
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool AdjustPixelAspectRatio
        {
            get
            {
                return _GetAdjustPixelAspectRatio(m_VideoGrabber);
            }
            set
            {
                _SetAdjustPixelAspectRatio(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Enum passthrough; the assigned value reaches the routine unvalidated.
        /// </summary>
        public TApplicationPriority ApplicationPriority
        {
            get
            {
                return _GetApplicationPriority(m_VideoGrabber);
            }
            set
            {
                _SetApplicationPriority(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Int bit rate forwarded both ways with no range check here.
        /// </summary>
        public int ASFAudioBitRate
        {
            get
            {
                return _GetASFAudioBitRate(m_VideoGrabber);
            }
            set
            {
                _SetASFAudioBitRate(m_VideoGrabber, value);
            }
        }		

        /// <summary>
        /// Channel count forwarded as given, zero included.
        /// </summary>
        public int ASFAudioChannels
        {
            get
            {
                return _GetASFAudioChannels(m_VideoGrabber);
            }
            set
            {
                _SetASFAudioChannels(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Enum passthrough in both directions.
        /// </summary>
        public TASFDeinterlaceMode ASFDeinterlaceMode
        {
            get
            {
                return _GetASFDeinterlaceMode(m_VideoGrabber);
            }
            set
            {
                _SetASFDeinterlaceMode(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool ASFFixedFrameRate
        {
            get
            {
                return _GetASFFixedFrameRate(m_VideoGrabber);
            }
            set
            {
                _SetASFFixedFrameRate(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Unlike most string properties, this one also has a setter that hands value straight to
        /// the routine, while the getter reads it back through the 4096-character builder rather
        /// than echoing what was set.
        /// </summary>
        public string ASFMediaServerPublishingPoint
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                _GetASFMediaServerPublishingPoint(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
            set
            {
                _SetASFMediaServerPublishingPoint(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Same asymmetric string pair: a direct set, and a buffered get that reports the routine's
        /// current text.
        /// </summary>
        public string ASFMediaServerTemplatePublishingPoint
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                _GetASFMediaServerTemplatePublishingPoint(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
            set
            {
                _SetASFMediaServerTemplatePublishingPoint(m_VideoGrabber, value);
            }
        }					
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool ASFMediaServerRemovePublishingPointAfterDisconnect
        {
            get
            {
                return _GetASFMediaServerRemovePublishingPointAfterDisconnect(m_VideoGrabber);
            }
            set
            {
                _SetASFMediaServerRemovePublishingPointAfterDisconnect(m_VideoGrabber, value);
            }
        }		
        
        
        /// <summary>
        /// Port int forwarded both ways; no range check is made here.
        /// </summary>
        public int ASFNetworkPort
        {
            get
            {
                return _GetASFNetworkPort(m_VideoGrabber);
            }
            set
            {
                _SetASFNetworkPort(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Int forwarded both ways, with zero and negative values passed unchecked.
        /// </summary>
        public int ASFNetworkMaxUsers
        {
            get
            {
                return _GetASFNetworkMaxUsers(m_VideoGrabber);
            }
            set
            {
                _SetASFNetworkMaxUsers(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Int profile selector forwarded both ways with no check against ASFProfilesCount.
        /// </summary>
        public int ASFProfile
        {
            get
            {
                return _GetASFProfile(m_VideoGrabber);
            }
            set
            {
                _SetASFProfile(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// String set goes straight through; the get reads back through the 4096-character builder.
        /// </summary>
        public string ASFProfileFromCustomFile
        {
            get
            {
                // VB and Access to not support arrays so we have to use this sligthly more complicated approach
                System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(4096);
                _GetASFProfileFromCustomFile(m_VideoGrabber, ref tmpStr, 4096);
                return tmpStr.ToString();
            }
            set
            {
                _SetASFProfileFromCustomFile(m_VideoGrabber, value);
            }
        }
        		
        /// <summary>
        /// Enum passthrough in both directions.
        /// </summary>
        public TASFProfileVersion ASFProfileVersion
        {
            get
            {
                return _GetASFProfileVersion(m_VideoGrabber);
            }
            set
            {
                _SetASFProfileVersion(m_VideoGrabber, value);
            }
        }		
        
        /// <summary>
        /// Int forwarded both ways without range checks.
        /// </summary>
        public int ASFVideoBitRate
        {
            get
            {
                return _GetASFVideoBitRate(m_VideoGrabber);
            }
            set
            {
                _SetASFVideoBitRate(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Double frame rate forwarded both ways without rounding.
        /// </summary>
        public double ASFVideoFrameRate
        {
            get
            {
                return _GetASFVideoFrameRate(m_VideoGrabber);
            }
            set
            {
                _SetASFVideoFrameRate(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Height and width are set through separate calls, so changing both takes two assignments.
        /// </summary>
        public int ASFVideoHeight
        {
            get
            {
                return _GetASFVideoHeight(m_VideoGrabber);
            }
            set
            {
                _SetASFVideoHeight(m_VideoGrabber, value);
            }
        }				

        
        /// <summary>
        /// Int forwarded both ways; zero reaches the routine unchanged.
        /// </summary>
        public int ASFVideoMaxKeyFrameSpacing
        {
            get
            {
                return _GetASFVideoMaxKeyFrameSpacing(m_VideoGrabber);
            }
            set
            {
                _SetASFVideoMaxKeyFrameSpacing(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Int forwarded both ways without clamping.
        /// </summary>
        public int ASFVideoQuality
        {
            get
            {
                return _GetASFVideoQuality(m_VideoGrabber);
            }
            set
            {
                _SetASFVideoQuality(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Set independently of ASFVideoHeight.
        /// </summary>
        public int ASFVideoWidth
        {
            get
            {
                return _GetASFVideoWidth(m_VideoGrabber);
            }
            set
            {
                _SetASFVideoWidth(m_VideoGrabber, value);
            }
        }						
        
        
        /// <summary>
        /// Enum passthrough; NetworkStreamingType below is a separate setting.
        /// </summary>
        public TNetworkStreaming NetworkStreaming
        {
            get
            {
                return _GetNetworkStreaming(m_VideoGrabber);
            }
            set
            {
                _SetNetworkStreaming(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Enum passthrough in both directions.
        /// </summary>
        public TNetworkStreamingType NetworkStreamingType
        {
            get
            {
                return _GetNetworkStreamingType(m_VideoGrabber);
            }
            set
            {
                _SetNetworkStreamingType(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool AssociateAudioAndVideoDevices
        {
            get
            {
                return _GetAssociateAudioAndVideoDevices(m_VideoGrabber);
            }
            set
            {
                _SetAssociateAudioAndVideoDevices(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool AVIDurationUpdated
        {
            get
            {
                return _GetAVIDurationUpdated(m_VideoGrabber);
            }
            set
            {
                _SetAVIDurationUpdated(m_VideoGrabber, value);
            }
        }				
        
        
        /// <summary>
        /// Int forwarded both ways with no check against AudioDevicesCount.
        /// </summary>
        public int AudioDevice
        {
            get
            {
                return _GetAudioDevice(m_VideoGrabber);
            }
            set
            {
                _SetAudioDevice(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Enum counterpart to the AudioFormats string above, read and written through its own
        /// routines.
        /// </summary>
        public TAudioFormat AudioFormat
        {
            get
            {
                return _GetAudioFormat(m_VideoGrabber);
            }
            set
            {
                _SetAudioFormat(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool AudioDeviceRendering
        {
            get
            {
                return _GetAudioDeviceRendering(m_VideoGrabber);
            }
            set
            {
                _SetAudioDeviceRendering(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool AudioPeakEvent
        {
            get
            {
                return _GetAudioPeakEvent(m_VideoGrabber);
            }
            set
            {
                _SetAudioPeakEvent(m_VideoGrabber, value);
            }
        }					
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool AudioRecording
        {
            get
            {
                return _GetAudioRecording(m_VideoGrabber);
            }
            set
            {
                _SetAudioRecording(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Int forwarded both ways with no check against AudioRenderersCount.
        /// </summary>
        public int AudioRenderer
        {
            get
            {
                return _GetAudioRenderer(m_VideoGrabber);
            }
            set
            {
                _SetAudioRenderer(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Int forwarded both ways without validation.
        /// </summary>
        public int AudioStreamNumber
        {
            get
            {
                return _GetAudioStreamNumber(m_VideoGrabber);
            }
            set
            {
                _SetAudioStreamNumber(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// This flag and AudioSyncAdjustment below are separate properties; setting one does not
        /// touch the other here.
        /// </summary>
        public bool AudioSyncAdjustmentEnabled
        {
            get
            {
                return _GetAudioSyncAdjustmentEnabled(m_VideoGrabber);
            }
            set
            {
                _SetAudioSyncAdjustmentEnabled(m_VideoGrabber, value);
            }
        }				
        
        /// <summary>
        /// Int forwarded both ways, with negative values passed unchecked.
        /// </summary>
        public int AudioSyncAdjustment
        {
            get
            {
                return _GetAudioSyncAdjustment(m_VideoGrabber);
            }
            set
            {
                _SetAudioSyncAdjustment(m_VideoGrabber, value);
            }
        }						
        
        /// <summary>
        /// Enum passthrough in both directions.
        /// </summary>
        public TAudioSource AudioSource
        {
            get
            {
                return _GetAudioSource(m_VideoGrabber);
            }
            set
            {
                _SetAudioSource(m_VideoGrabber, value);
            }
        }						
        
        /// <summary>
        /// Enum passthrough in both directions.
        /// </summary>
        public TVuMeter VuMeter
        {
            get
            {
                return _GetVuMeter(m_VideoGrabber);
            }
            set
            {
                _SetVuMeter(m_VideoGrabber, value);
            }
        }								
        
        /// <summary>
        /// Bool passthrough in both directions.
        /// </summary>
        public bool AutoConnectRelatedPins
        {
            get
            {
                return _GetAutoConnectRelatedPins(m_VideoGrabber);
            }
            set
            {
                _SetAutoConnectRelatedPins(m_VideoGrabber, value);
            }
        }						
        /// <summary>
        /// Enum passthrough; AutoFileNameMinDigits below is set separately.
        /// </summary>
        public TAutoFileName AutoFileName
        {
            get
            {
                return _GetAutoFileName(m_VideoGrabber);
            }
            set
            {
                _SetAutoFileName(m_VideoGrabber, value);
            }
        }						

        /// <summary>
        /// Int forwarded both ways without a lower bound check; it is the last forwarding property
        /// in the class.
        /// </summary>
        public int AutoFileNameMinDigits
        {
            get
            {
                return _GetAutoFileNameMinDigits(m_VideoGrabber);
            }
            set
            {
                _SetAutoFileNameMinDigits(m_VideoGrabber, value);
            }
        }						



        #endregion 
    }
}
