/*
 * Records which consumers use which assets. An IAssetConsumer names itself, its slide and index
 * path, tests scene and slide containment and can navigate. IAssetUsageCalculator records
 * references and weak references under one language, and IAssetConsumerCalculator adds a
 * dictionary mapping asset Guids to consumer arrays.
 */
using Zaldaren.Translation;
using System;
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface IAssetConsumer
{
    string ConsumerName { get; }

    IAssetConsumerSlide ConsumerSlide { get; }

    IndexPath IndexPath { get; }

    bool IsContainedWithinScene(object scene);

    bool IsContainedWithinSlide(object slide);

    void Navigate();
}

public interface IAssetConsumerCalculator : IAssetUsageCalculator
{
    IDictionary<Guid, IAssetConsumer[]> Consumers { get; }
}


public interface IAssetConsumerSlide
{
    string ConsumerSlideName { get; }
}


public interface IAssetUsageCalculator
{
    ILanguage Language { get; }

    /// <summary>
    /// The params overload accepts any number of Guids, including none. A call with exactly one
    /// Guid binds to the single-Guid overload below, because C# prefers the normal form over the
    /// expanded params form.
    /// </summary>
    void AddReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids);

    void AddReference(IAssetConsumer consumer, Guid assetGuid);

    void AddWeakReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids);
}
