using System.Linq;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Models the enabled/disabled state for detail logging of all of the APIs in a given group
    /// </summary>
    internal sealed class DetailedApiLoggingViewModel : IDetailedApiLoggingViewModel
    {
        private bool loggerEnabled;

        public string ApiFriendlyName { get; }
        public string[] ApiKeys { get; }

        public bool LoggingEnabled
        {
            get => loggerEnabled;
            set
            {
                if (!IsDirty)
                {
                    // Once dirty, the flag stays set even if the value is toggled back, until the
                    // constructor resets it.
                    IsDirty = loggerEnabled != value;
                }
                loggerEnabled = value;
            }
        }

        public bool IsDirty { get; private set; }

        public DetailedApiLoggingViewModel(string apiFriendlyName, params ApiUriConfiguration[] configurations)
        {
            ApiFriendlyName = apiFriendlyName;
            // Keys follow the order of the configurations passed; an empty array gives no keys and
            // logging off.
            ApiKeys = configurations.Select(configuration => configuration.ApiName).ToArray();

            // Turning detail logging on for an API group isn't an all-or-nothing setting. When rendered in the UI the group's state is
            // relevant to all of its constituent APIs. Enabled takes precedence over disabled - that's considered a safer default to use.
            LoggingEnabled = configurations.Any(configuration => configuration.LoggerEnabled.GetValueOrDefault());
            // Setting LoggingEnabled above may have marked the model dirty, so the loaded state is
            // reset to clean.
            IsDirty = false;
        }
    }
}
