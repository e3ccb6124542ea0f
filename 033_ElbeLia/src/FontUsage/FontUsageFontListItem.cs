/*
 * Immutable entry in the replacement font list: the text shown and matched, the family name behind
 * it (empty for generic theme entries), its kind, and the group it appears under.
 */
namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageFontListItem
    {
        public FontUsageFontListItem(string displayName, string familyName, FontUsageFontListItemKind kind, string groupName)
        {
            DisplayName = displayName;
            FamilyName = familyName;
            Kind = kind;
            GroupName = groupName;
        }

        public string DisplayName { get; }
        public string FamilyName { get; }
        public FontUsageFontListItemKind Kind { get; }
        public string GroupName { get; }
    }
}
