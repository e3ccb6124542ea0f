/*
 * Exposes a profile factory through completion sources. Each call runs the inner async operation
 * through RemoteWorker.Run, and the result or failure goes to the caller's
 * MarshalableCompletionSource.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ProfileFactory : MarshalByRefObject, Remoting.Model.IProfileFactory
    {
        private readonly ThreeSixty.Model.IProfileFactory profileFactory;

        public ProfileFactory(ThreeSixty.Model.IProfileFactory profileFactory)
        {
            this.profileFactory = profileFactory;
        }

        public void LoadAsync(MarshalableCompletionSource<ThreeSixty.Model.IProfileMeta> marshalableCompletionSource)
        {
            // The type argument is explicit because the lambda yields a ProfileMeta while the
            // completion source expects IProfileMeta.
            RemoteWorker.Run<ThreeSixty.Model.IProfileMeta>(async () => new ProfileMeta(await profileFactory.LoadAsync().ConfigureAwait(false)), marshalableCompletionSource);
        }

        public void RenderAvatarAsync(MarshalableCompletionSource<byte[]> marshalableCompletionSource)
        {
            // The avatar result is turned into a byte array by Convert.ToBytesAsync before it
            // completes the source.
            RemoteWorker.Run(async () => await Convert.ToBytesAsync(() => profileFactory.RenderAvatarAsync()).ConfigureAwait(false), marshalableCompletionSource);
        }
    }
}
