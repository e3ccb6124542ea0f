/*
 * Loads the profile and renders its avatar on the remote side, awaiting the RPC helper without
 * resuming on the caller's context.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
	internal sealed class RpcProfileFactory : IProfileFactory
	{
		private readonly IRpcProfileFactoryHelper helper;

		public RpcProfileFactory(RpcClient client)
		{
			this.helper = client.GetRpcImplementation<IRpcProfileFactoryHelper>();
		}

		public async Task<IProfileMeta> LoadAsync()
		{
			return await this.helper.LoadAsync().ConfigureAwait(false);
		}

		public async Task<Stream> RenderAvatarAsync()
		{
			byte[] image = await this.helper.RenderAvatarAsync().ConfigureAwait(false);
			// A null image stays null; otherwise the bytes are wrapped in a new memory stream.
			return image == null ? null : new MemoryStream(image);
		}
	}
}
