/*
 * Edit command for web objects; the editing behavior is inherited from WebObjectEditCommand. This
 * class sets the image, quick access key and refresh events. It enables the command only when
 * there is a current slide and a web object is selected.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

public sealed class RibbonWebObjectEditCommand : WebObjectEditCommand
{
    private RibbonWebObjectEditCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Edit);

        Visible = true;
        Enabled = false;

        Events = ProjectEvent.CurrentProjectChanged |
                 ProjectEvent.CurrentSlideChanged |
                 ProjectEvent.ShapeSelectionChanged;

        QuickAccessKey = "E";
    }

    public override string Text => Resources.Edit;

    public override string ToolTipTitle => Resources.WebObjectOptionsToolTip;

    protected override void OnUpdate()
    {
        Visible = true;
        // Checks CurrentSlideBase rather than HasProject, so an open project with no current slide
        // leaves the command disabled.
        Enabled = ProjectProvider.CurrentSlideBase != null && FormatterContext.WebObject is not null;
    }
}
