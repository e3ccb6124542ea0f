/*
 * Wraps a review item factory created for the client's product and exposes its validity, metas,
 * rendering and synchronization as tasks for JSON remoting. The factory's Updated event is raised
 * again with the original sender and arguments, not with this helper as sender.
 */
using System;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using IRpcReviewItemHelper = Zaldaren.ThreeSixty.Remoting.Model.Json.IRpcReviewItemHelper;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json
{
    internal sealed class RpcReviewItemHelper : IRpcReviewItemHelper
    {
        private readonly IReviewItemFactory factory;

        public event EventHandler<System.EventArgs> Updated;

        public RpcReviewItemHelper(IClientInfo info, Func<Zaldaren.Model.Product, IReviewItemFactory> factoryFactory)
        {
            this.factory = factoryFactory(info.Product);
            // The handler is attached once, here in the constructor, and keeps the factory's
            // sender when forwarding.
            this.factory.Updated += (sender, args) => { this.Updated?.Invoke(sender, args); };
        }

        public Task<bool> GetIsValidAsync()
        {
            return Task.FromResult(this.factory.IsValid);
        }

        public Task<List<RpcReviewItemMeta>> GetMetasAsync()
        {
            return Task.FromResult(this.factory.Metas.Select(meta => new RpcReviewItemMeta(meta)).ToList());
        }

        public Task<byte[]> RenderAsync(string id)
        {
            // Rendering runs synchronously before the task is returned, and a null render result
            // becomes a null byte array rather than an empty one.
            return Task.FromResult(this.factory.MetaRenderer.Render(id)?.ToArray());
        }

        public Task SynchronizeAsync()
        {
            // The factory's own task is returned, so a synchronization fault reaches the awaiting
            // caller.
            return this.factory.SynchronizeAsync();
        }
    }
}
