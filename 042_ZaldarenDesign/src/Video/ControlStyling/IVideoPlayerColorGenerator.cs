/*
 * Produces named player control colors for a video, keyed by string, either as HTML color strings
 * or as Color values. The inputs are either publish arguments or a video shape together with
 * player frame data.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Player;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design.Video.ControlStyling
{
    public interface IVideoPlayerColorGenerator
    {
        IReadOnlyDictionary<string, string> GetPlayerControlHtmlColors(VideoPublishArgs e);
        IReadOnlyDictionary<string, string> GetPlayerControlHtmlColors(IVideoShape video, IPlayerFrameData playerFrameData);
        IReadOnlyDictionary<string, Color> GetPlayerControlColors(IVideoShape video, IPlayerFrameData playerFrameData);
    }
}
