/*
 * Lists reasons an encode can fail, from missing video, overlays or settings to frame rate,
 * memory, save and mode errors. None is the zero value.
 */
namespace Zaldaren.Video.Encoding
{
    public enum EncodingExceptionReason
    {
        None,
        VideoNotFound,
        UnknownFormat,
        InvalidFrameRate,
        OutOfMemory,
        NoVideo,
        NoVideoAndNoAudio,
        InvalidSettingsFile,
        FailureToSave,
        ImageOverlayNotFound,
        AudioOverlayNotFound,
        ImageAndAudioOverlaysNotFound,
        InvalidMode,
        GeneralFailure
    }
}
