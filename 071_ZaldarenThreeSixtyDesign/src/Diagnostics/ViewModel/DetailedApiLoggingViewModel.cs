using Autofac;
using Autofac.Features.OwnedInstances;
using System.Linq;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// Connects <see cref="ApiUriConfiguration"/> and <see cref="DiagnosticApiLogDetailViewModel"/>, providing
    /// context to enable and disable logging of specific APIs when they're performing calls.
    /// </summary>
    public sealed class DetailedApiLoggingViewModel : IDetailedApiLoggingViewModel
    {
        /// <summary>
        /// Backing field for LoggingEnabled; the setter compares against it before overwriting, so
        /// the old value must still be stored when the comparison runs.
        /// </summary>
        private bool _loggingEnabled;

        /// <inheritdoc/>
        public string ApiFriendlyName { get; }

        /// <inheritdoc/>
        public string[] ApiKeys { get; }

        /// <inheritdoc/>
        public bool LoggingEnabled
        {
            get => _loggingEnabled;
            set
            {
                // IsDirty is sticky: once a change has been seen it stays true even if the value
                // is toggled back, so true then false still counts as modified.
                if (!IsDirty)
                {
                    IsDirty = _loggingEnabled != value;
                }

                _loggingEnabled = value;
            }
        }

        /// <inheritdoc/>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DetailedApiLoggingViewModel"/> class.
        /// </summary>
        /// <param name="apiFriendlyName">The friendly name of the REST API.</param>
        /// <param name="configurations">The objects that configure the behavior of the API.</param>
        public DetailedApiLoggingViewModel(string apiFriendlyName, params ApiUriConfiguration[] configurations)
        {
            ApiFriendlyName = apiFriendlyName;

            ApiKeys = configurations
                .Select(configuration => configuration.ApiName)
                .ToArray();

            // Logging starts enabled if any configuration has it on; a null LoggerEnabled counts
            // as off, and an empty list gives false.
            LoggingEnabled = configurations
                .Any(configuration => configuration.LoggerEnabled.GetValueOrDefault());

            // Setting LoggingEnabled above can mark the instance dirty, so this reset must come
            // after it to start clean.
            IsDirty = false;
        }
    }
}
