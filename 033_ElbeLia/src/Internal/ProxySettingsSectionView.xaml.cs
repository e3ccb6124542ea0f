/*
 * Keeps the proxy password box and the section model in step in both directions. Typed passwords
 * flow out through the PasswordChanged handler into SetPassword, and the model's PasswordCleared
 * event flows back in to empty the box. The isClearingPassword flag stops that clear from coming
 * back as a new, empty password. The event subscription is held only while the view is loaded and
 * follows DataContext changes, so the model holds no handler for an unloaded view. FocusFirstError
 * lets the dialog move focus to the missing username or, failing that, to the password.
 */
using Zaldaren.UserSettings;
namespace ElbeLia.Internal;

internal sealed partial class ProxySettingsSectionView : ISettingsSectionErrorFocusTarget
{
    /// <summary>
    /// Set only while OnPasswordCleared empties the box, so the PasswordChanged raised by Clear is
    /// not pushed back into the model.
    /// </summary>
    private bool isClearingPassword;

    /// <summary>
    /// DataContext changes subscribe only while the view is loaded; before that, OnLoaded picks up
    /// whatever DataContext is set at that point.
    /// </summary>
    private bool isLoaded;

    private IProxySettingsSectionViewModel? subscribedSection;

    public ProxySettingsSectionView()
    {
        this.InitializeComponent();
        this.Loaded += this.OnLoaded;
        this.Unloaded += this.OnUnloaded;
        this.DataContextChanged += this.OnDataContextChanged;
    }

    public ISettingsSectionViewModel? Section => this.DataContext as ISettingsSectionViewModel;

    public bool FocusFirstError()
    {
        // Focus moves only when the model reports missing credentials; false tells the caller that
        // nothing was focused.
        if (this.DataContext is not IProxySettingsSectionViewModel model ||
            !model.AreCredentialsMissing)
        {
            return false;
        }

        // A blank username comes first; otherwise the username is present, so the missing piece
        // must be the password.
        if (string.IsNullOrWhiteSpace(model.Username))
        {
            this.ProxyUsernameTextBox.Focus();
            return true;
        }

        this.ProxyPasswordBox.Focus();
        return true;
    }

    private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        this.isLoaded = true;
        this.Subscribe(this.DataContext as IProxySettingsSectionViewModel);
    }

    private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
    {
        this.isLoaded = false;
        this.Subscribe(null);
    }

    private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
        if (this.isLoaded)
        {
            this.Subscribe(e.NewValue as IProxySettingsSectionViewModel);
        }
    }

    private void Subscribe(IProxySettingsSectionViewModel? proxySection)
    {
        // Rebinding the same model does nothing, so a repeated Loaded event cannot attach the
        // handler twice.
        if (ReferenceEquals(this.subscribedSection, proxySection))
        {
            return;
        }

        if (this.subscribedSection is not null)
        {
            this.subscribedSection.PasswordCleared -= this.OnPasswordCleared;
        }

        this.subscribedSection = proxySection;

        if (this.subscribedSection is not null)
        {
            this.subscribedSection.PasswordCleared += this.OnPasswordCleared;
        }
    }

    private void OnPasswordCleared(object? sender, System.EventArgs e)
    {
        this.isClearingPassword = true;
        try
        {
            this.ProxyPasswordBox.Clear();
        }
        finally
        {
            this.isClearingPassword = false;
        }
    }

    private void ChangeProxySettings_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        if (this.DataContext is IProxySettingsSectionViewModel model)
        {
            // ClearCustomSettings drops the stored credentials and raises PasswordCleared; focus
            // then goes to the username box with its text selected, ready to be retyped.
            model.ClearCustomSettings();
            this.ProxyUsernameTextBox.BringIntoView();
            this.ProxyUsernameTextBox.Focus();
            this.ProxyUsernameTextBox.SelectAll();
        }
    }

    private void ProxyPasswordBox_OnPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
    {
        if (this.isClearingPassword)
        {
            return;
        }

        if (this.DataContext is IProxySettingsSectionViewModel model)
        {
            // SecurePassword returns a new copy on each read, so it is disposed here; SetPassword
            // keeps its own copy.
            using var securePassword = this.ProxyPasswordBox.SecurePassword;
            model.SetPassword(securePassword);
        }
    }
}
