using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Zaldaren.Wpf.Diagnostics.ViewModel;

/// <summary>
/// One connection test against a single resolved URL; StartAsync runs it and updates the status
/// properties.
/// </summary>
public interface IApiDiagnostic : INotifyPropertyChanged
{
    string DisplayName { get; }
    string Message { get; }
    ApiDiagnosticStatus DiagnosticStatus { get; }
    string ElapsedTime { get; }

    /// <summary>
    /// Returns the resolved URL tested by this diagnostic.
    /// </summary>
    string ApiUrl { get; }
    /// <summary>
    /// Holds the server response of a failed test so it can be copied for support.
    /// </summary>
    string FailedResponseBody { get; }
    /// <summary>
    /// Gets a command to copy the server's failed response to the clipboard.
    /// </summary>
    ICommand CopyFailedServerResponseCommand { get; }

    Task StartAsync();
}
