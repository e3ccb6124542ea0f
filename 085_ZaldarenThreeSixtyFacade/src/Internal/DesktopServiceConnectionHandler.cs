/*
 * Turns the outcome of a connection attempt to the 360 desktop service into a diagnosis. Connect
 * shows a sign-in status and returns true on success. On failure it classifies the result:
 * not-found cases are split by whether an installed package is detected, not-started is treated as
 * corrupt, and every other result is split by whether a pending file rename matches. Most branches
 * end in Report360Unavailable, which logs, reports silently and shows an error. The installed
 * version is detected lazily and shared by every branch and by the detailed message.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Desktop.InstalledPackages.Properties;
using Zaldaren.Diagnostics;
using Zaldaren.ErrorReporting;
using Zaldaren.Model;
using Zaldaren.ProductInstallation;
using Zaldaren.ThreeSixty.Facade.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Client;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ThreeSixty.Facade.Internal
{
    using Resources = Zaldaren.ThreeSixty.Facade.Properties.Resources;

    /// <summary>
    /// Abstraction the static Factory receives through Autofac so that Initialize can stop early
    /// when Connect returns false.
    /// </summary>
    internal interface IDesktopServiceConnectionHandler
    {
        bool Connect(IFactory clientFactory);
    }

    internal sealed class DesktopServiceConnectionHandler : IDesktopServiceConnectionHandler
    {
        private readonly IProductInformation productInformation;
        private readonly IPendingFileRenameOperations pendingFileRenameOperations;
        private readonly IDesktopServiceConnectionMessageHandler desktopServiceConnectionMessageHandler;
        private readonly IInProductContent inProductContent;
        private readonly IErrorReporter errorReporter;

        /// <summary>
        /// Holds the installed package version, or null when it is not detected. The detector runs
        /// at most once per handler, and only when a failure path first reads Value.
        /// </summary>
        private Lazy<Version> LandaraInstalledVersion { get; }

        /// <summary>
        /// Looked up again on each read, so each message format call asks the content service for
        /// the URL.
        /// </summary>
        private string DownloadDesktopAppUrl => inProductContent.GetUrl(InProductContentId.DownloadLandaraDesktopApp);

        public DesktopServiceConnectionHandler(
            IProductInformation productInformation,
            IInstallationDetector installationDetector,
            IPendingFileRenameOperations pendingFileRenameOperations,
            IDesktopServiceConnectionMessageHandler desktopServiceConnectionMessageHandler,
            IInProductContent inProductContent,
            IErrorReporter errorReporter)
        {
            this.productInformation = productInformation;
            this.pendingFileRenameOperations = pendingFileRenameOperations;
            this.desktopServiceConnectionMessageHandler = desktopServiceConnectionMessageHandler;
            this.inProductContent = inProductContent;
            this.errorReporter = errorReporter;
            // Only the detection call is deferred. The installation detector is captured in the
            // closure rather than stored in a field.
            LandaraInstalledVersion = new Lazy<Version>(() => installationDetector.Detect(new Guid(ThreeSixtyWixUpgradeCodes.ThreeSixtyPackageUpgradeCode)));
        }

        public bool Connect(IFactory clientFactory)
        {
            var product = productInformation.Product;
            var productVersion = productInformation.AssemblyVersion;

            desktopServiceConnectionMessageHandler.DisplayStatus(Resources.SigningIntoLandaraDotDotDot);
            var connectionResult = clientFactory.Connect();
            // The success path returns before any report method runs, so installation detection
            // and URL lookup never happen on a good connection.
            if (connectionResult == ConnectionResult.Success) return true;

            // Each branch only reports. Every failure result, including ones with no case of its
            // own, still makes Connect return false.
            switch (connectionResult)
            {
                case ConnectionResult.ServiceNotFound:
                    Report360NotFound(connectionResult, product, productVersion);
                    break;
                case ConnectionResult.ServiceNotStarted:
                    Report360NotStarted(connectionResult, product, productVersion);
                    break;
                default:
                    Report360NotConnected(connectionResult, product, productVersion);
                    break;
            }

            return false;
        }

        private void Report360NotFound(ConnectionResult connectionResult, Product product, Version productVersion)
        {
            // A null version means the detector found no package, so "not found" is read as "not
            // installed". A detected version with no service is read as a damaged install.
            if (LandaraInstalledVersion.Value == null)
            {
                Report360NotInstalled(connectionResult, product, productVersion);
                return;
            }

            Report360Corrupt(connectionResult, product, productVersion);
        }

        private void Report360NotStarted(ConnectionResult connectionResult, Product product, Version productVersion)
        {
            Report360Corrupt(connectionResult, product, productVersion);
        }

        private void Report360NotConnected(ConnectionResult connectionResult, Product product, Version productVersion)
        {
            // The ordinal, case-sensitive "Zaldaren" match on pending renames is taken as a sign
            // that a reboot is required.
            if (pendingFileRenameOperations.HasMatch("Zaldaren"))
            {
                Report360RebootRequired(connectionResult, product, productVersion);
                return;
            }

            // Reached when no pending rename entry matches, so the failure is blamed on a version
            // mismatch with the installed package.
            Report360OutOfDate(connectionResult, product, productVersion);
        }

        /// <summary>
        /// The dialog format gets the product and the download URL. The command-line format gets
        /// the same arguments for callers without a dialog.
        /// </summary>
        private void Report360NotInstalled(ConnectionResult connectionResult, Product product, Version productVersion)
        {
            Report360Unavailable(
                connectionResult,
                string.Format(Resources.LandaraNotInstalledDialogMessageFormat, product, DownloadDesktopAppUrl),
                string.Format(Resources.LandaraNotInstalledCommandLineMessageFormat, product, DownloadDesktopAppUrl),
                product,
                productVersion);
        }

        private void Report360Corrupt(ConnectionResult connectionResult, Product product, Version productVersion)
        {
            // The corrupt-install messages take only the download URL, not the product.
            Report360Unavailable(
                connectionResult,
                string.Format(Resources.LandaraCorruptDialogMessageFormat, DownloadDesktopAppUrl),
                string.Format(Resources.LandaraCorruptCommandLineMessageFormat, DownloadDesktopAppUrl),
                product,
                productVersion);
        }

        private void Report360RebootRequired(ConnectionResult connectionResult, Product product, Version productVersion)
        {
            // The same resource is passed as both the link and the plain message, unformatted.
            Report360Unavailable(
                connectionResult,
                Resources.LandaraRebootRequiredMessageFormat,
                Resources.LandaraRebootRequiredMessageFormat,
                product,
                productVersion);
        }

        private void Report360OutOfDate(ConnectionResult connectionResult, Product product, Version productVersion)
        {
            // For this product the failure goes to the foreground exception handler and is waited
            // on synchronously. The plain message is empty, and the log, silent report and error
            // display in Report360Unavailable are all skipped.
            if (product == Product.CaptivateInternalUIA)
            {
                errorReporter.HandleForegroundExceptionAsync(
                    new ThreeSixtyServiceNotAvailableException(
                        CreateDetailedErrorMessage(connectionResult, string.Empty, product, productVersion))).Wait();
                return;
            }

            // If no package was detected, Value is null and string.Format renders it as an empty
            // string in both messages.
            Report360Unavailable(
                connectionResult,
                string.Format(Resources.LandaraOutOfDateDialogMessageFormat, LandaraInstalledVersion.Value, DownloadDesktopAppUrl),
                string.Format(Resources.LandaraOutOfDateCommandLineMessageFormat, LandaraInstalledVersion.Value, DownloadDesktopAppUrl),
                product,
                productVersion);
        }

        /// <summary>
        /// The link message is shown only in the dialog. The plain message goes into the log, the
        /// exception text and the display call. The silent report is not awaited, so the error
        /// display follows without waiting for it.
        /// </summary>
        private void Report360Unavailable(ConnectionResult connectionResult, string linkErrorMessage, string plainErrorMessage, Product product, Version productVersion)
        {
            var exceptionMessage = CreateDetailedErrorMessage(connectionResult, plainErrorMessage, product, productVersion);
            // Nulls are replaced before logging: a missing product version becomes an empty string
            // and a missing package version becomes a bracketed note.
            Loggers.ThreeSixtyClient.LogCritical("Error connecting to 360 Desktop Service from {Product} v{ProductVersion}: {ConnectionResult}; {ErrorMessage}; Zaldaren 360 package version: {InstalledPackageVersion}", product, productVersion?.ToString() ?? string.Empty, connectionResult, plainErrorMessage ?? string.Empty, LandaraInstalledVersion.Value?.ToString() ?? "[not detected as installed]");
            errorReporter.SendSilentlyAsync(new ThreeSixtyServiceNotAvailableException(exceptionMessage)).Forget();
            desktopServiceConnectionMessageHandler.DisplayError(Resources.LandaraUnavailable, linkErrorMessage, plainErrorMessage);
        }

        /// <summary>
        /// Builds the same text as the log entry. For example, a ServiceNotFound failure with no
        /// package detected ends in "ServiceNotFound; &lt;plain message&gt;; Zaldaren 360 package
        /// version: [not detected as installed]".
        /// </summary>
        private string CreateDetailedErrorMessage(ConnectionResult connectionResult, string plainErrorMessage, Product product, Version productVersion) =>
            $"Error connecting to 360 Desktop Service from {product} v{productVersion}: {connectionResult}; {plainErrorMessage}; Zaldaren 360 package version: {LandaraInstalledVersion.Value?.ToString() ?? "[not detected as installed]"}";
    }
}
