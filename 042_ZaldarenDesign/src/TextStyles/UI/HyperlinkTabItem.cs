/*
 * A radio button that reports itself to UI Automation as a tab item, so a group of these can be
 * exposed as a tab strip.
 */
#nullable disable
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed class HyperlinkTabItem : RadioButton
{
    protected override AutomationPeer OnCreateAutomationPeer()
    {
        return new HyperlinkTabItemAutomationPeer(this);
    }
    private sealed class HyperlinkTabItemAutomationPeer : RadioButtonAutomationPeer
    {
        public HyperlinkTabItemAutomationPeer(HyperlinkTabItem owner)
            : base(owner)
        {
        }
        /// <summary>
        /// Only the control type is overridden; all other automation behaviour comes from
        /// RadioButtonAutomationPeer.
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.TabItem;
        }
    }
}
