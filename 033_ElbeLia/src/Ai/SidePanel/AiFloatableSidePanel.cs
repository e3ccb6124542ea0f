/*
 * Side panel that hosts an AiBrowserControl as its content and exposes that control's host API. It
 * has a header height of 42, cannot collapse, and stores its floating state under the setting key
 * "AiFloatableSidePanelState".
 */
using System.Runtime.Versioning;
using System.Windows;
using ElbeLia.Ai;
using ElbeLia.Commands;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ai.SidePanel;

[SupportedOSPlatform("windows")]
internal sealed class AiFloatableSidePanel : WpfElementHostSidePanel
{
    private readonly AiBrowserControl aiBrowserControl;

    public override int HeaderTotalHeight => 42;
    public override bool CanCollapse => false;
    public override string FloatingStateSetting => "AiFloatableSidePanelState";

    internal AiHostApi HostApi => aiBrowserControl.HostApi;

    public AiFloatableSidePanel(AiCollapsibleControl collapsibleControl)
    {
        aiBrowserControl = new AiBrowserControl(collapsibleControl);
        Content = aiBrowserControl;
        // Binds the panel to the shared SidePanelAiCommand returned by Command.GetCommand.
        Command = Zaldaren.Design.Commands.Command.GetCommand<SidePanelAiCommand>();
    }
}
