namespace Zaldaren.ClosedCaptions.Parsers
{
    /// <summary>
    /// A caption read from a captions file, with the file line its cue starts on.
    /// </summary>
    public sealed class ParsedCaption
    {
        public ParsedCaption(ICaptionCue caption, int startingFileLineNumber)
        {
            Caption = caption;
            StartingFileLineNumber = startingFileLineNumber;
        }

        public ICaptionCue Caption { get; }

        public int StartingFileLineNumber { get; }
    }
}
