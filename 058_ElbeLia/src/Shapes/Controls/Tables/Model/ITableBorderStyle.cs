/*
 * Holds a border's dash type, theme color and weight; it is serializable, cloneable and equatable,
 * and has a flag for custom styling.
 */
using Enums = Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design;
using System;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableBorderStyle : IXSerializable, IXElementCreator, IEquatable<ITableBorderStyle>, ICloneable
{
    bool HasCustomStyle { get; }

    Enums.DashType DashType { get; set; }

    ThemeColor ThemeColor { get; set; }

    float Weight { get; set; }
}
