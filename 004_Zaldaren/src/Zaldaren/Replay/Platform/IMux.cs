/*
 * Reference-counted sink that takes video and audio frames by stream index and reports its stream
 * counts and names.
 */
namespace Zaldaren.Replay.Platform {
    unsafe interface IMux : IReferenceCounted {
        int VideoStreamCount { get; }
        int AudioStreamCount { get; }

        string VideoStreamName(int videoStreamIndex);
        string AudioStreamName(int audioStreamIndex);

        void PutVideoFrame(int videoStreamIndex, IVideoFrame frame);
        void PutAudioFrame(int audioStreamIndex, IAudioFrame frame);
    }
}
