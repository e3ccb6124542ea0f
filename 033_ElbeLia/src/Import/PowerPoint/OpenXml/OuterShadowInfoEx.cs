/*
 * Reads an outer-shadow XML element into alignment, scale ratios, skew angles and a
 * rotate-with-shape flag, all set once by the constructor through the base shadow parser. The
 * skews decide whether the shadow counts as outer or perspective. That type and the alignment
 * together pick the preset the rest of the importer sees. Size reports the larger of the two scale
 * ratios.
 */
using System.Xml;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using ElbeLia.Import.PowerPoint.Shapes;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class OuterShadowInfoEx : ShadowInfoEx
    {
        /// <summary>
        /// Alignment and the four scale and skew values are private: callers see them only through
        /// Type, Preset and Size.
        /// </summary>
        private RectangleAlignmentValues Alignment { get; set; }
        private float HorizontalRatio { get; set; }
        private float HorizontalSkew { get; set; }
        private float VerticalRatio { get; set; }
        private float VerticalSkew { get; set; }

        /// <summary>
        /// Both skews must be exactly zero for a plain outer shadow. Any nonzero kx or ky, even a
        /// tiny one, makes the shadow perspective.
        /// </summary>
        protected override ShadowType Type
        {
            get
            {
                if (HorizontalSkew == 0f && VerticalSkew == 0f)
                {
                    return ShadowType.Outer;
                }
                return ShadowType.Perspective;
            }
        }

        /// <summary>
        /// Maps the pair (Type, Alignment) to one preset. For outer shadows each of the nine
        /// alignments has its own preset; for example an algn of "tl" with no skew gives
        /// ShadowOuterPreset3.
        /// </summary>
        public override ShadowPreset Preset
        {
            get
            {
                ShadowType type = Type;
                switch (type)
                {
                    case ShadowType.Outer:
                        switch (Alignment)
                        {
                            case RectangleAlignmentValues.Bottom:
                                return ShadowPreset.ShadowOuterPreset10;
                            case RectangleAlignmentValues.BottomLeft:
                                return ShadowPreset.ShadowOuterPreset9;
                            case RectangleAlignmentValues.BottomRight:
                                return ShadowPreset.ShadowOuterPreset11;
                            case RectangleAlignmentValues.Center:
                                return ShadowPreset.ShadowOuterPreset7;
                            case RectangleAlignmentValues.Left:
                                return ShadowPreset.ShadowOuterPreset6;
                            case RectangleAlignmentValues.Right:
                                return ShadowPreset.ShadowOuterPreset8;
                            case RectangleAlignmentValues.Top:
                                return ShadowPreset.ShadowOuterPreset4;
                            case RectangleAlignmentValues.TopLeft:
                                return ShadowPreset.ShadowOuterPreset3;
                            case RectangleAlignmentValues.TopRight:
                                return ShadowPreset.ShadowOuterPreset5;
                            // Any alignment value not listed falls back to the same preset as
                            // Bottom, which is also the default when algn is absent.
                            default:
                                return ShadowPreset.ShadowOuterPreset10;
                        }
                    case ShadowType.Perspective:
                        // Perspective shadows distinguish only five alignments. Center, Left,
                        // Right, Top and anything else land in the default branch.
                        switch (Alignment)
                        {
                            case RectangleAlignmentValues.BottomLeft:
                                return ShadowPreset.ShadowPerspectivePreset24;
                            case RectangleAlignmentValues.TopLeft:
                                return ShadowPreset.ShadowOuterPreset11;
                            case RectangleAlignmentValues.BottomRight:
                                return ShadowPreset.ShadowPerspectivePreset25;
                            case RectangleAlignmentValues.TopRight:
                                return ShadowPreset.ShadowOuterPreset9;
                            case RectangleAlignmentValues.Bottom:
                                return ShadowPreset.ShadowPerspectivePreset23;
                            default:
                                return ShadowPreset.ShadowPerspectivePreset1;
                        }
                    // Type only yields Outer or Perspective, so this branch only catches values
                    // added to ShadowType later.
                    default:
                        return ShadowPreset.ShadowPerspectivePreset1;
                }
            }
        }

        /// <summary>
        /// Uses the larger of the two ratios and scales it by 100. For example, if the converter
        /// returns 0.9 for sx and 1.2 for sy, Size is 120.
        /// </summary>
        public float Size => System.Math.Max(HorizontalRatio, VerticalRatio) * 100f;

        public bool RotateWithShape { get; private set; }

        public OuterShadowInfoEx(XmlNode shadowNode, XmlNamespaceManager xmlNamespaceManager) : base(shadowNode, xmlNamespaceManager)
        {
            // A missing algn attribute is read as "b", so the shadow starts out bottom-aligned.
            Alignment = (RectangleAlignmentValues)Common.Description2Enum(XmlParser.ParseAttributeAsString(shadowNode, "algn", "b"), typeof(RectangleAlignmentValues));
            // Missing sx or sy default to 100 and missing kx or ky to 0, so an element with none
            // of these attributes is an unskewed outer shadow.
            HorizontalRatio = OpenXmlTypeConverter.GetPercentageFromSimplePercentageType(shadowNode, "sx", 100f);
            HorizontalSkew = OpenXmlTypeConverter.GetAngleFromSimpleAngleType(shadowNode, "kx", 0f);
            VerticalRatio = OpenXmlTypeConverter.GetPercentageFromSimplePercentageType(shadowNode, "sy", 100f);
            VerticalSkew = OpenXmlTypeConverter.GetAngleFromSimpleAngleType(shadowNode, "ky", 0f);
            // Unlike the picture fill, which defaults rotWithShape to false, a shadow rotates with
            // its shape unless the attribute says otherwise.
            RotateWithShape = XmlParser.ParseAttributeAsBool(shadowNode, "rotWithShape", true);
        }
    }
}
