using System;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// File event args
    /// </summary>
    public sealed class FileEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isNew"></param>
        /// <param name="lastException"></param>
        public FileEventArgs(string filePath, bool isNew, Exception lastException = null)
        {
            FilePath = filePath;
            IsNew = isNew;
            // LastException defaults to null; ToString then leaves out the exception part.
            LastException = lastException;
        }

        /// <summary>
        /// File path
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// Is new file
        /// </summary>
        public bool IsNew { get; }

        /// <summary>
        /// Last exception
        /// </summary>
        public Exception LastException { get; }

        ///<inheritdoc />
        public override string ToString()
        {
            // The doubled braces produce literal braces, e.g. "{doc.xml True}" or "{doc.xml False
            // Exception: message}".
            return $"{{{FilePath} {IsNew}{(LastException == null ? "" : " Exception: " + LastException.Message)}}}";
        }
    }
}
