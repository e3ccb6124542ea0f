/*
 * Lists how a download ended: succeeded, canceled or failed.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum DownloadResultStatus
    {
        Succeeded,
        Canceled,
        Failed
    }
}
