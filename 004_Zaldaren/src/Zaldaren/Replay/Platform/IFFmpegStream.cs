/*
 * Declares a disposable FFmpeg stream that takes packets, advances through frames, exposes
 * metadata and an active flag, and converts between stream timestamps and RationalTime.
 */
using FFmpeg.AutoGen;
using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform {
    unsafe interface IFFmpegStream : IDisposable {
        string GetMetadata(string key);
        string Name { get; }

        /// <summary>
        /// The flag is marshaled as a one-byte bool in both directions.
        /// </summary>
        bool IsActive {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        void FlushBuffer(RationalTime newBegin);

        int PumpPacket(AVPacket* packet);
        void EndOfStream();
        RationalTime TryAdvance(RationalTime position);

        void PopCurrentFrame();

        RationalTime GetCurrentFrameBegin();

        RationalTime ToRationalTime(long avTimeStamp);
        long ToTimestamp(RationalTime position);
    }
}
