/*
 * Serializable cell fill: color, gradient, and whether the user applied the style.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableCellBackgroundStyle : IXSerializable, IXElementCreator
{
    ThemeColor FillColor { get; set; }

    IGradient Gradient { get; set; }

    bool IsUserAppliedStyle { get; set; }
}
