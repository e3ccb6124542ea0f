/*
 * Wraps an AiImageViewModel and relays its events to the ICommand dependency properties a parent
 * binds, so the parent reacts without subscribing to the view model itself. Wiring happens once,
 * on the first DataContext that is an AiImageViewModel, and loading the image starts when the
 * control is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElbeLia.Ai.Images.ViewModel;

namespace ElbeLia.Ai.Images.View;

public partial class AiImage : UserControl
{
    private AiImageViewModel? viewModel;

    public static readonly DependencyProperty SelectedProperty =
        DependencyProperty.Register("Selected", typeof(ICommand), typeof(AiImage),
            new UIPropertyMetadata(null));

    public ICommand? Selected
    {
        get => (ICommand?)GetValue(SelectedProperty);
        set => SetValue(SelectedProperty, value);
    }

    public static readonly DependencyProperty PreviewProperty =
        DependencyProperty.Register("Preview", typeof(ICommand), typeof(AiImage),
            new UIPropertyMetadata(null));

    public ICommand? Preview
    {
        get => (ICommand?)GetValue(PreviewProperty);
        set => SetValue(PreviewProperty, value);
    }

    public static readonly DependencyProperty ImageChangedProperty =
        DependencyProperty.Register("ImageChanged", typeof(ICommand), typeof(AiImage),
            new UIPropertyMetadata(null));

    public ICommand? ImageChanged
    {
        get => (ICommand?)GetValue(ImageChangedProperty);
        set => SetValue(ImageChangedProperty, value);
    }

    public static readonly DependencyProperty AddedToMediaLibraryProperty =
        DependencyProperty.Register("AddedToMediaLibrary", typeof(ICommand), typeof(AiImage),
            new UIPropertyMetadata(null));

    public ICommand? AddedToMediaLibrary
    {
        get => (ICommand?)GetValue(AddedToMediaLibraryProperty);
        set => SetValue(AddedToMediaLibraryProperty, value);
    }

    public AiImage() => InitializeComponent();

    private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Only the first view model is wired, so handlers are never attached twice and later
        // DataContext changes are ignored.
        if (viewModel is not null)
        {
            return;
        }

        if (DataContext is not AiImageViewModel newViewModel)
        {
            return;
        }

        viewModel = newViewModel;
        // Each command is read when the event fires, so a binding set after wiring still takes
        // effect, and a null command is skipped.
        viewModel.IsSelectedChanged += (_, _) => Selected?.Execute(null);
        viewModel.IsPreviewingChanged += (_, _) =>
        {
            // Preview runs only when previewing turns on, not when it turns off.
            if (viewModel.IsPreviewing)
            {
                Preview?.Execute(viewModel);
            }
        };
        viewModel.ImageChanged += (_, _) => ImageChanged?.Execute(null);
        viewModel.ImageAddedToMediaLibrary += (_, _) => AddedToMediaLibrary?.Execute(viewModel);
    }

    private async void HandleLoadedAsync(object sender, RoutedEventArgs e)
    {
        if (viewModel is not null)
        {
            // Code added after this await may not run on the UI thread because of
            // ConfigureAwait(false).
            await viewModel.LoadImageAsync().ConfigureAwait(false);
        }
    }
}
