/*
 * An XLIFF unit whose target document and target text are write-only, plus a load result.
 */
namespace Zaldaren.Globalization
{
    public interface IXliffTranslationUnit : ITranslationUnitIdentity
    {
        string TargetDocument { set; }
        string TargetText { set; }
        TranslationUnitLoadResult LoadResult { get; set; }
    }
}
