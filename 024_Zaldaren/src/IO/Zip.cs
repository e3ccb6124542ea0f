using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Zaldaren.IO
{
    /// <summary>
    /// Packs files into zip archives, unpacks archives into folders and reads their entries.
    /// </summary>
    public static class Zip
    {
        /// <summary>
        /// Extracts every entry of the zip file into the folder (created where missing), keeping
        /// the entries' folder structure.
        /// </summary>
        public static void UnZipFiles(ZipFile zipFile, string folder)
        {
            string root = Path.GetFullPath(folder);
            Directory.CreateDirectory(root);

            foreach (ZipEntry entry in zipFile)
            {
                string target = Path.Combine(root, entry.Name.Replace('/', Path.DirectorySeparatorChar));

                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(target);
                    continue;
                }

                if (!entry.IsFile)
                    continue;

                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (Stream input = zipFile.GetInputStream(entry))
                using (Stream output = File.Create(target))
                {
                    input.CopyTo(output);
                }
            }
        }

        /// <summary>
        /// The contents of the named entry, in a seekable stream of their own that outlives the zip
        /// file.
        /// </summary>
        public static Stream GetStream(ZipFile zipFile, string entryName)
        {
            var memory = new MemoryStream();
            using (Stream input = zipFile.GetInputStream(zipFile.GetEntry(entryName)))
            {
                input.CopyTo(memory);
            }

            memory.Position = 0;
            return memory;
        }

        /// <summary>
        /// Zips the files into the archive, each under its path relative to
        /// <paramref name="relativePath"/> (its bare name where it lies elsewhere or no path is
        /// given); false when a file can't be read or the archive can't be written.
        /// </summary>
        public static bool ZipFiles(string[] files, ref string zipFileName, string relativePath)
        {
            try
            {
                string root = string.IsNullOrEmpty(relativePath) ? null : Path.GetFullPath(relativePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                using (var zip = new ZipOutputStream(File.Create(zipFileName)))
                {
                    foreach (string file in files)
                    {
                        string path = Path.GetFullPath(file);
                        string name = root != null && path.StartsWith(root, System.StringComparison.OrdinalIgnoreCase) ? path.Substring(root.Length) : Path.GetFileName(path);
                        zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(name)));
                        using (Stream input = File.OpenRead(path))
                        {
                            input.CopyTo(zip);
                        }
                    }
                }

                return true;
            }
            catch (System.Exception exception) when (exception is IOException || exception is System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Extracts every entry of the zip file at the path into the folder.</summary>
        public static void UnZipFiles(string zipFileName, string folder)
        {
            using (ZipFile zipFile = new ZipFile(zipFileName))
            {
                UnZipFiles(zipFile, folder);
            }
        }
    }
}
