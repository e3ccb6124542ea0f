/*
 * A fixed timeline time for a video slide that also carries a start and end frame. The frames are
 * written as "start" and "end" attributes on the base element, named "vidSldTm", and read back the
 * same way. For binary serialization they are restored from the "startframe" and "endframe"
 * entries. Name, controller and service always return null.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Slides
{
    [Serializable]
    public sealed class VideoSlideTime : FixedTime
    {
        private int startframe;
        private int endframe;

        protected override XName XName => "vidSldTm";

        public VideoSlideTime(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xe = base.CreateXElement(writer);
            xe.Add(
                new XAttribute("start", startframe),
                new XAttribute("end", endframe));
            return xe;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The explicit int conversion throws if either attribute is missing, so an element
            // without both "start" and "end" cannot be read.
            startframe = (int)xelement.Attribute("start");
            endframe = (int)xelement.Attribute("end");
        }

        private VideoSlideTime(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // The base class gets first claim on each entry; returning false means no handler here
            // recognised it.
            if (base.SetObjectData(entry, c, context))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, "startframe", ref startframe))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, "endframe", ref endframe))
                return true;
            return false;
        }

        public int StartFrame { get => startframe; set => startframe = value; }
        public int EndFrame { get => endframe; set => endframe = value; }
        /// <summary>
        /// The setter discards its value, so Name always reads null.
        /// </summary>
        public override string Name { get { return null; } set {} }
        public override ITimeManagerController TimeManagerController { get { return null; } }
        public override ITimelineService Service { get { return null; } }

    }
}
