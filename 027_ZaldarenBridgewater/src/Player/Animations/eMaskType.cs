/*
 * Names the mask shapes and effects, from blinds to MaskLogoTextSingle, each mapped by XmlEnum to
 * its XML text and routed through XmlEnumAttributeJsonConverter for JSON; values run from 0 in
 * declaration order.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eMaskType
    {
        [XmlEnum("blinds")]
        blinds,
        [XmlEnum("box")]
        box,
        [XmlEnum("checkerboard")]
        checkerboard,
        [XmlEnum("circle")]
        circle,
        [XmlEnum("clock")]
        clock,
        [XmlEnum("comb")]
        comb,
        [XmlEnum("diamond")]
        diamond,
        [XmlEnum("dissolve")]
        dissolve,
        [XmlEnum("full")]
        full,
        /// <summary>
        /// none sits at 9, not 0, so a field that is never assigned holds blinds rather than none,
        /// and code that means no mask has to set none itself.
        /// </summary>
        [XmlEnum("none")]
        none,
        [XmlEnum("plus")]
        plus,
        [XmlEnum("randombars")]
        randombars,
        [XmlEnum("split")]
        split,
        [XmlEnum("strips")]
        strips,
        [XmlEnum("wedge")]
        wedge,
        [XmlEnum("wheel")]
        wheel,
        [XmlEnum("wipe")]
        wipe,
        /// <summary>
        /// Strips has its own XML name "Strips", so reading "strips" yields strips, and
        /// Strips is written out as "Strips".
        /// </summary>
        [XmlEnum("Strips")]
        Strips,
        /// <summary>
        /// Members from here on are numbered after Strips (17), so Square is 18 and
        /// MaskLogoTextSingle is 31; inserting a member above shifts every later number.
        /// </summary>
        [XmlEnum("square")]
        Square,
        [XmlEnum("rectangle")]
        Rectangle,
        [XmlEnum("triangle")]
        Triangle,
        [XmlEnum("pentagon")]
        Pentagon,
        [XmlEnum("hex")]
        Hex,
        [XmlEnum("octagon")]
        Octagon,
        [XmlEnum("starfivepoint")]
        StarFivePoint,
        [XmlEnum("spike")]
        Spike,
        [XmlEnum("heartreveal")]
        HeartReveal,
        [XmlEnum("verticalpill")]
        VerticalPill,
        [XmlEnum("horizontalpill")]
        HorizontalPill,
        [XmlEnum("squarediamond")]
        SquareDiamond,
        [XmlEnum("directional")]
        Directional,
        [XmlEnum("masklogotextsingle")]
        MaskLogoTextSingle
    }
}
