using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Zaldaren.IO
{
    /// <summary>
    /// Unpacks zip archives into folders and reads their entries.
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
