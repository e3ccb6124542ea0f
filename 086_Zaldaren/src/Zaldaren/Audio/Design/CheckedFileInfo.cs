namespace Zaldaren.Audio.Design;

/// <summary>
/// Summary description for CheckedFileInfo.
/// </summary>
public sealed class CheckedFileInfo(string originalfilename, string tempfilename, string workingfilename, string workingwavfilename)
{
    /// <summary>
    /// This is the only value that cannot be changed after construction.
    /// </summary>
    public string OriginalFileName { get; private set; } = originalfilename;

    /// <summary>
    /// The file name to delete after time used working with this file
    /// </summary>
    public string ToDeleteFileName { get; set; } = tempfilename;

    public string WorkingFileName { get; set; } = workingfilename;

    public string WorkingFileNameWav { get; set; } = workingwavfilename;
}
