using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects;


namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Serializable rotation transform implementation for animation segments.
    /// Provides rotation capability with speed-based transforms.
    /// Extends bwSegmentTransform inheriting x, dx, and mdx operations.
    /// </summary>
    public sealed class bwRotationTransform : bwSegmentTransform
    {
        /// <summary>XML element name for rotation transform serialization.</summary>
        public const string XML_NODE_NAME = "rotation";

        /// <summary>
        /// Default constructor for serialization.
        /// </summary>
        public bwRotationTransform()
            : base()
        {
        }

        /// <summary>
        /// Initializes rotation with a position value.
        /// </summary>
        /// <param name="x">The rotation angle position in degrees as a float.</param>
        /// <param name="dx">The rotation speed in units per frame.</param>
        /// <param name="mdx">The speed multiplier based on keyframes.</param>
        public bwRotationTransform(float x, float dx = 0f, float mdx = 1f)
            : base(x, 0f, dx, 0f, mdx, 1f)
        {
        }

        /// <summary>
        /// Initializes rotation with string values and type specifications.
        /// </summary>
        /// <param name="strXPos">The rotation angle position in degrees as a string.</param>
        /// <param name="typeX">The value type: string or integer.</param>
        /// <param name="strDX">The rotation speed in units per frame as a string.</param>
        /// <param name="typeDX">The value type: string or integer.</param>
        /// <param name="strMDX">The speed multiplier based on keyframes as a string.</param>
        /// <param name="typeMDX">The value type: string or integer.</param>
        public bwRotationTransform(string strXPos, eValueType typeX, string strDX, eValueType typeDX, string strMDX = "1", eValueType typeMDX = eValueType.str)
            : base(strXPos, typeX, "0", eValueType.str, strDX, typeDX, "0", eValueType.str, strMDX, typeMDX, "1", eValueType.str)
        {
        }
    }
}
