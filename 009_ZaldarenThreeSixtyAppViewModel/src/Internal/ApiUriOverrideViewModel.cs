using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    /// <summary>
    /// Models a single 'override API' based on user input.
    /// </summary>
    /// <remarks>In many cases the override values will not be defined, in which case the corresponding 'Default...' values
    /// are the ones to use.</remarks>
    internal sealed class ApiUriOverrideViewModel : IApiUriOverrideViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Finds a word character followed by a capital letter, so "OrderService" displays as
        /// "Order Service".
        /// </summary>
        private readonly Regex apiFriendlyNameRegex = new Regex(@"(\w)([A-Z])");

        public string ApiFriendlyName => apiFriendlyNameRegex.Replace(ApiPropertyName, "$1 $2");
        public string ApiPropertyName { get; }
        public string DefaultUri { get; set; }
        public byte DefaultApiVersion { get; set; }
        public string OverrideUri { get; set; }
        public string OverrideApiVersion { get; set; }
        public bool UseOverride { get; set; }

        /// <summary>
        /// Only the two override columns are ever validated; any other column name reports no
        /// error.
        /// </summary>
        public string this[string columnName] => columnName switch
        {
            "OverrideUri" when !IsOverrideUriValid() => Resources.InvalidUri,
            "OverrideApiVersion" when !IsOverrideApiVersionValid() => Resources.InvalidApiVersion,
            _ => null,
        };

        /// <summary>
        /// Empty when both fields are valid, otherwise the messages joined with "; ".
        /// </summary>
        public string Error => string.Join("; ", Errors);

        private IEnumerable<string> Errors
        {
            get => new[] { this["OverrideUri"], this["OverrideApiVersion"] }.Where(error => !string.IsNullOrEmpty(error));
        }

        public ApiUriOverrideViewModel(string apiPropertyName, string defaultUri, byte defaultApiVersion, string overrideUri, string overrideApiVersion, bool useOverride)
        {
            ApiPropertyName = apiPropertyName;
            DefaultUri = defaultUri;
            DefaultApiVersion = defaultApiVersion;

            // Map the override values against their nominal counterparts. Values equal to the defaults are not treated as overrides.
            OverrideUri = overrideUri != defaultUri ? overrideUri : string.Empty;
            // A non-numeric or out-of-range text such as "300" fails the byte parse and is dropped
            // to null, as is a version equal to the default.
            OverrideApiVersion = byte.TryParse(overrideApiVersion, out byte overrideVersionValue) && overrideVersionValue != defaultApiVersion ? overrideApiVersion : null;

            UseOverride = useOverride;
        }

        /// <summary>
        /// With overrides off, whatever is in the field is ignored and never flagged.
        /// </summary>
        private bool IsOverrideUriValid()
        {
            // It's possible, and in fact common, for a user to blank out the contents of the field when overrides are enabled. That doesn't warrant
            // displaying an error. Presumably the user is about to insert a valid URI.
            return !UseOverride || string.IsNullOrEmpty(OverrideUri) || Uri.IsWellFormedUriString(OverrideUri, UriKind.Absolute);
        }

        private bool IsOverrideApiVersionValid()
        {
            // Zero is rejected even though it parses, so a version must be 1 to 255.
            return !UseOverride || string.IsNullOrEmpty(OverrideApiVersion) || (byte.TryParse(OverrideApiVersion, out byte apiVersion) && apiVersion > 0);
        }
    }
}
