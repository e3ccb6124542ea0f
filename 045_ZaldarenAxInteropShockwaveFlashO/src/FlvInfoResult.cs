/*
 * Enumerates result codes: success, failure, file held by another process, or a detected FLV or
 * MP4 format.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public enum FlvInfoResult
    {
        Success,
        Failure,
        FileOpenInAnotherProcess,
        FormatIsFlv,
        FormatIsMp4
    }
}
