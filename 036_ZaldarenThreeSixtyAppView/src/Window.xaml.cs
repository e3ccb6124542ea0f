using System.Windows;
using Zaldaren.ThreeSixty.App.ViewModel;

namespace Zaldaren.ThreeSixty.App.View;

public sealed partial class Window : global::System.Windows.Window, Zaldaren.Wpf.IInitialWindowProvider
{
    private static readonly DependencyProperty IsPreferencesPageShownProperty =
        DependencyProperty.Register(nameof(IsPreferencesPageShown), typeof(bool), typeof(Window), new PropertyMetadata(false, PageVisibilityChanged));

    private static readonly DependencyProperty IsDiagnosticsPageShownProperty =
        DependencyProperty.Register(nameof(IsDiagnosticsPageShown), typeof(bool), typeof(Window), new PropertyMetadata(false, PageVisibilityChanged));

    private readonly IWindow window;

    private readonly IWindowSettings windowSettings;

    /// <summary>
    /// The view model window (shown, hidden and told of activation) and its saved placement; the
    /// markup is loaded last, as its Loaded handler reads the settings.
    /// </summary>
    public Window(IWindow window, IWindowSettings windowSettings)
    {
        this.window = window;
        this.windowSettings = windowSettings;
        InitializeComponent();
        // Activation may come from a pool thread (a second launch), and a hide from OnClosing, where
        // the window may not change its visibility: both are answered on the window's dispatcher.
        window.Activated += (sender, e) => Dispatcher.BeginInvoke(new global::System.Action(() =>
        {
            Show();
            Activate();
        }));
        window.PropertyChanged += (sender, e) =>
        {
            if (e.PropertyName == nameof(IWindow.Visibility) && window.Visibility != Visibility.Visible)
            {
                Dispatcher.BeginInvoke(new global::System.Action(Hide));
            }
        };
    }

    public System.Windows.Window InitialWindow => this;

    private bool IsPreferencesPageShown
    {
        get => (bool)this.GetValue(IsPreferencesPageShownProperty);
        set => this.SetValue(IsPreferencesPageShownProperty, value);
    }

    private bool IsDiagnosticsPageShown
    {
        get => (bool)this.GetValue(IsDiagnosticsPageShownProperty);
        set => this.SetValue(IsDiagnosticsPageShownProperty, value);
    }

    /// <summary>
    /// Closing is cancelled and the window is hidden instead, so this single instance and its data
    /// context stay alive for the next time it is shown.
    /// </summary>
    protected override void OnClosing(global::System.ComponentModel.CancelEventArgs e)
    {
        // The window is never closed
        e.Cancel = true;
        this.window.Hide();
    }

    protected override void OnActivated(global::System.EventArgs e)
    {
        base.OnActivated(e);
        // Copies the activation state into IWindow so the view model can tell whether the window
        // has focus.
        this.window.IsActive = true;
    }

    protected override void OnDeactivated(global::System.EventArgs e)
    {
        base.OnDeactivated(e);
        this.window.IsActive = false;
    }

    private void Window_OnLoaded(object sender, global::System.Windows.RoutedEventArgs e)
    {
        var converter = new global::Zaldaren.ThreeSixty.App.ViewModel.WpfLogicalUnitToPixelConverter(this);
        // Runs on Loaded, so the converter is built for this window after it is shown and the
        // settings start from its scaling.
        this.windowSettings.Initialize(converter);
    }

    private static void PageVisibilityChanged(global::System.Windows.DependencyObject source, global::System.Windows.DependencyPropertyChangedEventArgs e)
    {
        // Runs only when a page is hidden. Keyboard focus goes back to the window so it is not
        // left on the page that was just hidden.
        if (source is global::System.Windows.IInputElement element
            && e.NewValue is false)
        {
            global::System.Windows.Input.Keyboard.Focus(element);
        }
    }
}
