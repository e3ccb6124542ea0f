/*
 * Import phases or states; None is zero and the default.
 */
namespace Zaldaren.Globalization
{
    public enum TranslationImportStatus
    {
        None,
        SaveProgress,
        LoadProgress,
        Report,
    }
}
