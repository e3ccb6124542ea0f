/*
 * Handler type for playback events; arguments arrive as PlaybackEventArgs.
 */
namespace Zaldaren.Timeline.View
{
    public delegate void PlaybackEventHandler(object sender, PlaybackEventArgs e);
}
