/*
 * Holds the two identifiers an emphasis trigger needs, the animated shape and the chosen emphasis
 * animation, and carries them through three persistence paths. GetObjectData and SetObjectData
 * handle runtime serialization. CreateXElement and ReadXElement handle XML. Save and Restore
 * handle undo history by reusing the serialization pair. The Guids enumeration and ReplaceGuidFast
 * let identifier remapping find both values and rewrite them in place.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Triggers.EmphasisAnimation;

/// <summary>
/// Stores the identity of the animated shape and the selected emphasis animation for a trigger.
/// </summary>
[Serializable]
[XmlRoot("emphasisAnimationData")]
public sealed class EmphasisAnimationData
    : IEmphasisAnimationData, IHistoryData, ISerializable, IIdentifierOwner
{
    public Guid ShapeGuid { get; set; }

    public Guid EmphasisAnimationGuid { get; set; }

    IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
    {
        get
        {
            // Both identifiers report this object as their owner, so remapping code can route
            // either one back to ReplaceGuidFast here.
            yield return (ShapeGuid, this);
            yield return (EmphasisAnimationGuid, this);
        }
    }

    public EmphasisAnimationData()
    {
    }

    /// <summary>
    /// Copies both identifiers unchanged, so the copy points at the same shape and animation as the
    /// source.
    /// </summary>
    public EmphasisAnimationData(EmphasisAnimationData other, CopyOptions copyOptions)
    {
        ShapeGuid = other.ShapeGuid;
        EmphasisAnimationGuid = other.EmphasisAnimationGuid;
    }

    /// <summary>
    /// The runtime serialization path rebuilds the object through this constructor, which delegates
    /// to SetObjectData.
    /// </summary>
    private EmphasisAnimationData(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    public EmphasisAnimationData(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.ShapeGuid, ShapeGuid);
        info.AddValue(SerializationConstants.EmphasisAnimationGuid, EmphasisAnimationGuid);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The keys match those written by GetObjectData, so a Save followed by a Restore
        // round-trips both values.
        ShapeGuid = info.GetValue(SerializationConstants.ShapeGuid, Guid.Empty);
        EmphasisAnimationGuid = info.GetValue(SerializationConstants.EmphasisAnimationGuid, Guid.Empty);
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        return new XElement(name,
            new XAttribute(SerializationConstants.ShapeGuid, ShapeGuid),
            new XAttribute(SerializationConstants.EmphasisAnimationGuid, EmphasisAnimationGuid)
        );
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // The explicit XAttribute-to-Guid conversion throws when an attribute is missing or
        // malformed, so XML input must carry both attributes.
        ShapeGuid = (Guid)xelement.Attribute(SerializationConstants.ShapeGuid);
        EmphasisAnimationGuid = (Guid)xelement.Attribute(SerializationConstants.EmphasisAnimationGuid);
    }

    public IHistoryState Save()
    {
        // The snapshot holds exactly what GetObjectData writes, which is the two identifiers, and
        // Restore reads it back through SetObjectData.
        return HistoryState.FromISerializable(this, saveBeforeValue: true, overrideProhibition: false);
    }

    public void Restore(IHistoryState state)
    {
        // The history state travels as the context's additional data, and SetObjectData reads the
        // values from state.Info.
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
    {
        // The two checks are independent, so when both fields equal oldGuid, both are replaced.
        if (ShapeGuid == oldGuid)
        {
            ShapeGuid = newGuid;
        }

        if (EmphasisAnimationGuid == oldGuid)
        {
            EmphasisAnimationGuid = newGuid;
        }
    }

    /// <summary>
    /// The XML and serialization paths share these key names, so renaming one changes the stored
    /// format for both.
    /// </summary>
    private static class SerializationConstants
    {
        internal const string ShapeGuid = "ShapeGuid";

        internal const string EmphasisAnimationGuid = "EmphasisAnimationGuid";
    }
}
