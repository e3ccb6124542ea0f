/*
 * Holds the path of a template file and deletes that file through the file system when disposed.
 */
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class TemplateFile : DisposableBase, ITemplateFile
    {
        private readonly IFileSystem fileSystem;

        public string Path { get; private set; }

        public TemplateFile(string templateFilePath, IFileSystem fileSystem)
        {
            Path = templateFilePath;
            this.fileSystem = fileSystem;
        }

        protected override void DisposeManagedResources()
        {
            // Deletion sits in the managed-resource hook, so whoever disposes this removes the
            // file at Path.
            fileSystem.FileDelete(Path);
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
