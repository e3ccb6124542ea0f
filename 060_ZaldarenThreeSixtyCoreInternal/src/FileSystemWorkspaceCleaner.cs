/*
 * Empties the given root directory by delegating to DirectoryUtils.TryEmptyDirectory, and reports
 * no result to its caller.
 */
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class FileSystemWorkspaceCleaner : IWorkspaceCleaner
    {
        public void TryClean(string rootPath)
        {
            DirectoryUtils.TryEmptyDirectory(rootPath);
        }
    }
}
