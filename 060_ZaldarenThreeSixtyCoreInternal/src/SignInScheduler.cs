/*
 * Runs a repeating sign-in from a timer. The constructor works out the interval, creates the timer
 * and starts it with a zero due time, so the first attempt comes right away. Each run checks that
 * three persisted entries exist and all load without throwing, then calls ISignIn.SignInAsync with
 * a scheduled reason. In the finally block it calls timer.Change with the interval, even when an
 * exception escapes. An UnauthorizedAccessException whose message contains a persistence key is
 * reported silently; any other is rethrown wrapped in SignInSchedulerException.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;

#nullable enable

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class SignInScheduler : IDisposable
    {
        private readonly ISignInPersistence signInPersistence;
        private readonly ISubscriptionChannelInformation subscriptionChannelInformation;
        private readonly ITimer timer;
        private const string SignInIntervalMinutesKey = "SignInIntervalMinutes";
        private static readonly TimeSpan CanarySignInInterval = TimeSpan.FromMinutes(30);
        private static readonly TimeSpan DefaultSignInInterval = TimeSpan.FromMinutes(240);

        public SignInScheduler(Zaldaren.ThreeSixty.Model.ISignIn signIn,
            ISignInPersistence signInPersistence,
            ITimerFactory timerFactory,
            ISubscriptionChannelInformation subscriptionChannelInformation,
            NameValueCollection appSettings,
            IErrorReporter errorReporter)
        {
            this.signInPersistence = signInPersistence;
            this.subscriptionChannelInformation = subscriptionChannelInformation;

            var signInInterval = CalculateSignInInterval(appSettings);

            timer = timerFactory.Create(async () =>
            {
                try
                {
                    Loggers.ThreeSixtySignIn.LogInformation("Begin scheduled sign in");

                    var exists = TokensExist();

                    if (!exists)
                    {
                        Loggers.ThreeSixtySignIn.LogInformation("Credentials do not exist");
                        return;
                    }

                    var corrupted = await AreTokensCorruptedAsync().ConfigureAwait(false);

                    if (corrupted)
                    {
                        Loggers.ThreeSixtySignIn.LogError("Credentials are corrupted");
                        return;
                    }

                    await signIn.SignInAsync("scheduled sign-in").ConfigureAwait(false);
                }
                catch (UnauthorizedAccessException exception)
                {
                    var signInSchedulerException = new SignInSchedulerException(exception.Message, exception);
                    
                    // Example: a message that contains any entry of SignInPersistenceKeys.All,
                    // compared ordinally, is sent to the error reporter; a message containing none
                    // is rethrown.
                    if (!SignInPersistenceKeys.All.Any(key => exception.Message.Contains(key, StringComparison.Ordinal)))
                    {
                        throw signInSchedulerException;
                    }

                    await errorReporter.SendSilentlyAsync(signInSchedulerException).ConfigureAwait(false);
                }
                finally
                {
                    // Runs after a rethrow as well, so one failing run does not stop later runs.
                    timer.Change(signInInterval);
                    Loggers.ThreeSixtySignIn.LogInformation("Scheduled sign in completed");
                }
            });

            timer.Change(TimeSpan.Zero);
        }

        /// <summary>
        /// All three entries must exist; &amp;&amp; stops at the first missing one.
        /// </summary>
        private bool TokensExist()
        {
            return signInPersistence.Exists("A2FC4263")
                   && signInPersistence.Exists("444B68D0")
                   && signInPersistence.Exists("4166C4FC");
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private TimeSpan CalculateSignInInterval(NameValueCollection appSettings)
        {
            double signInIntervalMinutes;

            // A missing key gives null and TryParse fails, as it does on text that is not a
            // number; for example "15" gives 15 minutes, while an absent setting on a channel
            // "Canary" gives 30, since ToLowerInvariant makes the match case-insensitive.
            if (!double.TryParse(appSettings[SignInIntervalMinutesKey], out signInIntervalMinutes))
            {
                signInIntervalMinutes = subscriptionChannelInformation.ChannelId.ToLowerInvariant() == "canary"
                    ? CanarySignInInterval.TotalMinutes
                    : DefaultSignInInterval.TotalMinutes;
            }

            return TimeSpan.FromMinutes(signInIntervalMinutes);

        }

        /// <summary>
        /// Loads the three entries at once; Task.WhenAll throws if any load fails, and that failure
        /// is logged and reported as corruption. The loaded values are discarded.
        /// </summary>
        private async Task<bool> AreTokensCorruptedAsync()
        {
            try
            {
                var _ = await Task.WhenAll(signInPersistence.LoadAsync("A2FC4263"),
                        signInPersistence.LoadAsync("444B68D0"),
                        signInPersistence.LoadAsync("4166C4FC"))
                    .ConfigureAwait(false);
                return false;
            }
            catch (Exception ex)
            {
                Loggers.ThreeSixtyAuthorization.LogError("Corrupted credentials encountered! Exception: {0}", ex);
                return true;
            }
        }
    }
}
