/*
 * A translation node that also supplies a section header string for display.
 */
namespace Zaldaren.Globalization
{
    public interface IDisplayedTranslationNode : ITranslationNode
    {
        string TranslationSectionHeader { get; }
    }
}
