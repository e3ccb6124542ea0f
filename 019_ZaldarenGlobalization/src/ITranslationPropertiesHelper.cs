/*
 * Helpers for presenting translation nodes: outline level, id and type strings, counting nodes
 * into a passed-in accumulator, and correcting font sizes.
 */
namespace Zaldaren.Globalization
{
    public interface ITranslationPropertiesHelper
    {
        OutlineLevel CalculateOutlineLevel(IDisplayedTranslationNode node);

        string IdString(IDisplayedTranslationNode node);

        string TypeString(ITranslationTextUnit item);

        void CountNode(ITranslationNode node, ProjectContentCounts accumulator);

        float CorrectFontSize(float styleFontSize);
    }
}
