using Zaldaren;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// FrameLabel Tag
    /// </summary>
    public sealed class LabelFrame : TagBase
    {
        /// <summary>
        /// The named flag is an optional trailing byte after the label.
        /// </summary>
        private string _label;
        private bool _isNamed;

        /// <summary>
        /// Initializes a new instance of the LabelFrame class.
        /// </summary>
        public LabelFrame() : base( (ushort)SwfTagCode.FrameLabel )
        {
        }

        /// <summary>
        /// Initializes a new instance of the LabelFrame class.
        /// </summary>
        /// <param name="label">The label of the frame.</param>
        public LabelFrame( string label ) : base( (ushort)SwfTagCode.FrameLabel )
        {
            _label = label;
        }

        /// <summary>
        /// Initializes a new instance of the LabelFrame class.
        /// </summary>
        /// <param name="label">The label of the frame.</param>
        /// <param name="isNamed">Determine if frame is named (Flash 6 or later only)</param>
        public LabelFrame( string label, bool isNamed ) : base( (ushort)SwfTagCode.FrameLabel )
        {
            _label = label;
            _isNamed = isNamed;
        }

        /// <summary>
        /// Gets or sets the label of the frame.
        /// </summary>
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool IsNamed
        {
            get { return _isNamed; }
            set { _isNamed = value; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            // Written with a terminator, followed always by the named byte.
            stream.Write( this._label, true );
            stream.Write( ( this._isNamed ) ? (byte)1 : (byte)0 );
        }

        /// <summary>
        /// Reads the content of this tag from the stream.
        /// </summary>
        /// <param name="stream">The BitStreamReader to use.</param>
        protected override void ReadContent( BitStreamReader stream )
        {
            _label = stream.ReadString();
            // Older files end the tag after the label, so the named byte is read only when data
            // remains.
            if( stream.Stream.Position != stream.Stream.Length )
                _isNamed = ( stream.ReadByte() == 0 ) ? false : true;
            else
                _isNamed = false;
        }

        /// <summary>
        /// 
        /// </summary>
        public override uint Length
        {
            get
            {
                // Label characters plus its terminator plus the named byte: the label "intro"
                // gives 5 + 1 + 1 = 7. A null label throws here.
                return (uint)( _label.Length + 1 + 1 );
            }
        }

        #endregion
    }
}
