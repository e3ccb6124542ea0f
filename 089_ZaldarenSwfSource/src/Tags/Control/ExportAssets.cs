using System;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// ExportAssets Tag.
    /// </summary>
    public sealed class ExportAssets : TagBase
    {
        private AssetCollection _assets = new AssetCollection();

        /// <summary>
        /// Initializes a new instance of the ExportAssets class.
        /// </summary>
        public ExportAssets() : base( (ushort)SwfTagCode.ExportAssets )
        {
        }

        /// <summary>
        /// Gets the Assets to be exported.
        /// </summary>
        public AssetCollection Assets
        {
            get { return _assets ; }
        }

        #region TagBase Members

        ///<summary>
        /// Gets the length of the ExportAssetTag
        /// </summary>
        public override uint Length
        {
            get
            {
                // Each asset takes 2 bytes of ID plus its name and a terminating byte, and 2 more
                // bytes hold the count: two assets named "a" and "bc" give 2+2+2+3+2 = 11.
                uint length = (uint)( 2 * _assets.Count ) ;
                // Counts characters rather than encoded bytes, so the result is correct only when
                // every name character encodes as one byte; a null name throws here.
                foreach( Asset asset in _assets )
                    length += (uint)( asset.Name.Length + 1 ) ;

                return length + 2 ;
            }
        }

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            stream.Write( (ushort)_assets.Count );
            foreach( Asset asset in _assets )
                stream.Write( asset );
        }

        /// <summary>
        /// Reads the content of this tag from the stream.
        /// </summary>
        /// <param name="stream">The BitStreamReader to use.</param>
        protected override void ReadContent( BitStreamReader stream )
        {
            // The count is read as an unsigned word, so at most 65535 assets are read.
            int count = stream.ReadWord();
            for( int i = 0; i < count; ++i )
            {
                Asset asset = new Asset();
                stream.Read( asset );
                _assets.Add( asset );
            }
        }

        #endregion
    }
}
