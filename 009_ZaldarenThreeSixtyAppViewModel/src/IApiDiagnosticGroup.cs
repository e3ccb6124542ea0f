/*
 * Groups several API diagnostics under one display name; StartTestsAsync starts them,
 * TestCompleted is an event to attach to, and GetTextSummary returns text.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IApiDiagnosticGroup : INotifyPropertyChanged
    {
        event EventHandler? TestCompleted;
        string DisplayName { get; }
        string StatusText { get; }
        IApiDiagnostic[] ApiDiagnostics { get; }
        ApiDiagnosticStatus DiagnosticStatus { get; }
        ApiDiagnosticStatus ServiceStatus { get; set; }

        Task StartTestsAsync();
        string GetTextSummary();
    }
}
