/*
 * Import completion arguments that add nothing to the encoding ones: paths, result value, message
 * and failure reason pass straight to the base.
 */
using Zaldaren.Video.Encoding;

namespace Zaldaren.Video.Design;

public sealed class ImportCompleteEventArgs : EncodingCompleteEventArgs
{
    #region Public Constructors

    public ImportCompleteEventArgs(string inputFile, string outputFile, int encodingResultValue,
        string encodingResultMessage, EncodingExceptionReason exceptionReason)
        : base(inputFile, outputFile, encodingResultValue, encodingResultMessage, exceptionReason)
    {
    }

    #endregion Public Constructors
}
