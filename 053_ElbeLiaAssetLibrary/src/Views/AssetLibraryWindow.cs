using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.ViewModels;

namespace ElbeLia.AssetLibrary.Views;

/// <summary>
/// The media library window, built in code (its XAML is not here): the kinds of item, the items
/// of the selected kind and, when it is opened to pick, the buttons that take or cancel the
/// selection. It shows an <see cref="AssetLibraryWindowViewModel"/> and keeps its selection.
/// </summary>
internal sealed class AssetLibraryWindow : Window
{
    private readonly ListBox itemList;
    private readonly ICollectionView itemsView;
    private bool syncingSelection;

    public AssetLibraryWindow(AssetLibraryWindowViewModel viewModel, bool picking, bool allowMultiSelect)
    {
        ViewModel = viewModel;
        DataContext = viewModel;
        Title = ElbeLia.Properties.Resources.AssetLibrary;
        Width = 900;
        Height = 600;

        var filterList = new ListBox { ItemsSource = viewModel.Filters, DisplayMemberPath = nameof(AssetPropertiesViewModelBase.ItemType) };
        filterList.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(nameof(AssetLibraryWindowViewModel.SelectedFilter)) { Mode = BindingMode.TwoWay });

        itemsView = new CollectionViewSource { Source = viewModel.Items }.View;
        itemsView.Filter = item => ((AssetLibraryItem)item).ItemType == ViewModel.SelectedFilter?.ItemType;
        itemList = new ListBox
        {
            ItemsSource = itemsView,
            DisplayMemberPath = nameof(AssetLibraryItem.Name),
            SelectionMode = allowMultiSelect ? SelectionMode.Extended : SelectionMode.Single,
        };
        itemList.SelectionChanged += (_, _) =>
        {
            if (syncingSelection)
            {
                return;
            }

            syncingSelection = true;
            try
            {
                ViewModel.SelectedItems = itemList.SelectedItems.Cast<AssetLibraryItem>().ToList();
                ViewModel.SelectedItem = (AssetLibraryItem)itemList.SelectedItem;
            }
            finally
            {
                syncingSelection = false;
            }
        };

        var panel = new DockPanel();
        if (picking)
        {
            var ok = new Button { Content = Zaldaren.Wpf.Properties.Resources.OK, IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            ok.Click += (_, _) => DialogResult = true;
            var cancel = new Button { Content = Zaldaren.Wpf.Properties.Resources.Cancel, IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
        }

        DockPanel.SetDock(filterList, Dock.Left);
        panel.Children.Add(filterList);
        panel.Children.Add(itemList);
        Content = panel;

        viewModel.PropertyChanged += ViewModelOnPropertyChanged;
        Closed += (_, _) => viewModel.PropertyChanged -= ViewModelOnPropertyChanged;
        ShowSelection();
    }

    public AssetLibraryWindowViewModel ViewModel { get; }

    private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(AssetLibraryWindowViewModel.SelectedFilter):
                itemsView.Refresh();
                break;
            case nameof(AssetLibraryWindowViewModel.SelectedItems):
                ShowSelection();
                break;
        }
    }

    /// <summary>
    /// Selects in the list the items the view model holds as selected.
    /// </summary>
    private void ShowSelection()
    {
        if (syncingSelection)
        {
            return;
        }

        syncingSelection = true;
        try
        {
            var selected = ViewModel.SelectedItems?.Cast<AssetLibraryItem>().ToList() ?? new();
            if (itemList.SelectionMode == SelectionMode.Single)
            {
                itemList.SelectedItem = selected.FirstOrDefault();
            }
            else
            {
                itemList.SelectedItems.Clear();
                selected.ForEach(item => itemList.SelectedItems.Add(item));
            }
        }
        finally
        {
            syncingSelection = false;
        }
    }
}
