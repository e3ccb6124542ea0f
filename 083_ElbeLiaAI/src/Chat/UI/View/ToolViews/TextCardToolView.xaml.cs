/*
 * Code-behind for a text card view that raises live-region announcements when its error or
 * replacement text becomes visible, and moves keyboard focus around the replace actions and
 * replace menu. A set of already-announced elements makes each element announce once for each
 * period its view-model flag stays on.
 */
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class TextCardToolView : UserControl
{
    /// <summary>
    /// Elements announced while their flag stays true; an element is removed when its flag turns
    /// false, so it can be announced again the next time.
    /// </summary>
    private readonly HashSet<UIElement> announcedElements = new();

    public TextCardToolView()
    {
        InitializeComponent();
    }

    private void AnnouncedText_IsVisibleChanged(
        object sender,
        DependencyPropertyChangedEventArgs e)
    {
        if (sender is not UIElement element)
        {
            return;
        }

        if (DataContext is not TextCardToolViewModel viewModel)
        {
            return;
        }

        // ErrorTextBlock follows HasError; any other sender follows IsReplaced.
        bool announceVisible =
            ReferenceEquals(element, ErrorTextBlock)
                ? viewModel.HasError
                : viewModel.IsReplaced;

        if (!announceVisible)
        {
            announcedElements.Remove(element);
            return;
        }

        // HashSet.Add returns false for an element already present, so repeated visibility changes
        // announce only once.
        if (element.IsVisible && announcedElements.Add(element))
        {
            // Reuses the element's automation peer or creates one, so the event can still be
            // raised.
            var peer =
                UIElementAutomationPeer.FromElement(element)
                ?? UIElementAutomationPeer.CreatePeerForElement(element);

            peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
        }
    }

    private void ReplaceActions_IsVisibleChanged(
        object sender,
        DependencyPropertyChangedEventArgs e)
    {
        // Acts only when the row becomes hidden; if it held keyboard focus, focus moves to
        // InsertOnlyButton instead of being lost.
        if (e.NewValue is not bool isVisible || isVisible)
        {
            return;
        }

        if (sender is UIElement actionRow &&
            actionRow.IsKeyboardFocusWithin &&
            InsertOnlyButton.IsVisible)
        {
            InsertOnlyButton.Focus();
        }
    }

    private void ReplaceMenuPopup_Opened(object sender, EventArgs e)
    {
        ReplaceMenuInsertButton.Focus();
    }

    private void ReplaceMenu_PreviewKeyDown(
        object sender,
        KeyEventArgs e)
    {
        if (e.Key != Key.Escape)
        {
            return;
        }

        // Unchecks the toggle, returns focus to it and marks Escape handled so it goes no further.
        ReplaceMenuToggle.IsChecked = false;
        ReplaceMenuToggle.Focus();
        e.Handled = true;
    }
}
