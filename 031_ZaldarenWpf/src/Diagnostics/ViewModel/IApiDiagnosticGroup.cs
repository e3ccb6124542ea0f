using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Zaldaren.Wpf.Diagnostics.ViewModel;

/// <summary>
/// Groups related tests; DiagnosticStatus summarises the group, while ServiceStatus holds only the
/// Connect test result.
/// </summary>
public interface IApiDiagnosticGroup : INotifyPropertyChanged
{
    /// <summary>
    /// Raised when the group's tests finish, which lets the page update overall progress.
    /// </summary>
    event EventHandler TestCompleted;

    string DisplayName { get; }
    string StatusText { get; }
    IApiDiagnostic[] ApiDiagnostics { get; }
    ApiDiagnosticStatus DiagnosticStatus { get; }


    /// <summary>
    /// Gets or sets the result of the Connect test in this group.
    /// </summary>
    ApiDiagnosticStatus ServiceStatus { get; set; }

    Task StartTestsAsync();
    string GetTextSummary();
}
