/*
 * Marks controls whose duration can be matched to a video on request.
 */
namespace Zaldaren.Design.Shapes.Controls
{
    public interface ISyncDurationToVideo
    {
        void SyncDurationToVideo();
    }
}
