/*
 * Lets the user edit the embed code of the selected online video. It is visible and enabled only
 * when such a video is selected. A dialog edits the code and returns the parsed video. The shape
 * is then reinitialized with the result and keeps its display mode. An import is reported to
 * analytics only when the code text changed.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Enums;
using Zaldaren.Model;
using System.Drawing;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMovieChangeEmbedCodeCommand : BaseCommand
{
    private Size MaxSize => ProjectProvider.Current.Size;

    private RibbonMovieChangeEmbedCodeCommand()
    {
    }

    public override string Text => Zaldaren.Design.Properties.Resources.ChangeAndEmbedCodeDotDotDot;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        IVideoShape videoShape = FormatterContext.Video;
        if (videoShape == null || !videoShape.IsOnline)
        {
            return;
        }
        string embedCode = videoShape.EmbedCode;
        // Keeps the code as it was before the edit, for the change check below.
        string str = embedCode;
        // The dialog edits embedCode in place and returns null when no video comes back. In that
        // case the shape is left untouched.
        IOnlineVideo onlineVideo = VideoEmbedCodeForm.Show(MainForm, ref embedCode, MaxSize);
        if (onlineVideo == null)
        {
            return;
        }
        videoShape.Initialize(onlineVideo, videoShape.VideoDisplayMode, false);
        videoShape.EmbedCode = embedCode;
        // Reapplying the same code still reinitializes the shape, but it does not report an
        // import.
        if (str == embedCode)
        {
            return;
        }
        VideoImportAnalytics.TrackImport(onlineVideo);
    }

    protected override void OnUpdate()
    {
        IVideoShape video = FormatterContext.Video;
        if (video != null && video.IsOnline)
        {
            base.Enabled = true;
            base.Visible = true;
        }
        else
        {
            base.Enabled = false;
            base.Visible = false;
        }
    }
}
