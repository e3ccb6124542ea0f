using System.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Video.Design;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;


/// <summary>
/// Video asset that can point to a second encoding of itself through AlternateFormatAsset.
/// </summary>
public interface IVideoAsset : IMediaAsset, ITranslationUnitWithNotification
{
    IVideoAsset AlternateFormatAsset { get; }
    /// <summary>
    /// Guid of AlternateFormatAsset, kept so the link can be stored and resolved by identifier.
    /// </summary>
    Guid AlternateFormatAssetGuid { get; }

    /// <summary>
    /// If not null, contains relevant packaging details specific to the encoder (e.g., instructions for working with the encoder)
    /// </summary>
    IEncodingPackage EncodingPackage { get; }

    bool IsAlternateFormat { get; }
    bool CompressedOnInsert { get; }
    string TranslationRequestId { get; }
    List<MediaTranslationTranscriptSegment> Transcript { get; }
    VideoAssetOrigin Origin { get; }

    /// <summary>
    /// Width and height give the requested thumbnail size.
    /// </summary>
    Image GenerateThumbnail(int width, int height);
}
