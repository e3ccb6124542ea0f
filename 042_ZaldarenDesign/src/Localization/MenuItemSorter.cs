/*
 * Orders menu languages so that source languages come first, and sorts the rest by display name
 * using the current culture.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Localization
{
    internal class MenuItemSorter: IComparer<IMenuLanguage>
    {
         public int Compare(IMenuLanguage x, IMenuLanguage y)
        {
            // A null x goes to the name comparison even when y is a source. Two sources compare
            // equal.
            return x?.IsSource switch
            {
                true when y is { IsSource: true } => 0,
                true => -1,
                false when y is { IsSource: true } => 1,
                _ => String.Compare(x?.DisplayName, y?.DisplayName, StringComparison.CurrentCulture)
            };
        }
    }
}
