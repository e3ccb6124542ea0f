/*
 * Makes card changes audible to narrators by raising LiveRegionChanged on an element's automation
 * peer, creating the peer when none exists yet. This happens when a bound automation Name updates
 * on the keyboard-focused element, or when a spinner becomes visible.
 */
namespace ElbeLia.AI.Audio.AudioV2.View;

using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Data;

public partial class VoiceCard
{
    public VoiceCard() => InitializeComponent();

    private void OnFavoriteNameUpdated(object sender, DataTransferEventArgs e)
    {
        // Name updates on unfocused elements, other bound properties and a spinner that hides
        // raise nothing.
        if (e.Property != AutomationProperties.NameProperty || sender is not UIElement { IsKeyboardFocused: true } element)
        {
            return;
        }

        var peer = UIElementAutomationPeer.FromElement(element) ?? UIElementAutomationPeer.CreatePeerForElement(element);
        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }

    private void OnSpinnerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not UIElement { IsVisible: true } element)
        {
            return;
        }

        var peer = UIElementAutomationPeer.FromElement(element)
                   ?? UIElementAutomationPeer.CreatePeerForElement(element);
        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }
}
