using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a factory for review items
    /// </summary>
    public interface IReviewItemFactory
    {
        #region Events
        
        /// <summary>
        /// Raised when the library has been updated.
        /// </summary>
        event EventHandler<EventArgs> Updated;
        
        #endregion Events
        
        #region Properties
        
        /// <summary>
        /// Gets whether the factory is valid
        /// </summary>
        bool IsValid { get; }
        
        /// <summary>
        /// Gets the review item metas
        /// </summary>
        IEnumerable<IReviewItemMeta> Metas { get; }
        
        /// <summary>
        /// Gets the meta renderer
        /// </summary>
        IReviewItemMetaRenderer MetaRenderer { get; }

        /// <summary>
        /// Gets the review item publisher.
        /// </summary>
        IReviewItemPublisher Publisher { get; }
        
        #endregion
        
        #region Methods

        /// <summary>
        /// Synchronize the metas with the latest version.
        /// </summary>
        Task SynchronizeAsync();
        
        #endregion
    }
}
