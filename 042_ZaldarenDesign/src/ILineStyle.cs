/*
 * Serializable, history-tracked line appearance: width and its scale, arrowhead scale, dash, join,
 * cap and compound types, and the arrow type and size at each end.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System.Drawing;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

public interface ILineStyle : IXElementCreator, IHistoryData, ISerializable, IAssignData
{
    #region properties
    float LineWidth { get; set; }

    float LineWidthScale { get; set; }

    float ArrowHeadScale { get; set; }

    DashType LineDashType { get; set; }

    JoinType LineJoinType { get; set; }

    CapType LineCapType { get; set; }

    CompoundType LineCompoundType { get; set; }

    ArrowType ArrowBeginType { get; set; }

    ArrowType ArrowEndType { get; set; }

    ArrowSize ArrowBeginSize { get; set; }

    ArrowSize ArrowEndSize { get; set; }

    #endregion

    #region methods
    /// <summary>
    /// Takes both the new and old SizeF values, so each call needs the previous size as well as the
    /// current one.
    /// </summary>
    void SetLineScale(SizeF newSize, SizeF oldSize);
    #endregion
}
