using System.Collections.Concurrent;

namespace Zaldaren.IO
{
    /// <summary>
    /// A class that keeps track of temporary file names that can be later deleted.
    /// </summary>
    public sealed class TempFilePool : DisposableBase
    {
        /// <summary>
        /// Add may be called from several threads. Duplicate paths are kept and deleted once per
        /// entry.
        /// </summary>
        private readonly ConcurrentBag<string> files = new();

        public void Add(string file)
        {
            this.files.Add(file);
        }

        /// <summary>
        /// The bag is not cleared, so a repeated call tries every file again.
        /// </summary>
        public void DeleteFiles()
        {
            foreach (string file in this.files)
            {
                FileHelper.TryDelete(file);
            }
        }

        protected override void DisposeManagedResources()
        {
        }

        /// <summary>
        /// Disposing deletes every tracked file.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            DeleteFiles();
        }
    }
}
