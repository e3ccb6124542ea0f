/*
 * Per-character flags for whitespace, word stops, soft break points and cluster starts, each
 * settable.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    internal struct CharInfo
    {
        public bool IsWhiteSpace { get; set; }
        public bool IsWordStop { get; set; }
        public bool IsSoftBreakPoint { get; set; }
        public bool IsClusterStart { get; set; }
    }
}
