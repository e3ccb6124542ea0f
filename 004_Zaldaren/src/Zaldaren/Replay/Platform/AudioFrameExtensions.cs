using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    static class AudioFrameExtensions {


        /// <summary> Bytes per sample. </summary>
        /// <param name="frame"> The frame. </param>
        /// <returns> Cumulative bytes per sample. </returns>
        public static int BytesPerSample(IAudioFrame frame) {
            // Bytes for one sample across all channels. For example, stereo 16-bit gives 2 * 2 =
            // 4.
            return av_get_channel_layout_nb_channels((ulong) frame.ChannelLayout) *
                av_get_bytes_per_sample(frame.SampleFormat);
        }

        /// <summary> Gets the duration. </summary>
        /// <param name="frame"> The frame. </param>
        /// <returns> The duration. </returns>
        public static RationalTime GetDuration(IAudioFrame frame) {
            // Exact rational duration. For example, 1024 samples at 48000 Hz give 1024/48000 =
            // 8/375 seconds.
            Rational rate = (Rational) frame.SampleFrequency;
            return RationalTime.FromSeconds((Rational) frame.SampleCount/rate);
        }

        /// <summary> Gets the buffer size. </summary>
        /// <param name="frame"> The frame. </param>
        /// <returns> The buffer size. </returns>
        public static int GetBufferSize(IAudioFrame frame) {
            // The per-sample size times the count. For example, 1024 stereo 16-bit samples need
            // 1024 * 4 = 4096 bytes.
            int channels = av_get_channel_layout_nb_channels((ulong)frame.ChannelLayout);
            int bytesPerSample = channels * av_get_bytes_per_sample(frame.SampleFormat);
            return frame.SampleCount * bytesPerSample;
        }
    }
}
