namespace VidGrab
{
    /// <summary>
    /// Device commands control VCRs in DV cameras and windows. Two types of enumeration values are available. The values are in different capitalization format. If values start with capitalized words, it is SMPTE enumeration type which is universally used term. If it starts with only first word capitalized, it refers to enumeration values using Panasonic format.
    /// </summary>
    public enum TDVCommand
    {
        /// <summary>
        /// Play is the normal playback command. 
        /// </summary>
        dv_Play,
        /// <summary>
        /// Stop is the standard command to stop recording and going back to standby mode.
        /// </summary>
        dv_Stop,
        /// <summary>
        /// Freeze is to hold playback or record in pausing mode.
        /// </summary>
        dv_Freeze,
        /// <summary>
        /// Thaw command resumes playback after a stop action.
        /// </summary>
        dv_Thaw,
        /// <summary>
        /// applicable with dv_Play mode only. To initiate fast forward mode.
        /// </summary>
        dv_Ff,
        /// <summary>
        /// applicable with dv_Play mode only. To initiate fast rewind mode.
        /// </summary>
        dv_Rew,
        /// <summary>
        /// To initiate recording mode where no sound is recorded with the video.
        /// </summary>
        dv_Record,
        /// <summary>
        /// To initiate recording mode using Freeze command where no sound is recorded with the video.
        /// </summary>
        dv_RecordFreeze,
        /// <summary>
        /// To have disjointed recording.
        /// </summary>
        dv_RecordStrobe,
        /// <summary>
        /// applicable in Freeze mode only. To have forward step of one frame.
        /// </summary>
        dv_StepFwd,
        /// <summary>
        /// applicable in Freeze mode only. To have backward step of one frame.
        /// </summary>
        dv_StepRev,
        /// <summary>
        /// It may not be applicable to most cameras or windows. For research purpose, it is available.
        /// </summary>
        dv_ModeShuttle,
        /// <summary>
        /// very fast forward playing 
        /// </summary>
        dv_PlayFastestFwd,
        /// <summary>
        /// slow forward playing
        /// </summary>
        dv_PlaySlowestFwd,
        /// <summary>
        /// very fast rewind playing
        /// </summary>
        dv_PlayFastestRev,
        /// <summary>
        /// slow rewind playing
        /// </summary>
        dv_PlaySlowestRev
    };
}
