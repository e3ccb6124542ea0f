/*
 * Declares the source of the API diagnostic groups; StartApiTestsAsync starts the tests, and
 * TestProgress reports integer progress.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public interface IApiDiagnosticProvider : INotifyPropertyChanged
    {
        event EventHandler<EventArgs<int>> TestProgress;

        IApiDiagnosticGroup[] ApiDiagnosticGroups { get; }

        Task StartApiTestsAsync();
    }
}
