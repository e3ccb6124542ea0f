/*
 * Pools many kinds of option in one enum: moves, edges and corners, axis and in/out choices,
 * rotation senses, degrees of placement, font properties and speed terms. Each is stored under a
 * short XmlEnum name, and each group occupies a consecutive range of values.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum Direction
    {
        //              None
        [XmlEnum("none")]
        None = 0,

        [XmlEnum("up")]
        Up = 1,

        [XmlEnum("r")]
        Right = 2,

        [XmlEnum("down")]
        Down = 3,

        [XmlEnum("l")]
        Left = 4,
        
        /// <summary>
        /// OrdinalMask (5) sits between the four straight moves (1 to 4) and the four diagonal
        /// moves (6 to 9).
        /// </summary>
        [XmlEnum("ordMask")]
        OrdinalMask = 5,

        [XmlEnum("ul")]
        UpLeft = 6,

        [XmlEnum("ur")]
        UpRight = 7,

        [XmlEnum("dr")]
        DownRight = 8,

        [XmlEnum("dl")]
        DownLeft = 9,


        /// <summary>
        /// Top to BottomLeft (10 to 15) name edges and corners apart from the moves Up to DownLeft,
        /// and are stored as "t", "b", "tl" and so on rather than "up" or "ul".
        /// </summary>
        [XmlEnum("t")]
        Top = 10,

        [XmlEnum("b")]
        Bottom = 11,

        [XmlEnum("tl")]
        TopLeft = 12,

        [XmlEnum("tr")]
        TopRight = 13,

        [XmlEnum("br")]
        BottomRight = 14,

        [XmlEnum("bl")]
        BottomLeft = 15,


        [XmlEnum("horz")]
        Horizontal = 16,

        [XmlEnum("vert")]
        Vertical = 17,
        
        [XmlEnum("across")]
        Across = 18,

        [XmlEnum("in")]
        In = 19,

        [XmlEnum("out")]
        Out = 20,

        [XmlEnum("clock")]
        Clockwise = 21,

        [XmlEnum("counterClock")]
        Counterclockwise = 22,

        [XmlEnum("horzIn")]
        HorizontalIn = 23,

        [XmlEnum("horzOut")]
        HorizontalOut = 24,

        [XmlEnum("vertIn")]
        VerticalIn = 25,

        [XmlEnum("vertOut")]
        VerticalOut = 26,


        /// <summary>
        /// Values 27 to 34 pair a degree with In or Out, and each Out variant is its In variant
        /// plus 3: InSlightly is 29, OutSlightly is 32.
        /// </summary>
        [XmlEnum("slight")]
        Slightly = 27,

        [XmlEnum("center")]
        Center = 28,

        [XmlEnum("inSlight")]
        InSlightly = 29,

        [XmlEnum("inCenter")]
        InCenter = 30,

        [XmlEnum("inBot")]
        InBottom = 31,

        [XmlEnum("outSlight")]
        OutSlightly = 32,

        [XmlEnum("outCenter")]
        OutCenter = 33,

        [XmlEnum("outBot")]
        OutBottom = 34,


        /// <summary>
        /// Values 35 to 40 name font properties rather than directions, each stored with a "font"
        /// prefix.
        /// </summary>
        [XmlEnum("fontB")]
        FontBold = 35,

        [XmlEnum("fontI")]
        FontItalic = 36,

        [XmlEnum("fontU")]
        FontUnderline = 37,

        [XmlEnum("fontStrk")]
        FontStrikethrough = 38,

        [XmlEnum("fontShdw")]
        FontShadow = 39,

        [XmlEnum("fontAllCaps")]
        FontAllCaps = 40,

        /// <summary>
        /// Instant and Gradual (41, 42) and the cycle rotations (43, 44) end the list; new members
        /// placed after 44 leave every existing number unchanged.
        /// </summary>
        [XmlEnum("instant")]
        Instant = 41,

        [XmlEnum("grad")]
        Gradual = 42,

        [XmlEnum("cycleClock")]
        CycleClockwise = 43,

        [XmlEnum("cycleCounterClock")]
        CycleCounterclockwise = 44,
    }
}
