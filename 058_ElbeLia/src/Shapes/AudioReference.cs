/*
 * Pairs an audio item's Guid with an integer position as one entry of a history-tracked
 * collection, and round-trips both values through XML and through formatter-based serialization.
 * On the XML path, CreateXElement adds "audioG" and "pos" attributes to the element the base
 * builds under the name "audio", and ReadXElement reads them back after the base has read its own
 * data. On the formatter path, GetObjectData writes "audioguid" and "position", and SetObjectData
 * claims incoming entries by those names once the base has declined them. Provider reaches the
 * audio provider only through the owning AudioReferences collection.
 */
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;
using System.Reactive;
using System.Xml.Linq;
using Zaldaren.Design;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace ElbeLia.Shapes
{
    [Serializable]
    public sealed class AudioReference : HistoryCollectionItem
    {
        #region Variables

        /// <summary>
        /// No range is enforced on the position here, on XML read or on formatter read.
        /// </summary>
        private int position;
        private Guid audioguid;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Leaves the Guid as Guid.Empty and the position as 0 until the properties or a reader set
        /// them.
        /// </summary>
        public AudioReference()
        {
        }

        public AudioReference(Guid guid, int position)
        {
            this.audioguid = guid;
            this.position = position;
        }

        #endregion Constructors

        #region XSerializable Members

        public AudioReference(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected override XName XName
        {
            get
            {
                return "audio";
            }
        }

        /// <summary>
        /// The base element is built first, so these two attributes sit alongside whatever the base
        /// writes; their names must match the ones ReadXElement looks up.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            XElement xe = base.CreateXElement(writer);
            xe.Add
            (
                new XAttribute("audioG", this.audioguid),
                new XAttribute("pos", this.position)
            );
            return xe;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // The explicit XAttribute casts to non-nullable Guid and int throw if the attribute is
            // absent or its text cannot be parsed, so an element without "audioG" or "pos" fails
            // to load.
            this.audioguid = (Guid)xelement.Attribute("audioG");
            this.position = (int)xelement.Attribute("pos");
        }

        #endregion XSerializable Members

        #region ISerializable Members
        private AudioReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Runs once per incoming entry and returns true when some layer consumed it; the base gets
        /// the first chance, and an entry matching neither "audioguid" nor "position" yields false.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, "audioguid", ref this.audioguid))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "position", ref this.position))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// These keys must stay identical to the names SetObjectData tests, or the values are
        /// dropped when the object is read back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            
            info.AddValue("audioguid", this.audioguid);
            info.AddValue("position", this.position);
        }

        #endregion ISerializable Members

        #region Properties

        /// <summary>
        /// Yields null when the item has no owner or its owner is not an AudioReferences; otherwise
        /// it returns that collection's Provider, which may itself be null.
        /// </summary>
        public ILinkedAudioProvider Provider
        {
            get
            {
                if (this.Owner == null)
                {
                    return null;
                }
                AudioReferences audioReferences = this.Owner as AudioReferences;
                return audioReferences != null ? audioReferences.Provider : null;
            }
        }

        /// <summary>
        /// Setters write the fields directly; this class records no history entry and raises no
        /// change notification for them.
        /// </summary>
        public int Position
        {
            [DebuggerStepThrough]
            get
            {
                return this.position;
            }
            [DebuggerStepThrough]
            set
            {
                this.position = value;
            }
        }

        public Guid AudioGuid
        {
            [DebuggerStepThrough]
            get
            {
                return this.audioguid;
            }
            [DebuggerStepThrough]
            set
            {
                this.audioguid = value;
            }
        }
        #endregion Properties
    }
}
