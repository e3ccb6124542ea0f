using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.ThreeSixty.Core.Internal;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ThreeSixtyCore
{
    /// <summary>
    /// The subscription token's state as the service reads it (ruby-cased names of the 360 model's
    /// SubscriptionState) and the verifier's refusal of an expired trial; a state named as in
    /// another version of the model does not parse, and the token is refused as malformed.
    /// </summary>
    public sealed class SubscriptionVerifierTests
    {
        private static Task<(SignInResult SignInResult, string Reason)> VerifyAsync(string state)
        {
            var token = new Dictionary<string, object>
            {
                ["offline_allowed_from"] = null,
                ["offline_allowed_until"] = null,
                ["subscription_region"] = "US",
                ["state"] = state,
                ["plan"] = "individual",
                ["is_team_admin"] = "false",
                ["has_reach"] = "false",
                ["user_id"] = "author",
                ["subscription_id"] = "s-1",
                ["features"] = JObject.FromObject(new Dictionary<string, bool>
                {
                    ["enable_review"] = true, ["enable_teamslides"] = true, ["enable_team_media"] = true,
                    ["enable_rise"] = true, ["enable_text_to_speech"] = true,
                }),
            };
            var validator = new OfflineValidator();
            return new SubscriptionVerifier(validator).VerifyAsync(new Subscription(validator, token, Serilog.Core.Logger.None), "author");
        }

        [Fact]
        public async Task ExpiredTrialIsRefused()
        {
            Assert.Equal(SignInResult.SignedOutTrialExpired, (await VerifyAsync("expired_trial")).SignInResult);
        }

        [Fact]
        public async Task StateNamedAsInAnotherModelVersionIsRefusedAsMalformed()
        {
            Assert.Equal(SignInResult.SignedOutInvalidSubscription, (await VerifyAsync("trial_expired")).SignInResult);
        }

        private sealed class OfflineValidator : IOfflineValidator
        {
            public bool LastRunExists => true;

            public bool Validate(DateTimeOffset validFrom) => true;

            public Task<bool> IsOfflineAllowedAsync(DateTimeOffset validUntil) => Task.FromResult(true);

            public Task ResetAsync() => Task.CompletedTask;
        }
    }
}
