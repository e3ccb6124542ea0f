using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Specifies a video cropping window.
    /// </summary>
    [Serializable]
    public sealed class VideoCroppingWindow : IVideoCroppingWindow, IXElementCreator, ISerializable
    {
        #region Fields
        /// <summary>
        /// Both corners are value-type Points, so getters and setters copy them, and no two
        /// instances share corner state.
        /// </summary>
        Point upperLeft;
        Point lowerRight;
        #endregion


        #region VideoCroppingWindow()
        /// <summary>
        /// Constructor.
        /// </summary>
        public VideoCroppingWindow()
        {
            // The empty window has both corners at (0,0). No check is made that the upper left
            // corner lies above and to the left of the lower right corner.
            upperLeft  = Point.Empty;
            lowerRight = Point.Empty;
        }
        #endregion

        #region VideoCroppingWindow(UpperLeft, LowerRight)
        /// <summary>
        /// Constructor.
        /// </summary>
        public VideoCroppingWindow(Point upperLeft, Point lowerRight)
        {
            // The corners are stored as given, with no ordering or bounds checks.
            this.upperLeft  = upperLeft;
            this.lowerRight = lowerRight;
        }
        #endregion

        #region VideoCroppingWindow(XElement, Context)
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="xelement">The serialized XML element.</param>
        /// <param name="context">The serialization context.</param>
        public VideoCroppingWindow(XElement xelement, IXContext context)
        {
            // All state comes from the XML element. Anything ReadXElement throws for a malformed
            // element escapes from this constructor.
            ReadXElement(xelement, context);
        }
        #endregion

        #region VideoCroppingWindow(Info, Context)
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">Holds all the data needed to serialize or deserialize an object.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream.</param>
        private VideoCroppingWindow(SerializationInfo info, StreamingContext context)
        {
            // The keys "UpperLeft" and "LowerRight" must match the ones GetObjectData writes.
            // Point.Empty is passed as the fallback for a corner.
            UpperLeft  = Serialization.GetPoint(info, "UpperLeft", Point.Empty);
            LowerRight = Serialization.GetPoint(info, "LowerRight", Point.Empty);
        }
        #endregion

        #region VideoCroppingWindow(VideoCroppingWindow, CopyOptions)
        /// <summary>
        /// Constructor.
        /// </summary>
        public VideoCroppingWindow(VideoCroppingWindow other, CopyOptions copyOptions)
        {
            // The other window must not be null. Both corners are copied by value, so later
            // changes to either window do not affect the other.
            upperLeft   = other.upperLeft;
            lowerRight  = other.lowerRight;
        }
        #endregion

        #region ToString()
        /// <summary>
        /// Returns a string representing this instance.
        /// </summary>
        /// <returns>The string representing this instance.</returns>
        public override string ToString()
        {
            // For example, a window from (10,20) to (630,460) formats as "upper left=(10,20),
            // lower right=(630,460)".
            return $"upper left=({UpperLeft.X},{UpperLeft.Y}), lower right=({LowerRight.X},{LowerRight.Y})";
        }
        #endregion

        #region Properties

        #region UpperLeft
        /// <summary>
        /// Gets or sets the upper left corner of the cropping window in pixels relative to the upper left corner of the video frame.
        /// </summary>
        public Point UpperLeft
        {
            get
            {
                return upperLeft;
            }
            set
            {
                upperLeft = value;
            }
        }
        #endregion

        #region LowerRight
        /// <summary>
        /// Gets or sets the lower right corner of the cropping window in pixels relative to the upper left corner of the video frame.
        /// </summary>
        public Point LowerRight
        {
            get
            {
                return lowerRight;
            }
            set
            {
                lowerRight = value;
            }
        }
        #endregion
        #endregion

        #region ContentEquals(obj)
        /// <summary>
        /// Verifies if the content of a specified object is equal to the content of the current object.
        /// </summary>
        public bool ContentEquals(object obj)
        {
            // Equality here compares both corners, not references, and a null argument is never
            // equal.
            if (obj == null)
            {
                return false;
            }
            // Because the class is sealed, the exact-type check means only another
            // VideoCroppingWindow can match.
            if (GetType() != obj.GetType())
            {
                return false;
            }
            IVideoCroppingWindow objectToCompareTo = (IVideoCroppingWindow)obj;
            if (!LowerRight.Equals(objectToCompareTo.LowerRight))
            {
                return false;
            }
            if (!UpperLeft.Equals(objectToCompareTo.UpperLeft))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region CreateXElement(writer, name)
        /// <summary>
        /// Creates a serialized XML element representing this object.
        /// </summary>
        /// <param name="writer">Manages the document where the element will be serialized.</param>
        /// <param name="name">Name of the resulting XML element.</param>
        /// <returns>The serialized XML element representing this object.</returns>
        public XElement CreateXElement(IXWriter writer, XName name)
        {
            // The element names "upperLeft" and "lowerRight" must match the ones ReadXElement
            // looks up, or a saved window will not load back. The writer is not used here.
            return new XElement(name, new object[] 
            {
                UpperLeft.CreateXElement("upperLeft"), 
                LowerRight.CreateXElement("lowerRight")
            });
        }
        #endregion

        #region ReadXElement(xelement, context)
        /// <summary>
        /// Reads data from a serialized XML element representing this object.
        /// </summary>
        /// <param name="xelement">XML node representing this object.</param>
        /// <param name="context">An object that keeps track of everything related to serialization and deserialization.</param>
        public void ReadXElement(XElement xelement, IXContext context)
        {
            // XElement.Element returns null when the child is missing. What happens then depends
            // on ToPoint's handling of null. The context is not used here.
            UpperLeft  = xelement.Element("upperLeft").ToPoint();
            LowerRight = xelement.Element("lowerRight").ToPoint();
        }
        #endregion

        #region GetObjectData(Info, Context)
        /// <summary>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
        /// 
        /// The developer can customize the deserialization, by defining a private constructor with the following signature: 
        /// 
        /// <code>
        /// private VideoCroppingWindow(
        ///     SerializationInfo info, 
        ///     StreamingContext  context)
        /// </code>
        /// </summary>
        /// <param name="info">Holds all the data needed to serialize or deserialize an object.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones the private deserialization constructor reads.
            info.AddValue("UpperLeft",  UpperLeft);
            info.AddValue("LowerRight", LowerRight);
        }
        #endregion
    }
}
