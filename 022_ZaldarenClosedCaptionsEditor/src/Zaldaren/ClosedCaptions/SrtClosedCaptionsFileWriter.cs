using System;
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.IO;

namespace Zaldaren.ClosedCaptions.Writers
{
    /// <summary>
    /// Writes captions as SubRip (.srt): each cue is its number (from 1), its times as
    /// "HH:MM:SS,mmm --> HH:MM:SS,mmm", its text and a blank line. SRT has no header, so the
    /// source checksums are not written.
    /// </summary>
    public sealed class SrtClosedCaptionsFileWriter : IFlatClosedCaptionsFileWriter
    {
        private readonly IStreamWriterFactory streamWriterFactory;

        public SrtClosedCaptionsFileWriter(IStreamWriterFactory streamWriterFactory)
        {
            this.streamWriterFactory = streamWriterFactory;
        }

        public void SaveToFile(IEnumerable<ICaptionCue> captions, string outputPath, Dictionary<string, string> sourceCheckSums = default)
        {
            using var output = streamWriterFactory.CreateStreamWriter(outputPath);
            SaveToStream(captions, output, true);
            output.Flush();
        }

        public void SaveToStream(IEnumerable<ICaptionCue> captions, IStreamWriter output, bool writeHeader)
        {
            var number = 0;
            foreach (var caption in captions)
            {
                output.WriteLine((++number).ToString(CultureInfo.InvariantCulture));
                output.WriteLine(TimeCode(caption.StartTime) + " --> " + TimeCode(caption.EndTime));
                output.WriteLine(caption.Text ?? string.Empty);
                output.WriteLine();
            }
        }

        private static string TimeCode(TimeSpan time)
            => string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00},{3:000}", (int)time.TotalHours, time.Minutes, time.Seconds, time.Milliseconds);
    }
}
