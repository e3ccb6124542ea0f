using Zaldaren;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// Specifies a character to export.
    /// </summary>
    public sealed class Asset : IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Exported and imported assets share this layout: a character ID followed by a
        /// null-terminated name.
        /// </summary>
        private string _name;
        private ushort _id;

        /// <summary>
        /// Initializes a new instance of the Asset class.
        /// </summary>
        public Asset()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Asset class.
        /// </summary>
        /// <param name="name">The Name to associate with the Character.</param>
        /// <param name="id">The ID of the Character.</param>
        public Asset( string name, ushort id )
        {
            _name = name;
            _id = id;
        }

        /// <summary>
        /// Gets or sets the name associated with the character.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the character which is exported.
        /// </summary>
        public ushort CharacterID
        {
            get { return _id; }
            set { _id = value; }
        }

        #region IBitStreamWriteable Members

        /// <summary>
        /// Writes the data of this Asset to a BitStreamWriter
        /// </summary>
        /// <param name="writer"></param>
        public void Write( BitStreamWriter writer )
        {
            // The ID must come before the name because Read expects that order.
            writer.Write( _id );
            writer.Write( _name );
        }

        #endregion

        #region IBitStreamReadable Members

        /// <summary>
        /// Reads the data of this Asset from a BitStreamReader.
        /// </summary>
        /// <param name="stream"></param>
        public void Read( BitStreamReader stream )
        {
            // A name that does not end before the tag does would make the read run past this
            // asset.
            _id = stream.ReadCharacterID();
            _name = stream.ReadString();
        }

        #endregion
    }
}
