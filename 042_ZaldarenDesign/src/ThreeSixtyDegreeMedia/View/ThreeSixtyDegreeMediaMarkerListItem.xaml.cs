/*
 * Code-behind of a marker list row that focuses the name text box and selects all of its text when
 * the bound item view model raises BeginEditing. The handler follows DataContext changes. It is
 * detached from the previous view model and attached to the new one, so a row that gets a
 * different item no longer reacts to the old one.
 */
using System.Windows;
using Zaldaren.Design.ThreeSixtyDegreeMedia.ViewModel;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.View
{
    public partial class ThreeSixtyDegreeMediaMarkerListItem
    {
        public ThreeSixtyDegreeMediaMarkerListItem()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Remove handler from old instance
            if (args.OldValue is ThreeSixtyDegreeMediaMarkerListItemViewModel oldViewModel)
                oldViewModel.BeginEditing -= OnBeginEditing;
            // Add handler to new instance
            if (args.NewValue is ThreeSixtyDegreeMediaMarkerListItemViewModel newViewModel)
                newViewModel.BeginEditing += OnBeginEditing;
        }

        private void OnBeginEditing(object sender, System.EventArgs e)
        {
            EditNameTextBox.Focus();
            EditNameTextBox.SelectAll();
        }
    }
}
