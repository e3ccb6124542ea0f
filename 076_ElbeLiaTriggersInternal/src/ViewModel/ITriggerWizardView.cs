/*
 * Opens the trigger wizard over a parent window to create or edit a trigger, a hyperlink trigger
 * or a player frame link. Each edit call and CreateNewPlayerFrameLink returns a bool; CreateNew
 * returns nothing.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Model.Text;
using System.Windows.Forms;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerWizardView
{
    bool Edit(ITrigger trigger, IWin32Window parentWindow);
    bool EditHyperlink(ITriggerProvider triggerProvider, IHyperLinkTrigger hyperlinkTrigger, IHyperlink hyperlink, IWin32Window parentWindow);
    void CreateNew(IWin32Window parentWindow);
    bool CreateNewPlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData);
    bool EditPlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData);
}
