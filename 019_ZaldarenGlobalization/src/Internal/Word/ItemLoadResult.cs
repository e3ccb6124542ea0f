/*
 * Per-item load outcomes; Success is zero, the default value.
 */
namespace Zaldaren.Globalization.Internal.Word
{
    internal enum ItemLoadResult
    {
        Success,
        LengthMismatchError,
        LengthMismatchWarning
    }
}
