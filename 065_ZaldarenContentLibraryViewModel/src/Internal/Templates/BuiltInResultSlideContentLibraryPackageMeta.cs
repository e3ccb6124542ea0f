/*
 * Template meta grouping non-legacy graded, survey and blank result slides. It has a fixed Id and
 * Name, and a description from resources. All other behaviour comes from
 * BuiltInSlideContentLibraryPackageMeta.
 */
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInResultSlideContentLibraryPackageMeta : BuiltInSlideContentLibraryPackageMeta
    {
        public override string Id => "7C12EE348985497FB658F1983C710362";

        public override string Name => "BuiltInResultSlides";

        public override string Description => Resources.Properties.Resources.ABuiltInResultSlide;

        public BuiltInResultSlideContentLibraryPackageMeta(Product product) : base(product)
        {
        }
    }
}
