using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    /// <summary>
    /// Hosts the rendered question and buttons of an <c>actions</c> block and exposes them to
    /// UI automation as a group.
    /// </summary>
    internal sealed class MarkdownActionsPanel : StackPanel
    {
        /// <summary>
        /// Reports the panel as a Group; its name comes from the question set by the block handler.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer() => new MarkdownActionsPanelAutomationPeer(this);

        private sealed class MarkdownActionsPanelAutomationPeer : FrameworkElementAutomationPeer
        {
            public MarkdownActionsPanelAutomationPeer(MarkdownActionsPanel owner)
                : base(owner)
            {
            }

            protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Group;

            /// <summary>
            /// This class name is what automation clients see for the group.
            /// </summary>
            protected override string GetClassNameCore() => nameof(MarkdownActionsPanel);
        }
    }
}
