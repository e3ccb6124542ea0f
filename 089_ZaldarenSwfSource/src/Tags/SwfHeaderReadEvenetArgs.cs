/*
 * Carries the parsed SwfHeader to HeaderRead handlers, which SwfReader raises after both header
 * halves are read.
 */
namespace Zaldaren.SwfSource.Tags
{
    public sealed class SwfHeaderReadEventArgs
    {
        private SwfHeader _header;

        public SwfHeader Header
        {
            get { return _header; }
            set { _header = value; }
        }
    }

    public delegate void SwfHeaderReadEventHandler(object sender, SwfHeaderReadEventArgs e);
}
