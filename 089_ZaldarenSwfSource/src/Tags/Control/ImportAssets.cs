using System;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// ImportAssets Tag
    /// </summary>
    public sealed class ImportAssets : TagBase
    {
        private string _libraryUrl;
        private AssetCollection _assets = new AssetCollection();

        /// <summary>
        /// Initializes a new instance of the ImportAssets class.
        /// </summary>
        public ImportAssets() : base( (ushort)SwfTagCode.ImportAssets )
        {
            // The length is computed from the written content because the URL and names vary in
            // size.
            AutoCalcLength = true;
        }

        /// <summary>
        /// Gets the Assets.
        /// </summary>
        public AssetCollection Assets
        {
            get { return _assets ; }
        }

        /// <summary>
        /// Gets or sets the URL of the source SWF file to import the Assets from.
        /// </summary>
        public string LibraryUrl
        {
            get { return _libraryUrl; }
            set { _libraryUrl = value; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            // The library URL comes first, then the count and the assets, matching ReadContent.
            stream.Write( _libraryUrl );
            // Only the low 16 bits of the count are written.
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
            this._libraryUrl = stream.ReadString() ;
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
