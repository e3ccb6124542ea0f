/*
 * Picks a player theme kind for a video, either from publish arguments or from a video shape and
 * frame data. The result is nullable, so callers must handle null.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Player;

namespace Zaldaren.Design.Video.ControlStyling
{
    internal interface IVideoPlayerThemePicker
    {
        PlayerThemeKind? GetPlayerTheme(VideoPublishArgs e);
        PlayerThemeKind? GetPlayerTheme(IVideoShape video, IPlayerFrameData playerFrameData);
    }
}
