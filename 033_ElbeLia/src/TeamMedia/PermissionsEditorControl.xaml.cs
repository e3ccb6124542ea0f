/*
 * Code-behind for a permissions editor that moves principals from the model's PermissionlessUsers
 * into SharedUsers with the Viewer role. A principal moves when the user presses Enter on the
 * combo box selection or releases the mouse on a drop-down item. All work goes through the view
 * model taken from DataContext, and nothing happens when that is absent. While the control is
 * loaded, a FilterText change clears the combo box highlight.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Design;

namespace ElbeLia.TeamMedia
{
    public partial class PermissionsEditorControl
    {
        /// <summary>
        /// Null whenever DataContext is missing or of another type, which is why every handler
        /// checks it.
        /// </summary>
        PermissionsEditorControlViewModel Model => DataContext as PermissionsEditorControlViewModel;

        public PermissionsEditorControl()
        {
            InitializeComponent();

            // The handler is attached on Loaded because DataContext comes from a binding and may
            // not be set during construction. The handler is removed again on Unloaded.
            Loaded += (_, _) =>
            {
                if (Model != null)
                {
                    // Removing before adding keeps a single subscription if Loaded fires more than
                    // once.
                    Model.PropertyChanged -= ClearHighlightOnFilterTextChanged;
                    Model.PropertyChanged += ClearHighlightOnFilterTextChanged;
                }
            };
            Unloaded += (_, _) =>
            {
                if (Model != null)
                {
                    Model.PropertyChanged -= ClearHighlightOnFilterTextChanged;
                }
            };
        }

        private void ClearHighlightOnFilterTextChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FilterText")
            {
                ShareeComboBox.InexplicablyRequiredReflectionToClearSelectionSoKeyboardNavWorks();
            }
        }

        /// <summary>
        /// The selection is cleared before the move. The item is added to SharedUsers only if it
        /// was removed from PermissionlessUsers, so it cannot be listed twice.
        /// </summary>
        void CommitSelection(ComboBox box)
        {
            if (box.SelectedItem is IPermissionViewModel item && Model != null)
            {
                box.SelectedItem = null;
                item.Role = PrincipalRole.Viewer;

                if (Model.PermissionlessUsers.Remove(item))
                {
                    Model.SharedUsers.Add(item);
                    Sharees.ScrollIntoView(item);
                }
            }
        }

        /// <summary>
        /// The mouse path also closes the drop-down and empties the filter text before the same
        /// guarded move.
        /// </summary>
        void CommitSelection(ComboBoxItem comboBoxItem)
        {
            if (Model != null)
            {
                if (comboBoxItem.DataContext is IPermissionViewModel item)
                {
                    ShareeComboBox.IsDropDownOpen = false;
                    item.Role = PrincipalRole.Viewer;
                    Model.FilterText = string.Empty;

                    if (Model.PermissionlessUsers.Remove(item))
                    {
                        Model.SharedUsers.Add(item);
                        Sharees.ScrollIntoView(item);
                    }
                }
            }
        }

        void IgnoreFilterTextChangeOnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only selections that add an item set the flag, so a selection that only removes
            // items leaves it unset.
            if (Model != null && e.AddedItems.Count > 0)
            {
                Model.IgnoreNextChange = true;
            }
        }

        void AddItemOnEnter(object sender, KeyEventArgs e)
        {
            // Enter with nothing selected is ignored.
            if (sender is ComboBox box && e.Key == Key.Return && box.SelectedItem != null)
            {
                CommitSelection(box);
            }
        }

        void AddItemOnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is ComboBoxItem item)
            {
                CommitSelection(item);
                // Marking the event handled stops the mouse-up from bubbling on to the combo box
                // after the item has moved.
                e.Handled = true;
            }
        }
    }
}
