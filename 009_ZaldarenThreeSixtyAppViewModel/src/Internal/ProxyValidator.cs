using System.Security;
using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Checks the proxy credentials that the preferences page is about to save: a user name and a
/// password must both be given, else the error label asks for them. Clear hides the label.
/// </summary>
internal sealed class ProxyValidator : LabelBase, IProxyValidator
{
    private bool areCredentialsMissing;

    public ProxyValidator()
    {
        Visibility = Visibility.Collapsed;
    }

    public bool AreCredentialsMissing { get => areCredentialsMissing; private set => SetField(ref areCredentialsMissing, value); }

    public bool Validate(string username, SecureString password)
    {
        AreCredentialsMissing = string.IsNullOrWhiteSpace(username) || password == null || password.Length == 0;
        Text = AreCredentialsMissing ? Properties.Resources.PleaseEnterUsernameAndPassword : string.Empty;
        Visibility = AreCredentialsMissing ? Visibility.Visible : Visibility.Collapsed;
        return !AreCredentialsMissing;
    }

    public void Clear()
    {
        AreCredentialsMissing = false;
        Text = string.Empty;
        Visibility = Visibility.Collapsed;
    }
}
