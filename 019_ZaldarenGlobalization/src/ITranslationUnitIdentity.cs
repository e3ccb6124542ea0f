using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    public interface ITranslationUnitIdentity : ITranslatableUnit
    {
        TranslationsPath Path { get; }
        string ParentId { get; }
        
        /// <summary>
        /// The Id of the element in the JSON file. Example document[1], texts.slideName, etc
        /// </summary>
        string Id { get; }
        
        /// <summary>
        /// The displayed name of the element. Example: Slide 1 layer 2 "Title".
        /// </summary>
        string DisplayName { get; }
        
        /// <summary>
        /// A unit-level flag, separate from the per-language checks on derived interfaces.
        /// </summary>
        bool ShouldBeTranslated { get; }
    }
}
