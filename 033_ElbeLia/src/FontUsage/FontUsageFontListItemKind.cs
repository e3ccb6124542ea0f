/*
 * Lists font list entries: theme heading, theme body, and all.
 */
namespace ElbeLia.FontUsage;

internal enum FontUsageFontListItemKind
{
    ThemeHeading,

    ThemeBody,

    All
}
