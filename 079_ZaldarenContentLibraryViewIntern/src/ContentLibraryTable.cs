/*
 * Base for content library tables that swaps in the content-library no-results overlay.
 */
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal abstract class ContentLibraryTable : Table
    {
        /// <summary>
        /// Casts the base class's viewOptions; the constructor accepts only
        /// IContentLibraryViewOptions and passes that object to the base.
        /// </summary>
        protected IContentLibraryViewOptions ViewOptions => (IContentLibraryViewOptions)viewOptions;

        protected ContentLibraryTable(System.Func<IEnumerable<IItem>> itemsFunc, IMarquee marquee, IZoomLevel zoomLevel, IMetroColorTable colorTable,
            IContentLibraryViewOptions viewOptions, ISuspendable suspendableSelection) : base(itemsFunc, marquee, zoomLevel, colorTable, viewOptions, suspendableSelection)
        {
        }

        protected override NoResultsLayer CreateNoResultsLayer() => new ContentLibraryNoResultsLayer(this, ViewOptions);
    }
}
