using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Autofac;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Ribbon command that lets the user report a bug.
/// </summary>
public class RibbonResourcesReportABugCommand : BaseCommand
{
    private readonly IReportABugHelper ReportABugHelper;

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonResourcesReportABugCommand"/> class.
    /// </summary>
    internal RibbonResourcesReportABugCommand()
    {
        // Resolved once here, so the container must be built before this command is created.
        ReportABugHelper = ContainerFactoryBase.Container.Resolve<IReportABugHelper>();

        QuickAccessKey = "U";
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.Bridgewater_Resources_Report_A_Bug16);
        // Enabled and Visible are set only here. OnUpdate is empty, so a later change to
        // RibbonButtonVisible is not picked up.
        Enabled = ReportABugHelper.RibbonButtonVisible;
        Visible = ReportABugHelper.RibbonButtonVisible;
    }

    /// <inheritdoc/>
    public override string Text => ReportABugHelper.ButtonText;

    /// <inheritdoc/>
    public override string ToolTipTitle => ReportABugHelper.Text;

    /// <inheritdoc/>
    protected override void OnUpdate()
    {
    }

    /// <inheritdoc/>
    protected override void OnExecute(params object[] values)
    {
        ReportABugHelper.Execute();
    }
}
