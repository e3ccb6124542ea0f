using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Globalization;
using Zaldaren.Media;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Autofac;
using ITextToSpeech = Zaldaren.ThreeSixty.Model.ITextToSpeech;
using SpeechSynthesizer = Zaldaren.Design.TextToSpeech.SpeechSynthesizer;
using Zaldaren.Configuration;
using Microsoft.VisualStudio.Threading;
using Serilog;


namespace Zaldaren.Design.Localization;

public sealed class TextToSpeechGenerationDataTranslatableString: GenerationDataTranslatableString
{
    /// <summary>
    /// 300000 ms, so each synthesis gets at most five minutes.
    /// </summary>
    private const int SynthesizeSpeechTimeout = 300000;
    private static ILocalesAndVoicesProvider voicesProvider;

    private static ITextToSpeech TextToSpeech =>
        ContainerFactoryBase.Container.Resolve<ITextToSpeech>();

    /// <summary>
    /// Built and loaded on first use, then shared by every instance through the static field.
    /// </summary>
    private static ILocalesAndVoicesProvider VoicesProvider 
        => voicesProvider ??= CreateLocalesAndVoicesProvider();

    private static ILocalesAndVoicesProvider CreateLocalesAndVoicesProvider()
    {
        LocalesAndVoicesProvider provider = new LocalesAndVoicesProvider
        (
            TextToSpeech, 
            new VoicesSorter(), 
            new VoicesFilter(),
            new MessageBoxWrapper(),
            ContainerFactoryBase.Container.Resolve<ILogger>()
                .ForContext<LocalesAndVoicesProvider>(),
            ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>()
        );

        provider.Load();

        return provider;
    }

    /// <summary>
    /// Resolves the language to one of the loaded locales, then picks the voice closest to
    /// defaultVoice.
    /// </summary>
    public static IVoice GetDefaultVoiceForCultureInfo(ILanguage language, IVoice defaultVoice)
    {
        Locale locale = Locale.FromLanguage(language, VoicesProvider.Locales.ToList());
        return GetDefaultVoiceForLocale(locale, defaultVoice);
    }

    private static IVoice GetDefaultVoiceForLocale(Locale locale, IVoice defaultVoice)
    {
        IVoice[] localeVoices = VoicesProvider[locale].ToArray();

        // With no default given, the locale default becomes the pattern. For example, a female
        // voice on engine A prefers a female voice on A, then any female voice, then the locale
        // default.
        defaultVoice ??= VoicesProvider.GetDefaultVoice(locale);

        // If we find the same gender engine, then return that.
        return localeVoices.FirstOrDefault(
                   voice => voice.Gender.EqualsIgnoreCase(defaultVoice.Gender) &&
                            voice.RunningEngine == defaultVoice.RunningEngine) ??
               // If we can't find engine, find matching gender
               localeVoices.FirstOrDefault(voice => voice.Gender.EqualsIgnoreCase(defaultVoice.Gender)) ??
               // Else fall back to default locale voice.
               VoicesProvider.GetDefaultVoice(locale);
    }

    public override void SetTargetTextForLanguage(TranslationArgs args)
    {
        // Captured before the base call stores the new text, so it reflects whether a translation
        // already existed.
        bool isVariantComplete = !string.IsNullOrWhiteSpace(GetLocalizedTextForLanguage(args.Language, string.Empty));
        
        base.SetTargetTextForLanguage(args);

        // Audio is regenerated only when the project opts in and localization is available.
        if (!ProjectFile.Current.Project.LocalizationTranslateTtsAudio || !Features.Localization.IsAvailable())
        {
            return;
        }

        // Do not attempt tts audio regeneration if this is an update and either there is already a variant string or the variant audio generation was already done.
        // If variant ends up undefined after these checks then we'll use use the original data
        // for the regeneration task set below
        bool variantGenerationDataExists = VariantGenerationData.TryGetValue(args.Language.Name, out ITranslatableGenerationData variantGenerationData);
        // An update to an already translated string with no variant audio goes ahead only when
        // video translation is available.
        if (args.IsUpdateOnly && isVariantComplete && !variantGenerationDataExists)
        {
            if (!Features.LocalizationVideoTranslation.IsAvailable() || !ProjectFile.Current.Project.LocalizationTranslateTtsAudio)
            {
                return;
            }
        }

        // Uses the variant's TTS data if present and falls back to the original data. If neither
        // is TTS data, this becomes null.
        variantGenerationData = variantGenerationData is ITextToSpeechGenerationData ? variantGenerationData : generationData as ITextToSpeechGenerationData;
        
        // Regenerate tts audio if necessary
        args.RetryTask = () => GetAudioGenerationTaskAsync(args, variantGenerationData as ITextToSpeechGenerationData);
        
        // Test switch: skips synthesis and marks the audio as not regenerated, simulating a failed
        // regeneration.
        if (Features.LocalizationTestFailTTSAudioRegen.IsAvailable())
        {
            args.Status = TranslationStatus.FailedToRegenAudio;
            args.Task = Task.CompletedTask;
        }
        else
        {
            args.Task = JoinableTaskFactory.RunAsync(args.RetryTask).Task;
        }
    }
    
