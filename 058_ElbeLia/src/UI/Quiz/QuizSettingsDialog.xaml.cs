namespace ElbeLia.UI.Quiz
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;
    using Zaldaren.Design;
    using Zaldaren.Design.Publish;
    using Zaldaren.Runtime.Remoting;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Wpf.View;

    using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
    using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
    using WindowsFormsDialogResult = System.Windows.Forms.DialogResult;

    /// <summary>
    /// Quiz settings dialog for configuring quiz properties.
    /// Handles user interactions and keyboard navigation for quiz settings UI.
    /// </summary>
    public sealed partial class QuizSettingsDialog : DialogWindow
    {
        #region Fields
        private readonly QuizSettingsDialogViewModel viewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="QuizSettingsDialog"/> class.
        /// </summary>
        /// <param name="submitTriggerProvider">The submit trigger provider for result submission triggers.</param>
        public QuizSettingsDialog(SubmitTriggerProvider submitTriggerProvider)
        {
            // A wait cursor is shown while the view model is built from the current slide's
            // results interaction.
            using (new WaitCursor())
            {
                this.InitializeComponent();
                // The cast assumes the current slide is a storyline slide whose interaction is a
                // results interaction, and it throws otherwise.
                this.viewModel = new QuizSettingsDialogViewModel(
                    (IResultsInteractionShape)((IStorylineSlideBase)ProjectProvider.CurrentSlide).GetInteraction(),
                    submitTriggerProvider);
                this.DataContext = this.viewModel;
                // This runs on every generator status change, so focus moves to the item at index
                // 1 each time containers are rebuilt. With fewer than two items no container is
                // found and focus is left alone.
                this.TimerOptionsListView.ItemContainerGenerator.StatusChanged += (_, _) =>
                {
                    if (this.TimerOptionsListView.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                    {
                        // Set focus directly to the second container when generation completes
                        if (this.TimerOptionsListView.ItemContainerGenerator.ContainerFromIndex(1) is ListViewItem listViewItem)
                        {
                            listViewItem.Focus();
                        }
                    }
                };
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Saves the quiz settings data from the view model.
        /// </summary>
        public void SaveData()
        {
            this.viewModel.SaveData();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the parent window as a Win32 window interface.
        /// </summary>
        /// <returns>The parent window wrapper or <see langword="null"/> if no parent window found.</returns>
        private System.Windows.Forms.IWin32Window GetParentWindow()
        {
            Window window = Window.GetWindow(this);

            // This returns null when the dialog is not hosted in a window, and the message box is
            // then shown without an owner.
            return window == null ? null : new WindowWrapper(new WindowInteropHelper(window).Handle);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles key down events on checkboxes to toggle their checked state on Space.
        /// </summary>
        /// <param name="sender">The event sender (TreeViewItem).</param>
        /// <param name="e">The key event arguments.</param>
        private void CheckBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                TreeViewItem? treeViewItem = sender as TreeViewItem;
                if (treeViewItem != null)
                {
                    // Get the checkbox and toggle its IsChecked property
                    CheckBox? checkBox = treeViewItem.FindChild<CheckBox>();
                    if (checkBox != null)
                    {
                        // IsChecked is a bool?, so a null (indeterminate) state stays null after
                        // negation instead of toggling.
                        checkBox.IsChecked = !checkBox.IsChecked;
                        // The key is marked handled only when a checkbox was found, so Space still
                        // reaches the TreeViewItem otherwise.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the loaded event for checkboxes to attach KeyDown handler to parent TreeViewItem.
        /// </summary>
        /// <param name="sender">The event sender (CheckBox).</param>
        /// <param name="e">The event arguments.</param>
        private void CheckBoxLoaded(object sender, RoutedEventArgs e)
        {
            CheckBox? checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // Find the parent TreeViewItem and attach the KeyDown handler
                TreeViewItem? treeViewItem = checkBox.FindParent<TreeViewItem>();
                if (treeViewItem != null)
                {
                    treeViewItem.KeyDown += this.CheckBoxKeyDown;
                }
            }
        }

        /// <summary>
        /// Handles clicks on the tracking button contents to close the dropdown.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="routedEventArgs">The mouse button event arguments.</param>
        private void TrackingButtonContentsClicked(object sender, MouseButtonEventArgs routedEventArgs)
        {
            this.TrackingButton.IsDropDownOpen = false;
        }

        /// <summary>
        /// Handles keyboard focus changes to select text in text boxes.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The keyboard focus event arguments.</param>
        private void SelectTextOnKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting all text on keyboard focus means typing replaces the existing value
            // instead of adding to it.
            if (e.Source is TextBox textBox)
            {
                textBox.Focus();
                textBox.SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles key events on timer options list view items.
        /// </summary>
        /// <param name="sender">The event sender (ListViewItem).</param>
        /// <param name="e">The key event arguments.</param>
        private void TimerOptionsListViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handle both Enter and Space keys for selecting timer options
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                // Get the ListViewItem and its DataContext (the view model)
                if (sender is ListViewItem listViewItem && listViewItem.DataContext is TimerOptionsViewModel selectedViewModel)
                {
                    this.SelectTimerOption(selectedViewModel);
                    // The keyboard path closes the dropdown only when an option was matched. Other
                    // keys and unmatched items leave it open.
                    this.TimerOptionsButton.IsDropDownOpen = false;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles mouse button events on timer options list view items.
        /// </summary>
        /// <param name="sender">The event sender (ListViewItem).</param>
        /// <param name="e">The mouse button event arguments.</param>
        private void TimerOptionsListViewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Get the ListViewItem and its DataContext (the view model)
            if (sender is ListViewItem listViewItem && listViewItem.DataContext is TimerOptionsViewModel selectedViewModel)
            {
                this.SelectTimerOption(selectedViewModel);
            }

            // The mouse path always closes the dropdown and consumes the click, even when the
            // sender holds no timer option.
            this.TimerOptionsButton.IsDropDownOpen = false;
            e.Handled = true;
        }

        /// <summary>
        /// Handles timer option selection by unchecking other options of the same type.
        /// </summary>
        /// <param name="selectedViewModel">The selected timer options view model to apply.</param>
        private void SelectTimerOption(TimerOptionsViewModel selectedViewModel)
        {
            // Uncheck all other timer options of the same type
            Type optionType = selectedViewModel.GetType();
            // Options are grouped by their runtime type, so choosing one clears only its siblings
            // of that exact type. Options of other types keep their state, which lets each group
            // act as its own single choice.
            foreach (TimerOptionsViewModel option in this.viewModel.TimerOptions.Where(vm => vm.GetType() == optionType && !ReferenceEquals(vm, selectedViewModel)))
            {
                option.IsChecked = false;
            }

            // This is set after the loop so the chosen option ends up checked even if it was
            // already checked before.
            selectedViewModel.IsChecked = true;
        }

        /// <summary>
        /// Handles checkbox checked/unchecked events to sync TreeViewItem IsSelected property.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void SelectTreeViewItemOnCheckChanged(object sender, RoutedEventArgs e)
        {
            // The IsMouseOver test limits this to changes the user made with the mouse. Check
            // changes pushed from bindings during load or from the keyboard handler do not move
            // the selection.
            if (e.Source is CheckBox { IsLoaded: true, IsMouseOver: true } checkBox)
            {
                TreeViewItem? treeViewItem = checkBox.FindParent<TreeViewItem>();
                if (treeViewItem != null)
                {
                    treeViewItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Handles TreeViewItem expanded/collapsed events to sync IsSelected property.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void SelectTreeViewItemOnTreeViewExpandedChanged(object sender, RoutedEventArgs e)
        {
            // For the same reason, expanding or collapsing in code does not change the selection.
            // Only a user action under the mouse does.
            if (e.Source is TreeViewItem { IsLoaded: true, IsMouseOver: true } treeViewItem)
            {
                treeViewItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Handles TreeView loaded event to set the child TreeViewItem as selected.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void SetSelectedItemOnTreeViewLoaded(object sender, RoutedEventArgs e)
        {
            if (e.Source is TreeView treeView)
            {
                TreeViewItem? treeViewItem = treeView.FindChild<TreeViewItem>();
                if (treeViewItem != null)
                {
                    // Only the first TreeViewItem found under the tree is selected, so keyboard
                    // navigation has a starting point.
                    treeViewItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Handles keyboard focus events to pass focus to the selected list box item.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The keyboard focus event arguments.</param>
        private void PassFocusToSelectedListBoxItemOnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is ListBox listBox && listBox.IsLoaded)
            {
                // Only item containers that already exist can be found here, so a selected item
                // that has not been realized receives no focus.
                ListBoxItem? listBoxItem = listBox.FindChildren<ListBoxItem>().FirstOrDefault(item => item.IsSelected);
                if (listBoxItem != null)
                {
                    Keyboard.Focus(listBoxItem);
                }
            }
        }

        /// <summary>
        /// Handles preview mouse down on tree view to select the clicked tree view item.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The mouse button event arguments.</param>
        private void TreeViewPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TreeView tree)
            {
                // The hit test returns the deepest element under the pointer, such as text inside
                // a template, so the code walks up to the owning TreeViewItem.
                DependencyObject? dependencyObject = tree.InputHitTest(e.GetPosition(tree)) as DependencyObject;
                TreeViewItem? treeViewItem = dependencyObject as TreeViewItem ?? dependencyObject?.FindParent<TreeViewItem>();
                if (treeViewItem is not null)
                {
                    treeViewItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Handles OK button click to validate quiz name and set dialog result.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Name errors stop the dialog from closing, and only the first message is shown. The
            // check only runs when GetErrors returns a List<string>; any other result type skips
            // validation entirely.
            if (this.viewModel.GetErrors(nameof(this.viewModel.QuizName)) is List<string> errors
                && errors.Any())
            {
                MessageBoxEx.ShowWarning(this.GetParentWindow(), errors.First());
                return;
            }

            // If variables would be replaced and the user picks Cancel, tracking and scoring go
            // back to their earlier values and DialogResult stays unset, so the dialog remains
            // open for another try. Only the OK answer, or no replacement at all, reaches the else
            // branch and closes the dialog.
            if (this.viewModel.IsReplacingVariables() &&
                MessageBoxEx.Show(
                    this.viewModel.ReplacingVariablesWarning(),
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.None) == WindowsFormsDialogResult.Cancel)
            {
                this.viewModel.ResetTrackingAndScoring();
            }
            else
            {
                this.DialogResult = true;
            }
        }
        #endregion
    }
}
