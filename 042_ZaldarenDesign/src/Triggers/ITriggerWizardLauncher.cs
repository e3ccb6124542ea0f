/*
 * Opens the trigger wizard to create or edit triggers, including a chosen trigger, a hyperlink
 * trigger and player frame links. The hyperlink and frame-link calls return a bool.
 */
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Model.Text;

namespace Zaldaren.Design.Triggers;

public interface ITriggerWizardLauncher
{
    void LaunchCreate();
    void LaunchEdit();
    void LaunchEdit(ITriggerBase trigger);
    bool LaunchHyperlink(ITriggerProvider triggerProvider, IHyperLinkTrigger hyperlinkTrigger, Zaldaren.Model.Text.IHyperlink hyperLink);
    bool LaunchCreatePlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData);
    bool LaunchEditPlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData);
}
