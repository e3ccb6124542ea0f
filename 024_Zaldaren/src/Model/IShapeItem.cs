using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Model;

/// <summary>
/// This combines the collection, serialization, cloning, XML and history contracts, so a shape
/// takes part in undo through IHistoryData.
/// </summary>
public interface IShapeItem : ICollectionItem, ISerializable,
    ICloneable, IXSerializable, IXElementCreator,
    IHistoryData
{
    bool UserDefinedSize { get; set; }

    /// <summary>
    /// Indicates whether the shape is a state shape.
    /// </summary>
    bool IsStateShape { get; }

    /// <summary>
    /// Indicates whether the shape has states at all and if true the state shape name list is not empty.
    /// </summary>
    bool HasStates { get; }

    bool UserDefinedLocation { get; set; }

    bool IsGrouped { get; }

    bool IsVectored { get; }

    /// <summary>
    /// EditText, Text and RawText are separate members, and only RawText is read-only.
    /// </summary>
    string EditText { get; set; }

    string Text { get; set; }

    string RawText { get; }

    RectangleF Bounds { get; }

    SizeF AssetSize { get; }

    Guid AssetGuid { get; }

    Type Type { get; }

    bool SupportsReview { get; set; }

    IList<string> StateNames { get; }

    string GroupId { get; set; }

    /// <summary>
    /// ResolvedFontName is read-only and sits alongside the settable FontName.
    /// </summary>
    string ResolvedFontName { get; }

    string FontName { get; set; }

    void Invalidate();
}
