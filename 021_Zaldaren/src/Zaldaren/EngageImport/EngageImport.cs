/*
 * Two outcome enums with the same five members, one for imports and one for edits.
 */
namespace Zaldaren.EngageImport
{
    public enum EngageImportResult
    {
        /// <summary>
        /// Success is the zero value, so a default-initialized result reads as Success.
        /// </summary>
        Success,
        NotInstalled,
        NotCompatible,
        InvalidProject,
        Failure
    }
    public enum EngageEditResult
    {
        Success,
        NotInstalled,
        NotCompatible,
        InvalidProject,
        Failure
    }
}
