/*
 * Supplies every file under a directory, recursively, as DirectWrite font files. File names are
 * gathered up front. CurrentFontFile creates a FontFile for each name on first access and caches
 * it by name, so repeated reads return the same object. Dispose releases all cached files.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class DirectoryFontFileEnumerator : SharpDX.DirectWrite.FontFileEnumerator
    {
        /// <summary>
        /// Holds the interop shadow SharpDX uses for callback interfaces implemented in managed
        /// code.
        /// </summary>
        public IDisposable Shadow { get; set; }

        public SharpDX.DirectWrite.FontFile CurrentFontFile
        {
            get
            {
                var fileName = (string)enumerator.Current;
                if (loadedFontFiles.ContainsKey(fileName))
                {
                    return loadedFontFiles[fileName];
                }

                var newFontFile = new SharpDX.DirectWrite.FontFile(factory, fileName);
                loadedFontFiles.Add(fileName, newFontFile);
                return newFontFile;
            }
        }

        private readonly SharpDX.DirectWrite.Factory factory;
        private readonly System.Collections.IEnumerator enumerator;
        private readonly Dictionary<string, SharpDX.DirectWrite.FontFile> loadedFontFiles;

        public DirectoryFontFileEnumerator(SharpDX.DirectWrite.Factory factory, string fontLocation)
        {
            this.factory = factory;
            enumerator = Directory.GetFiles(
                fontLocation,
                "*",
                SearchOption.AllDirectories).GetEnumerator();

            loadedFontFiles = new Dictionary<string, SharpDX.DirectWrite.FontFile>();
        }

        public void Dispose()
        {
            foreach (SharpDX.DirectWrite.FontFile fontFile in loadedFontFiles.Values)
            {
                fontFile.Dispose();
            }

            loadedFontFiles.Clear();
        }

        public bool MoveNext() => enumerator.MoveNext();
    }
}
