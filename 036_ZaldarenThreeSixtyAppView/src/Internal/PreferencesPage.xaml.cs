/*
 * Code-behind for a preferences page bound to an IPreferencesPage view model. After the first
 * Loaded it forwards the view model's Shown and Hidden events as bubbling routed events. Each data
 * context change hands the proxy settings a callback that reads the password box's secure password
 * on demand. Save and Cancel both end in HideDialog, which hides the view model, clears keyboard
 * focus and empties the password box; Save reaches it only when the asynchronous save reports
 * success.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.ThreeSixty.App.ViewModel;

internal sealed partial class PreferencesPage : UserControl
{
    private static readonly RoutedEvent ShownEvent = EventManager.RegisterRoutedEvent("Shown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PreferencesPage));

    private static readonly RoutedEvent HiddenEvent = EventManager.RegisterRoutedEvent("Hidden", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PreferencesPage));

    private const string ShownEventName = nameof(Shown);
    private const string HiddenEventName = nameof(Hidden);
    /// <summary>
    /// Prevents duplicate subscriptions when Loaded fires again. The handlers stay attached to
    /// whichever view model was current at the first load.
    /// </summary>
    private bool loaded;

    public PreferencesPage()
    {
        InitializeComponent();

        // Skipped at design time, so the designer never subscribes to view model events or sets
        // the password callback.
        if (DesignerProperties.GetIsInDesignMode(this))
        {
            return;
        }

        Loaded += (s, a) =>
        {
            if (loaded)
            {
                return;
            }

            ViewModel.Shown += (sender, args) => RaiseShownEvent();
            ViewModel.Hidden += (sender, args) => RaiseHiddenEvent();
            loaded = true;
        };

        DataContextChanged += (_, __) =>
        {
            ((IPreferencesPage)DataContext).ProxySettings.PasswordFunc = () => PasswordBox.SecurePassword;
        };
    }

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

    private IPreferencesPage ViewModel => (IPreferencesPage)DataContext;

    private async void Save_OnClick(object sender, RoutedEventArgs e)
    {
        // ConfigureAwait(true) resumes on the UI thread, which HideDialog needs for focus and the
        // password box. A false result leaves the page open.
        if (await ViewModel.SaveAsync().ConfigureAwait(true))
        {
            HideDialog();
        }
    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
        ViewModel.Cancel();
        HideDialog();
    }

    private void HideDialog()
    {
        ViewModel.Hide();
        Keyboard.ClearFocus();
        // Emptying the box means a reopened page never shows the previous password.
        PasswordBox.Password = string.Empty;
    }

    private void RaiseShownEvent() => RaiseEvent(new RoutedEventArgs(ShownEvent));

    private void RaiseHiddenEvent() => RaiseEvent(new RoutedEventArgs(HiddenEvent));

    /// <summary>
    /// Unlike the other handlers, this one does nothing if the data context is not an
    /// IPreferencesPage.
    /// </summary>
    private void ChangeProxySettings_OnClick(object sender, RoutedEventArgs e) =>
        (DataContext as IPreferencesPage)?.ProxySettings.ClearCustomSettings();

    private void PreferencesPage_OnKeyDown(object sender, KeyEventArgs e)
    {
        // The IsRepeat check opens help once per press, even while F1 is held down.
        if (e.Key == Key.F1 && !e.IsRepeat)
        {
            ViewModel.OpenPreferencesHelp();
        }
    }
}
