using System.Drawing;
using Zaldaren;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// SetBackgroundColor Tag.
    /// </summary>
    public sealed class SetBackgroundColor : TagBase
    {
        private System.Drawing.Color _color;

        /// <summary>
        /// The body is always an RGB colour of three bytes, so the length is fixed at 3.
        /// </summary>
        public SetBackgroundColor() : base( (ushort)SwfTagCode.SetBackgroundColor, 3 )
        {
        }

        public SetBackgroundColor( Color color ) : base( (ushort)SwfTagCode.SetBackgroundColor, 3 )
        {
            _color = color;
        }

        /// <summary>
        /// Gets or sets the color for the background.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            // False selects the colour form without alpha, matching the fixed three-byte length.
            SwfUtility.Write( stream, _color, false );
        }

        /// <summary>
        /// Reads the content of this tag from the stream.
        /// </summary>
        /// <param name="stream">The BitStreamReader to use.</param>
        protected override void ReadContent( BitStreamReader stream )
        {
            // The alpha part of the colour is not read.
            _color = SwfUtility.ReadColor( stream, false );
        }
        #endregion
    }
}
