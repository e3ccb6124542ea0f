/*
 * Exposes a profile factory over JSON remoting, reducing the loaded profile to first and last name
 * and turning the rendered avatar into a byte array.
 */
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using IRpcProfileFactoryHelper = Zaldaren.ThreeSixty.Remoting.Model.Json.IRpcProfileFactoryHelper;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json
{
    internal sealed class RpcProfileFactoryHelper : IRpcProfileFactoryHelper
    {
        private readonly IProfileFactory profileFactory;

        public RpcProfileFactoryHelper(IProfileFactory profileFactory)
        {
            this.profileFactory = profileFactory;
        }

        public async Task<RpcProfileMeta> LoadAsync()
        {
            var profileMeta = await this.profileFactory.LoadAsync().ConfigureAwait(false);
            // Only the two name fields are copied into the remote meta.
            return new RpcProfileMeta(profileMeta.FirstName, profileMeta.LastName);
        }

        public async Task<byte[]> RenderAvatarAsync()
        {
            try
            {
                // A null render result gives null rather than an empty array.
                return (await this.profileFactory.RenderAvatarAsync().ConfigureAwait(false))?.ToArray();
            }
            catch
            {
                // Any exception from rendering is swallowed, so callers see null both when there
                // is no avatar and when rendering failed.
                return null;
            }
        }
    }
}
