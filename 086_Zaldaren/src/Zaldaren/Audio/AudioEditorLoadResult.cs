/*
 * Reports how a load ended; None is zero, so an unset result reads as None.
 */
namespace Zaldaren.Audio
{
    public enum AudioEditorLoadResult
    {
        None,
        Missingfile,
        Ok,
        Failed,
        Cancelled
    }
}
