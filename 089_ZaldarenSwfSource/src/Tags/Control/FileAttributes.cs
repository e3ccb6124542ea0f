using Zaldaren;
using Zaldaren.SwfSource.Tags.Control;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// FileAttributes Tag
    /// </summary>
    public sealed class FileAttributes : TagBase
    {
        /// <summary>
        /// Initializes a new instance of the FileAttributes class.
        /// </summary>
        public FileAttributes() : base( (ushort)SwfTagCode.FileAttributes )
        {
            // The length comes from the written content, which is always four bytes.
            AutoCalcLength = true;
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            // The first bit and the sixth and seventh bits are written as zero; their positions
            // must be kept to line the remaining flags up.
            stream.Write( false );
            stream.Write( DirectBlit );
            stream.Write( UseGpu );
            stream.Write( HasMetadata );
            stream.Write( AS3 );
            stream.Write( false );
            stream.Write( false );
            stream.Write( UseNetwork );
            // The 24 zero bits pad the flags to a four-byte field.
            stream.WriteBits( 0u, 24 );
        }

        /// <summary>
        /// Mirrors WriteContent bit for bit; the skipped bits are read and dropped.
        /// </summary>
        protected override void ReadContent( BitStreamReader stream )
        {
            stream.ReadBit();
            DirectBlit = stream.ReadBit();
            UseGpu = stream.ReadBit();
            HasMetadata = stream.ReadBit();
            AS3 = stream.ReadBit();
            stream.ReadBit();
            stream.ReadBit();
            UseNetwork = stream.ReadBit();
            stream.ReadBits( 24 );
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether to use direct blitting.
        /// </summary>
        public bool DirectBlit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the GPU.
        /// </summary>
        public bool UseGpu { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the swf contains metadata.
        /// </summary>
        public bool HasMetadata { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the swf contains AS3 code.
        /// </summary>
        public bool AS3 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the process has permission to access network resources.
        /// </summary>
        public bool UseNetwork { get; set; }
    }
}
