/*
 * Combo box entry for a text style level, showing the level's display name followed by its HTML
 * tag.
 */
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Enums;

namespace Zaldaren.Design.TextStyles.UI;
public sealed class LevelComboItem
{
    public TextStyleLevel Level { get; }
    public string DisplayName { get; }
    public LevelComboItem(TextStyleLevel level)
    {
        Level = level;
        // Computed once here; a level with name N and tag T shows as "N (T)".
        DisplayName = TextStyle.DisplayNameFromLevel(level) + " (" + TextStyle.DisplayHtmlTagFromLevel(level) + ")";
    }
    public override string ToString()
    {
        return DisplayName;
    }
}
