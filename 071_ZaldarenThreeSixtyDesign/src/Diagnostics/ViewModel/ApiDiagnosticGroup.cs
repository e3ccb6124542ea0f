using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// One service's checks: the service's connection status, then its API diagnostics. The group
    /// succeeds when the service is connected and every diagnostic succeeds.
    /// </summary>
    internal sealed class ApiDiagnosticGroup : NotifyPropertyChangedSource, IApiDiagnosticGroup
    {
        private readonly Func<Task<ConnectionStatus>> connectionStatusFunc;
        private ApiDiagnosticStatus diagnosticStatus;
        private ApiDiagnosticStatus serviceStatus;

        public ApiDiagnosticGroup(string displayName, Func<Task<ConnectionStatus>> connectionStatusFunc, IApiDiagnostic[] apiDiagnostics)
        {
            DisplayName = displayName;
            this.connectionStatusFunc = connectionStatusFunc;
            ApiDiagnostics = apiDiagnostics;
            // Like its diagnostics, a group reads as loading until its first test has finished.
            diagnosticStatus = ApiDiagnosticStatus.Loading;
            serviceStatus = ApiDiagnosticStatus.Loading;
        }

        public event EventHandler TestCompleted;

        public string DisplayName { get; }

        public IApiDiagnostic[] ApiDiagnostics { get; }

        public ApiDiagnosticStatus DiagnosticStatus
        {
            get => diagnosticStatus;
            private set
            {
                if (diagnosticStatus == value)
                {
                    return;
                }

                diagnosticStatus = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(StatusText));
            }
        }

        public ApiDiagnosticStatus ServiceStatus
        {
            get => serviceStatus;
            set
            {
                if (serviceStatus == value)
                {
                    return;
                }

                serviceStatus = value;
                NotifyPropertyChanged();
            }
        }

        public string StatusText => DiagnosticStatus switch
        {
            ApiDiagnosticStatus.Loading => Wpf.Properties.Resources.LoadingDotDotDot,
            ApiDiagnosticStatus.Success => Wpf.Properties.Resources.Online,
            ApiDiagnosticStatus.Failure => ApiDiagnostics.FirstOrDefault(apiDiagnostic => apiDiagnostic.DiagnosticStatus == ApiDiagnosticStatus.Failure)?.Message
                ?? string.Format(Wpf.Properties.Resources.CouldNotConnectToServiceForReason, DisplayName, ServiceStatus),
            _ => string.Empty
        };

        public async Task StartTestsAsync()
        {
            DiagnosticStatus = ApiDiagnosticStatus.Loading;
            ServiceStatus = ApiDiagnosticStatus.Loading;

            var connectionStatus = await connectionStatusFunc().ConfigureAwait(false);
            ServiceStatus = connectionStatus == ConnectionStatus.Connected ? ApiDiagnosticStatus.Success : ApiDiagnosticStatus.Failure;

            // Each finished diagnostic is reported, so the overall progress moves as they finish.
            await Task.WhenAll(ApiDiagnostics.Select(async apiDiagnostic =>
            {
                await apiDiagnostic.StartAsync().ConfigureAwait(false);
                TestCompleted?.Invoke(this, EventArgs.Empty);
            })).ConfigureAwait(false);

            DiagnosticStatus = ServiceStatus == ApiDiagnosticStatus.Success
                && ApiDiagnostics.All(apiDiagnostic => apiDiagnostic.DiagnosticStatus == ApiDiagnosticStatus.Success)
                ? ApiDiagnosticStatus.Success
                : ApiDiagnosticStatus.Failure;
            TestCompleted?.Invoke(this, EventArgs.Empty);
        }

        public string GetTextSummary()
        {
            var summary = new StringBuilder();
            summary.AppendLine($"{DisplayName}: {DiagnosticStatus} ({StatusText})");
            foreach (var apiDiagnostic in ApiDiagnostics)
            {
                summary.AppendLine($"    {apiDiagnostic.DisplayName}: {apiDiagnostic.DiagnosticStatus} {apiDiagnostic.ApiUrl} {apiDiagnostic.ElapsedTime} {apiDiagnostic.Message}");
            }

            return summary.ToString();
        }
    }
}
