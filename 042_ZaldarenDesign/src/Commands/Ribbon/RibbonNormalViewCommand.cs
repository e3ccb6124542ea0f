/*
 * Switches the editor to Views.Slide, with F3 as the shortcut. The command also listens for view
 * and current-slide changes. OnUpdate enables it only with a project, a current slide and a view
 * other than Start. It shows as checked in every enabled view except None and Project.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that triggers the <see cref="Views.Slide"/> view state.
/// </summary>
[CommandAttribute("0FD8CE06-FAFD-4E07-B1D0-5190B36C18EE")]
public class RibbonNormalViewCommand : BaseCommand
{
    /// <inheritdoc />
    protected internal RibbonNormalViewCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.NormalView16);
        // `|=` keeps any events already set by the base class and adds the two listed ones.
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
        Enabled = false;
        Visible = true;
        Shortcut = System.Windows.Forms.Shortcut.F3;
        QuickAccessKey = "L";
    }

    /// <inheritdoc />
    public override string Text => Resources.NormalView;

    /// <inheritdoc />
    public override string ToolTipTitle => StockResources.GetString("NormalViewToolTip");

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        View = Views.Slide;
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null && View != Views.Start;
        // Example: in Views.Preview with a current slide the button is enabled and also shows as
        // checked.
        Checked = Enabled && View != Views.None && View != Views.Project;
    }
}
