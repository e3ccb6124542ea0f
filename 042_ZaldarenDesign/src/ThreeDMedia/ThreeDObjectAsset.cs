/*
 * Asset for a 3D object, stored in XML under the element name object3d. The constructors hand XML,
 * copy and binary-serialization input straight to the base Asset, and XML output is skipped when
 * nothing consumes the asset.
 */
using System;
namespace Zaldaren.Design.ThreeDMedia;

using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

[Serializable]
internal class ThreeDObjectAsset : Asset, IThreeDObjectAsset
{
    internal const string LocalName = "object3d";

    public ThreeDObjectAsset()
    {
    }

    public ThreeDObjectAsset(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public ThreeDObjectAsset(ThreeDObjectAsset other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    private ThreeDObjectAsset(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override XName XName => LocalName;

    /// <inheritdoc />
    public override XElement? CreateXElement(IXWriter writer)
    {
        // An asset whose Consumers collection is null or empty writes no element at all.
        if (Consumers is null || Consumers.Count < 1)
        {
            return null;
        }

        return base.CreateXElement(writer);
    }
}
