/*
 * Declares a reference-counted source that exposes video and audio stream info by index, selects
 * which streams are active, seeks, and yields frames into references the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform {
    unsafe interface IDemux : IReferenceCounted {
        Guid SourceId { get; }
        RationalTime Duration { get; }

        int VideoCount { get; }
        VideoStreamInfo GetVideoInfo(int i);

        int AudioCount { get; }
        AudioStreamInfo GetAudioInfo(int i);

        /// <summary>
        /// Takes two collections of stream indexes, one for video and one for audio.
        /// </summary>
        void SetActiveStreams(ICollection<int> activeVideoStreams, ICollection<int> activeAudioStreams);

        void Seek(RationalTime position, void* abortHandle);

        /// <summary>
        /// Frames come back through the ref argument for the given stream index and position.
        /// </summary>
        void GetVideoFrame(ref FrameView frame, int videoStreamIndex, RationalTime position, void* abortHandle);
        void GetAudioFrame(ref AudioFrameReference2 frame, int audioStreamIndex, RationalTime position, void* abortHandle);

        /// <summary>
        /// The result is marshaled as a one-byte bool, as is the result of TestSeekWorksCorrectly
        /// below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool PumpPacket();

        void PopCurrentVideoFrame(ref FrameView frame, int videoStreamIndex);
        void PopCurrentAudioFrame(ref AudioFrameReference2 frame, int audioStreamIndex);

        [return: MarshalAs(UnmanagedType.U1)]
        bool TestSeekWorksCorrectly();
    }
}
