/*
 * Holds AudioReference items in a history-tracked collection and carries the ILinkedAudioProvider
 * that each item's Provider property reads back through its owner. XML loading builds every child
 * through CreateChildItem, and lookup by audio Guid is a predicate search over the items.
 */
using Zaldaren;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace ElbeLia.Shapes
{
    [Serializable]
    public sealed class AudioReferences : HistoryCollectionBase<AudioReference>
    {
        #region Variables

        private ILinkedAudioProvider provider;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// The copy and XML constructors never assign this field, so the provider stays null there
        /// until the Provider setter is used.
        /// </summary>
        public AudioReferences(ILinkedAudioProvider provider)
        {
            this.provider = provider;
        }

        public AudioReferences(AudioReferences other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        #endregion Constructors

        #region XSerializable Members

        public AudioReferences(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Used while loading XML; each child element becomes an AudioReference through that
        /// class's XML constructor.
        /// </summary>
        protected override AudioReference CreateChildItem(XElement xelement, IXContext context)
        {
            return new AudioReference(xelement, context);
        }

        #endregion XSerializable Members

        #region ISerializable Members
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private AudioReferences(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion ISerializable Members

        #region Properties

        public ILinkedAudioProvider Provider
        {
            get { return this.provider; }
            set { this.provider = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Matches on AudioGuid only; Contains treats a null result as "not present".
        /// </summary>
        public AudioReference Find(Guid audioGuid)
        {
            return base.Find(item => item.AudioGuid == audioGuid);
        }

        public bool Contains(Guid audioGuid)
        {
            return this.Find(audioGuid) != null;
        }

        #endregion Methods
    }
}
