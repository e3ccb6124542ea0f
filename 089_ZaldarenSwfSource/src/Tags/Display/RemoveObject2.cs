namespace Zaldaren.SwfSource.Tags.Display
{
    /// <summary>
    /// RemoveObject2 Tag.
    /// </summary>
    public sealed class RemoveObject2 : TagBase
    {
        /// <summary>
        /// Only the depth is needed to remove an object with this tag.
        /// </summary>
        private ushort _depth ;

        /// <summary>
        /// Initializes a new instance of the RemoveObject2 class.
        /// </summary>
        public RemoveObject2() : base( (ushort)SwfTagCode.RemoveObject2, 2 )
        {
        }

        /// <summary>
        /// Initializes a new instance of the RemoveObject2 class.
        /// </summary>
        /// <param name="depth">The depth from which to remove the character.</param>
        public RemoveObject2( ushort depth ) : base( (ushort)SwfTagCode.RemoveObject2, 2 )
        {
            _depth = depth ;
        }

        /// <summary>
        /// Gets or sets the depth from which to remove the character.
        /// </summary>
        public ushort Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the single depth word that matches the fixed length.
        /// </summary>
        protected override void WriteContent( BitStreamWriter stream )
        {
            stream.Write( _depth );
        }

        /// <summary>
        /// Reads the depth word that makes up the whole body.
        /// </summary>
        protected override void ReadContent( BitStreamReader stream )
        {
            _depth = stream.ReadWord();
        }

        #endregion
    }
}
