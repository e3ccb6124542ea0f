/*
 * Gives access to review items held by a remote process. Validity, metas and item images come back
 * by blocking on the RPC helper, while SynchronizeAsync returns the helper's task. The publisher
 * is not remote; it is whatever the caller passed in.
 */
using System;
using System.IO;

using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
    internal sealed class RpcReviewItemFactory : IReviewItemFactory, IReviewItemMetaRenderer
    {
		private readonly JoinableTaskFactory jtf;
		private readonly IRpcReviewItemHelper helper;

		public RpcReviewItemFactory(RpcClient client, IReviewItemPublisher publisher, JoinableTaskFactory jtf)
		{
			this.jtf = jtf;
			this.helper = client.GetRpcImplementation<IRpcReviewItemHelper>();
			this.Publisher = publisher;
			
			this.helper.Updated += (sender, args) =>
			{
				// Unlike the product and template factories, this forwards the helper's own sender
				// rather than this object.
				this.Updated?.Invoke(sender, args);
			};
		}

		public event EventHandler<System.EventArgs> Updated;

		public bool IsValid => this.jtf.Run(() => this.helper.GetIsValidAsync());

		/// <summary>
		/// Not cached: each read makes a new remote call.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IReviewItemMeta> Metas => this.jtf.Run(() => this.helper.GetMetasAsync());

		public IReviewItemMetaRenderer MetaRenderer => this;

		public IReviewItemPublisher Publisher { get; }

        public System.Threading.Tasks.Task SynchronizeAsync()
		{
			return this.helper.SynchronizeAsync();
		}

		public Stream Render(string id)
		{
			byte[] image = this.jtf.Run(() => this.helper.RenderAsync(id));
			if (image == null) return null;

			return new MemoryStream(image);
		}
	}
}
