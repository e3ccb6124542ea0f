/*
 * Contract for consuming FFmpeg packets one AVPacket pointer at a time.
 */
using FFmpeg.AutoGen;

namespace Zaldaren.Replay.Platform {
    unsafe interface IFFmpegPacketWriter {
        void WritePacket(AVPacket* packet);
    }
}
