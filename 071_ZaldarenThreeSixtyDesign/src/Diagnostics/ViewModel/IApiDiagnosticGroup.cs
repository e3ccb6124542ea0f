/*
 * Declares a named group of API diagnostics started by StartTestsAsync. It has a TestCompleted
 * event and a settable service status beside the group's diagnostic status, and it can give a text
 * summary.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public interface IApiDiagnosticGroup : INotifyPropertyChanged
    {
        event EventHandler TestCompleted;

        string DisplayName { get; }

        string StatusText { get; }

        IApiDiagnostic[] ApiDiagnostics { get; }

        ApiDiagnosticStatus DiagnosticStatus { get; }

        ApiDiagnosticStatus ServiceStatus { get; set; }

        Task StartTestsAsync();

        string GetTextSummary();
    }
}
