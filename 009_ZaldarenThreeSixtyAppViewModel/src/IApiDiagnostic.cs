/*
 * Contract for one API check: StartAsync runs it, while status, message, elapsed time, address and
 * failed response body are readable, change-notifying properties.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IApiDiagnostic : INotifyPropertyChanged
    {
        string DisplayName { get; }
        string Message { get; }
        ApiDiagnosticStatus DiagnosticStatus { get; }
        string ElapsedTime { get; }
        string ApiUrl { get; }
        string FailedResponseBody { get; }
        ICommand CopyFailedServerResponseCommand { get; }

        Task StartAsync();
    }
}
