/*
 * Runs one API check and turns its JSON result into bindable status, message, elapsed-time and
 * response-body properties. StartAsync resets the state to Loading, times the supplied task, and
 * passes the returned JSON to ParseDiagnosticResult. That method sorts the result in order: a
 * missing status code (treated as a timeout), then an error message, then HTTP status codes. The
 * copy command puts its command parameter on the injected clipboard.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.Doubles.Windows;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Common.Json;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    internal sealed class ApiDiagnostic : NotifyPropertyChangedSource, IApiDiagnostic
    {
        private string message;
        private ApiDiagnosticStatus diagnosticStatus;
        private string elapsedTime;
        private string apiUrl;
        private string failedResponseBody;
        /// <summary>
        /// Restarted by each StartAsync call and stopped as soon as the result arrives, before
        /// deserialising, so parsing time is not counted.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Must return JSON that deserialises into DiagnosticsResult.
        /// </summary>
        private readonly Func<Task<string>> diagnosticTaskFunc;
        /// <summary>
        /// When true, no response body is ever formatted, so FailedResponseBody ends up null even
        /// on failure.
        /// </summary>
        private readonly bool ignoreResponseBody;
        private readonly ISerializer serializer;
        private readonly IClipboard clipboard;
        private readonly IJsonFormatter jsonFormatter;

        public string DisplayName { get; }

        public string Message
        {
            get => message;
            set
            {
                if (message == value)
                {
                    return;
                }

                message = value;
                NotifyPropertyChanged();
            }
        }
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
            }
        }

        public string ElapsedTime
        {
            get => elapsedTime;
            set
            {
                if (elapsedTime == value)
                {
                    return;
                }

                elapsedTime = value;
                NotifyPropertyChanged();
            }
        }

        public string ApiUrl
        {
            get => apiUrl;
            set
            {
                if (apiUrl == value)
                {
                    return;
                }

                apiUrl = value;
                NotifyPropertyChanged();
            }
        }

        public string FailedResponseBody
        {
            get => failedResponseBody;
            set
            {
                if (failedResponseBody == value)
                {
                    return;
                }

                failedResponseBody = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand CopyFailedServerResponseCommand { get; }

        public ApiDiagnostic(string displayName,
            Func<Task<string>> diagnosticTaskFunc,
            bool ignoreResponseBody,
            ISerializer serializer,
            IClipboard clipboard,
            IJsonFormatter jsonFormatter)
        {
            this.diagnosticTaskFunc = diagnosticTaskFunc;
            this.ignoreResponseBody = ignoreResponseBody;
            this.serializer = serializer;

            this.clipboard = clipboard;
            this.jsonFormatter = jsonFormatter;

            DisplayName = displayName;
            // Starts in the Loading state, so the view shows a loading message before StartAsync
            // runs.
            DiagnosticStatus = ApiDiagnosticStatus.Loading;
            Message = Wpf.Properties.Resources.LoadingDotDotDot;

            CopyFailedServerResponseCommand = new Command(CopyFailedServerResponseToClipboard);
        }

        public async Task StartAsync()
        {
            DiagnosticStatus = ApiDiagnosticStatus.Loading;
            Message = Wpf.Properties.Resources.LoadingDotDotDot;
            stopwatch.Reset();
            stopwatch.Start();
            // ConfigureAwait(false) means ParseDiagnosticResult, and the property-change
            // notifications it raises, may run on a thread-pool thread rather than the calling
            // context. Exceptions from the task propagate to the caller without changing the
            // status.
            string resultJson = await diagnosticTaskFunc()
                .ConfigureAwait(false);
            ParseDiagnosticResult(resultJson);
        }

        /// <summary>
        /// Below one second shows whole milliseconds, for example 999 gives "999ms". From one
        /// second up it shows seconds rounded to one decimal, for example 1500 gives "1.5s" and
        /// 12345 gives "12.3s".
        /// </summary>
        private static string FormatElapsedTime(long milliseconds)
        {
            // convert milliseconds to seconds for readability
            if (milliseconds >= 1000)
            {
                return $"{Math.Round(milliseconds / 1000f, 1)}s";
            }
            return $"{milliseconds}ms";
        }

        private void ParseDiagnosticResult(string resultJson)
        {
            stopwatch.Stop();
            DiagnosticsResult result = serializer.Deserialize<DiagnosticsResult>(resultJson);
            ApiUrl = result.ApiUrl;

            string formattedJson = FormatResponseJsonForDisplay(result.RawJson);

            // A missing status code is treated as a timeout; it sets the elapsed time and body for
            // this run before returning.
            if (result.StatusCode == null)
            {
                DiagnosticStatus = ApiDiagnosticStatus.Failure;
                Message = string.Format(Wpf.Properties.Resources.RequestTimedOut, DisplayName);
                ElapsedTime = FormatElapsedTime(stopwatch.ElapsedMilliseconds);
                FailedResponseBody = formattedJson;
                return;
            }

            // A reported error message wins over the status code. This branch sets the failure and
            // body but leaves ElapsedTime at its previous value.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                DiagnosticStatus = ApiDiagnosticStatus.Failure;
                Message = result.ErrorMessage;
                FailedResponseBody = formattedJson;
                return;
            }

            // Only 200 to 299 count as success, for example 204 gives Success and the Online
            // message, while 302 gives Failure.
            DiagnosticStatus = result.StatusCode is >= 200 and < 300
                ? ApiDiagnosticStatus.Success
                : ApiDiagnosticStatus.Failure;

            // A 401 or 403 status returns after setting the message, before ElapsedTime and
            // FailedResponseBody are updated below.
            switch ((HttpStatusCode)result.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    {
                        Message = string.Format(Wpf.Properties.Resources.YouMustBeSignedInToAccessThisApi, DisplayName);
                        return;
                    }

                case HttpStatusCode.Forbidden:
                    {
                        Message = string.Format(Wpf.Properties.Resources.ApiForbidden, DisplayName);
                        return;
                    }
            }

            // Failures report the numeric code and the enum name, for example 503 becomes "503
            // ServiceUnavailable".
            Message = DiagnosticStatus != ApiDiagnosticStatus.Success
                ? string.Format(Wpf.Properties.Resources.CouldNotConnectToServiceForReason, DisplayName,
                    $"{result.StatusCode} {((HttpStatusCode)result.StatusCode)}")
                : Wpf.Properties.Resources.Online;

            ElapsedTime = FormatElapsedTime(stopwatch.ElapsedMilliseconds);

            // The body is cleared on success, so a body from an earlier failed run does not stay
            // visible.
            FailedResponseBody = DiagnosticStatus == ApiDiagnosticStatus.Failure ? formattedJson : null;
        }

        /// <summary>
        /// Returns null when bodies are ignored or the raw JSON is null or empty; otherwise returns
        /// the injected formatter's output.
        /// </summary>
        private string FormatResponseJsonForDisplay(string rawJson)
        {
            if (ignoreResponseBody)
            {
                return default;
            }

            if (string.IsNullOrEmpty(rawJson))
            {
                return default;
            }

            return jsonFormatter.Format(rawJson);
        }

        /// <summary>
        /// Copies whatever the view passes as the command parameter, not the FailedResponseBody
        /// field itself.
        /// </summary>
        private void CopyFailedServerResponseToClipboard(object serverResponseBody)
        {
            this.clipboard.SetDataObject(serverResponseBody, false);
        }
    }
}
