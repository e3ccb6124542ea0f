/*
 * Lists player states. Every member is a distinct power of two, so states can be combined with |
 * and tested with &. For example, ps_Playing | ps_Buffering is 2049. No member is 0.
 */
namespace VidGrab
{
    public enum TPlayerState
    {
        ps_Playing = 1,
        ps_Stopped = 2,
        ps_Paused = 4,
        ps_Capturing = 8,
        ps_NotOpened = 16,
        ps_Opened = 32,
        ps_PreviewCompleted = 64,
        ps_CaptureCompleted = 128,
        ps_Scanning = 256,
        ps_Tuning = 512,
        ps_Snapshot = 1024,
        ps_Buffering = 2048,
        ps_TryConnect = 4096,
        ps_Authenticating = 8192,
        ps_RetryingConnection = 16384,
        ps_ConnectionAccepted = 32768,
        ps_ResponseReceived = 65536,
        ps_Duplicating = 131072,
        ps_Converging = 262144,
        ps_ConvergerCompleted = 524288
    };
}
