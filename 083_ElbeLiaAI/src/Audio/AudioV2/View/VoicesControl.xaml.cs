namespace ElbeLia.AI.Audio.AudioV2.View;

using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using ElbeLia.AI.Audio.View;

public partial class VoicesControl
{
    /// <summary>
    /// Set when the search box should take focus as soon as a visible, enabled one is available.
    /// </summary>
    private bool isSearchBoxFocusPending;

    public VoicesControl() => InitializeComponent();

    private void OnErrorMessageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is UIElement { IsVisible: true } element)
        {
            RaiseLiveRegionChanged(element);
        }
    }

    private void OnRetrySpinnerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not UIElement element)
        {
            return;
        }

        // A spinner appearing announces the busy state; the early return skips the error
        // re-announce.
        if (element.IsVisible)
        {
            RaiseLiveRegionChanged(element);
            return;
        }

        // When the spinner hides, re-announce the error message if it is shown.
        if (LoadErrorMessage.IsVisible)
        {
            RaiseLiveRegionChanged(LoadErrorMessage);
        }
    }

    private void OnTryAgainIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not UIElement element)
        {
            return;
        }

        if (element.IsVisible)
        {
            // Hand keyboard focus to the Try again button when it is in the search area or the tab content.
            if (Keyboard.FocusedElement is DependencyObject focused
                && (SearchAndFilters.IsAncestorOf(focused) || TabContent.IsAncestorOf(focused)))
            {
                element.Focus();
            }

            return;
        }

        // Try again was hidden while focused; move focus to the search box.
        if (element.IsKeyboardFocused)
        {
            // The search box can be disabled while loading fails, so the request waits here until
            // one can take focus.
            isSearchBoxFocusPending = true;
            FocusSearchBoxIfPending();
        }
    }

    /// <summary>
    /// Re-enabling the search area completes a focus request left waiting while it was disabled.
    /// </summary>
    private void OnSearchAndFiltersIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) => FocusSearchBoxIfPending();

    /// <summary>
    /// Focuses the first visible search box when a focus request is pending and that box is enabled.
    /// </summary>
    private void FocusSearchBoxIfPending()
    {
        var target = SearchBoxes.Children.OfType<AiSearchBox>().FirstOrDefault(b => b.IsVisible);
        // Without a pending request, or with the first visible box disabled, nothing changes and
        // the flag stays as it was.
        if (!isSearchBoxFocusPending || target is not { IsEnabled: true })
        {
            return;
        }

        // Cleared before focusing so one request moves focus only once.
        isSearchBoxFocusPending = false;
        target.SearchBox.Focus();
    }

    /// <summary>
    /// Raises <c>LiveRegionChanged</c> so narrators announce the element's current contents.
    /// </summary>
    private static void RaiseLiveRegionChanged(UIElement element)
    {
        var peer = UIElementAutomationPeer.FromElement(element) ?? UIElementAutomationPeer.CreatePeerForElement(element);
        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }
}
