using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElbeLia.Packaging.Characters.ViewModel;

namespace ElbeLia.Packaging.Characters.Model
{
    /// <summary>
    /// Create a collection of <see cref="PhotographicCharacterMetaItem" /> objects given a stream from a meta file.
    /// </summary>
    internal sealed class PhotographicCharacterMetaItemFactory : IPhotographicCharacterMetaItemFactory
    {
        /// <summary>
        /// Create a collection of <see cref="PhotographicCharacterMetaItem" /> objects given a stream from a meta file.
        /// </summary>
        /// <param name="metafileStream">A stream on the meta file.</param>
        public IEnumerable<PhotographicCharacterMetaItem> Create(Stream metafileStream)
        {
            var metaItems = new List<PhotographicCharacterMetaItem>();
            try
            {
                // Disposing the reader also closes the caller's stream; the caller's own using
                // then disposes it a second time.
                using (var streamReader = new StreamReader(metafileStream))
                {
                    while (!streamReader.EndOfStream)
                    {
                        // Our meta file format is FileName, FileType, FrameRate, PixelHeight, PixelWidth, so anything we care about is up to the first comman.
                        string[] fileContents = streamReader.ReadLine().Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);

                        // Blank lines carry no entry and are skipped.
                        if (fileContents.Length == 0)
                        {
                            continue;
                        }

                        string fileName = fileContents[0];

                        // There's only one case, but if we find a file name that matches FILENAME, readsomething else. Also, use that to filter invalid files.
                        if (fileName.ToUpperInvariant() != "FILENAME" && !Path.GetInvalidFileNameChars().Any(invalidChar => fileName.Contains(invalidChar)))
                        {
                            metaItems.Add(new PhotographicCharacterMetaItem(fileName));
                        }
                    }
                }
            }
            catch (Exception)
            {
                metaItems.Clear();
            }

            // Any read or parse failure yields an empty list, which the checker reports
            // as a corrupted metadata file.
            return metaItems;
        }
    }
}
