using System.IO;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a persistence
    /// </summary>
    public interface IPersistence
    {
        /// <summary>
        /// Creates a stream for the item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The item stream</returns>
        Stream CreateStream(IPersistenceItem item);

        /// <summary>
        /// Opens a stream for the item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The item stream</returns>
        Stream OpenStream(IPersistenceItem item);

        /// <summary>
        /// Creates a temporary stream for the item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The item stream</returns>
        Stream CreateTemporaryStream(IPersistenceItem item);

        /// <summary>
        /// Deletes an item
        /// </summary>
        /// <param name="item">The item</param>
        void Delete(IPersistenceItem item);

        /// <summary>
        /// Deletes an item's temporary stream
        /// </summary>
        /// <param name="item">The item</param>
        void DeleteTemporary(IPersistenceItem item);

        /// <summary>
        /// Returns whether an item exists
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>Whether the item exists</returns>
        bool Exists(IPersistenceItem item);

        /// <summary>
        /// Gets the container for a path
        /// </summary>
        /// <param name="path">The path</param>
        /// <returns>The container</returns>
        IPersistenceContainer GetContainer(IPersistencePath path);

        /// <summary>
        /// Gets the item for a path
        /// </summary>
        /// <param name="path">The path</param>
        /// <returns>The item</returns>
        IPersistenceItem GetItem(IPersistencePath path);

        /// <summary>
        /// Gets the full path for a path
        /// </summary>
        /// <param name="path">The path</param>
        /// <returns>The full path</returns>
        IPersistencePath GetFullPath(IPersistencePath path);

        /// <summary>
        /// Finalizes an item
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="metaData">The optional meta data</param>
        void Finalize(IPersistenceItem item, PersistenceItemMetaData metaData = null);

        /// <summary>
        /// Finds meta data for an item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The meta data</returns>
        PersistenceItemMetaData FindMetaData(IPersistenceItem item);
    }
}
