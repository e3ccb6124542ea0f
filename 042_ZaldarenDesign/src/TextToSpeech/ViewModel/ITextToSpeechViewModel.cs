/*
 * Combines the text-to-speech sound settings with disposable editing state: it lists locales and
 * per-locale voices, gets and sets default voices, starts and stops voice previews that raise
 * ErrorPreviewing, loads slide notes, and exposes audio and captions file paths with word timings.
 */
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Shapes;
using System;
using System.Collections.Generic;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design.TextToSpeech.ViewModel;

public interface ITextToSpeechViewModel : ITextToSpeechSound, IDisposable
{
    event EventHandler<VoicePreviewErrorArgs> ErrorPreviewing;

    bool IsCommitted { get; }

    Locale Locale { get; set; }

    string AudioFilePath { get; }

    string CaptionsFilePath { get; }

    bool HasSlideNotes { get; }

    IEnumerable<Locale> Locales { get; }

    IEnumerable<IVoice> this[Locale locale] { get; } 

    AiAudioTtsGenerationData GenerationData { get; set; }

    WordTiming[] WordTimings { get; }

    IVoice GetDefaultVoice(Locale locale);

    void SetDefaultVoice(Locale locale, IVoice defaultVoice);
    void StartVoicePreview(IVoice voice);
    void StopVoicePreview();

    void ClearVoicePreviewCache();

    string LoadSlideNotes();

    bool LoadLocalesAndVoices();

    /// <summary>
    /// Takes text, voice, audio and caption paths, the caption flag and word timings together in
    /// one call.
    /// </summary>
    void Commit(string text,
        IVoice voice,
        string audioFilePath,
        string captionFilePath,
        bool generateCaptions,
        WordTiming[] wordTimings);
}
