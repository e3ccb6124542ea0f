namespace Zaldaren.Globalization
{
    /// <summary>
    /// A translation unit that the Word import's validation leaves out: it is neither counted nor
    /// reported as missing.
    /// </summary>
    public interface ISkipValidatingThisTranslationUnit : IWordTranslationUnit, ITranslationTextUnit
    {
    }
}
