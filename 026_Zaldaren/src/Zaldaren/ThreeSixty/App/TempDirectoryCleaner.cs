/*
 * Implements the temp cleanup by asking the path helper for the temp path and handing it to the
 * file-system cleaner's TryEmptyDirectory, which decides what is removed.
 */
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.App
{
    internal sealed class TempDirectoryCleaner : ITempDirectoryCleaner
    {
        private readonly IFileSystemCleaner fileSystemCleaner;
        private readonly IPathHelper pathHelper;

        public TempDirectoryCleaner(IFileSystemCleaner fileSystemCleaner, IPathHelper pathHelper)
        {
            this.fileSystemCleaner = fileSystemCleaner;
            this.pathHelper = pathHelper;
        }

        public void Clean() => fileSystemCleaner.TryEmptyDirectory(pathHelper.GetTempPath());
    }    
}
