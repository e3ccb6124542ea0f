/*
 * Menu entry for one language. Its short name prefers the two-letter code, then the three-letter
 * code, then the full name, and it reports pending changes whenever the count is above zero.
 */
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.Design.Localization;

public class MenuLanguage: IMenuLanguage
{
    public string Name => Language.TwoLetterName ?? Language.ThreeLetterName ?? Language.Name;
    public ILanguage Language { get; init; }
    public bool HasPendingChanges => PendingChangesCount > 0;
    public int PendingChangesCount { get; init; }
    public bool IsSource { get; init; }
    public string DisplayName => Language.DisplayName;
    public IList<(ICommand, string)> Commands { get; init; }
    public string ReviewUrl { get; init; }
    public string ReviewStatus { get; init; }
}
