using System;
using System.Globalization;
using System.Threading.Tasks;
using Zaldaren.Doubles;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// The latest time the service ran with a valid offline allowance, kept (in UTC) with the
    /// sign-in data; it only ever moves forward.
    /// </summary>
    internal sealed class LastRunTimeReference : ITimeReference
    {
        private readonly ISignInPersistence signInPersistence;
        private readonly IDateTimeOffset dateTimeOffset;

        public LastRunTimeReference(ISignInPersistence signInPersistence, IDateTimeOffset dateTimeOffset)
        {
            this.signInPersistence = signInPersistence;
            this.dateTimeOffset = dateTimeOffset;
        }

        public bool LastRunExists => signInPersistence.Exists(SignInPersistenceKeys.LastRun);

        public async Task<DateTimeOffset> GetLatestAsync()
        {
            if (!LastRunExists)
            {
                return DateTimeOffset.MinValue;
            }

            var stored = await signInPersistence.LoadAsync(SignInPersistenceKeys.LastRun).ConfigureAwait(false);
            return DateTimeOffset.ParseExact(stored, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).ToUniversalTime();
        }

        public async Task SetLatestAsync()
        {
            var now = dateTimeOffset.UtcNow;
            var latest = await GetLatestAsync().ConfigureAwait(false);
            var newest = latest > now ? latest : now;
            await signInPersistence.SaveAsync(SignInPersistenceKeys.LastRun, newest.ToString("o", CultureInfo.InvariantCulture)).ConfigureAwait(false);
        }
    }
}
