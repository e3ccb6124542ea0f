/*
 * Dash patterns for lines. Every member but Custom has a DashTypeAttribute with a label, and all
 * but Custom and Solid also give the length array that the nearby comments repeat.
 */
using System.Xml.Serialization;

using Zaldaren.Enums;

namespace Zaldaren.DataModel.Enums
{
    public enum DashType
    {
        /// <summary>
        /// Custom is 0 and carries no DashTypeAttribute, so a default DashType has no label or
        /// pattern.
        /// </summary>
        [XmlEnum("cstm")]
        Custom = 0,

        /// <summary>
        /// Solid gives only a label. Longer patterns build on shorter ones: DashDot is Dash's {4,
        /// 2.25} plus {2, 2.25}, and LongDashDotDot appends a second {2, 2.25} to LongDashDot.
        /// </summary>
        [XmlEnum("sld")]
        [DashTypeAttribute("Solid")]
        Solid = 1,

        //            Round Dot : 1,1

        [XmlEnum("rndDot")]
        [DashTypeAttribute("Round Dot", new float[] { 1f, 1f })]
        RoundDot = 2,

        //            Square Dot : 1,1

        [XmlEnum("sqDot")]
        [DashTypeAttribute("Square Dot", new float[] { 1f, 1f })]
        SquareDot = 3,

        //            Dash : 4,2.25

        [XmlEnum("dash")]
        [DashTypeAttribute("Dash", new float[] { 4f, 2.25f })]
        Dash = 4,

        //            Dash-Dot : 4,2.25,2,2.25

        [XmlEnum("dashDot")]
        [DashTypeAttribute("Dash Dot", new float[] { 4f, 2.25f, 2f, 2.25f })]
        DashDot = 5,

        //            Long Dash : 8,2.25

        [XmlEnum("longDash")]
        [DashTypeAttribute("Long Dash", new float[] { 8f, 2.25f })]
        LongDash = 6,

        //            Long Dash-Dot : 8,2.25,2,2.25

        [XmlEnum("longDashDot")]
        [DashTypeAttribute("Long Dash Dot", new float[] { 8f, 2.25f, 2f, 2.25f })]
        LongDashDot = 7,

        //            Long Dash-Dot-Dot : 8,2.25,2,2.25,2,2.25

        [XmlEnum("longDashDotDot")]
        [DashTypeAttribute("Long Dash Dot Dot", new float[] { 8f, 2.25f, 2f, 2.25f, 2f, 2.25f })]
        LongDashDotDot = 8,
    }
}
