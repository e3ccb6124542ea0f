/*
 * Parses a caption file at a path into a parse result.
 */
namespace Zaldaren.ClosedCaptions.Parsers
{
    public interface IClosedCaptionsFileParser
    {
        ClosedCaptionsFileParseResult ParseClosedCaptionsFile(string closedCaptionsFilePath);
    }
}
