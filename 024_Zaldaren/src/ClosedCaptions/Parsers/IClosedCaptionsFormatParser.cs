/*
 * Format-specific parsing: reads a start and end time pair from one line, reads the file source
 * from header lines, and parses a whole stream using the encoding already detected.
 */
using System;
using System.Text;
using Zaldaren.IO;

namespace Zaldaren.ClosedCaptions.Parsers
{
    public interface IClosedCaptionsFormatParser
    {
        Tuple<TimeSpan, TimeSpan> TryParseTimeCodes(string potentialTimeCodes);

        ClosedCaptionsFileSource ParseFileSourceFromHeader(string[] headerLines);

        ClosedCaptionsFileParseResult ParseStream(IStreamReaderFactory streamReaderFactory, string closedCaptionsFilePath, Encoding detectedFileEncoding);
    }
}
