/*
 * When the control loads, it announces the summary once per view model by raising a live-region
 * event on the summary element currently in use.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class ProjectReferenceListItem : UserControl
{
    public ProjectReferenceListItem()
    {
        this.InitializeComponent();
        this.Loaded += this.OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is not ProjectReferenceListItemViewModel { IsSummaryAnnounced: false } vm)
        {
            return;
        }

        // The flag is set before the peer lookup, so a reload of the same view model stays silent
        // even if no peer was found this time.
        vm.IsSummaryAnnounced = true;

        // SummaryText is announced when there are references, otherwise PlainSummaryText.
        UIElement summaryElement = vm.HasReferences ? this.SummaryText : this.PlainSummaryText;
        AutomationPeer? peer = UIElementAutomationPeer.FromElement(summaryElement)
            ?? UIElementAutomationPeer.CreatePeerForElement(summaryElement);
        if (peer is null)
        {
            return;
        }

        peer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }
}
