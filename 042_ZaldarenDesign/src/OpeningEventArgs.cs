/*
 * Carries the path, revision and read-only flag of a file about to be opened; as CancelEventArgs,
 * handlers can set Cancel.
 */
using System.ComponentModel;

namespace Zaldaren.Design
{
    public sealed class OpeningEventArgs : CancelEventArgs
    {
        public string FilePath { get; }
        public string Revision { get; }
        public bool ReadOnly { get; }

        public OpeningEventArgs(string filePath, string revision, bool readOnly)
        {     
            FilePath = filePath;
            Revision = revision;
            ReadOnly = readOnly;
        }
    }
}
