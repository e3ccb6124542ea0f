/*
 * Exposes a model review-item factory to remoting clients. Its renderer and publisher are wrapped
 * once in the remotable ReviewItemMetaRenderer and ReviewItemPublisher, and its metas are wrapped
 * on each read. The model's Updated events are forwarded through NotifyUpdated from construction
 * until disposal. Members that would hand out the unwrapped model renderer or publisher, or that
 * return a Task, throw NotSupportedException; clients use the wrapper members and the
 * completion-source overload instead.
 */
using System;
using System.Linq;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ReviewItemFactory : Updateable, Remoting.Model.IReviewItemFactory
    {
        private readonly ThreeSixty.Model.IReviewItemFactory reviewItemFactory;
        private readonly Remoting.Model.IReviewItemMetaRenderer reviewItemMetaRenderer;
        private readonly Remoting.Model.IReviewItemPublisher reviewItemPublisher;

        public bool IsValid => reviewItemFactory.IsValid;

        /// <summary>
        /// Each read builds a new list of ReviewItemMeta wrappers, one per model meta, so callers
        /// get a materialized copy, not a lazy query.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ThreeSixty.Model.IReviewItemMeta> Metas
            => reviewItemFactory.Metas.Select(reviewItemMeta => new Remoting.Model.ReviewItemMeta(reviewItemMeta)).ToList();

        public Remoting.Model.IReviewItemMetaRenderer MetaRenderer => reviewItemMetaRenderer;

        ThreeSixty.Model.IReviewItemMetaRenderer ThreeSixty.Model.IReviewItemFactory.MetaRenderer => throw new NotSupportedException();

        Remoting.Model.IReviewItemPublisher Remoting.Model.IReviewItemFactory.Publisher => reviewItemPublisher;

        ThreeSixty.Model.IReviewItemPublisher ThreeSixty.Model.IReviewItemFactory.Publisher => throw new NotSupportedException();

        public ReviewItemFactory(ThreeSixty.Model.IReviewItemFactory reviewItemFactory, ThreeSixty.Model.IClientInfo clientInfo) : base(clientInfo)
        {
            this.reviewItemFactory = reviewItemFactory;
            // Both wrappers are built once here and returned on every later access to MetaRenderer
            // and Publisher.
            reviewItemMetaRenderer = new ReviewItemMetaRenderer(reviewItemFactory.MetaRenderer);
            reviewItemPublisher = new ReviewItemPublisher(reviewItemFactory.Publisher);
            SubscribeToEvents();
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            UnsubscribeFromEvents();
        }

        public System.Threading.Tasks.Task SynchronizeAsync()
        {
            throw new NotSupportedException();
        }

        public void SynchronizeAsync(MarshalableCompletionSource marshalableCompletionSource)
        {
            // Exceptions are filtered, so the client receives only the messages of any
            // synchronization failures.
            RemoteWorker.Run(() => reviewItemFactory.SynchronizeAsync(), marshalableCompletionSource, filterExceptions: true);
        }
        
        private void SubscribeToEvents()
        {
            reviewItemFactory.Updated += ReviewItemFactoryOnUpdated;
        }

        private void UnsubscribeFromEvents()
        {
            reviewItemFactory.Updated -= ReviewItemFactoryOnUpdated;
        }

        private void ReviewItemFactoryOnUpdated(object sender, EventArgs eventArgs)
        {
            NotifyUpdated();
        }
    }
}
