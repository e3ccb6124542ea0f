/*
 * Declares one API check that StartAsync runs. It exposes the check's status, its message and its
 * elapsed time as text, along with the URL tested and any failed response body with a command to
 * copy it.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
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
