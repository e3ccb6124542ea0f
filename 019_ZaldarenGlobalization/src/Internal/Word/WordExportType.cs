/*
 * Word export layouts; LegacyDocx is zero and so the default.
 */
namespace Zaldaren.Globalization.Internal.Word
{
    internal enum WordExportType
    {
        LegacyDocx,
        SingleTable,
        MultiTable,
    }
}
