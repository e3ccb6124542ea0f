/*
 * Receives error messages collected while loading translations.
 */
namespace Zaldaren.Globalization.Internal
{
    public interface ITranslationLoader
    {
        void AddError(string value);
    }
}
