using System;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    ///   Provides all settings about outline shadow effect main colors in addition to relative positions of shadow effect and its softness.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa432384(office.11).aspx
    /// </remarks>
    internal sealed class ShadowInfo
    {
        /// <summary>
        ///   Returns True if the ShadowInfo object is visible. If ShadowInfo is NULL (Nothing in Visual Basic), returns MsoFalse.
        /// </summary>
        public bool Visible { get; private set; }

        /// <summary>
        ///   Specifies the foreground color of a shadow.
        /// </summary>
        public ColorInfo ForeColorInfo { get; private set; }

        /// <summary>
        ///   Specifies the blur of a shadow.
        /// </summary>
        public float Blur { get; private set; }

        /// <summary>
        ///   Offset X
        /// </summary>
        private float OffsetX { get; set; }

        /// <summary>
        ///   Offset Y
        /// </summary>
        private float OffsetY { get; set; }

        /// <summary>
        ///   Returns or sets a value specifying the angle of the shadow applied to the shape to which shadow refers.
        /// </summary>
        public float Angle => PowerPointTypeConverter.GetShadowAngleFromOfficeInformation(MsoShadowType, OffsetX, OffsetY);

        /// <summary>
        ///   Specifies the distance of a shadow.
        /// </summary>
        public float Distance => (float)Math.Round(Math.Sqrt(Math.Pow(OffsetX, 2) + Math.Pow(OffsetY, 2)));

        /// <summary>
        ///   Returns a value specifying whether the shadow currently rotates with the shape it refers to.
        /// </summary>
        public bool RotateWithShape { get; private set; }

        /// <summary>
        ///   Specifies the size of a shadow.
        /// </summary>
        public float Size { get; private set; }

        /// <summary>
        ///   Returns or sets the shadow style for the ShadowInfo object.
        /// </summary>
        public MsoShadowStyle MsoShadowStyle { get; private set; }

        /// <summary>
        ///   Specifies the transparency of a shadow.
        /// </summary>
        public float Transparency { get; private set; }

        /// <summary>
        ///   Returns or sets the shadow type for the ShadowInfo object.
        /// </summary>
        public MsoShadowType MsoShadowType { get; private set; }

        /// <summary>
        /// Derived on each read from the shadow type and style, so it always matches the values
        /// parsed in the constructor.
        /// </summary>
        public Zaldaren.Enums.ShadowPreset Preset =>
            PowerPointTypeConverter.GetShadowPresetFromOfficeShadowInformation(MsoShadowType, MsoShadowStyle);

        /// <summary>
        /// Always returns false in the shown code, whatever the parsed type or style.
        /// </summary>
        public bool IsUnknownType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// When the export marks the shadow as not visible, nothing else is read: ForeColorInfo
        /// stays null and every number stays zero.
        /// </summary>
        public ShadowInfo(XmlNode shadowNode)
        {
            Visible = XmlParser.ParseChildNodeAsBool(shadowNode, "Visible");
            if (Visible)
            {
                MsoShadowStyle = (MsoShadowStyle)XmlParser.ParseChildNodeAsInt(shadowNode, "Style");
                MsoShadowType = (MsoShadowType)XmlParser.ParseChildNodeAsInt(shadowNode, "Type");
                ForeColorInfo = new ColorInfo(shadowNode, "ForecolorType", "Forecolor");
                // Blur is rounded to the nearest whole number, so 2.6 becomes 3, while the offsets
                // keep their fractions for Angle and Distance.
                Blur = (float)Math.Round(XmlParser.ParseChildNodeAsFloat(shadowNode, "Blur"));
                OffsetX = XmlParser.ParseChildNodeAsFloat(shadowNode, "OffsetX");
                OffsetY = XmlParser.ParseChildNodeAsFloat(shadowNode, "OffsetY");
                RotateWithShape = XmlParser.ParseChildNodeAsBool(shadowNode, "RotateWithShape");

                // An inner shadow keeps a size of zero and never reads the Size node; every other
                // style takes the exported value.
                if (MsoShadowStyle == MsoShadowStyle.msoShadowStyleInnerShadow)
                {
                    Size = 0;
                }
                else
                {
                    Size = XmlParser.ParseChildNodeAsFloat(shadowNode, "Size");    
                }
            
                Transparency = XmlParser.ParseChildNodeAsFloat(shadowNode, "Transparency");
            }
        }
    }
}
