/*
 * Closed-caption contracts: a consumer asked whether it holds a given captions asset, generation
 * data flagging caption generation, and media that keep a captions asset. On the media interface,
 * the constraint on T ties the type parameter to the implementing type.
 */
namespace Zaldaren.Design;

public interface IClosedCaptionedConsumer
{
    bool HasClosedCaptionedAsset(IAsset closedCaptionsAsset);
}

public interface IClosedCaptionedGenerationData : IGenerationData
{
    bool GenerateClosedCaptions { get; }
}

public interface IClosedCaptionedMedia<T> where T : IClosedCaptionedMedia<T>
{
    IAsset ClosedCaptionsAsset { get; set; }

    CaptionableMediaAsset CaptionableMediaAsset { get; }

    bool SupportsImportedClosedCaptions { get; }

    IAsset GetShapeSpecificClosedCaptionsAsset();

    void ClearShapeSpecificClosedCaptionsStorage();
}
