/*
 * View model for a text-to-speech dialog on one slide. It holds the text, voice, locale and
 * captions choices being edited. Locale, voice and default-voice queries go to the
 * locales-and-voices provider, and previews and preview errors go through the voice previewer.
 * Commit records the final synthesis result and marks the model committed; until then
 * AudioFilePath, CaptionsFilePath and WordTimings stay unset.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design.TextToSpeech.ViewModel;

internal sealed class TextToSpeechViewModel : DisposableBase, ITextToSpeechViewModel, ITextToSpeechSound, IClosedCaptionsSound
{
    private readonly IVoicePreviewer voicePreviewer;

    private readonly ISlide currentSlide;

    private readonly ILocalesAndVoicesProvider localesAndVoicesProvider;

    /// <summary>
    /// Built from the configured culture's name and used when no initial voice is given.
    /// </summary>
    private static Locale DefaultLocale => Locale.FromLanguage(new Language(Configuration.Instances.CultureSetting.Culture.Name));

    /// <summary>
    /// Handlers are attached to and removed from the previewer directly, so errors reach
    /// subscribers without passing through this class.
    /// </summary>
    public event EventHandler<VoicePreviewErrorArgs>? ErrorPreviewing
    {
        add
        {
            voicePreviewer.ErrorPreviewing += value;
        }
        remove
        {
            voicePreviewer.ErrorPreviewing -= value;
        }
    }

    public bool IsCommitted { get; private set; }

    public string SynthesizedText { get; set; }

    public string SourceChecksum { get; set; }

    public IVoice? Voice { get; set; }

    public Locale? Locale { get; set; }

    public string? AudioFilePath { get; private set; }

    public string? CaptionsFilePath { get; private set; }

    public bool GenerateCaptions { get; set; }

    /// <summary>
    /// Notes that are null, empty or whitespace only count as absent.
    /// </summary>
    public bool HasSlideNotes => !string.IsNullOrWhiteSpace(PlainTextSlideNotes);

    public bool HasCaptions { get; }

    public AiAudioTtsGenerationData? GenerationData { get; set; }

    public WordTiming[]? WordTimings { get; private set; }

    public IEnumerable<Locale> Locales => localesAndVoicesProvider.Locales;

    public IEnumerable<IVoice> this[Locale locale] => localesAndVoicesProvider[locale];

    private string? PlainTextSlideNotes => TextEditor.GetPlainText(currentSlide.Note);

    public TextToSpeechViewModel(string text, IVoice? voice, bool defaultGenerateCaptions, bool hasCaptions,
        IVoicePreviewer voicePreviewer, ISlide currentSlide, ILocalesAndVoicesProvider localesAndVoicesProvider, string sourceChecksum)
    {
        SynthesizedText = text;
        Voice = voice;
        // The initial locale comes from the voice if there is one, otherwise from the configured
        // culture.
        Locale = Voice != null ? new Locale(Voice) : DefaultLocale;
        GenerateCaptions = defaultGenerateCaptions;
        HasCaptions = hasCaptions;
        SourceChecksum = sourceChecksum;
        this.voicePreviewer = voicePreviewer;
        this.currentSlide = currentSlide;
        this.localesAndVoicesProvider = localesAndVoicesProvider;
    }

    public IVoice? GetDefaultVoice(Locale locale)
    {
        return localesAndVoicesProvider.GetDefaultVoice(locale);
    }

    public void SetDefaultVoice(Locale locale, IVoice? defaultVoice)
    {
        localesAndVoicesProvider.SetDefaultVoice(locale, defaultVoice);
    }

    public void StartVoicePreview(IVoice voice)
    {
        voicePreviewer.StartVoicePreview(voice);
    }

    public void StopVoicePreview()
    {
        voicePreviewer.StopVoicePreview();
    }

    public string? LoadSlideNotes()
    {
        return PlainTextSlideNotes;
    }

    public bool LoadLocalesAndVoices()
    {
        return localesAndVoicesProvider.Load();
    }

    /// <summary>
    /// Overwrites every choice with the final result, and re-derives the locale from the committed
    /// voice so it matches that voice even if Locale was set to another value.
    /// </summary>
    public void Commit(string text, IVoice voice, string audioFilePath, string? captionsFilePath, bool generateCaptions, WordTiming[]? wordTimings)
    {
        SynthesizedText = text;
        Voice = voice;
        // Stores the engine the voice is currently running on as the one it was recorded with.
        Voice.RecordedEngine = Voice.RunningEngine;
        AudioFilePath = audioFilePath;
        CaptionsFilePath = captionsFilePath;
        GenerateCaptions = generateCaptions;
        WordTimings = wordTimings;
        Locale = new Locale(voice);
        IsCommitted = true;
    }

    public void ClearVoicePreviewCache()
    {
        voicePreviewer.ClearCache();
    }

    /// <summary>
    /// Disposing the model also disposes the previewer passed to the constructor, so the caller
    /// must not reuse it.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        voicePreviewer.Dispose();
    }

    public IAsset? DisassociatedClosedCaptionsAsset { get; set; }

    public void DisassociateClosedCaptions()
    {
    }

    public void AssociateClosedCaptions()
    {
    }

    protected override void DisposeUnmanagedResources()
    {
    }
}
