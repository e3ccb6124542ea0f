namespace Zaldaren.Video.Encoder;

/// <summary>
/// Holds the name of one file in a batch.
/// </summary>
internal class BatchProcessInfo(string fileName)
{
    public string FileName { get; set; } = fileName;      // Name of file
}
