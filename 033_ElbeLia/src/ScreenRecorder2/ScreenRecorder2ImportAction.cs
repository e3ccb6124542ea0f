/*
 * Lists what can be done with a finished recording: insert, save for later or discard.
 */
namespace ElbeLia.ScreenRecorder2;

internal enum ScreenRecorder2ImportAction
{
    Insert,
    SaveForLater,
    Discard
}
