/*
 * Holds the cursor seen at one recorded frame as a position plus the id of a cursor image, and
 * reads and writes that pair as XML or in binary serialization. The image itself is looked up by
 * id in the current project's cursor context when it is asked for.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ElbeLia.Capture.Recording
{
    [Serializable]
    public sealed class RecordingCursorInfo : ISerializable
    {
        public const string LocalName = "recCurInfo";

        private XName XName => LocalName;

        private Point location;
        private Guid cursorid;

        public RecordingCursorInfo(Point location, Guid cursorId)
        {
            this.location = location;
            CursorId = cursorId;
        }

        public RecordingCursorInfo(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        public XElement CreateXElement(IXWriter writer)
        {
            // Written as a recCurInfo element that holds a loc child for the position and a curId
            // attribute for the cursor id, the same shape ReadXElement expects.
            return new XElement(XName,
                this.location.CreateXElement("loc"),
                new XAttribute("curId", cursorid));
        }

        public void ReadXElement(XElement xelement, IXContext context)
        {
            this.location = xelement.Element("loc").ToPoint();
            this.cursorid = (Guid)xelement.Attribute("curId");
        }

        #region Binary Serialization

        /// <summary>
        /// The key names have to match the ones written in GetObjectData.
        /// </summary>
        private RecordingCursorInfo(SerializationInfo info, StreamingContext context)
        {
            this.cursorid = (Guid)Serialization.GetValue(info, "cursorid", typeof(Guid));
            this.location = (Point)Serialization.GetValue(info, "location", typeof(Point));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("cursorid", cursorid);
            info.AddValue("location", location);
        }

        #endregion

        public Point Location
        {
            get { return location; }
        }

        public Guid CursorId
        {
            get { return cursorid; }
            set { cursorid = value; }
        }

        /// <summary>
        /// Returns null when no project is open. Otherwise it asks the current project's cursor
        /// context for the image with this id.
        /// </summary>
        public ICursorImageInfo Cursor
        {
            get
            {
                if (StoryFile.CurrentProject != null)
                {
                    return StoryFile.CurrentProject.CursorContext.GetCursor(this.CursorId);
                }

                return null;
            }
        }
    }
}
