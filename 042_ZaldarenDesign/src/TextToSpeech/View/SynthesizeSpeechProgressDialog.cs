using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.TextToSpeech.View;

/// <summary>
/// The progress dialog of a speech synthesis: once shown it runs the synthesizer (which reports
/// its progress to this dialog) and closes with OK when the audio was made, or with Cancel when the
/// synthesis failed or the user closed the dialog (which cancels the synthesis). A synthesis of SSML
/// text is reported to analytics.
/// </summary>
internal sealed class SynthesizeSpeechProgressDialog : ProgressDialog
{
    private readonly SpeechSynthesizer speechSynthesizer;
    private readonly SsmlAnalyticsData ssmlAnalyticsData;
    private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
    private bool finished;

    public SynthesizeSpeechProgressDialog(SpeechSynthesizer speechSynthesizer, SsmlAnalyticsData ssmlAnalyticsData)
    {
        this.speechSynthesizer = speechSynthesizer;
        this.ssmlAnalyticsData = ssmlAnalyticsData;
        StartPosition = FormStartPosition.CenterParent;
    }

    protected override async void OnShown(EventArgs e)
    {
        base.OnShown(e);

        bool succeeded;
        try
        {
            succeeded = await speechSynthesizer.SynthesizeAsync(this, cancellationTokenSource.Token).ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
            succeeded = false;
        }

        if (succeeded)
        {
            TrackSsmlUsage();
        }

        finished = true;
        if (!IsDisposed)
        {
            DialogResult = succeeded && !Cancelled ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (!finished)
        {
            // Closed by the user while the synthesis runs: it is cancelled.
            Cancelled = true;
            cancellationTokenSource.Cancel();
            DialogResult = DialogResult.Cancel;
        }

        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            cancellationTokenSource.Dispose();
        }

        base.Dispose(disposing);
    }

    private void TrackSsmlUsage()
    {
        if (ssmlAnalyticsData is not { ShouldTrack: true })
        {
            return;
        }

        Zaldaren.Instances.Analytics?.Track("tts-ssml-synthesized", new Dictionary<string, object>
        {
            ["language-code"] = ssmlAnalyticsData.LanguageCode,
            ["voice-name"] = ssmlAnalyticsData.VoiceName,
            ["engine"] = ssmlAnalyticsData.Engine,
            ["total-text-length"] = ssmlAnalyticsData.TotalTextLength,
            ["billed-text-length"] = ssmlAnalyticsData.BilledTextLength,
            ["tag-usages"] = ssmlAnalyticsData.SerializedTagUsages
        });
    }
}
