using Zaldaren;
namespace ElbeLia.Import.PowerPoint
{
    using static Zaldaren.Windows.Forms.Instances;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// The main responsible class of importing a PowerPoint file in Zaldaren.
    /// This class allows you to import thumbnail information on PowerPoint documents.
    /// </summary>
    /// <example>
    /// Call <see cref="PowerPointExporter.GenerateThumbnailInfo(string, out PowerPointExportInformation)"/> to import thumbnail information on PowerPoint documents.
    /// </example>
    public sealed class PowerPointExporter : DisposableBase
    {
        /// <summary>
        /// Manages the media <see cref="ManagedPowerPointExportEventSink"/>.
        /// </summary>
        private ManagedPowerPointExportEventSink powerpointEvents;

        /// <summary>
        /// Provides methods to interface with the native PowerPoint COM interface.
        /// </summary>
        private PPTInfoComWrapper pptinfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerPointExporter"/> class.
        /// </summary>
        public PowerPointExporter()
        {
            // The wrapper is created before the event sink because the sink reports back through
            // this exporter and the wrapper is what raises its callbacks.
            this.pptinfo = new PPTInfoComWrapper();
            // The sink keeps a reference to this exporter so that the native callbacks can read
            // Canceled and forward progress.
            this.powerpointEvents = new ManagedPowerPointExportEventSink(this);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the conversion has been canceled.
        /// </summary>
        internal bool Canceled { get; set; }

        /// <summary>
        /// Occurres when the export progress changes.
        /// </summary>
        public event EventHandler<ExportProgressEventArgs> ExportProgressChanged;

        /// <summary>
        /// Called when an <see cref="OnExportProgressChanged"/> event has occurred.
        /// </summary>
        /// <param name="sender">The object that threw the exception.</param>
        /// <param name="e"><see cref="ExportProgressEventArgs"/></param>
        private void OnExportProgressChanged(object sender, ExportProgressEventArgs e)
        {
            // Nothing is raised when no handler is attached, so progress reported by the native
            // side is simply dropped.
            if (this.ExportProgressChanged != null)
            {
                this.ExportProgressChanged(sender, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ExportProgressChanged" /> event.
        /// </summary>
        /// <param name="current">The current slide number.</param>
        /// <param name="max">The maximum amount of slides in the presentation.</param>
        internal void NotifyExportProgressChanged(int current, int max)
        {
            // The sender is always this exporter, never the event sink that received the native
            // callback.
            this.OnExportProgressChanged(this, new ExportProgressEventArgs(current, max));
        }

        /// <summary>
        /// Gets the <see cref="PPTInfoComWrapper"/>.
        /// </summary>
        /// <value>
        /// The <see cref="PPTInfoComWrapper"/>.
        /// </value>
        private PPTInfoComWrapper PowerPointInfo => this.pptinfo;

        /// <summary>
        /// Builds a pipe-separated list of 1-based slide numbers for the included slides. For
        /// example, [true, false, true] gives "1|3", and a list with no true entries gives an empty
        /// string.
        /// </summary>
        private string BuildSlideList(List<bool> slideIncludeList)
        {
            var builder = new StringBuilder();
            for (var i = 0; i < slideIncludeList.Count; ++i)
            {
                if (!slideIncludeList[i])
                {
                    continue;
                }

                // Indexes are 0-based but slide numbers are 1-based. Invariant culture keeps the
                // digits free of any locale formatting.
                builder.Append((i + 1).ToString(CultureInfo.InvariantCulture));
                builder.Append("|");
            }

            if (builder.Length != 0)
            {
                // Drops the trailing "|" added after the last number.
                return builder.ToString(0, builder.Length - 1);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the export result from the status code.
        /// </summary>
        /// <param name="statusCode">The status code.</param>
        /// <returns>The export result.</returns>
        private static ExportResult GetExportResultFromStatusCode(PowerPointExport.StatusCode statusCode)
        {
            // Maps each native status code to the matching public result. Any code not listed here
            // is reported as ErrorFailedToExport.
            switch (statusCode)
            {
                case PowerPointExport.StatusCode.Success:
                    return ExportResult.Success;

                case PowerPointExport.StatusCode.ErrorPowerPointNotInstalled:
                    return ExportResult.ErrorPowerPointNotInstalled;

                case PowerPointExport.StatusCode.ErrorNoActivePresentation:
                    return ExportResult.ErrorNoActivePresentation;

                case PowerPointExport.StatusCode.ErrorPowerPointNotVisible:
                    return ExportResult.ErrorPowerPointNotVisible;

                case PowerPointExport.StatusCode.ErrorFailedToOpenPresentation:
                    return ExportResult.ErrorFailedToOpenPresentation;

                case PowerPointExport.StatusCode.ErrorFailedToExport:
                    return ExportResult.ErrorFailedToExport;

                case PowerPointExport.StatusCode.ErrorPowerPointDialogOpen:
                    return ExportResult.ErrorPowerPointDialogOpen;

                case PowerPointExport.StatusCode.Canceled:
                    return ExportResult.Canceled;

                case PowerPointExport.StatusCode.ErrorReadOnly:
                    return ExportResult.ErrorReadOnly;

                case PowerPointExport.StatusCode.ErrorComException:
                    return ExportResult.ErrorComException;

                case PowerPointExport.StatusCode.ErrorElevation:
                    return ExportResult.ErrorElevation;

                case PowerPointExport.StatusCode.ErrorPasswordProtected:
                    return ExportResult.ErrorPasswordProtected;

                default:
                    return ExportResult.ErrorFailedToExport;
            }
        }

        /// <summary>
        /// Cancels the PowerPoint export operation.
        /// </summary>
        public void Cancel()
        {
            // This only sets a flag. The export stops once the native side asks AbortConversion,
            // so cancellation is not immediate.
            this.Canceled = true;
        }

        /// <summary>
        /// Exports the XML file that describes the thumbnail on the PowerPoint presentation.
        /// This will also export and save a JPG for every slide, as well as a JPG for the slide MasterSlide.
        /// </summary>
        /// <returns>An <see cref="ExportResult"/> value that describes
        /// the result of the export operation.</returns>
        /// <param name="powerPointFile">The name of the PowerPoint file to generate thumbnails for.</param>
        public ExportResult GenerateThumbnailInfo(string powerPointFile, out PowerPointExportInformation powerPointExportInformation)
        {
            this.Canceled = false;
            try
            {
                // Each call gets its own folder under the temp directory, named with a new GUID,
                // so earlier exports are never overwritten.
                var outputFolder = Path.Combine(Instances.EnvironmentSettings.TempDirectory, Path.Combine("PowerPointExport", Guid.NewGuid().ToString()));
                var thumbnailXmlFile = string.Empty;

                // The path arguments are passed by reference. The native call fills in
                // thumbnailXmlFile, which starts out empty.
                var result = this.PowerPointInfo.GenerateThumbnails(ref powerPointFile, ref thumbnailXmlFile, ref outputFolder);
                var exportResult = GetExportResultFromStatusCode((PowerPointExport.StatusCode)result);

                // Export information is built only on success. Any other status leaves the out
                // value null, so callers must check the result before using it.
                if (result == (int)PowerPointExport.StatusCode.Success)
                {
                    powerPointExportInformation = new PowerPointExportInformation(thumbnailXmlFile, outputFolder);
                }
                else
                {
                    powerPointExportInformation = null;
                }

                return exportResult;
            }
            catch (COMException ex)
            {
                // Only COM failures are wrapped in ExportException. Other exceptions, including
                // failures to read the produced XML, pass through unchanged.
                throw new ExportException(ex);
            }
        }

        /// <summary>
        /// Sometimes PPT can throw exceptions that we just want to ignore as we've already created the images.
        /// In this case, the export should be flagged as a 'Success'.
        /// </summary>
        public static ExportResult GenerateThumbnailInfoFromExportDirectory(string outputFolder, out PowerPointExportInformation powerPointExportInformation)
        {
            // Assumes the export wrote "thumbnails.xml" directly inside outputFolder. This always
            // reports Success, and a missing or malformed file fails only when
            // PowerPointExportInformation loads it.
            var thumbnailXmlFile = Path.Combine(outputFolder, "thumbnails.xml");
            powerPointExportInformation = new PowerPointExportInformation(thumbnailXmlFile, outputFolder);
            return GetExportResultFromStatusCode(PowerPointExport.StatusCode.Success);
        }

        /// <summary>
        /// Called by <see cref="DisposableBase.Dispose()"/> and <see cref="DisposableBase.Dispose(bool)"/> to release managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        /// <summary>
        /// Called by <see cref="DisposableBase.Dispose()"/> and <see cref="DisposableBase.Dispose(bool)"/> to release unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            // COM object is not null (it was allocated), and the RCW is a COM-visible type and is of a type that can be cast to __ComObject.
            if (this.pptinfo != null)
            {
                // Decrements the reference count of the unmanaged COM object that represents PPTInfo
                Marshal.ReleaseComObject(this.pptinfo);
                // Clearing the field makes a second dispose skip the release, because of the null
                // check above.
                this.pptinfo = null;
                // Dropping the sink here breaks the link between the exporter and the sink.
                this.powerpointEvents = null;
            }
        }

        /// <summary>
        /// Manages the PowerPoint export event sink.
        /// </summary>
        private sealed class ManagedPowerPointExportEventSink : PowerPointExport.__PPTInfo
        {
            /// <summary>
            /// Specifies the <see cref="PowerPointExporter"/>.
            /// </summary>
            private PowerPointExporter exporter;

            /// <summary>
            /// Initializes a new instance of the <see cref="ManagedPowerPointExportEventSink"/> class.
            /// </summary>
            /// <param name="exporter">The exporter.</param>
            public ManagedPowerPointExportEventSink(PowerPointExporter exporter)
            {
                this.exporter = exporter;
            }

            /// <inheritdoc/>
            public void AbortConversion(ref bool Cancel)
            {
                // Cancel is only ever set to true here, never cleared, so any value already set by
                // the caller stands.
                if (this.exporter.Canceled)
                {
                    Cancel = true;
                }
            }

            /// <inheritdoc/>
            public void Progress(ref int Current, ref int Max)
            {
                // Current and Max are passed through unchanged to the ExportProgressChanged
                // handlers.
                this.exporter.NotifyExportProgressChanged(Current, Max);
            }
        }
    }
}
