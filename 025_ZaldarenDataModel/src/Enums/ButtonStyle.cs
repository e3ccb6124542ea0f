/*
 * Lists button style presets. Members are grouped by family in declaration order, but their values
 * are not ordered: Flat is 7 and PillFlat is 8, while Style1 to Style3 are 1 to 3 and PillStyle1
 * to PillStyle3 are 4 to 6.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums 
{
    /// <summary>
    /// The Rect family runs in order from 9 to 12 and ModernFlat takes 13, so the next unused value
    /// is 14; declaration order never decides a number here.
    /// </summary>
    public enum ButtonStyle {

        //                Default

        [XmlEnum("def")]
        Default = 0,

        //                flat

        [XmlEnum("flat")]
        Flat = 7,

        //                style1

        [XmlEnum("style1")]
        Style1 = 1,

        //                style2

        [XmlEnum("style2")]
        Style2 = 2,

        //                style3

        [XmlEnum("style3")]
        Style3 = 3,

        //                pill_flat

        [XmlEnum("pillFlat")]
        PillFlat = 8,

        //                pill1

        [XmlEnum("pill1")]
        PillStyle1 = 4,

        //                pill2

        [XmlEnum("pill2")]
        PillStyle2 = 5,

        //                pill3

        [XmlEnum("pill3")]
        PillStyle3 = 6,

        //                rect_flat

        [XmlEnum("rectFlat")]
        RectFlat = 9,

        //                rect1

        [XmlEnum("rect1")]
        RectStyle1 = 10,

        //                rect2
        
        [XmlEnum("rect2")]
        RectStyle2 = 11,

        //                rect3
        
        [XmlEnum("rect3")]
        RectStyle3 = 12,

        //                modern_flat

        [XmlEnum("modFlat")]
        ModernFlat = 13,
    }
}
