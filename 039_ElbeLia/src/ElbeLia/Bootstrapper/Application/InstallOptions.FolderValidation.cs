using Zaldaren.IO;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed partial class InstallOptions
    {
        /// <summary>
        /// A folder argument must be a path that can be made absolute and holds no invalid
        /// characters; whether the folder exists is not checked.
        /// </summary>
        private static bool IsValidFolder(string testValue) => PathHelper.IsValidFilePath(testValue);
    }
}
