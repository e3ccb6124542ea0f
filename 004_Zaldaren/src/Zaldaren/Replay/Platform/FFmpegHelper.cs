/*
 * Bridges FFmpeg conventions and .NET: Check turns negative FFmpeg return codes into .NET
 * exceptions carrying FFmpeg's error text, the time converters map between FFmpeg's microsecond
 * timestamps and RationalTime, and log levels map to TraceEventType. The static constructor
 * creates one shared critical section, stored in AvCodecOpenCritSec, before any member of the
 * class is used.
 */
#region

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Zaldaren.Model;
using Zaldaren.Replay.Model;

#endregion

namespace Zaldaren.Replay.Platform
{
    internal static unsafe partial class FFmpegHelper
    {
        /// <summary>
        /// Timestamp units per second; FFmpeg counts stream-independent times in microseconds.
        /// </summary>
        private const int AV_TIME_BASE = 1000000;

        private const int AV_LOG_FATAL = 8;
        private const int AV_LOG_ERROR = 16;
        private const int AV_LOG_WARNING = 24;
        private const int AV_LOG_INFO = 32;

        private const int AVERROR_ENOSYS = -40;
        private const int AVERROR_EINVAL = -22;
        private const int AVERROR_ENOMEM = -12;
        private const int AVERROR_EIO = -5;

        public static readonly string NameMetadataKey = "title";
        public static readonly string ChannelGroupMetadataKey = "channel-group";
        public static readonly string ChannelPartMetadataKey = "channel-part";
        public static readonly string ChannelPartMetadataValueColor = "color";
        public static readonly string ChannelPartMetadataValueAlpha = "alpha";
        public static CCritSec* AvCodecOpenCritSec;

        static FFmpegHelper()
        {
            // Allocates 24 bytes and initializes them with eis; if eis throws, the raw memory is
            // deleted so it does not leak, and a null allocation leaves the field null.
            var critSec = (CCritSec*) Module1.@new(24u);
            var constructed = false;
            CCritSec* result;
            try
            {
                result = critSec != null ? Module1.eis(critSec) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(critSec);
                }
            }
            AvCodecOpenCritSec = result;
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Translating C semantics")]
        public static int Check(int errorNumber)
        {
            // Non-negative results pass through unchanged so calls can be wrapped inline; codes
            // without a specific mapping become InvalidOperationException.
            if (errorNumber < 0)
            {
                var message = ErrorString(errorNumber);
                switch (errorNumber)
                {
                    case AVERROR_ENOSYS:
                        throw new NotSupportedException(message);
                    case AVERROR_EINVAL:
                        throw new ArgumentException(message);
                    case AVERROR_ENOMEM:
                        throw new OutOfMemoryException(message);
                    case AVERROR_EIO:
                        throw new IOException(message);
                    default:
                        throw new InvalidOperationException(message);
                }
            }
            return errorNumber;
        }

        /// <summary>
        /// FFmpeg's text for an error code.
        /// </summary>
        private static string ErrorString(int errorNumber)
        {
            const int size = 256;
            // The 256-byte stack buffer is filled by av_strerror and read back as a
            // null-terminated ANSI string.
            byte* buffer = stackalloc byte[size];
            FFmpeg.AutoGen.ffmpeg.av_strerror(errorNumber, buffer, size);
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi((IntPtr)buffer);
        }

        public static RationalTime AvTimeToRationalTime(long avTime)
        {
            var perSecond = (Rational) AV_TIME_BASE;
            // Exact rational division, e.g. 2,500,000 becomes 5/2 seconds.
            var time = (Rational) avTime/perSecond;

            return RationalTime.FromSeconds(time);
        }

        public static long RationalTimeToAvTime(RationalTime time)
        {
            var perSecond = (Rational) AV_TIME_BASE;
            var avTime = time.TotalSeconds*perSecond;

            // The fractional microseconds are dropped, e.g. 1/3 second gives 333333.33 and returns
            // 333333.
            return avTime.WholePart;
        }

        public static TraceEventType AVLogLevelToTraceEventType(int logLevel)
        {
            // Lower FFmpeg levels are more severe, so each threshold catches everything at or
            // below it, e.g. 20 is above 16 but not above 24 and maps to Warning; anything above
            // 32 is Verbose.
            if (logLevel <= AV_LOG_FATAL)
            {
                return TraceEventType.Critical;
            }
            if (logLevel <= AV_LOG_ERROR)
            {
                return TraceEventType.Error;
            }
            if (logLevel <= AV_LOG_WARNING)
            {
                return TraceEventType.Warning;
            }
            return logLevel <= AV_LOG_INFO ? TraceEventType.Information : TraceEventType.Verbose;
        }
    }
}
