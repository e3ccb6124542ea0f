using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.Configuration;
using Zaldaren.Design.Localization;
using Zaldaren.Doubles.IO;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.IO;
using Zaldaren.Text;
using Zaldaren.Translation;

namespace Zaldaren.Design.ClosedCaptions;

/// <summary>
/// The captions asset of a video or sound as translation content: its cues read from the asset's
/// WebVTT working file, one translation unit for all of them, and a translation written back as a
/// new captions asset (the cues with the translated text for the language, and that language's
/// source checksum in the file's header).
/// </summary>
public static class ClosedCaptionsAssetHelper
{
    /// <summary>
    /// The property name of the captions unit of a video or sound.
    /// </summary>
    public const string CaptionsPropertyName = "Captions";

    /// <summary>
    /// The property name of a marker's audio captions, apart from its video's captions.
    /// </summary>
    public const string AudioCaptionsPropertyName = "AudioCaptions";

    private const string CaptionsDescription = "Closed Captions";

    /// <summary>
    /// Reads the captions asset's file. False, with the error, when there is no asset or file, or
    /// the file can't be read as captions.
    /// </summary>
    public static bool ParseCaptions(IAsset captionsAsset, out ClosedCaptionsFileSource fileSource, out IList<ParsedCaption> captions, out Exception error)
    {
        fileSource = null;
        captions = Array.Empty<ParsedCaption>();
        error = null;

        var fileName = captionsAsset?.WorkingFilename;
        if (string.IsNullOrEmpty(fileName))
        {
            return false;
        }

        try
        {
            var result = ClosedCaptionsFileParseResult.CreateFromFilePath(fileName);
            fileSource = result.FileSource;
            captions = result.ParsedCaptions.ToList();
            return true;
        }
        catch (Exception exception) when (exception is ClosedCaptionsParseException or System.IO.IOException or UnauthorizedAccessException)
        {
            error = exception;
            return false;
        }
    }

    /// <summary>
    /// The text of each cue; none when the asset can't be read.
    /// </summary>
    public static IEnumerable<string> GetCaptionStrings(IAsset captionsAsset) =>
        ParseCaptions(captionsAsset, out _, out var captions, out _)
            ? captions.Select(caption => caption.Caption.Text).Where(text => !string.IsNullOrEmpty(text)).ToList()
            : Enumerable.Empty<string>();

    /// <summary>
    /// One unit holding all cues of the captions asset, under the owner's key and the property
    /// name; none when the asset has no readable cues. The unit's groups follow the primary media
    /// asset, and its checksums are those stored in the captions file.
    /// </summary>
    public static IEnumerable<ITranslationTextUnit> GetTranslationTextItems(IAsset primaryAsset, object parent, string uniqueKey, string displayName, IAsset captionsAsset, bool useEditor = false, string propertyName = CaptionsPropertyName)
    {
        if (!ParseCaptions(captionsAsset, out var fileSource, out var captions, out _) || captions.Count == 0)
        {
            return Enumerable.Empty<ITranslationTextUnit>();
        }

        var path = TranslationsPathFactory.Create(PlayerObjectType.Captions, (parent as IShape)?.Slide, uniqueKey);
        var sourceCheckSums = fileSource?.SourceCheckSums ?? new Dictionary<string, string>();
        return new ITranslationTextUnit[]
        {
            new ClosedCaptionTranslatableString(primaryAsset, captions, parent, uniqueKey, propertyName, sourceCheckSums,
                displayName, CaptionsDescription, useEditor, path, new TranslationMetaData(parent))
        };
    }

    /// <summary>
    /// Stores the source checksum for every language that the captions file holds text in, so that
    /// none of them is due for translation until the source changes again.
    /// </summary>
    public static void SetSourceCheckSumForAllCultures(IAsset captionsAsset, string sourceCheckSum)
    {
        if (sourceCheckSum == null || !ParseCaptions(captionsAsset, out var fileSource, out var captions, out _))
        {
            return;
        }

        var checkSums = new Dictionary<string, string>(fileSource?.SourceCheckSums ?? new Dictionary<string, string>());
        foreach (var languageName in captions.SelectMany(caption => caption.Caption.LocalizedText.Keys).Distinct())
        {
            checkSums[languageName] = sourceCheckSum;
        }

        WriteCaptions(captions.Select(caption => caption.Caption), captionsAsset.WorkingFilename, checkSums,
            fileSource?.LanguageSupport == ClosedCaptionsLanguageSupport.Multiple);
    }

