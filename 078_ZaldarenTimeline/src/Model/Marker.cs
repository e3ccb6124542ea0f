/*
 * Represents a timeline marker with a committed Time and a separate PaintTime that edits move;
 * PreviewCommitChanges reports whether the two differ, and CommitChanges copies PaintTime into
 * Time. The marker can be saved and loaded through binary serialization (keys time, id, name) or
 * XML (attributes t, id, name). Each constructor and load path sets PaintTime to the loaded time,
 * so a new or freshly loaded marker starts with no pending change. Ordering through CompareTo uses
 * the committed time only.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model
{
    [Serializable]
    public class Marker : Zaldaren.History.HistoryCollectionItem, IComparable, IMarker
    {
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Working position used while editing or drawing, kept apart from the committed Time until
        /// CommitChanges runs.
        /// </summary>
        public int PaintTime { get; set; }

        public int Time
        {
            get { return this.time; }
            set { this.time = value; }
        }

        public MarkerType MarkerType 
        {
            get {
                return MarkerType.Marker;
            }
            set {
            }
        }

        public Guid MarkerOwner => Guid.Empty;

        /// <summary>
        /// True when PaintTime is an exact multiple of interval. For example, 1500 with interval
        /// 500 gives true and 1600 gives false. A zero interval throws DivideByZeroException.
        /// </summary>
        public bool IsAligned(int interval)
        {
            return PaintTime % interval == 0;
        }

        /// <summary>
        /// Fields are filled through the SetObjectData override, and PaintTime is synced afterwards
        /// in OnDeserialization.
        /// </summary>
        private Marker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("time", this.time);
            info.AddValue("id", this.id);
            info.AddValue("name", this.name);
        }

        /// <summary>
        /// Runs after the whole graph is deserialized, so Time already holds the stored value that
        /// PaintTime copies.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            PaintTime = Time;
        }

        public bool PreviewCommitChanges()
        {
            return PaintTime != Time;
        }

        /// <summary>
        /// Returns true only when a pending edit was applied. Markers.CommitChanges uses this to
        /// report whether anything changed.
        /// </summary>
        public virtual bool CommitChanges()
        {
            if (PaintTime != Time)
            {
                Time = PaintTime;
                return true;
            }

            return false;
        }

        /// <summary>
        /// PaintTime is set here to the loaded Time.
        /// </summary>
        public Marker(XElement element, IXContext context)
            : base(element, context)
        {
            // Copies whatever time holds once the base constructor has finished.
            this.PaintTime = time;
        }

        protected override XName XName => "marker";

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);

            // XElement.Add skips null content, so a null name writes no name attribute.
            element.Add(
                new XAttribute("t", time),
                new XAttribute("id", this.id),
                this.name == null ? null : new XAttribute("name", this.name)
            );

            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The explicit int conversions throw when the t or id attribute is missing. The string
            // conversion returns null, so a missing name reads back as null.
            time = (int)xelement.Attribute("t");
            id = (int)xelement.Attribute("id");
            this.name = (string)xelement.Attribute("name");
        }

        /// <summary>
        /// Each serialized entry is offered to the base class first and then matched by key.
        /// Returning true means the entry was consumed, and false leaves it unclaimed.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, "time", ref this.time))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, "id", ref this.id))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetString(entry, c, "name", ref this.name))
                return true;
            return false;
        }

        public Marker(int time, int id, string name)
        {
            this.time = time;
            this.id = id;
            this.name = name;
            this.PaintTime = time;
        }

        /// <summary>
        /// Only committed fields are copied, and PaintTime is reset to the copied time, so any
        /// uncommitted edit on other is not carried into the copy.
        /// </summary>
        public Marker(Marker other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.time = other.time;
            this.id = other.id;
            this.name = other.name;
            this.PaintTime = time;
        }

        public int CompareTo(object obj)
        {
            var other = (Marker) obj;
            // Compares this marker's committed time with the other's committed time; obj must be a
            // Marker or the cast throws.
            return time.CompareTo(other.time);
        }

        public override string ToString()
        {
            // The time is divided by 1000 for display, so a time of 2500 is formatted as 2.5.
            return string.Format(Zaldaren.Timeline.Properties.Resources.MarkerDisplayText, id, time / 1000f);
        }

        private int time;
        private int id;
        private string name;
    }
}
