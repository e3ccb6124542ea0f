/*
 * Status-bar command whose text shows the selected guide's display value through a resource
 * template. The text is empty when there is no project or no selected guide. It updates on guide
 * changes and stays enabled, but is visible only while the stage shows guides and a guide is
 * selected.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Guide position command to be used on the status bar
/// </summary>
public sealed class GuidePositionCommand : BaseCommand
{
    public override string Text
    {
        get
        {
            IGuide? guide = ProjectProvider.Current?.Guides.SelectedGuide;
            if (guide is null)
            {
                return string.Empty;
            }

            return string.Format(Zaldaren.Resources.Properties.Resources.GuidePositionStatusBarText, guide.DisplayValue);
        }
    }

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.GuidePositionStatusBarTooltip;

    public GuidePositionCommand()
    {
        Events = ProjectEvent.GuideChanged;
        Enabled = true; // command always enabled even if not displayed
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = (Stage?.ShowGuides ?? false) && ProjectProvider.Current?.Guides.SelectedGuide is not null;
        // Text is computed on every read, so calling Refresh on each update shows the latest guide
        // position.
        Refresh();
    }
}
