/*
 * Writers that save caption cues to a file path, optionally with source checksums; the flat
 * variant also writes to a stream and can leave out the header.
 */
namespace Zaldaren.ClosedCaptions.Writers
{
    using System.Collections.Generic;

    public interface IClosedCaptionsFileWriter
    {
        void SaveToFile(IEnumerable<ICaptionCue> captions, string outputPath, Dictionary<string, string> sourceCheckSums = default);
    }

    public interface IFlatClosedCaptionsFileWriter : IClosedCaptionsFileWriter
    {
        void SaveToStream(IEnumerable<ICaptionCue> captions, Zaldaren.IO.IStreamWriter output, bool writeHeader);
    }
}
