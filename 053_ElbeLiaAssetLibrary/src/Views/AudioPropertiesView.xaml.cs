/*
 * Shows properties for an audio asset and swaps stacked border styles as the number of selected
 * items changes. It listens to the PropertyChanged event of whichever view model is the current
 * data context, detaching from the previous one, so only one model updates the view.
 */
using ElbeLia.AssetLibrary.ViewModels;
using Zaldaren.Wpf.View;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AssetLibrary.Views
{
    [SuppressMessage("Major Code Smell", "S4200:Native methods should be wrapped", Justification = "<Pending>")]
    [ExcludeFromCodeCoverage]
    internal sealed partial class AudioPropertiesView : UserControl
    {
        public AudioPropertiesView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is AssetPropertiesViewModelBase oldVm)
            {
                // Detaching keeps a replaced view model from restyling this view.
                oldVm.PropertyChanged -= this.AssetPropertiesViewPropertyChanged;
            }

            if (e.NewValue is AssetPropertiesViewModelBase newVm)
            {
                newVm.PropertyChanged += this.AssetPropertiesViewPropertyChanged;
            }
        }

        private void AssetPropertiesViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // With one item, both extra borders are hidden. With two, the second border is
            // stacked. With three or more, the third border also shows.
            if (e.PropertyName == "SelectedItems" && this.DataContext != null)
            {
                int itemCount = ((AssetPropertiesViewModelBase)this.DataContext).SelectedItems.Count;

                Style hiddenImageStyle = this.FindResource("HiddenImageBorderStyle") as Style;
                Style stackImageStyle = this.FindResource("StackImageBorderStyle") as Style;
                Style imageBorderStyle = this.FindResource("ImageBorderStyle") as Style;

                this.ImageBorderForTwoImages.Style = itemCount > 1 ? stackImageStyle : hiddenImageStyle;
                this.ImageBorderForMultipleImages.Style = itemCount > 2 ? imageBorderStyle : hiddenImageStyle;
            }
        }
    }
}
