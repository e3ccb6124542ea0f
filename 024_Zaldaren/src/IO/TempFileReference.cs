/*
 * Holds a file path and removes the file through FileHelper.TryDelete on Dispose. The factories
 * either write given text to the path first or only reserve a path for later use.
 */
using System;
using System.IO;

namespace Zaldaren.IO
{
    /// <summary>
    /// A temporary file reference that deletes the file on dispose
    /// </summary>
    public sealed class TempFileReference : IDisposable
    {
        private TempFileReference(string path, string? content)
        {
            Path = path;
            // With null content no file is created here, and the ForLater factories rely on this.
            if (content is null)
            {
                return;
            }

            // WriteAllText replaces any file already at the path.
            File.WriteAllText(path, content);
        }

        public string Path { get; }

        public void Dispose() => FileHelper.TryDelete(Path);

        public static TempFileReference FromContents(string path, string contents)
        {
            return new TempFileReference(path, contents);
        }

        public static TempFileReference FromContents(string contents)
        {
            return new TempFileReference(PathHelper.GetTempFileName(".tmp"), contents);
        }

        public static TempFileReference ForLater(string path)
        {
            // Passing null contents means nothing is written, so the file exists only if something
            // else creates it.
            return FromContents(path, null);
        }

        public static TempFileReference ForLater()
        {
            // This resolves to the single-argument FromContents, so a generated ".tmp" path is
            // used and no content is written.
            return FromContents(null);
        }
    }
}
