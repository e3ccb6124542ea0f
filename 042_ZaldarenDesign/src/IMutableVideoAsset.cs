/*
 * Writable video asset adding an alternate format asset and its Guid, a flag marking this asset as
 * an alternate format, an encoding package, a compressed-on-insert flag, original size and date, a
 * translation request id, transcript segments, an origin and an untyped user state object.
 */
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Video.Design;
using System.Collections.Generic;
using System;

namespace Zaldaren.Design;

public interface IMutableVideoAsset : IMutableMediaAsset
{
    #region properties
    IVideoAsset AlternateFormatAsset { get; set; }

    Guid AlternateFormatAssetGuid { get; set; }

    object UserState { get; set; }

    bool CompressedOnInsert { get; set; }

    IEncodingPackage EncodingPackage { get; set; }

    bool IsAlternateFormat { get; set; }

    long OriginalSize { get; set; }

    DateTime OriginalDateModified { get; set; }

    string TranslationRequestId { get; set; }

    List<MediaTranslationTranscriptSegment> Transcript { get; set; }

    VideoAssetOrigin Origin { get; set; }
    #endregion
}
