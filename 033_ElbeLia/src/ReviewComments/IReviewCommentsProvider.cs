/*
 * Exposes review state as observable streams: whether a review item exists, the linked item
 * collection, the slide id and a slide name map. It is disposable.
 */
namespace ElbeLia.ReviewComments;

using System;
using System.Collections.Generic;

public interface IReviewCommentsProvider : IDisposable
{
    IObservable<bool> HasReviewItemObservable { get; }

    IObservable<IReadOnlyCollection<string>> LinkedItemsObservable { get; }

    IObservable<string> SlideIdObservable { get; }

    IObservable<Dictionary<string, SlideInfo>> SlideNamesObservable { get; }
}
