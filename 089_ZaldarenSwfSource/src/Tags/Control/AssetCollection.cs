using System;
using System.Collections;
using Zaldaren;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// Used to store a collection of Asset objects.
    /// </summary>
    public sealed class AssetCollection : CollectionBase
    {
        /// <summary>
        /// Adds an asset.
        /// </summary>
        /// <param name="a">The asset to add.</param>
        /// <returns>The index position of the asset.</returns>
        public int Add( Asset a )
        {
            // Duplicate assets are not rejected; the same name or ID can be added twice.
            return List.Add( a );
        }

        /// <summary>
        /// Removes an asset.
        /// </summary>
        /// <param name="a">The asset to remove.</param>
        public void Remove( Asset a )
        {
            List.Remove( a );
        }

        /// <summary>
        /// Inserts an asset.
        /// </summary>
        /// <param name="i">The position where to insert the asset.</param>
        /// <param name="a">The asset to insert.</param>
        public void Insert( int i, Asset a )
        {
            // Insert order decides where the asset is written within the tag.
            List.Insert( i , a );
        }

        /// <summary>
        /// An Asset.
        /// </summary>
        public Asset this[ int i ]
        {
            get { return (Asset)List[ i ]; }
            set{ List[ i ] = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the AssetCollection contains a specific Asset.
        /// </summary>
        public bool Contains(Asset a)
        {
            // Contains compares by reference, since Asset does not override equality here.
            return List.Contains(a);
        }    
    }
}
