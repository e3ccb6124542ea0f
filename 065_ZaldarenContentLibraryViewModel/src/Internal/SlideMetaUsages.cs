/*
 * A named list type of slide usages, used as the concrete collection when storing them.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System.Collections.Generic;

    public class SlideMetaUsages : List<SlideMetaUsage>
    {
    }
}
