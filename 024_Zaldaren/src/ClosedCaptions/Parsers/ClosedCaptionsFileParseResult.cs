namespace Zaldaren.ClosedCaptions.Parsers
{
    using System.Collections.Generic;

    /// <summary>
    /// A parsed captions file: where it came from and its captions with their file lines.
    /// </summary>
    public sealed partial class ClosedCaptionsFileParseResult
    {
        public ClosedCaptionsFileParseResult(ClosedCaptionsFileSource fileSource, IReadOnlyList<ParsedCaption> parsedCaptions)
        {
            FileSource = fileSource;
            ParsedCaptions = parsedCaptions;
        }

        public ClosedCaptionsFileSource FileSource { get; }

        public IReadOnlyList<ParsedCaption> ParsedCaptions { get; }
    }
}
