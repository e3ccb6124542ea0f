using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Globalization.Internal.UI
{
    /// <summary>
    /// Joins the filters of several providers into one file dialog filter string.
    /// </summary>
    internal static class FilterStringBuilder
    {
        public static string Join(IEnumerable<IFileDialogFilterProvider> fileDialogFilterProviders)
        {
            return string.Join("|", fileDialogFilterProviders.Select(provider => provider.Filter));
        }
    }
}
