/*
 * Drag-and-drop settings (snap flag, snap location, SnapX and SnapY, Margin, DragReturn and a
 * read-only Align) that CreateXElement serializes to an XElement of the given name through an
 * IXWriter.
 */
using Zaldaren.Enums;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

public interface IDragDropProperties
{
    #region properties
    bool Snap { get; set; }

    DragDropSnapLocation SnapLocation { get; set; }

    int SnapX { get; set; }

    int SnapY { get; set; }

    int Margin { get; set; }

    bool DragReturn { get; set; }

    DragDropAlign Align { get; }
    #endregion

    #region methods
    XElement CreateXElement(IXWriter writer, XName name);
    #endregion
}
