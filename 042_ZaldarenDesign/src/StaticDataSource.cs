using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace Zaldaren.Design
{
    /// <summary>
    /// Instances of this class are used to indicate to ZipFile Select FastZip that static data is being added.
    /// </summary>
    public sealed class StaticDataSource : IStaticDataSource, IDisposable
    {
        /// <summary>
        /// This object owns the stream and closes it when disposed, so callers must not use it
        /// afterwards.
        /// </summary>
        Stream stream;

        bool disposed;

        /// <summary>
        /// The stream must be seekable; it is rewound here so the archive reads it from the start.
        /// </summary>
        public StaticDataSource(Stream stream)
        {
            this.stream = stream;
            this.stream.Position = 0L;
        }

        #region Implementation of IStaticDataSource

        /// <summary>
        /// Get a source stream that is seekable commonly a <see cref="System.IO.FileStream"/>.
        ///
        /// </summary>
        /// <returns>Returns a <see cref="System.IO.Stream"/> containing the data to add.</returns>
        public Stream GetSource()
        {
            // The same instance is returned every time, and after Dispose it is null.
            return stream;
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            // Take yourself off of the finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false and leaves the stream alone, since it may already have been
        /// finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Only proceed if the object hasn't been disposed yet.
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose all managed resources.
                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }
                }
            }
            // Set outside the check, so further Dispose calls do nothing.
            disposed = true;
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        ~StaticDataSource()
        {
            Dispose(false);
        }
    }
}
