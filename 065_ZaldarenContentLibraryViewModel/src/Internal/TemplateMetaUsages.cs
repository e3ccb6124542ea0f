/*
 * A named list type of template usages, used as the concrete collection when storing them.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System.Collections.Generic;

    public class TemplateMetaUsages : List<TemplateMetaUsage>
    {
    }
}
