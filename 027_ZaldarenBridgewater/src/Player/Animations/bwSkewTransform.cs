using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Serializable skew transform implementation for animation segments.
    /// Provides skew capability in x and y dimensions with speed-based transforms.
    /// Extends bwSegmentTransform inheriting x, y, dx, dy, mdx, and mdy operations.
    /// </summary>
    public sealed class bwSkewTransform : bwSegmentTransform
    {
        /// <summary>XML element name for skew transform serialization.</summary>
        public const string XML_NODE_NAME = "skew";

        /// <summary>
        /// Default constructor for serialization.
        /// </summary>
        public bwSkewTransform()
            : base()
        {
        }

        /// <summary>
        /// Initializes skew with position values.
        /// </summary>
        /// <param name="x">The x skew angle value.</param>
        /// <param name="y">The y skew angle value.</param>
        /// <param name="dx">The x-coordinate differential speed value.</param>
        /// <param name="dy">The y-coordinate differential speed value.</param>
        /// <param name="mdx">The x-coordinate speed multiplier based on keyframes.</param>
        /// <param name="mdy">The y-coordinate speed multiplier based on keyframes.</param>
        public bwSkewTransform(float x, float y, float dx = 0f, float dy = 0f, float mdx = 1f, float mdy = 1f)
            : base(x, y, dx, dy, mdx, mdy)
        {
        }

        /// <summary>
        /// Initializes skew with string values and type specifications.
        /// </summary>
        /// <param name="strXPos">The x skew angle value as a string.</param>
        /// <param name="typeX">The value type: string or integer.</param>
        /// <param name="strYPos">The y skew angle value as a string.</param>
        /// <param name="typeY">The value type: string or integer.</param>
        /// <param name="strDX">The x-coordinate differential speed value as a string.</param>
        /// <param name="typeDX">The value type: string or integer.</param>
        /// <param name="strDY">The y-coordinate differential speed value as a string.</param>
        /// <param name="typeDY">The value type: string or integer.</param>
        /// <param name="strMDX">The x-coordinate speed multiplier based on keyframes as a string.</param>
        /// <param name="typeMDX">The value type: string or integer.</param>
        /// <param name="strMDY">The y-coordinate speed multiplier based on keyframes as a string.</param>
        /// <param name="typeMDY">The value type: string or integer.</param>
        public bwSkewTransform(string strXPos, eValueType typeX, string strYPos, eValueType typeY, string strDX, eValueType typeDX, string strDY, eValueType typeDY, string strMDX = "1", eValueType typeMDX = eValueType.str, string strMDY = "1", eValueType typeMDY = eValueType.str)
            : base(strXPos, typeX, strYPos, typeY, strDX, typeDX, strDY, typeDY, strMDX, typeMDX, strMDY, typeMDY)
        {
        }
    }
}
