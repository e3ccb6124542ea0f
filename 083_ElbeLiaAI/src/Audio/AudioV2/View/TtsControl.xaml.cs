/*
 * Code-behind for the text-to-speech view that keeps keyboard focus on the main text box and
 * drives the voice dropdown. The text box is focused on load, when the current data context raises
 * FocusTextRequested, and after markdown clicks that miss a hyperlink. The dropdown handlers clear
 * the search term on close, focus the popup's search box on open, and route the Space and Down
 * keys.
 */
using Zaldaren.Design;
using Zaldaren.Design.TextToSpeech.View;
namespace ElbeLia.AI.Audio.AudioV2.View;

using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using ElbeLia.AI.Audio.View;
using ElbeLia.AI.Audio.ViewModel;
using AudioV2.ViewModel;

public partial class TtsControl
{
    public TtsControl()
    {
        InitializeComponent();

        Loaded += (_, _) => MagicTextBox.FocusTextBox();
        // Each new view model gets its own handler; a view model swapped out loses the handler it
        // was given.
        DataContextChanged += (_, e) =>
        {
            // Unsubscribing from the outgoing view model stops it from refocusing this view once
            // it has been replaced.
            if (e.OldValue is IGenerableAiAudioService oldVm)
            {
                oldVm.FocusTextRequested -= OnFocusTextRequested;
            }
            if (DataContext is not IGenerableAiAudioService vm)
            {
                return;
            }

            vm.FocusTextRequested += OnFocusTextRequested;
        };
    }

    private void OnFocusTextRequested(object sender, EventArgs e)
    {
        MagicTextBox.FocusTextBox();
    }

    private void VoicesComboBox_OnDropDownOpened(object sender, EventArgs e)
    {
        if (DataContext is TtsViewModel tts)
        {
            tts.DropdownOpened();
        }
    }

    private void VoicesComboBox_OnDropDownClosed(object sender, EventArgs e)
    {
        if (DataContext is TtsViewModel tts)
        {
            // Closing the list clears the search term, so the next open starts with it empty.
            tts.SearchTerm = string.Empty;
        }
    }

    private void VoicesPopup_OnOpened(object sender, EventArgs e)
    {
        if (sender is not Popup popup)
        {
            return;
        }

        // The popup's Tag must hold the search box, and focusing runs asynchronously with its task
        // discarded through Forget.
        if (popup.Tag is not AiSearchBox searchBox)
        {
            return;
        }

        searchBox.FocusTextBoxAsync().Forget();
    }

    private void VoicesComboBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        var searchBox = VoicesComboBox.Template.FindName("AiSearchBox", VoicesComboBox) as AiSearchBox;
        var itemsViewer = VoicesComboBox.Template.FindName("ItemsViewer", VoicesComboBox) as ScrollViewer;

        // Space is handled only while the search box lacks focus, so a space can still be typed
        // into the search.
        if (e.Key == Key.Space && searchBox is not null && searchBox.SearchBox.IsFocused == false)
        {
            // if drop down not open, open it and return
            if (VoicesComboBox.IsDropDownOpen == false)
            {
                VoicesComboBox.IsDropDownOpen = true;
                return;
            }

            // if drop down is open, select a highlighted item and close the dropdown
            foreach (var item in VoicesComboBox.ItemsSource)
            {
                var containerFromItem = VoicesComboBox.ItemContainerGenerator.ContainerFromItem(item);
                if (containerFromItem is ComboBoxItem cbItem && cbItem.IsHighlighted)
                {
                    cbItem.IsSelected = true;
                }
            }
            VoicesComboBox.IsDropDownOpen = false;
            return;
        }

        // Down moves focus from the search box to the list's scroll viewer, and the key is not
        // marked handled.
        if (e.Key == Key.Down && searchBox is not null && searchBox.SearchBox.IsFocused)
        {
            itemsViewer?.Focus();
        }
    }

    private void MarkdownTextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Check if click was on a hyperlink
        if (e.Source is Run { Parent: Hyperlink })
        {
            return;
        }

        MagicTextBox.FocusTextBox();
    }
}