    public async Task GetAudioGenerationTaskAsync(TranslationArgs args, ITextToSpeechGenerationData variantTtsGenerationData)
    {
        List<Locale> supportedLocales = VoicesProvider.Locales.ToList();
        // An unsupported language returns without touching the status or the existing audio.
        if (!Locale.IsSupportedLanguage(args.Language, supportedLocales))
        {
            return;
        }
        
        IVoice defaultVoice = variantTtsGenerationData.Voice;

        // The locale is determined from the language provided. Locales with multiple (or region-specific)
        // dialects are an issue for classic.
        var locale = Locale.FromLanguage(args.Language, VoicesProvider.Locales.ToList(), defaultVoice.LanguageCode);
        
        IVoice voice = GetDefaultVoiceForLocale(locale, defaultVoice);
        
        var ttsGenerationData = new TextToSpeechSoundProperties((ISound)null)
        {
            GenerateCaptions = variantTtsGenerationData.GenerateCaptions,
            SynthesizedText = args.Value,
            Voice = voice,
            // Always follow 'local' source text checksum
            SourceChecksum = args.SourceChecksum
        };
    
        using CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(args.CancellationToken);
        // Either the timeout or the caller's token cancels the synthesis.
        cts.CancelAfter(TimeSpan.FromMilliseconds(SynthesizeSpeechTimeout));

        // Tracked before synthesis, so failed and timed-out attempts are counted as well.
        TrackSynthesisRequest(ttsGenerationData, voice);
        
        try
        {
            var synthesizer = new SpeechSynthesizer(TextToSpeech, voice.RunningEngine, voice.Id, args.Value);
            // The continuation shares the token. If cancelled, the await throws and the catch
            // marks the string incomplete.
            await synthesizer.SynthesizeAsync(null, cts.Token).ContinueWith(
                (result) =>
                {
                    // IsFaulted is checked first because reading Result on a faulted task would
                    // throw.
                    if (result.IsFaulted || !result.Result || !File.Exists(synthesizer.AudioFile))
                    {
                        // Variation tasked failed to synth audio, but leave the original audio and captions alone! 
                        args.Status |= TranslationStatus.FailedToRegenAudio;//ADO#26553 Hack to work around Does not propagate needsUpdate:true to the API when outdated
                        return;
                    }
                    // Records the running engine on the resolved voice instance when no engine has
                    // been recorded yet.
                    if (string.IsNullOrEmpty(voice.RecordedEngine))
                    {
                        voice.RecordedEngine = voice.RunningEngine;
                    }

                    SetTargetGenerationDataForCulture(args.Language, synthesizer.AudioFile, synthesizer.CaptionsFile,
                     ttsGenerationData, synthesizer.WordTimings, AudioImportSource.TextToSpeech);
                    
                    // Clears a FailedToRegenAudio flag left by an earlier failed attempt, for example
                    // when this is a retry.
                    args.Status &= ~TranslationStatus.FailedToRegenAudio;//ADO#26553 Hack to work around Does not propagate needsUpdate:true to the API when outdated
                }, cancellationToken: cts.Token,
             continuationOptions: TaskContinuationOptions.None,
             scheduler: TaskScheduler.Default)
            .ConfigureAwait(false);
        }
        catch(Exception)
        {
            // Any exception, including timeout or cancellation, keeps the existing audio and
            // captions and marks the string incomplete.
            args.Status |= TranslationStatus.FailedToRegenAudio;//ADO#26553 Hack to work around Does not propagate needsUpdate:true to the API when outdated
            
            return;
        }
    }

    private string GetAnalyticsContext()
    {
        // Review targets are reported as human review, and all other targets as AI translation.
        return target == TranslationTarget.Review ? "HumanTranslationReview" : "AiTranslation";
    }

    private void TrackSynthesisRequest(ITextToSpeechGenerationData generationData, IVoice voice)
    {
        ClassicTextToSpeechAnalyticsHelper.TrackSynthesisRequest(
            GetAnalyticsContext(),
            false,
            asset.Guid.ToString(),
            voice.Name,
            voice.RecordedEngine,
            voice.LanguageCode,
            generationData.Text.Length
        );
    }

    public TextToSpeechGenerationDataTranslatableString(TranslationTarget target, IAsset asset) : base(target, asset)
    {
    }
    
}
