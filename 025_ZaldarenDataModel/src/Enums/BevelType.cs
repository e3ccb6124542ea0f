/*
 * Lists bevel presets by short XmlEnum names. Custom is 0, so a new field defaults to Custom
 * rather than None, which is 1.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum BevelType
    {
        /// <summary>
        /// Because Custom takes the zero slot, both default(BevelType) and an XML value of "cstm"
        /// give Custom.
        /// </summary>
        [XmlEnum("cstm")]
        Custom = 0,

        [XmlEnum("none")]
        None = 1,

        //                Circle
        
        [XmlEnum("cir")]
        Circle = 2,

        //                Relaxed Inset

        [XmlEnum("rlxd")]
        RelaxedInset = 3,

        //                Cross

        [XmlEnum("cross")]
        Cross = 4,

        //                Cool Slant

        [XmlEnum("slant")]
        CoolSlant = 5,

        //                Angle

        [XmlEnum("ang")]
        Angle = 6,

        //                Soft Round

        [XmlEnum("rnd")]
        SoftRound = 7,

        //                Convex

        [XmlEnum("cnvx")]
        Convex = 8,

        //                Slope

        [XmlEnum("slpe")]
        Slope = 9,

        //                Divot

        [XmlEnum("div")]
        Divot = 10,

        //                Riblet

        [XmlEnum("rib")]
        Riblet = 11,

        //                Hard Edge

        [XmlEnum("hard")]
        HardEdge = 12,

        //                Art Deco

        [XmlEnum("art")]
        ArtDeco = 13,
    }
}
