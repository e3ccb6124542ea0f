using Zaldaren;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags.Control ;

namespace Zaldaren.SwfSource.Tags.Display
{
    /// <summary>
    /// RemoveObject Tag.
    /// </summary>
    public sealed class RemoveObject : TagBase
    {
        /// <summary>
        /// This older tag names both the character and the depth, giving a fixed body of 4 bytes.
        /// </summary>
        private ushort _characterID;
        private ushort _depth;

        /// <summary>
        /// Initializes a new instance of the RemoveObject class.
        /// </summary>
        public RemoveObject() : base( (ushort)SwfTagCode.RemoveObject, 4 )
        {
        }

        /// <summary>
        /// Initializes a new instance of the RemoveObject class.
        /// </summary>
        /// <param name="characterID">The ID of the character to remove.</param>
        /// <param name="depth">The depth from which to remove the character.</param>
        public RemoveObject( ushort characterID , ushort depth ) : base( (ushort)SwfTagCode.RemoveObject, 4 )
        {
            _characterID = characterID;
            _depth = depth;
        }

        /// <summary>
        /// Gets or sets the ID of the character to remove.
        /// </summary>
        public ushort CharacterID
        {
            get { return _characterID ; }
            set{ _characterID = value ; }
        }

        /// <summary>
        /// Gets or sets the depth where the character to remove was place.
        /// </summary>
        public ushort Depth
        {
            get { return _depth ; }
            set { _depth = value ; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            // Character ID is written first, then depth; ReadContent reads them in the same order.
            stream.Write( _characterID );
            stream.Write( _depth );
        }

        /// <summary>
        /// Reads the content of this tag from the stream.
        /// </summary>
        /// <param name="stream">The BitStreamReader to use.</param>
        protected override void ReadContent( BitStreamReader stream )
        {
            // The character ID and depth together identify the object to remove.
            _characterID = stream.ReadCharacterID();
            _depth = stream.ReadWord();
        }

        #endregion
    }
}
