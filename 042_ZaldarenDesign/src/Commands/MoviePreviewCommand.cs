using System.Linq;
using Zaldaren.Design.Shapes.Controls;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Plays the selected video on the stage, or lays the selected web object's page over it, and
/// stops the preview when one runs. It is enabled while one video or a web object is selected in
/// the slide view or a preview runs; the main window keeps the stage preview running when this
/// command's button is pressed.
/// </summary>
public abstract class MoviePreviewCommand : BaseCommand
{
    protected MoviePreviewCommand()
    {
    }

    /// <summary>The one selected shape when it is a video; null otherwise.</summary>
    protected static IVideoShape? SelectedVideo =>
        ProjectProvider.CurrentSlideBase?.SelectedShapes is { Count: 1 } shapes ? shapes[0] as IVideoShape : null;

    protected override void OnExecute(params object[] values)
    {
        if (SlideView == null)
        {
            return;
        }

        if (SlideView.VideoPreviewing)
        {
            SlideView.HideVideoPreview();
        }
        else if (SlideView.WebObjectPreviewing)
        {
            Stage.HidePreview();
        }
        else if (SelectedVideo is { } video)
        {
            Stage.VideoPreview.BeginPreview(video);
        }
        else if (UI.Ribbon.FormatterContext.WebObject is { } webObject)
        {
            Stage.ShowPreview(webObject);
        }

        Update();
    }

    protected override void OnUpdate()
    {
        Enabled = SlideView != null && (SlideView.VideoPreviewing || SlideView.WebObjectPreviewing || SelectedVideo is { HasAsset: true }
            || UI.Ribbon.FormatterContext.WebObject != null);
    }
}
