/*
 * Holds groups of API diagnostics as an array and starts the tests asynchronously. Test progress
 * arrives as integer events, and property changes go through INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IApiDiagnosticProvider : INotifyPropertyChanged
    {
        event EventHandler<EventArgs<int>> TestProgress;
        IApiDiagnosticGroup[] ApiDiagnosticGroups { get; }
        Task StartApiTestsAsync();
    }
}
