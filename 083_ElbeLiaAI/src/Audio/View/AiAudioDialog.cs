using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Zaldaren.Wpf.View;
using ElbeLia.AI.Audio.ViewModel;
using AiAudioSfxControl = ElbeLia.Ai.Audio.View.AiAudioSfxControl;
using AiAudioSfxViewModel = ElbeLia.Ai.Audio.ViewModel.AiAudioSfxViewModel;
using AiAudioTtsViewModel = ElbeLia.Ai.Audio.ViewModel.AiAudioTtsViewModel;

namespace ElbeLia.AI.Audio.View;

/// <summary>
/// The AI audio dialog: one tab per service of its view model, each shown by that service's
/// control, and the button that inserts the selected service's audio. It closes with true once a
/// service hands audio back.
/// </summary>
internal sealed class AiAudioDialog : DialogWindow
{
    public AiAudioDialog(AiAudioDialogViewModel viewModel)
    {
        DataContext = viewModel;
        Title = ElbeLia.AI.Properties.Resources.AiAudioDialogTitle;
        Width = 900;
        Height = 640;

        var tabs = new TabControl { DisplayMemberPath = "Header" };
        tabs.Resources.Add(new DataTemplateKey(typeof(AiAudioTtsViewModel)), Template<AiAudioTtsViewModel, AiAudioTtsControl>());
        tabs.Resources.Add(new DataTemplateKey(typeof(AiAudioSfxViewModel)), Template<AiAudioSfxViewModel, AiAudioSfxControl>());
        tabs.SetBinding(ItemsControl.ItemsSourceProperty, nameof(AiAudioDialogViewModel.Services));
        tabs.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(AiAudioDialogViewModel.SelectedService)) { Mode = BindingMode.TwoWay });

        var insertButton = new Button { IsDefault = true, MinWidth = 80, Margin = new Thickness(4) };
        insertButton.SetBinding(ContentControl.ContentProperty, "SelectedService.InsertButtonText");
        insertButton.SetBinding(Button.CommandProperty, "SelectedService.InsertCommand");
        insertButton.SetBinding(IsEnabledProperty, "SelectedService.InsertButtonEnabled");
        var cancelButton = new Button { IsCancel = true, MinWidth = 80, Margin = new Thickness(4), Content = ElbeLia.AI.Properties.Resources.AiAudioDialogCancelButtonText };

        var footer = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        footer.Children.Add(insertButton);
        footer.Children.Add(cancelButton);
        var root = new DockPanel();
        DockPanel.SetDock(footer, Dock.Bottom);
        root.Children.Add(footer);
        root.Children.Add(tabs);
        Content = root;

        viewModel.InsertRequested += (_, _) => RequestClose(true);
    }

    private static DataTemplate Template<TViewModel, TControl>() =>
        new(typeof(TViewModel)) { VisualTree = new FrameworkElementFactory(typeof(TControl)) };
}
