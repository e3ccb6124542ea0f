namespace ElbeLia.AI.Audio.AudioV2.View;

using System.Windows.Automation.Peers;
using System.Windows.Controls;

/// <summary>
/// Stack panel exposed to UI Automation as a group with its own class name.
/// </summary>
internal sealed class FocusableInfoPanel : StackPanel
{
    protected override AutomationPeer OnCreateAutomationPeer() => new FocusableInfoPanelAutomationPeer(this);

    private sealed class FocusableInfoPanelAutomationPeer : FrameworkElementAutomationPeer
    {
        public FocusableInfoPanelAutomationPeer(FocusableInfoPanel owner) : base(owner)
        {
        }

        /// <summary>
        /// Reporting Group lets screen readers treat the panel's children as one unit rather than
        /// loose pane content.
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Group;

        /// <summary>
        /// Gives automation clients a stable class name to match, instead of the one
        /// FrameworkElementAutomationPeer would report.
        /// </summary>
        protected override string GetClassNameCore() => nameof(FocusableInfoPanel);
    }
}
