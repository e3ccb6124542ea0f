/*
 * Ribbon command that inserts slides from the team slides library. It owns a ribbon popup and
 * exposes it through IRibbonPopupCommand. When the command runs, it resolves an
 * InsertNewTeamSlidesOperation from the Autofac container and awaits it. State updates driven by
 * the service toggles come from the TeamSlidesCommand base.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Reactive.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Localization;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Properties;
using ElbeLia.Shared;
using ElbeLia.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using Autofac.Core;
using Autofac.Core.Resolving;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ElbeLia.Commands.Slides;

[KeyShortcut(Keys.None)]
internal class RibbonInsertSlidesFromTeamSlidesCommand : TeamSlidesCommand, Zaldaren.Windows.Forms.Commands.IRibbonPopupCommand
{
    /// <summary>
    /// The popup is created per instance and owned by this command, which disposes it.
    /// </summary>
    private readonly TeamSlidesRibbonPopup popup;

    /// <summary>
    /// The public constructor uses the 32x32 image, while the menu subclass passes a 16x16 one
    /// through the protected constructor.
    /// </summary>
    [Resource(typeof(SharedImages), nameof(Shared.Properties.Resources.TeamSlidesColor32x32))]
    public RibbonInsertSlidesFromTeamSlidesCommand() : this(Shared.Properties.Resources.TeamSlidesColor32x32)
    {
    }

    /// <summary>
    /// The base constructor has already subscribed to the toggles when this body runs. If that
    /// subscription calls OnUpdate synchronously, popup is still null at that point.
    /// </summary>
    protected RibbonInsertSlidesFromTeamSlidesCommand(Image image)
    {
        Image = image;
        QuickAccessKey = "TS";
        popup = new TeamSlidesRibbonPopup();
    }

    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RibbonTeamSlidesCommandText))]
    public override string Text => ElbeLia.Properties.Resources.RibbonTeamSlidesCommandText;
    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RibbonTeamSlidesCommandToolTip))]
    public override string ToolTipTitle => ElbeLia.Properties.Resources.RibbonTeamSlidesCommandToolTip;

    public IRibbonPopup Popup => popup;
    
    /// <summary>
    /// The popup is released only on explicit disposal, after the base has disposed its
    /// subscription.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            popup.Dispose();
        }
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Autofac's TypedParameter matches constructor parameters by type. The operation receives
        // the main window as IWin32Window, the content library view, and the current View value as
        // an int.
        var parameters = new List<Parameter>
        {
            new TypedParameter(typeof(IWin32Window), MainForm),
            new TypedParameter(typeof(Zaldaren.ContentLibrary.View.IView), Zaldaren.ContentLibrary.View.Factory.View),
            new TypedParameter(typeof(int), View),
        };
        
        // A new operation is resolved on each execution, so no operation state carries over
        // between runs.
        var operation = Zaldaren.Configuration.ContainerFactoryBase
            .Container
            .Resolve<InsertNewTeamSlidesOperation>(parameters);

        await operation.ExecuteAsync();
    }
}
