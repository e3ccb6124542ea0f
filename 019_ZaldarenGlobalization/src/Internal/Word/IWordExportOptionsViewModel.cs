/*
 * A Word export options model that also reports the chosen translation type.
 */
namespace Zaldaren.Globalization.Internal.Word
{
    internal interface IWordExportOptionsViewModel: IExportOptionsViewModel
    {
        TranslationType TranslationType { get; }
    }
}
