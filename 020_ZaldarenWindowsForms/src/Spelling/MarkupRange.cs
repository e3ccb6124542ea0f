namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// A misspelt stretch of text: the engine's result for it and its start and end offsets.
    /// </summary>
    public readonly struct MarkupRange
    {
        public MarkupRange(short result, int start, int end)
        {
            Result = result;
            Start = start;
            End = end;
        }

        public short Result { get; }

        public int Start { get; }

        public int End { get; }
    }
}
