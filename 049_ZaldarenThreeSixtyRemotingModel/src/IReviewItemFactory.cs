/*
 * Extends the shared review-item factory with a metadata renderer, a publisher and a synchronize
 * call that reports through a completion source.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IReviewItemFactory : ThreeSixty.Model.IReviewItemFactory, IEventSource
    {
        IReviewItemMetaRenderer MetaRenderer { get; }

        IReviewItemPublisher Publisher { get; }

        void SynchronizeAsync(MarshalableCompletionSource marshalableCompletionSource);
    }
}
