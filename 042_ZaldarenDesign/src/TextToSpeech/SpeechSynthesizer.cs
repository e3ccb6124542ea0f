/*
 * Turns one text into an MP3 file through the text-to-speech service; for any engine other than
 * "generative" it also produces a captions file and word timings. The text is sent as a single
 * SSML-escaped piece when it opts into SSML and is within length, otherwise as the pieces from
 * TextSplitter. Every piece is synthesized in order, then word speech marks are requested for
 * every piece, and finally the piece audio files are stitched into AudioFile. An optional progress
 * dialog counts two steps per piece.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ComponentModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.WordTimings;

namespace Zaldaren.Design.TextToSpeech;

internal class SpeechSynthesizer
{
    private const string SampleRate = "22050";
    private const OutputFormat AudioFormat = OutputFormat.Mp3;
    private const OutputFormat SpeechMarkFormat = OutputFormat.Json;
    private const SpeechMarkType SpeechMarkTypes = SpeechMarkType.Word;

    private readonly ITextToSpeech textToSpeech;
    private readonly string engine;
    private readonly string voiceId;
    private readonly string text;
    private readonly AudioStitcher audioStitcher;
    private readonly CaptionsGenerator captionsGenerator;

    public string AudioFile { get; private set; }
    public string CaptionsFile { get; private set; }
    public WordTiming[] WordTimings { get; private set; }

    /// <summary>
    /// Uses the "standard" engine.
    /// </summary>
    public SpeechSynthesizer(ITextToSpeech textToSpeech, string voiceId, string text)
        : this(textToSpeech, "standard", voiceId, text)
    {
    }

    public SpeechSynthesizer(ITextToSpeech textToSpeech, string engine, string voiceId, string text)
    {
        this.textToSpeech = textToSpeech;
        this.engine = engine;
        this.voiceId = voiceId;
        this.text = text;
        audioStitcher = new AudioStitcher();
        captionsGenerator = new CaptionsGenerator();
    }

    // ReSharper disable once MethodOverloadWithOptionalParameter
    public async Task<bool> SynthesizeAsync(ProgressDialog progressDialog, CancellationToken? cancellationToken = null)
    {
        // Plain text, or SSML over the length limit, goes through TextSplitter. Only SSML within
        // the limit is sent whole, after escaping.
        List<string> textPieces = (!SsmlHelper.OptedInToSsml(text) || SsmlHelper.IsTextLengthExceeded(text)
            ? TextSplitter.SplitText(text).ToList()
            : new List<string> { SsmlHelper.EscapeSsml(text) }).ToList();
        int speechPartCount = textPieces.Count;
        List<string> audioFiles = [];
        // The upper bound is twice the piece count. For example, 3 pieces give a bound of 6:
        // synthesis reports 0–2 and speech marks report 3–5. With the "generative" engine only the
        // first half is reached before the dialog is hidden.
        UpdateProgress(progressDialog, new ProgressEventArgs(this, ProgressOperation.Show, ProgressSpecified.UpperBound, null, speechPartCount * 2, 0));

        int progressCount = 0;
        foreach (string piece in textPieces)
        {
            string audioFile = await textToSpeech.SynthesizeSpeechAsync(engine, AudioFormat.StringValue(), SampleRate, piece, voiceId, cancellationToken ?? CancellationToken.None).ConfigureAwait(false);
            // A null or missing file ends the run with false, and files from earlier pieces are
            // left on disk.
            if (audioFile == null || !File.Exists(audioFile))
            {
                return false;
            }

            audioFiles.Add(audioFile);
            // Cancellation is checked only after a piece completes; the token is also passed to
            // the service call itself.
            cancellationToken?.ThrowIfCancellationRequested();
            UpdateProgress(progressDialog, new ProgressEventArgs(this, ProgressOperation.Progress, ProgressSpecified.Current, null, 0, progressCount++));
        }
        // With the generative engine no speech marks are requested, so CaptionsFile and
        // WordTimings are not set by this call.
        if(engine != "generative")
        {
            List<string> jsonSpeeches = [];
            foreach (string piece in textPieces)
            {
                // Only word marks are requested; the flags enum is turned into its string values
                // for the service.
                string jsonSpeech = await textToSpeech.GetSpeechMarksAsync(SpeechMarkTypes.GetFlags().Select(flag => flag.StringValue()).ToArray(), engine, SpeechMarkFormat.StringValue(), piece, voiceId, cancellationToken ?? CancellationToken.None).ConfigureAwait(false);
                if (jsonSpeech == null)
                {
                    return false;
                }

                jsonSpeeches.Add(jsonSpeech);
                cancellationToken?.ThrowIfCancellationRequested();
                UpdateProgress(progressDialog, new ProgressEventArgs(this, ProgressOperation.Progress, ProgressSpecified.Current, null, 0, progressCount++));
            }

            // textPieces, jsonSpeeches and audioFiles are index-aligned, with one entry per piece.
            CaptionsFile = captionsGenerator.Generate(textPieces, jsonSpeeches, audioFiles);
            WordTimings = WordTimingExtractor.Extract(jsonSpeeches);
        }
        cancellationToken?.ThrowIfCancellationRequested();
        AudioFile = audioStitcher.Stitch(audioFiles);
        UpdateProgress(progressDialog, new ProgressEventArgs(this, ProgressOperation.Hide, ProgressSpecified.None, null, 0, 0));
        return true;
    }

    /// <summary>
    /// BeginInvoke posts the update to the dialog's UI thread without waiting. A null dialog means
    /// no progress is shown.
    /// </summary>
    private void UpdateProgress(ProgressDialog progressDialog, ProgressEventArgs args) => progressDialog?.BeginInvoke(new ProgressEventHandler(progressDialog.Progress), this, args);
}
