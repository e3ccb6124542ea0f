using System.Diagnostics;
using System.Globalization;

namespace Zaldaren.Audio.Design;

/// <summary>
/// Reads FFmpeg's ebur128 filter statistics from its error stream: the integrated loudness
/// ("I: -23.0 LUFS") of the summary that FFmpeg writes at the end.
/// </summary>
internal sealed class Ebur128FilterOutputProcessor : BaseOutputProcessor
{
    private bool inSummary;

    public double? IntegratedLoudnessLUFS { get; private set; }

    public override void ErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
        var line = e.Data?.Trim();
        if (line == null)
            return;
        if (line.EndsWith("Summary:"))
            inSummary = true;
        else if (inSummary && line.StartsWith("I:") && line.EndsWith("LUFS")
                 && double.TryParse(line.Substring(2, line.Length - 6).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lufs))
            IntegratedLoudnessLUFS = lufs;
    }
}
