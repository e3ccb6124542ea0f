/*
 * Unit load outcomes; Ok is zero, the default.
 */
namespace Zaldaren.Globalization
{
    public enum TranslationUnitLoadResult
    {
        Ok,
        NotInImportFile,
        InImportButSourceChanged
    }
}
