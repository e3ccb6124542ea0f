/*
 * Builds a zip file at zipFilePath from the listed files, given a root directory path.
 */
namespace Zaldaren.IO
{
    using System.Collections.Generic;

    public interface ICrossPlatformZipFileCreator
    {
        void CreateFromFiles(
            string rootDirectoryPath,
            IEnumerable<string> filePaths,
            string zipFilePath);
    }
}
