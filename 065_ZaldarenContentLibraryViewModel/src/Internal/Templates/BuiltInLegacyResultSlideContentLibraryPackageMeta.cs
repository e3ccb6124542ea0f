/*
 * Template meta used for legacy graded and survey result slides. It has a fixed Id and Name, takes
 * its description from resources and inherits every other member from
 * BuiltInSlideContentLibraryPackageMeta.
 */
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInLegacyResultSlideContentLibraryPackageMeta : BuiltInSlideContentLibraryPackageMeta
    {
        public override string Id => "8EECDE548986497FBB58F118EC750888";

        public override string Name => "BuiltInLegacyResultSlides";

        /// <summary>
        /// Uses the same resource text as BuiltInResultSlideContentLibraryPackageMeta, so legacy
        /// and current result templates show identical descriptions.
        /// </summary>
        public override string Description => Resources.Properties.Resources.ABuiltInResultSlide;

        public BuiltInLegacyResultSlideContentLibraryPackageMeta(Product product) : base(product)
        {
        }
    }
}
