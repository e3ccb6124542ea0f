/*
 * Code-behind for the diagnostics page, whose DataContext must implement IDiagnosticsPage. It
 * turns the view model's plain Shown and Hidden events into routed events of the same names. This
 * lets XAML triggers and other listeners react when the page opens or closes. The OK button closes
 * the page through the view model's Hide.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Wpf.Diagnostics.ViewModel;

namespace Zaldaren.Wpf.Diagnostics.View;
/// <summary>
/// Interaction logic for DiagnosticsPage.xaml
/// </summary>
public sealed partial class DiagnosticsPage
{
    /// <summary>
    /// Direct routing means only handlers attached to this page receive the events. Nothing bubbles
    /// to parent elements.
    /// </summary>
    private static readonly RoutedEvent ShownEvent = EventManager.RegisterRoutedEvent(nameof(Shown), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DiagnosticsPage));
    private static readonly RoutedEvent HiddenEvent = EventManager.RegisterRoutedEvent(nameof(Hidden), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DiagnosticsPage));

    private const string ShownEventName = nameof(Shown);
    private const string HiddenEventName = nameof(Hidden);

    /// <summary>
    /// If DataContext is not an IDiagnosticsPage by the time this is read, the cast throws.
    /// </summary>
    private IDiagnosticsPage ViewModel => (IDiagnosticsPage)DataContext;

    private bool loaded;

    public event RoutedEventHandler Shown
    {
        add => AddHandler(ShownEvent, value);
        remove => RemoveHandler(ShownEvent, value);
    }

    public event RoutedEventHandler Hidden
    {
        add => AddHandler(HiddenEvent, value);
        remove => RemoveHandler(HiddenEvent, value);
    }

    public DiagnosticsPage()
    {
        InitializeComponent();

        // In the designer, the view-model wiring and the focus clearing are skipped, so no view
        // model is needed there.
        if (DesignerProperties.GetIsInDesignMode(this))
        {
            return;
        }

        Loaded += (_, _) =>
        {
            // WPF can raise Loaded again when the page is re-added to the visual tree. The flag
            // stops a second subscription, which would raise each routed event twice.
            if (loaded)
            {
                return;
            }

            ViewModel.Shown += (sender, args) => RaiseShownEvent();
            ViewModel.Hidden += (sender, args) => RaiseHiddenEvent();
            loaded = true;
        };

        // Drops keyboard focus when the page hides, so no control on the hidden page keeps it.
        Hidden += (_, _) => Keyboard.ClearFocus();
    }

    private void OkButtonClick(object sender, RoutedEventArgs e)
    {
        ViewModel.Hide();
    }

    private void RaiseShownEvent()
    {
        RaiseEvent(new RoutedEventArgs(ShownEvent));
    }

    private void RaiseHiddenEvent()
    {
        RaiseEvent(new RoutedEventArgs(HiddenEvent));
    }
}
