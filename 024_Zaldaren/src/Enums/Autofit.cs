/*
 * Text autofit settings with their XML codes. Default, None, Shrink and Resize take 0 to 3, and
 * every other member is an alias set equal to one of the last three and given that member's code.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum Autofit
{
    [XmlEnum("def")] 
    Default,

    [XmlEnum("none")] 
    None,

    [XmlEnum("shrink")]
    Shrink,
        
    [XmlEnum("resize")]
    Resize,

    // Other names the callers give the settings: no autofit (the text keeps its size and may
    // overflow), the text shrunk on overflow, and the shape resized to fit its text.
    [XmlEnum("none")]
    NoAutofit = None,
    [XmlEnum("none")]
    Off = None,
    /// <summary>
    /// Normal equals None (1), not Default (0), so Normal means no autofit.
    /// </summary>
    [XmlEnum("none")]
    Normal = None,
    [XmlEnum("none")]
    DoNotResize = None,
    [XmlEnum("none")]
    Fixed = None,
    [XmlEnum("none")]
    Maintain = None,
    [XmlEnum("shrink")]
    ShrinkTextOnOverflow = Shrink,
    [XmlEnum("shrink")]
    TextOverflow = Shrink,
    [XmlEnum("shrink")]
    FitTextToShape = Shrink,
    [XmlEnum("resize")]
    ResizeShapeToFitText = Resize,
    [XmlEnum("resize")]
    FitShapeToText = Resize,
    [XmlEnum("resize")]
    ResizeToFit = Resize,
    [XmlEnum("resize")]
    ShapeToFit = Resize,
    [XmlEnum("resize")]
    Shape = Resize,
    [XmlEnum("resize")]
    Fit = Resize,
    [XmlEnum("resize")]
    Grow = Resize,
    /// <summary>
    /// Text, Height, Width and the other sizing words all equal Resize; for example, Grow and Text
    /// both hold 3 and save as "resize".
    /// </summary>
    [XmlEnum("resize")]
    Text = Resize,
    [XmlEnum("resize")]
    Height = Resize,
    [XmlEnum("resize")]
    AdjustHeight = Resize,
    [XmlEnum("resize")]
    WrapHeight = Resize,
    [XmlEnum("resize")]
    WidthWraps = Resize,
    [XmlEnum("resize")]
    Width = Resize,
    [XmlEnum("resize")]
    Both = Resize,
    [XmlEnum("resize")]
    Combined = Resize,
    [XmlEnum("resize")]
    Vertical = Resize,
    [XmlEnum("resize")]
    Horizontal = Resize,
    [XmlEnum("resize")]
    Proportional = Resize
}
