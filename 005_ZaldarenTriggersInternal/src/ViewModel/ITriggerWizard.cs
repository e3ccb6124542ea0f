/*
 * Declares a wizard rule with an Apply call, and the wizard view that edits a trigger or a
 * hyperlink trigger, or creates a new one. Each view call takes a Windows Forms parent window, and
 * the edit calls return a bool.
 */
using System.Windows.Forms;

using Zaldaren.Design.Triggers;
using Zaldaren.Model.Text;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerWizardRule
    {
        void Apply();
    }

    internal interface ITriggerWizardView
    {
        bool Edit(ITrigger trigger, IWin32Window parentWindow);

        bool EditHyperlink(ITriggerProvider triggerProvider, HyperLinkTrigger hyperlinkTrigger, IHyperlink hyperlink, IWin32Window parentWindow);

        void CreateNew(IWin32Window parentWindow);
    }
}
