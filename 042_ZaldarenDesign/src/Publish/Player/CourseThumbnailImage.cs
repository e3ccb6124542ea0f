/*
 * Serializable player image, written as the courseThumbnail XML element, that refers to a course
 * thumbnail asset.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player;

using Resources = Zaldaren.Design.Properties.Resources;

[Serializable]
[XmlRoot("courseThumbnail")]
#pragma warning disable SYSLIB0003
public sealed class CourseThumbnailImage : PlayerImageBase
{
    /// <summary>
    /// A thumbnail counts as present only when an asset GUID has been set.
    /// </summary>
    public override bool HasImage => AssetGuid != Guid.Empty;

    /// <summary>
    /// Passes the thumbnail's asset name and media-library consumer name from resources to the
    /// base.
    /// </summary>
    public CourseThumbnailImage()
        : base(Resources.CourseThumbnailAssetName, Resources.CourseThumbnailMediaLibraryConsumerName)
    {
    }

    public CourseThumbnailImage(CourseThumbnailImage other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // Nothing
    }

    /// <summary>
    /// Used by serialization-based deserialization; state is restored through the base
    /// SetObjectData.
    /// </summary>
    private CourseThumbnailImage(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }
}
