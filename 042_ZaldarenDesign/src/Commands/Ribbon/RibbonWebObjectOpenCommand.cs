/*
 * Open command for web objects; the opening behavior is inherited from WebObjectOpenCommand. This
 * class sets the image, quick access key and refresh events. It enables the command only when
 * there is a current slide and a web object is selected.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonWebObjectOpenCommand : WebObjectOpenCommand
{
    protected RibbonWebObjectOpenCommand() : base()
    {
        Image = StockResources.GetSharedImage(StockImages.WebControl);
        Visible = true;
        Enabled = false;

        Events = ProjectEvent.CurrentProjectChanged |
                 ProjectEvent.CurrentSlideChanged |
                 ProjectEvent.ShapeSelectionChanged;

        QuickAccessKey = "O";
    }

    /// <summary>
    /// The label comes from this project's resources, while the tooltip title below comes from the
    /// shared resources.
    /// </summary>
    public override string Text => Resources.OpenCommandToolTipTitle;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.WebObjectOpenToolTip;

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = ProjectProvider.CurrentSlideBase != null && FormatterContext.WebObject is not null;
    }
}
