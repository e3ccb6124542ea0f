/*
 * Keeps the identification record in step with sign-in. Initialize subscribes to the session
 * change event, and each new session pushes its email, user, machine and subscription ids and its
 * region to identification; changes made before Initialize are not seen.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class IdentificationUpdater
    {
        private readonly IIdentification identification;

        public IdentificationUpdater(IIdentification identification)
        {
            this.identification = identification;
        }

        public void Initialize(Zaldaren.ThreeSixty.Model.ISignIn signIn)
        {
            signIn.SessionChanged += (object sender, EventArgs<ISession> args) => identification.Update(args.Value.EmailAddress, args.Value.UserId, args.Value.MachineId, args.Value.SubscriptionId, args.Value.SubscriptionRegion.ToString());
        }
    }
}
