using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using ElbeLia.Ai.Images.ViewModel;

namespace ElbeLia.Ai.Images.View;

/// <summary>
/// An entry of the edit history. A record (a history-only item) has nothing to press,
/// so screen readers present it as text instead of as a button.
/// </summary>
internal sealed class AiImageEditHistoryEntry : Button
{
    protected override AutomationPeer OnCreateAutomationPeer()
    {
        return new EntryAutomationPeer(this);
    }

    private sealed class EntryAutomationPeer : ButtonAutomationPeer
    {
        public EntryAutomationPeer(AiImageEditHistoryEntry owner) : base(owner)
        {
        }

        /// <summary>
        /// This is checked on each query because item containers can be reused with another data
        /// context.
        /// </summary>
        private bool IsRecord => ((FrameworkElement)Owner).DataContext is AiImageEditRegionViewModel { IsHistoryOnly: true };

        /// <summary>
        /// A record offers no Invoke pattern, so assistive technology cannot press it.
        /// </summary>
        public override object? GetPattern(PatternInterface patternInterface)
        {
            return patternInterface == PatternInterface.Invoke && IsRecord
                ? null
                : base.GetPattern(patternInterface);
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // A record reads as plain text, not as a button
            return IsRecord
                ? AutomationControlType.Text
                : base.GetAutomationControlTypeCore();
        }
    }
}
