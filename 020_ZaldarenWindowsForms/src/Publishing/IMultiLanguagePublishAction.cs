/*
 * Publish action executed for one language, reporting whether multiple languages exist.
 */
using Zaldaren.Translation;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IMultiLanguagePublishAction : IPublishAction
    {
        bool HasMultipleLanguages {get;}
        void Execute(ILanguage language);
    }
}
