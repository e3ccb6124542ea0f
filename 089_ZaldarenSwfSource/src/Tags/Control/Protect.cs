using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// Protect Tag. Is used to determine wether the code-importing is blocked in this SWF file.
    /// </summary>
    /// <remarks>If protected, the file cannot be modified by importing it. This will not protect
    /// the actual code from being examined by a SWF-decompiler, because it is always readable in the binary format.
    /// </remarks>
    public sealed class Protect : TagBase
    {
        /// <summary>
        /// When null, the tag is written with no body, which marks the file protected without a
        /// password.
        /// </summary>
        private string _md5Password;

        /// <summary>
        /// Initializes a new instance of the Protect class.
        /// </summary>
        public Protect() : base( (ushort)SwfTagCode.Protect )
        {
        }

        /// <summary>
        /// Gets or sets the MD5 encrypted unicode string password required for editing this SWF file. Editors should ask this password from the user.
        /// </summary>
        public string MD5Password
        {
            get { return _md5Password; }
            set { _md5Password = value; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            // Nothing is written for a null password, matching the length of zero below.
            if( _md5Password != null )
                stream.Write( _md5Password );
        }

        /// <summary>
        /// Reads the content of this tag from the stream.
        /// </summary>
        /// <param name="stream">The BitStreamReader to use.</param>
        protected override void ReadContent(BitStreamReader stream)
        {
            _md5Password = stream.ReadString() ;
        }

        /// <summary>
        /// gets the length of this Tag.
        /// </summary>
        public override uint Length
        {
            get
            {
                // The length returned is the character count plus the terminator.
                if( _md5Password == null )
                    return 0;
                else
                    return (uint)_md5Password.Length + 1;
            }
        }

        #endregion
    }
}
