/*
 * Code-behind for the text-to-speech view. It keeps keyboard focus on MagicTextBox and forwards
 * voice combo box events to AiAudioTtsViewModel, which it reaches through DataContext. Its own key
 * handling lets the voice dropdown be opened, committed and scrolled from the keyboard. The
 * template parts it uses are found by name at event time.
 */
using Hyperlink = System.Windows.Documents.Hyperlink;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.TextToSpeech.View;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using ElbeLia.AI.Audio.ViewModel;
using ElbeLia.AI.View;

namespace ElbeLia.AI.Audio.View
{
    public partial class AiAudioTtsControl
    {
        public AiAudioTtsControl()
        {
            InitializeComponent();
            // Focuses the text box once the control is loaded, so typing can start without a
            // click.
            Loaded += (_, _) => MagicTextBox.FocusTextBox();
        }

        private void VoicesComboBox_OnDropDownOpened(object sender, EventArgs e)
        {
            if (DataContext is AiAudioTtsViewModel vm)
            {
                // Each view-model call is skipped when DataContext is not an AiAudioTtsViewModel.
                vm.DropdownOpened();
            }
        }

        private void VoicesComboBox_OnDropDownClosed(object sender, EventArgs e)
        {
            if (DataContext is AiAudioTtsViewModel vm)
            {
                // Clears the voice filter on close, so the next opening starts from an empty
                // search.
                vm.SearchTerm = string.Empty;
            }
        }

        private void VoicesPopup_OnOpened(object sender, EventArgs e)
        {
            // The search box comes from the popup's Tag, so nothing happens if that Tag holds
            // anything else.
            if (sender is Popup popup && popup.Tag is global::ElbeLia.Ai.Audio.View.AiSearchBox searchBox)
            {
                searchBox.FocusTextBoxAsync().Forget();
            }
        }

        private void VoicesComboBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            global::ElbeLia.Ai.Audio.View.AiSearchBox searchBox = VoicesComboBox.Template.FindName("AiSearchBox", VoicesComboBox) as global::ElbeLia.Ai.Audio.View.AiSearchBox;
            ScrollViewer v = VoicesComboBox.Template.FindName("ItemsViewer", VoicesComboBox) as ScrollViewer;

            // Space only acts while the search text box is unfocused, so spaces can still be typed
            // into a search.
            if (e.Key == Key.Space && searchBox != null && searchBox.SearchBox.IsFocused is false)
            {
                if (VoicesComboBox.IsDropDownOpen is false)
                {
                    // The first Space only opens the dropdown, and returns before any selection.
                    VoicesComboBox.IsDropDownOpen = true;
                    return;
                }
                
                // Only items with a realized container are checked. Every highlighted one becomes
                // selected.
                foreach (var itemSource in VoicesComboBox.ItemsSource)
                {
                    if (VoicesComboBox.ItemContainerGenerator.ContainerFromItem(itemSource) is ComboBoxItem {IsHighlighted: true} container)
                    {
                        container.IsSelected = true;
                    }
                }

                VoicesComboBox.IsDropDownOpen = false;
            }
            else if (e.Key == Key.Down && searchBox != null && searchBox.SearchBox.IsFocused)
            {
                // Down moves focus from the search box into the item list.
                v?.Focus();
            }
        }

        private void AiAudioTtsControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is AiAudioTtsViewModel viewModel) viewModel.FillVoicesComboBox();
        }

        private void MarkdownTextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on hyperlink text keep their own behaviour. Any other click returns focus to
            // the text box.
            if (e.Source is Run {Parent: Hyperlink})
            {
                return;
            }
            
            MagicTextBox.FocusTextBox();
        }
    }
}
