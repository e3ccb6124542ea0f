/*
 * Listens for session changes and copies the new session's email address, user, machine,
 * subscription and region into the identification settings.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Common.Sessions;
using Zaldaren.ThreeSixty.Model;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App
{
    internal sealed class IdentificationUpdater : ISessionListener
    {
        private readonly IIdentification identification;

        public IdentificationUpdater(IIdentification identification)
        {
            this.identification = identification;
        }

        /// <summary>
        /// The update runs as a thread-pool task, so the caller is not blocked. The returned task
        /// completes when it ends, and the region is passed as its ToString text.
        /// </summary>
        public Task UpdateAsync(ISession newSession) => Task.Run(() => identification.Update(
            newSession.EmailAddress,
            newSession.UserId,
            newSession.MachineId,
            newSession.SubscriptionId,
            newSession.SubscriptionRegion.ToString()));
    }
}
