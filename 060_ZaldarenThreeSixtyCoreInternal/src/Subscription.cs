/*
 * Builds a subscription from a loosely typed dictionary and exposes its plan, state, region,
 * offline window, trial end, admin and reach flags, IDs and feature toggles. The constructor runs
 * TryParseDictionary once and records the outcome in IsWellFormed. Parsing stops at the first
 * failed check, logs a warning that includes the whole dictionary and returns false. Fields set by
 * earlier steps keep their parsed values in that case. Callers should check IsWellFormed before
 * relying on the other properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using IOfflineValidator = Zaldaren.ThreeSixty.Core.Internal.IOfflineValidator;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class Subscription : ISubscription
    {
        private readonly IOfflineValidator offlineValidator;
        private readonly Serilog.ILogger logger;

        private DateTimeOffset offlineFrom;

        public DateTimeOffset OfflineFrom => offlineFrom;

        private DateTimeOffset offlineUntil;

        public DateTimeOffset OfflineUntil => offlineUntil;

        private DateTimeOffset trialExpiration;

        /// <summary>
        /// The property type is nullable, but the backing field is not. It never returns null, and
        /// it holds the default DateTimeOffset unless the state is ActiveTrial.
        /// </summary>
        public DateTimeOffset? TrialExpiration => trialExpiration;

        private SubscriptionRegion region;

        public SubscriptionRegion Region => region;

        private SubscriptionState state;

        public SubscriptionState State => state;

        private SubscriptionType type;

        public SubscriptionType Type => type;

        private bool isReachEnabled;

        public bool IsReachEnabled => isReachEnabled;

        private bool isTeamAdmin;

        public bool IsTeamAdmin => isTeamAdmin;

        public bool IsWellFormed { get; }

        /// <summary>
        /// A new array is built on each access. These keys must all be present before any value is
        /// read.
        /// </summary>
        private static IEnumerable<string> RequiredKeys => new[]
        {
            "offline_allowed_from",
            "offline_allowed_until", 
            "state", 
            "plan",
            "is_team_admin",
            "user_id",
            "has_reach",
        };

        public bool IsPublishToReviewEnabled => IsServiceEnabled("enable_review");

        public bool IsTeamSlidesEnabled => IsServiceEnabled("enable_teamslides");

        public bool IsTeamMediaEnabled => IsServiceEnabled("enable_team_media");

        public bool IsRiseEnabled => IsServiceEnabled("enable_rise");

        public bool IsTextToSpeechEnabled => IsServiceEnabled("enable_text_to_speech");

        public string UserId => userId;

        public string SubscriptionId => subscriptionId;

        private string userId;

        private string subscriptionId;

        private IDictionary<string, bool> serviceToggles;

        /// <summary>
        /// The 'features' object must contain all of these keys, or the subscription is not well
        /// formed.
        /// </summary>
        private readonly string[] requiredServiceToggleKeys = {"enable_review", "enable_teamslides", "enable_team_media"
            , "enable_rise", "enable_text_to_speech"};

        public Subscription(IOfflineValidator offlineValidator, IDictionary<string, object> subscriptionDictionary, Serilog.ILogger logger)
        {
            this.offlineValidator = offlineValidator;
            this.logger = logger;
            // The empty dictionary means the toggle properties report false if parsing stops
            // before 'features' is read.
            serviceToggles = new Dictionary<string, bool>();
            IsWellFormed = TryParseDictionary(subscriptionDictionary);
        }

        /// <summary>
        /// The check is delegated to the validator with the parsed OfflineUntil. When the
        /// dictionary had no until value, that is DateTimeOffset.MinValue.
        /// </summary>
        public async Task<bool> IsOfflineAllowedAsync() => await offlineValidator.IsOfflineAllowedAsync(OfflineUntil).ConfigureAwait(false);

        private bool TryParseDictionary(IDictionary<string, object> subscriptionDictionary)
        {
            // The @ operator makes Serilog destructure the dictionary, so the whole payload is
            // logged as structured data.
            void LogValidityWarning(string message) => logger.Warning("Subscription validation failed: {Message}. Dictionary contents: {@DictionaryContents}", message, subscriptionDictionary);
            
            if (subscriptionDictionary is null)
            {
                LogValidityWarning("Dictionary is null");
                return false;
            }

            // The method group checks every required key in turn. An empty dictionary fails here.
            if (!RequiredKeys.All(subscriptionDictionary.ContainsKey))
            {
                LogValidityWarning("Missing one or more required keys");
                return false;
            }

            if (!Enum.TryParse(subscriptionDictionary["subscription_region"].ToString(), out region))
            {
                LogValidityWarning("Unable to parse 'subscription region' value");
                return false;
            }

            // The raw value is converted with FromRubyCase before Enum.TryParse, which matches
            // names case-sensitively.
            if (!Enum.TryParse(subscriptionDictionary["state"].ToString().FromRubyCase(), out state))
            {
                LogValidityWarning("Unable to parse 'state' value");
                return false;
            }

            if (!Enum.TryParse(subscriptionDictionary["plan"].ToString().FromRubyCase(), out type))
            {
                LogValidityWarning("Unable to parse 'type' value");
                return false;
            }

            // Both boolean flags are converted with FromRubyCase before bool.TryParse, which
            // accepts "true" or "false" in any case.
            if (!bool.TryParse(subscriptionDictionary["is_team_admin"].ToString().FromRubyCase(), out isTeamAdmin))
            {
                LogValidityWarning("Unable to parse 'is admin' value");
                return false;
            }

            if (!bool.TryParse(subscriptionDictionary["has_reach"].ToString().FromRubyCase(), out isReachEnabled))
            {
                LogValidityWarning("Unable to parse 'HasReachKey' value");
                return false;
            }

            object offlineFromObject = subscriptionDictionary["offline_allowed_from"];
            if (offlineFromObject is null)
            {
                // A null 'from' becomes MaxValue and a null 'until' becomes MinValue. No moment
                // then falls between the two, so the offline window is empty.
                offlineFrom = DateTimeOffset.MaxValue;
            }
            else
            {
                if (!DateTimeOffset.TryParse(offlineFromObject.ToString(), out offlineFrom))
                {
                    LogValidityWarning("Unable to parse 'offline allowed from' value");
                    return false;
                }
            }
            
            object offlineUntilObject = subscriptionDictionary["offline_allowed_until"];
            if (offlineUntilObject is null)
            {
                offlineUntil = DateTimeOffset.MinValue;
            }
            else
            {
                if (!DateTimeOffset.TryParse(offlineUntilObject.ToString(), out offlineUntil))
                {
                    LogValidityWarning("Unable to parse 'offline allowed to' value");
                    return false;
                }
            }

            // The trial end date is required only when the state parsed as ActiveTrial; other
            // states skip this block.
            if (State == SubscriptionState.ActiveTrial)
            {
                if (!subscriptionDictionary.TryGetValue("trial_allowed_until", out object expirationValue))
                {
                    LogValidityWarning("Missing 'trial allowed until' value for trial subscription");
                    return false;
                }
                
                // ToString is called on the stored object, so a null value for
                // 'trial_allowed_until' throws here instead of returning false.
                if (!DateTimeOffset.TryParse(expirationValue.ToString(), out trialExpiration))
                {
                    LogValidityWarning("Unable to parse 'trial allowed until' value for trial subscription");
                    return false;
                }
            }

            object serviceToggleObject;
            if (!subscriptionDictionary.TryGetValue("features", out serviceToggleObject))
                {
                    LogValidityWarning("Unable to parse 'offline allowed from' value");
                    return false;
                }

            // Only a Json.NET JObject is accepted. Any other value type makes serviceToggles null,
            // which the next check rejects.
            serviceToggles = ((serviceToggleObject as Newtonsoft.Json.Linq.JObject)?.ToObject<Dictionary<string, bool>>());

            // For example, if 'features' holds the review, teamslides, team media and rise keys
            // but not 'enable_text_to_speech', parsing fails and the log lists all five required
            // keys.
            if (serviceToggles is null || !requiredServiceToggleKeys.All(serviceToggles.ContainsKey))
            {
                LogValidityWarning((serviceToggles is null ? "Unable to locate or parse 'service toggles' dictionary" : "One or more required service toggle keys are missing. Required keys: " + string.Join(", ", requiredServiceToggleKeys)));
                return false;
            }

            // The IDs are read only after every other check has passed, so they stay null on a
            // failed parse.
            userId = subscriptionDictionary["user_id"].ToString();
            subscriptionId = subscriptionDictionary["subscription_id"].ToString();

            return true;
        }

        private bool IsServiceEnabled(string serviceKey)
        {
            // A missing key and a false value both give false.
            return serviceToggles.TryGetValue(serviceKey, out bool value) && value;
        }
    }
}
