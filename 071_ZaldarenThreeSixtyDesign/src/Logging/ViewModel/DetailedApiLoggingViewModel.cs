/*
 * Holds a single logging switch for a named API that may cover several configurations, and records
 * whether the switch has been changed since construction.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;

namespace Zaldaren.ThreeSixty.Design.Logging.ViewModel
{
    internal sealed class DetailedApiLoggingViewModel : IDetailedApiLoggingViewModel
    {
        private bool loggingEnabled;
        public string ApiFriendlyName { get; }

        public string[] ApiKeys { get; }

        public bool LoggingEnabled
        {
            get => loggingEnabled;
            set
            {
                // IsDirty latches: once a set changes the value it stays true, so going from false
                // to true and back to false is still dirty.
                if (!IsDirty)
                {
                    IsDirty = loggingEnabled != value;
                }
                loggingEnabled = value;
            }
        }

        public bool IsDirty { get; private set; }

        public DetailedApiLoggingViewModel(string apiFriendlyName,
            params ApiUriConfiguration[] configurations)
        {
            ApiFriendlyName = apiFriendlyName;
            ApiKeys = configurations.Select(configuration => configuration.ApiName).ToArray();
            // On if any configuration has logging enabled; a null setting counts as off.
            LoggingEnabled = configurations.Any(configuration => configuration.LoggerEnabled.GetValueOrDefault());
            // The set above may have marked the instance dirty (false to true), so it is reset to
            // start clean.
            IsDirty = false;
        }
    }
}
