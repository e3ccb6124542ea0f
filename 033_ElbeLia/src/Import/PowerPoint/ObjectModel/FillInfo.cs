/*
 * Builds a description of a PowerPoint shape fill from the XML child nodes of one parent node.
 * Properties can be set only from inside the class. The constructor reads Visible first. Only when
 * Visible is true does it read the shared colour, transparency and rotation values, followed by
 * the value groups for the fill type: gradient, picture, pattern or texture. Office enum values
 * are kept in private properties, and public properties translate them through
 * PowerPointTypeConverter on every read.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Xml;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.ObjectModel;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class FillInfo
    {
        public FillInfo(XmlNode parentNode)
        {
            // When Visible is false, every other property keeps its default: the colour infos,
            // ImagePath and GradientStops stay null, and the enums, floats and flags stay at zero
            // or false.
            this.Visible = XmlParser.ParseChildNodeAsBool(parentNode, "Visible", false);
            if (this.Visible)
            {
                // The fill type read here decides which of the blocks below run. A textured fill
                // runs both the image block and the texture block.
                this.MsoFillType = (MsoFillType) XmlParser.ParseChildNodeAsInt(parentNode, "Type");
                this.BackColorInfo = new ColorInfo(parentNode, "BackcolorType", "Backcolor");
                this.ForeColorInfo = new ColorInfo(parentNode, "ForecolorType", "Forecolor");
                this.Transparency = XmlParser.ParseChildNodeAsFloat(parentNode, "Transparency");
                this.RotateWithShape = XmlParser.ParseChildNodeAsBool(parentNode, "RotateWithShape", false);
                if (this.MsoFillType == MsoFillType.msoFillGradient)
                {
                    // All four gradient values are read into locals first and then stored.
                    // GradientStops comes from the same parent node through GradientStopInfo.
                    int gradientColorType = XmlParser.ParseChildNodeAsInt(parentNode, "GradientColorType");
                    int gradientStyle = XmlParser.ParseChildNodeAsInt(parentNode, "GradientStyle");
                    int gradientVariant = XmlParser.ParseChildNodeAsInt(parentNode, "GradientVariant");
                    int presetGradientType = XmlParser.ParseChildNodeAsInt(parentNode, "PresetGradientType");
                    this.MsoGradientColorType = (MsoGradientColorType) gradientColorType;
                    this.MsoGradientStyle = (MsoGradientStyle) gradientStyle;
                    this.GradientVariant = gradientVariant;
                    this.MsoPresetGradientType = (MsoPresetGradientType) presetGradientType;
                    this.GradientStops = GradientStopInfo.GetGradientStopInfos(parentNode);
                }
                // ImagePath is read only for picture and textured fills, so solid, gradient and
                // patterned fills leave it null.
                if (this.MsoFillType == MsoFillType.msoFillPicture || this.MsoFillType == MsoFillType.msoFillTextured)
                {
                    this.ImagePath = XmlParser.ParseChildNodeAsString(parentNode, "Image");
                }
                if (this.MsoFillType == MsoFillType.msoFillPatterned)
                {
                    // Only patterned fills assign this get-only property. For other fills,
                    // PatternType converts the enum's default value.
                    this.MsoPatternType = (MsoPatternType) XmlParser.ParseChildNodeAsInt(parentNode, "Pattern");
                }
                if (this.MsoFillType == MsoFillType.msoFillTextured)
                {
                    // The texture scales and offsets are stored as raw floats with no conversion;
                    // only the alignment goes through the converter, via Alignment.
                    this.TextureTile = XmlParser.ParseChildNodeAsBool(parentNode, "TextureTile");
                    this.MsoTextureType = (MsoTextureType) XmlParser.ParseChildNodeAsInt(parentNode, "TextureType");
                    this.MsoTextureAlignment = (MsoTextureAlignment) XmlParser.ParseChildNodeAsInt(parentNode, "TextureAlignment");
                    this.TextureHorizontalScale = XmlParser.ParseChildNodeAsFloat(parentNode, "TextureHorizontalScale");
                    this.TextureVerticalScale = XmlParser.ParseChildNodeAsFloat(parentNode, "TextureVerticalScale");
                    this.TextureOffsetX = XmlParser.ParseChildNodeAsFloat(parentNode, "TextureOffsetX");
                    this.TextureOffsetY = XmlParser.ParseChildNodeAsFloat(parentNode, "TextureOffsetY");
                }
            }
        }

        public bool Visible { get; private set; }
        MsoFillType MsoFillType { get; set; }
        /// <summary>
        /// The result is converted on each read and not cached. The same holds for PatternType,
        /// Alignment, GradientType, GradientAngle and CenterPoint.
        /// </summary>
        public FillType FillType => PowerPointTypeConverter.GetFillTypeFromOfficeFillType(this.MsoFillType);
        MsoPatternType MsoPatternType { get; }
        public PatternType PatternType => PowerPointTypeConverter.GetPatternTypeFromOfficePatternType(this.MsoPatternType);
        public ColorInfo BackColorInfo { get; private set; }
        public ColorInfo ForeColorInfo { get; private set; }
        public float Transparency { get; private set; }
        public string ImagePath { get; private set; }
        public bool TextureTile { get; private set; }
        MsoTextureType MsoTextureType { get; set; }
        MsoTextureAlignment MsoTextureAlignment { get; set; }
        public ContentAlignment Alignment => PowerPointTypeConverter.GetContentAlignmentFromOfficeTextureAlignments(this.MsoTextureAlignment);
        public float TextureVerticalScale { get; private set; }
        public float TextureHorizontalScale { get; private set; }
        public float TextureOffsetX { get; private set; }
        public float TextureOffsetY { get; private set; }
        public bool RotateWithShape { get; private set; }
        /// <summary>
        /// Tests the raw Office gradient style rather than the converted GradientType.
        /// </summary>
        public bool IsUnknownGradientType => this.MsoGradientStyle == MsoGradientStyle.msoGradientMixed;
        public MsoGradientColorType MsoGradientColorType { get; private set; }
        MsoGradientStyle MsoGradientStyle { get; set; }
        public GradientType GradientType => PowerPointTypeConverter.GetGradientTypeFromOfficeGradientStyle(this.MsoGradientStyle);
        /// <summary>
        /// Derived from the style and the variant together. For a fill that was not parsed as a
        /// gradient, both inputs are still at their default values.
        /// </summary>
        public float GradientAngle => PowerPointTypeConverter.GetGradientAngleFromOfficeGradientStyleAndGradientVariant(this.MsoGradientStyle, this.GradientVariant);
        public PointF CenterPoint => PowerPointTypeConverter.GetGradientCenterPointFromOfficeGradientStyleAndGradientVariant(this.MsoGradientStyle, this.GradientVariant);
        public int GradientVariant { get; private set; }
        public MsoPresetGradientType MsoPresetGradientType { get; private set; }
        public ReadOnlyCollection<GradientStopInfo> GradientStops { get; private set; }
    }
}
