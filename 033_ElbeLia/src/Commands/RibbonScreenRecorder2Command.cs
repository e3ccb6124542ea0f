using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Popups;
using ElbeLia.ScreenRecorder2;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;

namespace ElbeLia.Commands;

/// <summary>
/// Ribbon command to launch ScreenRecorder2 (WPF-based integrated recording).
/// </summary>
public class RibbonScreenRecorder2Command : AsyncFeatureCommand, IRibbonPopupCommand
{
    private ScreenRecorder2RecordingsPopup? popup;

    public override IFeature Feature => Features.ScreenRecorder2;

    /// <summary>
    /// Gets the text of the command.
    /// </summary>
    public override string Text
    {
        get
        {
            return Resources.RecordNewLineScreen;
        }
    }

    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    public override string ToolTipTitle
    {
        get { return Resources.RecordScreenRecorder2ToolTip; }
    }

    /// <summary>
    /// Gets the badge type.
    /// </summary>
    public override FeatureBadgeType? BadgeType => FeatureBadgeType.New;

    /// <summary>Gets the accessible name.</summary>
    public override string AccessibleName
    {
        get
        {
            // The tooltip title may hold several parts split by '|'. Only the first part is used
            // as the accessible name, and a title with no '|' is used whole.
            return ToolTipTitle.Split('|')[0];
        }
    }
    
    /// <summary>
    /// Checks whether or not the command is supported.
    /// </summary>
    protected virtual bool IsSupported => true;

    internal RibbonScreenRecorder2Command()
    {
        Image = SR.GetSharedImage(SharedImages.Record);
        Shortcut = System.Windows.Forms.Shortcut.None;
        // The project events are OR-ed into whatever the base constructor set, instead of
        // replacing it.
        Events |= ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentProjectChanged;
        QuickAccessKey = "SR";
    }

    public override void Initialize()
    {
        base.Initialize();
        // Visibility and enablement are set once at initialization, so the button is correct
        // before any project event arrives.
        UpdateVisibleAndEnabled();
    }

    /// <summary>
    /// Called when execute.
    /// </summary>
    /// <param name="values">Command parameters.</param>
    protected override async Task OnExecuteAsync(params object[] values)
    {
        var launcher = ContainerFactoryBase.Container.Resolve<IScreenRecorder2LaunchAction>();
        // ConfigureAwait(true) resumes on the UI thread after launching, as WinForms code
        // requires.
        await launcher.LaunchAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// Called when update.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();

        UpdateVisibleAndEnabled();
    }

    private void UpdateVisibleAndEnabled()
    {
        // The &= lets IsSupported only hide the command and never show one that the base OnUpdate
        // hid.
        Visible &= IsSupported;
        // Enabled requires the command to be visible, a project to be open, and the view to be
        // something other than the timeline.
        Enabled = Visible && HasProject && View != Zaldaren.Design.UI.ViewType.TimelineOnly;
    }

    /// <summary>
    /// Gets the popup.
    /// </summary>
    public IRibbonPopup Popup { get { return popup ??= new ScreenRecorder2RecordingsPopup(); } }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            popup?.Dispose();
            popup = null;
        }
    }
}
