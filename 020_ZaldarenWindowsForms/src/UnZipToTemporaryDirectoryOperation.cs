/*
 * Extracts a zip stream into a folder given by the path helper and returns that folder's path.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.IO;

namespace Zaldaren.Windows.Forms;

internal sealed class UnZipToTemporaryDirectoryOperation(IPathHelper pathHelper) : IUnzipOperation
{
    public string Unzip(Stream zipStream)
    {
        var tempDirectory = pathHelper.GetTempFolderFullName();
        // The ZipFile is disposed when Unzip returns, after all entries are written.
        using var zipFile = new ZipFile(zipStream);
        Zip.UnZipFiles(zipFile, tempDirectory);
        return tempDirectory;
    }
}
