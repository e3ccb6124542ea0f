/*
 * Carries an error code together with the path of the file it concerns.
 */
namespace ElbeLia.Import.Common;

public sealed class ContinuationErrorState
{
    public object ErrorCode { get; set; }

    public string FilePath { get; set; }
}
