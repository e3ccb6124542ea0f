using System;
using System.IO;

namespace Zaldaren.IO
{
    /// <summary>The program's temporary folder (<see cref="PathHelper"/>) for those that are handed an <see cref="IPathHelper"/>.</summary>
    public sealed class PathHelperService : IPathHelper
    {
        public string GetTempPath() => PathHelper.GetTempPath();

        public string GetTempFileName(string fileExtension) => PathHelper.GetTempFileName(fileExtension);

        public string GetTempFolderFullName() => Path.Combine(PathHelper.GetTempPath(), DateTime.Now.ToString("yyyyMMdd-HHmmss-fffffff"));

        public bool IsValidFilePath(string filePath) => PathHelper.IsValidFilePath(filePath);
    }
}
