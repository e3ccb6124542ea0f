/*
 * Returns filename as given or, when forceUniqueFilename is true, the unique name from FileHelper.
 */
namespace Zaldaren.Player;

public static class FileNameGenerator
{
    public static string GetUniqueFileName(string filename, bool forceUniqueFilename)
    {
        if (forceUniqueFilename)
        {
            return Zaldaren.IO.FileHelper.GetUniqueFileName(filename);
        }

        return filename;
    }
}
