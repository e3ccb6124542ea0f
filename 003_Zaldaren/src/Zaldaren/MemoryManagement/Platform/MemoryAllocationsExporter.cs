using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using Zaldaren.Configuration;

namespace Zaldaren.MemoryManagement.Platform
{
    /// <summary>
    /// Exports memory allocation information to disk, as text files or a zip archive of text files.
    /// </summary>
    internal sealed class MemoryAllocationsExporter
    {
        /// <summary>
        /// Zaldaren directory name
        /// </summary>
        private static readonly string ZaldarenDirectoryName = "Zaldaren";

        /// <summary>
        /// Memory Tracking directory name
        /// </summary>
        private static readonly string MemoryTrackingDirectoryName = "Memory Tracking";

        /// <summary>
        /// Only static members, so the type is never instantiated.
        /// </summary>
        private MemoryAllocationsExporter()
        {
        }

        /// <summary>
        /// Gets the data directory name.
        /// </summary>
        private static string AppDataDirectoryName
        {
            get
            {
                var directoryId = 360;
                return directoryId.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Creates a timestamped log of the disposal stacks for memory tracking.
        /// </summary>
        /// 
        /// <param name="disposalStacks"> The stacks captured on each disposal. </param>
        /// <param name="filePath"> The path to the file logging the disposal stacks. </param>
        public static void LogDisposalStacks(IEnumerable<string> disposalStacks, ref string filePath)
        {
            try
            {
                var stackBuilder = new StringBuilder();
                var disposalNum = 1;
                string stack = null;
                foreach (var currStack in disposalStacks)
                {
                    stack = currStack;

                    // The first AppendLine ends the previous stack's last line, the second adds a
                    // blank line. With two stacks the output is "Disposal stack #1:", stack, blank
                    // line, "Disposal stack #2:", stack.
                    if (disposalNum != 1)
                    {
                        stackBuilder.AppendLine();
                        stackBuilder.AppendLine();
                    }

                    stackBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture, "Disposal stack #{0}:", disposalNum));
                    stackBuilder.Append(stack);
                    disposalNum++;
                }

                // The file is written only after all stacks are formatted. Any failure, including
                // creating the folder, leaves filePath empty, and callers treat that as "no file".
                filePath = GetPathForFileType(".txt");
                File.WriteAllText(filePath, stackBuilder.ToString());
            }
            catch (Exception ex)
            {
                filePath = string.Empty;
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Creates a timestamped archive of the allocation stacks for memory profiling.
        /// </summary>
        /// 
        /// <param name="allocations"> The allocations to capture stack information for. </param>
        /// <param name="zipFilePath"> The path to the file with the archived stack information. </param>
        public static void ZipAllocationStacks(IEnumerable<IMemoryAllocationInternal> allocations, ref string zipFilePath)
        {
            try
            {
                using (var zipFile = CreateZipArchive(ref zipFilePath))
                {
                    int i = 0;
                    foreach (var info in NativeMethods.GetAllocationInfos(allocations))
                    {
                        // D3 pads the index to three digits: 0 gives AllocationStack-000.txt. From
                        // 1000 on the names simply get wider, e.g. AllocationStack-1000.txt.
                        var zipItem = zipFile.CreateEntry("AllocationStack-" + i.ToString("D3", CultureInfo.InvariantCulture) + ".txt");
                        var version = AssemblyEx.GetEntryAssemblyVersion();
                        // The version is the same for every entry. A null orphan flag is written
                        // as "unknown".
                        var metadata = string.Format("Average allocation size: {0} bytes\r\nContains orphaned allocations: {1}\r\nVersion: {2}\r\n\r\n{3}",
                                                                                info.AverageSize,
                                                                                info.ContainsOrphanedAllocations != null ? info.ContainsOrphanedAllocations.ToString() : "unknown",
                                                                                version.ToString(),
                                                                                info.AllocationStack);
                        // Disposing the writer flushes and closes the entry stream. In Create mode
                        // only one entry may be open at a time, so this must finish before the
                        // next CreateEntry.
                        using (var writer = new StreamWriter(zipItem.Open()))
                        {
                            writer.Write(metadata);
                        }
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                // The path is cleared even if the archive was already created, so the caller does
                // not report a file that may be only partly written.
                zipFilePath = string.Empty;
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Creates a timestamped archive file in the users local application directory in which to store the serialized results.
        /// </summary>
        /// 
        /// <param name="zipFilePath"> The path to the archive. </param>
        /// 
        /// <returns> 
        /// Returns an archive opened for creating entries.
        /// </returns>
        /// 
        private static ZipArchive CreateZipArchive(ref string zipFilePath)
        {
            var filePath = GetPathForFileType(".zip");
            zipFilePath = filePath;
            // Create mode fails if the file already exists. The timestamped name keeps names
            // distinct between calls.
            return ZipFile.Open(filePath, ZipArchiveMode.Create);
        }

        private static string GetPathForFileType(string extension)
        {
            // Folder is LocalApplicationData\Zaldaren\360\Memory Tracking. CreateDirectory below
            // also creates any missing parent folders.
            var filePath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                ZaldarenDirectoryName,
                360.ToString(CultureInfo.InvariantCulture),
                MemoryTrackingDirectoryName
            );
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            // A 21-digit local-time name, year first down to seven fraction-of-second digits, so
            // names sort in creation order while the clock moves forward.
            var fileName = DateTime.Now.ToString("yyyyMMddHHmmssfffffff", CultureInfo.InvariantCulture) + extension;
            return Path.Combine(filePath, fileName);
        }
    }
}
