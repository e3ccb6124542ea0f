/*
 * Extension methods sort TextSelectionType values into two groups by switch expressions: panel
 * text (title, body, button) and hint or tooltip; no value is in both.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    internal static class TextSelectionTypeExtensions
    {
        internal static bool IsPanelText(this TextSelectionType textSelectionType)
        {
            // Any value not listed, including members added later, returns false.
            return textSelectionType switch
            {
                TextSelectionType.PanelTitle => true,
                TextSelectionType.PanelBody => true,
                TextSelectionType.Button => true,
                _ => false,
            };
        }
        internal static bool IsHintOrTooltip(this TextSelectionType textSelectionType)
        {
            // Unlisted values return false here too.
            return textSelectionType switch
            {
                TextSelectionType.Hint => true,
                TextSelectionType.Tooltip => true,
                _ => false,
            };
        }
    }
}
