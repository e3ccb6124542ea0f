using System;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Serializable animation segment implementation.
    /// Supports serialization and deserialization from both XML and JSON formats.
    /// </summary>
    public sealed class bwSegment : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>XML element name for segment serialization.</summary>
        public const string XML_NODE_NAME = "segment";
        
        /// <summary>First anchor point defining the starting position.</summary>
        private bwPoint m_ptAnchorA;
        /// <summary>Second anchor point defining the ending position.</summary>
        private bwPoint m_ptAnchorB;
        /// <summary>First control point used for curve calculations.</summary>
        private bwPoint m_ptControlA;
        /// <summary>Second control point used for curve calculations.</summary>
        private bwPoint m_ptControlB;
        /// <summary>Type of curve used for animation segment rendering.</summary>
        private eSegmentType m_oType = eSegmentType.line;

        /// <summary>Default constructor.</summary>
        public bwSegment()
            : base()
        {

        }

        /// <summary>
        /// Initializes segment with two anchor points and segment type.
        /// </summary>
        /// <param name="ptAnchorA">The starting anchor point.</param>
        /// <param name="ptAnchorB">The ending anchor point.</param>
        /// <param name="oType">The segment type, defaults to line.</param>
        public bwSegment(bwPoint ptAnchorA, bwPoint ptAnchorB, eSegmentType oType = eSegmentType.line)
        {
            // Only the anchors are set here, so ControlA and ControlB stay null for a line
            // segment.
            this.m_ptAnchorA = ptAnchorA;
            this.m_ptAnchorB = ptAnchorB;
            this.m_oType = oType;
        }

        /// <summary>
        /// Initializes segment with quadratic curve data.
        /// </summary>
        /// <param name="ptAnchorA">The starting anchor point.</param>
        /// <param name="ptControlA">The control point for quadratic curve.</param>
        /// <param name="ptAnchorB">The ending anchor point.</param>
        /// <param name="oType">The segment type, defaults to quadratic.</param>
        public bwSegment(bwPoint ptAnchorA, bwPoint ptControlA, bwPoint ptAnchorB, eSegmentType oType = eSegmentType.quadratic)
        {
            // ControlB stays null for this quadratic form, and the type defaults to quadratic
            // unless the caller overrides it.
            this.m_ptAnchorA = ptAnchorA;
            this.m_ptAnchorB = ptAnchorB;
            this.m_ptControlA = ptControlA;
            this.m_oType = oType;
        }

        /// <summary>
        /// Initializes segment with cubic curve data.
        /// </summary>
        /// <param name="ptAnchorA">The starting anchor point.</param>
        /// <param name="ptControlA">The first control point for cubic curve.</param>
        /// <param name="ptControlB">The second control point for cubic curve.</param>
        /// <param name="ptAnchorB">The ending anchor point.</param>
        /// <param name="oType">The segment type, defaults to cubic.</param>
        public bwSegment(bwPoint ptAnchorA, bwPoint ptControlA, bwPoint ptControlB, bwPoint ptAnchorB, eSegmentType oType = eSegmentType.cubic)
        {
            // The parameter order is anchor A, control A, control B, anchor B, but the fields are
            // assigned anchors first, so the order here has no effect on behaviour.
            this.m_ptAnchorA = ptAnchorA;
            this.m_ptAnchorB = ptAnchorB;
            this.m_ptControlA = ptControlA;
            this.m_ptControlB = ptControlB;
            this.m_oType = oType;
        }

        /// <summary>
        /// Gets or sets the segment type.
        /// </summary>
        /// <value>The segment type as eSegmentType.</value>
        [XmlAttribute("type")]
        public eSegmentType Type
        {
            // Type carries only an XmlAttribute, so JSON serialization uses Newtonsoft's default
            // member name for it.
            get
            {
                return m_oType;
            }
            set
            {
                m_oType = value;
            }
        }

        /// <summary>
        /// Gets or sets the first anchor point.
        /// </summary>
        /// <value>The first anchor point.</value>
        [XmlElement("anchora"), JsonProperty(PropertyName = "anchora")]
        public bwPoint AnchorA
        {
            get
            {
                return m_ptAnchorA;
            }
            set
            {
                m_ptAnchorA = value;
            }
        }

        /// <summary>
        /// Gets or sets the first control point for curves.
        /// </summary>
        /// <value>The first control point.</value>
        [XmlElement("controla"), JsonProperty(PropertyName = "controla")]
        public bwPoint ControlA
        {
            get
            {
                return m_ptControlA;
            }
            set
            {
                m_ptControlA = value;
            }
        }

        /// <summary>
        /// Gets or sets the second control point for curves.
        /// </summary>
        /// <value>The second control point.</value>
        [XmlElement("controlb"), JsonProperty(PropertyName = "controlb")]
        public bwPoint ControlB
        {
            get
            {
                return m_ptControlB;
            }
            set
            {
                m_ptControlB = value;
            }
        }

        /// <summary>
        /// Gets or sets the second anchor point.
        /// </summary>
        /// <value>The second anchor point.</value>
        [XmlElement("anchorb"), JsonProperty(PropertyName = "anchorb")]
        public bwPoint AnchorB
        {
            get
            {
                return m_ptAnchorB;
            }
            set
            {
                m_ptAnchorB = value;
            }
        }

        /// <summary>
        /// Determines whether the current segment is equal to another segment.
        /// </summary>
        /// <param name="obj">The object to compare with the current segment.</param>
        /// <returns>True if the segments are equal; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // If parameter is null or not a segment return false.
            bwSegment segb = obj as bwSegment;
            // The cast to object makes this a reference null check, so it does not recurse into
            // the overloaded == operator of bwSegment.
            if ((object)segb == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (AnchorA == segb.AnchorA) && (AnchorB == segb.AnchorB) && (ControlA == segb.ControlA) && (ControlB == segb.ControlB) && (Type == segb.Type);
        }

        /// <summary>
        /// Computes the hash code for the current segment.
        /// </summary>
        /// <returns>The hash code for the segment.</returns>
        public override int GetHashCode()
        {
            // AnchorA and AnchorB can be null for a segment built by the default constructor, so
            // a null anchor contributes zero to the hash.
            int nHash = (AnchorA != null ? AnchorA.GetHashCode() : 0) ^ (AnchorB != null ? AnchorB.GetHashCode() : 0);
            // The control points can be null for line and quadratic segments, so they are mixed
            // into the hash only when present.
            if (ControlA != null)
            {
                nHash ^= ControlA.GetHashCode();
            }
            if (ControlB != null)
            {
                nHash ^= ControlB.GetHashCode();
            }
            // XOR makes the hash order-independent, so swapping two points gives the same hash;
            // Equals still compares each field in place.
            return nHash ^ Type.GetHashCode();
        }

        /// <summary>
        /// Determines whether two segments are equal using the equality operator.
        /// </summary>
        /// <param name="left">The first segment to compare.</param>
        /// <param name="right">The second segment to compare.</param>
        /// <returns>True if the segments are equal; otherwise false.</returns>
        public static bool operator ==(bwSegment left, bwSegment right)
        {
            // Check whether only one side is null.
            if (Object.ReferenceEquals(left, null) ^ Object.ReferenceEquals(right, null))
            {
                // The XOR is true when exactly one side is null, and then the two sides cannot be
                // equal.
                return false;
            }
            if (Object.ReferenceEquals(left, null))
            {
                // At this point either both sides are null or neither is; if left is null, right
                // is too, and two nulls compare equal.
                return true;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether two segments are not equal using the inequality operator.
        /// </summary>
        /// <param name="left">The first segment to compare.</param>
        /// <param name="right">The second segment to compare.</param>
        /// <returns>True if the segments are not equal; otherwise false.</returns>
        public static bool operator !=(bwSegment left, bwSegment right)
        {
            // Defined through == so the two operators can never disagree.
            return !(left == right);
        }
    }
}
