using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View;

public partial class Line
{
    public static readonly DependencyProperty PopupTargetProperty =
        DependencyProperty.Register(
            "PopupTarget",
            typeof(UIElement),
            typeof(Line),
            new PropertyMetadata(null));
    
    public UIElement PopupTarget
    {
        get => (UIElement)GetValue(PopupTargetProperty);
        set => SetValue(PopupTargetProperty, value);
    }

    public Line()
    {
        this.InitializeComponent();
    }

    private void EditorButton_OnLoaded(object sender, RoutedEventArgs e)
    {
        var button = (Button)sender;
        // Cast the data context to make sure we attach to the right items
        var vm = (IEditableBlockViewModel)button.DataContext;

        // Use the IsEditing in the view model to set focus on the button when editing
        PropertyChangedEventHandler handler = (_, args) =>
        {
            // Focus moves only when IsEditing turns true; turning it false leaves focus where it
            // is.
            if (args.PropertyName.Equals(nameof(IEditableBlockViewModel.IsEditing)) && vm.IsEditing)
            {
                button.Focus();
            }
        };
        vm.PropertyChanged += handler;
        button.Unloaded += OnUnloaded;

        void OnUnloaded(object s, RoutedEventArgs a)
        {
            vm.PropertyChanged -= handler;
            button.Unloaded -= OnUnloaded;
        }
    }
}
