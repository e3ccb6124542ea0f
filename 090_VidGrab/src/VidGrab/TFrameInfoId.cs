namespace VidGrab
{
    /// <summary>
    /// Allows to specify the type of information you want to include in the captured frame or to capture display in your own images. As the return value you will get text display that you can write to image or application using DrawText for bitmap capture or ImageDraw.Text for JPEG capture.
    /// </summary>
    public enum TFrameInfoId
    {
        /// <summary>
        /// Specifies the number of frame caputred.
        /// </summary>
        fi_FrameNumber,
        /// <summary>
        /// Specifies total number of frames dropped by the media player.
        /// </summary>
        fi_DroppedFrameCount,
        /// <summary>
        /// Specifies the number of hours since capturing was started.
        /// </summary>
        fi_SampleTime_Hour,
        /// <summary>
        /// Specifies the number of minutes since capturing was started.
        /// </summary>
        fi_SampleTime_Min,
        /// <summary>
        /// Specifies the number of seconds since capturing was started.
        /// </summary>
        fi_SampleTime_Sec,
        /// <summary>
        /// Specifies the number of 1/10 of second since capturing was started.
        /// </summary>
        fi_SampleTime_Hs,
        /// <summary>
        /// Specifies the total number of minutes since capturing was started.
        /// </summary>
        fi_SampleTime_TotalMin,
        /// <summary>
        /// Specifies whether time code is available for the frame captured. Time code is only available for DV files. It is IsTimecodeAvailable property on player.
        /// </summary>
        fi_DVTimeCode_IsAvailable,
        /// <summary>
        /// Specifies the hour of time code. It is available only if DVTimeCode_IsAvailable is TRUE.
        /// </summary>
        fi_DVTimeCode_Hour,
        /// <summary>
        /// Specifies the number of minutes of time code. It is available only if DVTimeCode_IsAvailable is TRUE.
        /// </summary>
        fi_DVTimeCode_Min,
        /// <summary>
        /// Specifies the number of seconds of time code. It is available only if DVTimeCode_IsAvailable is TRUE.
        /// </summary>
        fi_DVTimeCode_Sec,
        /// <summary>
        /// Specifies the number of frame in time code. It is available only if DVTimeCode_IsAvailable is TRUE.
        /// </summary>
        fi_DVTimeCode_Ff,
        /// <summary>
        /// Specifies the track number of time code. This field is rarely used. It is available only if DVTimeCode_IsAvailable is TRUE.
        /// </summary>
        fi_DVTimeCode_TrackNumber,
        /// <summary>
        /// Specifies whether date and time is available for the frame captured. It depends upon the settings of camera. If your camera records title and date , you can use these settings to add title and date on the captured frame.
        /// </summary>
        fi_DVDateTime_IsAvailable,
        /// <summary>
        /// Specifies the year. It is available only if DVDateTime_IsAvailable is TRUE.
        /// </summary>
        fi_DVDateTime_Year,
        /// <summary>
        /// Specifies the month of the year. It is available only if DVDateTime_IsAvailable is TRUE.
        /// </summary>
        fi_DVDateTime_Month,
        /// <summary>
        /// Specifies the day of the month. It is available only if DVDateTime_IsAvailable is TRUE.
        /// </summary>
        fi_DVDateTime_Day,
        /// <summary>
        /// Specifies the hour. It is available only if DVDateTime_IsAvailable is TRUE.
        /// </summary>
        fi_DVDateTime_Hour,
        /// <summary>
        /// Specifies the minutes. It is available only if DVDateTime_IsAvailable is TRUE.
        /// </summary>
        fi_DVDateTime_Min,
        /// <summary>
        /// Specifies the seconds. It is available only if DVDateTime_IsAvailable is TRUE.
        /// </summary>
        fi_DVDateTime_Sec,
    };
}