    /// <summary>
    /// Writes a translation (the captions XML of the unit's document) onto a copy of the base
    /// captions and returns it as a new captions asset of the project. With a language the cues get
    /// their text in that language (a multi-language file) and the language's source checksum;
    /// without one the cues' text is replaced. A cue that the translation skips keeps its text. The
    /// base asset is returned unchanged when there is nothing to write onto or the value is no
    /// captions XML.
    /// </summary>
    public static IAsset ApplyTranslation(string value, IProject project, IAsset baseCaptionsAsset, IAsset mediaAsset, ILanguage language, string sourceCheckSum)
    {
        if (project == null || !ClosedCaptionsXmlHelper.IsCaptions(value) ||
            !ParseCaptions(baseCaptionsAsset, out var fileSource, out var captions, out _))
        {
            return baseCaptionsAsset;
        }

        var texts = ClosedCaptionsXmlHelper.TextsFromXml(value);
        var primaryLanguage = project.Languages?.PrimaryLanguage;
        var cues = new List<ICaptionCue>();
        for (var index = 0; index < captions.Count; index++)
        {
            var source = captions[index].Caption;
            var translated = index < texts.Count ? texts[index] : null;
            if (translated != null)
            {
                translated = ClosedCaptionsXmlHelper.FixCaptionText(translated);
            }

            if (language == null)
            {
                var replaced = new CaptionCue(source.StartTime, source.EndTime, translated ?? source.Text, source.LocalizedText);
                // A multi-language file writes its languages' texts: the primary one is replaced too.
                if (translated != null && primaryLanguage != null && replaced.LocalizedText.ContainsKey(primaryLanguage.Name))
                {
                    replaced.SetTextForLanguage(primaryLanguage, translated);
                }

                cues.Add(replaced);
                continue;
            }

            var cue = new CaptionCue(source.StartTime, source.EndTime, source.Text, source.LocalizedText);
            // The source text stands as the primary language's when the file held one language only.
            if (primaryLanguage != null && !cue.LocalizedText.ContainsKey(primaryLanguage.Name))
            {
                cue.SetTextForLanguage(primaryLanguage, source.Text ?? string.Empty);
            }

            if (translated != null)
            {
                cue.SetTextForLanguage(language, translated);
            }

            cues.Add(cue);
        }

        var checkSums = new Dictionary<string, string>(fileSource?.SourceCheckSums ?? new Dictionary<string, string>());
        if (language != null && sourceCheckSum != null)
        {
            checkSums[language.Name] = sourceCheckSum;
        }

        var fileName = PathHelper.GetTempFileName(".vtt");
        WriteCaptions(cues, fileName, checkSums, language != null || fileSource?.LanguageSupport == ClosedCaptionsLanguageSupport.Multiple);

        var translatedAsset = new ClosedCaptionsFileService(project, new PathWrapper(), new FileSystemWrapper()).CreateClosedCaptionsAsset(fileName);
        if (translatedAsset is IMutableAsset mutableAsset)
        {
            mutableAsset.CalculateDisplayName(mediaAsset?.DisplayName ?? baseCaptionsAsset.DisplayName);
            mutableAsset.OriginalFilename = mutableAsset.DisplayName;
        }

        return translatedAsset;
    }

    private static void WriteCaptions(IEnumerable<ICaptionCue> cues, string fileName, Dictionary<string, string> checkSums, bool multiLanguage)
    {
        var format = multiLanguage ? ClosedCaptionsFormats.MultiLanguage : ClosedCaptionsFormats.WebVtt;
        var productInformation = ContainerFactoryBase.Container.Resolve<IProductInformationBase>();
        format.CreateFileWriter(new StreamWriterFactory(), productInformation).SaveToFile(cues.ToList(), fileName, checkSums);
    }
}
