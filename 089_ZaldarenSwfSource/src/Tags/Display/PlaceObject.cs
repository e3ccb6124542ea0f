using Zaldaren;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags.Display;

namespace Zaldaren.SwfSource.Tags.Display
{
	/// <summary>
	/// PlaceObject Tag.
	/// </summary>
    /// <remarks>
    /// Outdated, use PlaceObject2.
    /// </remarks>
    public sealed class PlaceObject : TagBase
    {
        /// <summary>
        /// PlaceObject has no flags, so every field except the colour transform is always present
        /// in the tag.
        /// </summary>
        private ushort  _characterID;
        private ushort  _depth;
        private ColorTransform _colorTransform;
        /// <summary>
        /// Starts as a fresh matrix so that writing a tag that was never given one still emits a
        /// matrix, which this format requires.
        /// </summary>
        private Matrix _matrix = new Matrix();

        /// <summary>
        /// Initializes a new instance of the PlaceObject class.
        /// </summary>
        public PlaceObject() : base( (ushort)SwfTagCode.PlaceObject )
        {
            // The length is computed from the written content because the optional colour
            // transform changes the size.
            AutoCalcLength = true;
        }

        /// <summary>
        /// Initializes a new instance of the PlaceObject class.
        /// </summary>
        /// <param name="characterID">The ID of the character to place.</param>
        /// <param name="depth">The depth where the character will be placed.</param>
        public PlaceObject( ushort characterID , ushort depth ) : base( (ushort)SwfTagCode.PlaceObject )
        {
            AutoCalcLength = true;
            _characterID = characterID;
            _depth = depth;
        }

        /// <summary>
        /// Gets or sets the ID of the character to place.
        /// </summary>
        public ushort CharacterID
        {
            get { return _characterID; }
            set { _characterID = value; }
        }

        /// <summary>
        /// Gets or sets the depth level where the character will be placed.
        /// </summary>
        public ushort Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        /// <summary>
        /// Gets or sets the matrix determining where the object will be placed.
        /// </summary>
        /// <value>The default is a unit matrix, <c>[ 1 0 0 1 ] [ 0 0 ].</c></value>
        public Matrix Matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        /// <summary>
        /// Gets or sets the ColorTransform to be applied on the character.
        /// </summary>
        public ColorTransform ColorTransform
        {
            get { return _colorTransform; }
            set { _colorTransform = value; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            stream.Write( CharacterID );
            stream.Write( Depth );
            stream.Write( Matrix );
            // Leaving the colour transform null omits it completely; readers detect it only by the
            // tag having bytes left after the matrix.
            if( ColorTransform != null )
                stream.Write( ColorTransform );
        }

        /// <summary>
        /// Reads the content of this tag from the stream.
        /// </summary>
        /// <param name="stream">The BitStreamReader to use.</param>
        protected override void ReadContent( BitStreamReader stream )
        {
            CharacterID = stream.ReadCharacterID() ;
            Depth = stream.ReadWord() ;
            // Reads into the existing matrix instance, so a matrix shared with another tag would
            // be overwritten.
            stream.Read( Matrix ) ;

            // The colour transform has no presence flag, so it is read only when the tag body is
            // not yet exhausted.
            if( stream.Stream.Position != stream.Stream.Length )
            {
                ColorTransform = new ColorTransform();
                stream.Read( ColorTransform );
            }
        }

        #endregion
    }
}
