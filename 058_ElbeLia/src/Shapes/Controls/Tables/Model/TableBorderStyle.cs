/*
 * Describes one table border line by theme colour, dash type and weight. The defaults are an empty
 * colour, a solid dash and a weight of 1, and HasCustomStyle reports any change from them. Styles
 * can be copied through ObjectCloner and written to and read from XML. They compare by value:
 * Equals, the operators and GetHashCode all use the same three properties.
 */
using Zaldaren;
using System;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls.Tables.Model
{
    public sealed class TableBorderStyle : ITableBorderStyle, IXSerializable, IXElementCreator, IEquatable<ITableBorderStyle>, ICloneable
    {
        public const DashType DefaultDashType = DashType.Solid;

        public const float DefaultWeight = 1f;

        public DashType DashType { get; set; } = DashType.Solid;

        /// <summary>
        /// Any one change counts. For example, weight 1.5 with a solid dash and empty colour gives
        /// true.
        /// </summary>
        public bool HasCustomStyle => ThemeColor != ThemeColor.Empty || DashType != DashType.Solid || Weight != 1f;

        public ThemeColor ThemeColor { get; set; } = ThemeColor.Empty;

        public float Weight { get; set; } = 1f;

        public TableBorderStyle()
        {
        }

        public TableBorderStyle(TableBorderStyle other, CopyOptions copyOptions)
        {
            DashType = other.DashType;
            // The colour goes through ObjectCloner with the copy options; dash type and weight are
            // copied directly.
            ThemeColor = ObjectCloner.CloneMember(other.ThemeColor, copyOptions, default(ThemeColor));
            Weight = other.Weight;
        }

        public TableBorderStyle(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        /// <summary>
        /// The colour is written as a child element, and dash type and weight as attributes.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name)
        {
            return new XElement(name,
                // TOKEN: themeColor
                ThemeColor.CreateXElement(writer, SerializationConstants.ThemeColor),
                // TOKEN: "dashType"
                new XAttribute(SerializationConstants.DashType, DashType),
                // TOKEN: "weight"
                new XAttribute(SerializationConstants.Weight, Weight));
        }

        /// <summary>
        /// A missing dashType falls back to Solid, and a weight that TryAttribute cannot supply
        /// falls back to 1. The colour is always rebuilt from its child element.
        /// </summary>
        public void ReadXElement(XElement element, IXContext context)
        {
            // TOKEN: "dashType"
            DashType = element.Attribute(SerializationConstants.DashType, DashType.Solid);
            // TOKEN: themeColor
            ThemeColor = new ThemeColor(element.Element(SerializationConstants.ThemeColor), context);
            // TOKEN: "weight"
            Weight = element.TryAttribute<float>(SerializationConstants.Weight) ?? 1f;
        }

        private static class SerializationConstants
        {
            // TOKEN: themeColor
            public const string ThemeColor = "themeColor";

            // TOKEN: "dashType"
            public const string DashType = "dashType";

            // TOKEN: "weight"
            public const string Weight = "weight";
        }
        #region ICloneable
        public object Clone()
        {
            return ObjectCloner.Clone(this, null, CopyOptions.Clone);
        }
        #endregion

        #region Object overrides
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if ((object)this == obj)
                return true;
            // Only another TableBorderStyle can be equal here; other ITableBorderStyle types give
            // false, though Equals(ITableBorderStyle) would compare them.
            return obj is TableBorderStyle && Equals((ITableBorderStyle)(TableBorderStyle)obj);
        }

        public override int GetHashCode()
        {
            // Mixes the same three properties Equals compares, so equal styles hash alike.
            return (((ThemeColor.GetHashCode() * 397) ^ (int)DashType) * 397) ^ Weight.GetHashCode();
        }
        #endregion

        #region == and != operators
        public static bool operator ==(TableBorderStyle x, TableBorderStyle y)
        {
            // The operator returns false when only x is null, and true when x and y are both
            // null.
            return x?.Equals(y) ?? ((object)y == null);
        }
        public static bool operator !=(TableBorderStyle x, TableBorderStyle y)
        {
            return !(x == y);
        }
        #endregion

        #region IEquatable Members

        public bool Equals(ITableBorderStyle other)
        {
            // Weight is compared exactly with float.Equals, so 1 and 1.0000001 differ while NaN
            // equals NaN.
            return ThemeColor.Equals(other?.ThemeColor) && DashType.Equals(other?.DashType) && 
                Weight.Equals(other?.Weight);
        }
        #endregion
    }
}
