/*
 * Publishes a video's closed captions next to the published media and reports where they were
 * written. The entry method picks the caption languages from the publish arguments and the player
 * service's language output type, then branches on the player output. An MP4 player gets one raw
 * WebVTT file for a single language. An HTML5 player gets one script file carrying every chosen
 * language as escaped JSON, and each cue's text is passed to the player service for embedding in
 * the captions font. A written file is registered with the player service and returned as a
 * folder-relative URL only if it exists after the save; when neither output is set, the result
 * stays empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Analytics;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.Design.ClosedCaptions;

public sealed class ClosedCaptionsPublisher
{

    private readonly IPlayerService playerService;

    public ClosedCaptionsPublisher(IPlayerService playerService)
    {
        this.playerService = playerService;
    }

    /// <summary>
    /// Without publish arguments, the languages come only from the player service's publish
    /// settings.
    /// </summary>
    public ClosedCaptionsPublishedFiles PublishClosedCaptions(ClosedCaptionsAssetParser closedCaptionsAssetParser, string publishedMediaFileName, VideoPublishArgs? videoPublishArgs = null)
    {
        return PublishMultipleClosedCaptions(closedCaptionsAssetParser, publishedMediaFileName, videoPublishArgs);
    }

    private ClosedCaptionsPublishedFiles PublishMultipleClosedCaptions(ClosedCaptionsAssetParser closedCaptionsAssetParser, string publishedMediaFileName, VideoPublishArgs? videoPublishArgs)
    {
        // The telemetry scope is disposed when the method returns, so it covers the whole publish,
        // including file writes and text embedding.
        using var telemetryScope = PublishTelemetry.Scope(PublishTelemetryPhase.CaptionsPublish);
        PublishTelemetry.Increment(PublishTelemetryCounter.CaptionsPublished);
        var publishedFiles = new ClosedCaptionsPublishedFiles();
        MultiLanguageClosedCaptionsFile multiLanguageFile = closedCaptionsAssetParser.CreateMultiLanguageClosedCaptionsFile();
        List<PlayerTextType> textTypesToEmbed = new();

        List<ILanguage> languagesForCaptionsArtifacts = GetLanguagesForCaptionsArtifacts(videoPublishArgs);

        if (playerService.MP4)
        {
            // Only one WebVTT file is written, so when more than one language is chosen the
            // publish settings' language is used instead; e.g. languages [en, fr] publish only the
            // settings language.
            ILanguage language = languagesForCaptionsArtifacts.Count == 1
                ? languagesForCaptionsArtifacts[0]
                : playerService.PublishSettings.Language;

            string? fileContents = multiLanguageFile.ReadFileForLanguage(language);
            // The stored value is a relative URL such as "<folder>/intro_captions.mp4.vtt" for
            // media "intro.mp4", or null if the save left no file on disk.
            publishedFiles.OriginalCaptionsFile =
                PublishCaptionsFile(fileContents, publishedMediaFileName, "vtt", playerService.ContentFolder,
                    playerService.ContentFolderName!, SaveRawCaptionsFile);
        }
        else if (playerService.Html5)
        {
            // The same language list drives both the script file's contents and the embedding loop
            // below.
            string? publishDestinationPath = PublishMultipleCaptionsFile(multiLanguageFile, publishedMediaFileName,
                "js", playerService.ContentFolder, playerService.ContentFolderName!, languagesForCaptionsArtifacts,
                SaveMultipleCaptionsToJsFile);
            publishedFiles.Html5Url = publishDestinationPath;

            // Only the closed-captions text type is embedded; the list lets EmbedCaptionsText loop
            // over types.
            textTypesToEmbed.Add(PlayerTextType.ClosedCaptions);
            //always export captions as text
            foreach (ILanguage language in languagesForCaptionsArtifacts)
            {
                // Captions are parsed separately for each language, so three languages mean three
                // parses.
                EmbedCaptionsText(closedCaptionsAssetParser, textTypesToEmbed, language);    
            }
        }

        return publishedFiles;
    }

    /// <summary>
    /// Writes one caption file through the given save action and returns a forward-slash URL
    /// relative to the publish folder; the file is checked on disk afterwards, so a save that
    /// writes nothing returns null and nothing is registered.
    /// </summary>
    private string? PublishCaptionsFile(string? fileContents, string publishedMediaFileName, string targetCaptionsFileExtension, string destinationFolder, string publishFolderName, Action<string, string> fileSaveAction)
    {
        string destinationFileName = FormatDestinationFileName(publishedMediaFileName, targetCaptionsFileExtension);
        string destinationPath = Path.Combine(destinationFolder, destinationFileName);

        fileSaveAction.Invoke(fileContents!, destinationPath);

        if (!File.Exists(destinationPath))
        {
            return null;
        }

        playerService.AddFile(destinationPath);
        return publishFolderName + "/" + destinationFileName;
    }

    /// <summary>
    /// A per-language publish with a combined language and combined-folder output yields just that
    /// language; otherwise combined-folder output yields every publish-settings language, and any
    /// other output type yields only the settings' single language.
    /// </summary>
    private List<ILanguage> GetLanguagesForCaptionsArtifacts(VideoPublishArgs? videoPublishArgs)
    {
        if (videoPublishArgs is { IsPerLanguageArg: true })
        {
            ILanguage? combinedLanguage = videoPublishArgs.CombinedLocalizedPublishLanguage;
            if (combinedLanguage is not null && playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                return [combinedLanguage];
            }
        }

        return playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder
            ? playerService.PublishSettings.Languages.ToList()
            : [playerService.PublishSettings.Language];
    }

    /// <summary>
    /// Same flow as PublishCaptionsFile, but the save action also receives the relative URL and
    /// writes it into the script as the loader key, so that key and the returned URL are the same
    /// string.
    /// </summary>
    private string? PublishMultipleCaptionsFile(MultiLanguageClosedCaptionsFile file, string publishedMediaFileName, string targetCaptionsFileExtension, string destinationFolder, string publishFolderName, IReadOnlyList<ILanguage> languagesForCaptionsJs, Action<MultiLanguageClosedCaptionsFile, string, string, IReadOnlyList<ILanguage>> fileSaveAction)
    {
        string destinationFileName = FormatDestinationFileName(publishedMediaFileName, targetCaptionsFileExtension);
        string destinationPath = Path.Combine(destinationFolder, destinationFileName);

        fileSaveAction.Invoke(file, destinationPath, publishFolderName + "/" + destinationFileName, languagesForCaptionsJs);

        if (!File.Exists(destinationPath))
        {
            return null;
        }

        playerService.AddFile(destinationPath);
        return publishFolderName + "/" + destinationFileName;
    }

    /// <summary>
    /// Passes the text of every parsed cue to the player service once per text type and per
    /// formatting variant in the cue, pairing Regular, Bold, Italic and BoldItalic with the
    /// matching font style in the player's captions font.
    /// </summary>
    private void EmbedCaptionsText(ClosedCaptionsAssetParser closedCaptionsAssetParser, IList<PlayerTextType> textTypesToEmbed, ILanguage language)
    {
        if (!textTypesToEmbed.Any())
            return;

        // Materialized so the cues are enumerated once per text type without parsing again.
        List<ClosedCaptionsCueTextFormats> captionsCues = closedCaptionsAssetParser.ParseCaptionCues(language).ToList();

        foreach (PlayerTextType textType in textTypesToEmbed)
        {
            foreach (ClosedCaptionsCueTextFormats cue in captionsCues)
            {
                if (cue.TextFormats.TryGetValue(ClosedCaptionsTextFormat.Regular, out string? itemToEmbed))
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.ClosedCaptionsFontName!, System.Drawing.FontStyle.Regular, itemToEmbed, textType);
                if (cue.TextFormats.TryGetValue(ClosedCaptionsTextFormat.Bold, out itemToEmbed))
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.ClosedCaptionsFontName!, System.Drawing.FontStyle.Bold, itemToEmbed, textType);
                if (cue.TextFormats.TryGetValue(ClosedCaptionsTextFormat.Italic, out itemToEmbed))
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.ClosedCaptionsFontName!, System.Drawing.FontStyle.Italic, itemToEmbed, textType);
                if (cue.TextFormats.TryGetValue(ClosedCaptionsTextFormat.BoldItalic, out itemToEmbed))
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.ClosedCaptionsFontName!, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, itemToEmbed, textType);
            }
        }
    }

    /// <summary>
    /// Keeps the media extension in the name and appends the target one: "intro.mp4" with "js"
    /// gives "intro_captions.mp4.js".
    /// </summary>
    private static string FormatDestinationFileName(string mediaFileName, string fileExtension)
    {
        string fileName = Path.GetFileNameWithoutExtension(mediaFileName);
        return $"{fileName}_captions{Path.GetExtension(mediaFileName)}.{fileExtension}";
    }

    /// <summary>
    /// Builds one entry per language holding its name and its percent-escaped file contents,
    /// serializes them without indentation, and wraps the JSON in a call to
    /// window.globalLoadJsAsset keyed by the relative URL.
    /// </summary>
    private static void SaveMultipleCaptionsToJsFile(MultiLanguageClosedCaptionsFile file, string destinationPath, string publishDestinationPath, IReadOnlyList<ILanguage> languagesForCaptionsJs)
    {
        var multipleCaptions = new MultipleCaptions();

        foreach (ILanguage language in languagesForCaptionsJs)
        {
            var fileContents = file.ReadFileForLanguage(language);
            
            // A language whose file reads as null keeps a null Data, which
            // NullValueHandling.Ignore drops from the JSON, leaving only langCode.
            multipleCaptions.Captions.Add(new MultipleCaptionsData
            {
                LanguageCode = language.Name,
                Data = fileContents is null ? null : ClosedCaptionUri.EscapeUriString(fileContents)
            });
        }

        // EscapeHtml makes the serializer also escape HTML-sensitive characters such as <, > and
        // quotes inside JSON strings.
        var settings = new JsonSerializerSettings
        {
            ContractResolver = bwJsonContractResolver.Instance,
            NullValueHandling = NullValueHandling.Ignore,
            StringEscapeHandling = StringEscapeHandling.EscapeHtml
        };
        settings.Converters.Add(new StringEscapeJsonConverter());

        string jsonCaptions = JsonConvert.SerializeObject(multipleCaptions, Formatting.None, settings);
        File.WriteAllText(destinationPath, $@"window.globalLoadJsAsset('{publishDestinationPath}', {jsonCaptions})");
    }
    private static void SaveRawCaptionsFile(string fileContents, string destinationPath)
    {
        File.WriteAllText(destinationPath, fileContents);
    }
    
    /// <summary>
    /// Serialized shape: {"captions":[{"langCode":...,"data":...}]}.
    /// </summary>
    public sealed class MultipleCaptions
    {
        [JsonProperty("captions")]
        public List<MultipleCaptionsData> Captions { get; set; } = new();
    }

    public sealed class MultipleCaptionsData
    {
        [JsonProperty("langCode")]
        public string? LanguageCode { get; set; }
        [JsonProperty("data")]
        public string? Data { get; set; }
    }
}

/// <summary>
/// Percent-escapes text with Uri.EscapeDataString; input of MaximumLength characters or more is cut
/// into chunks of that length, each chunk is escaped on its own, and the results are joined in
/// order.
/// </summary>
internal static class ClosedCaptionUri
{
    private const int MaximumLength = 65519;

    public static string EscapeUriString(string stringToEscape)
    {
        static string EscapeString(string str)
        {
            return Uri.EscapeDataString(str);
        }

        if (stringToEscape.Length < MaximumLength)
        {
            return EscapeString(stringToEscape);
        }

        var builder = new System.Text.StringBuilder();
        // Counts the full chunks; the loop runs once more for the remainder. For 140000
        // characters: 2 full chunks of 65519 (131038 characters), then a last chunk of 8962. An
        // exact multiple leaves an empty last chunk that adds nothing.
        int iterations = stringToEscape.Length / MaximumLength;

        for (int i = 0; i <= iterations; i++)
        {
            builder.Append(i < iterations
                ? EscapeString(stringToEscape.Substring(MaximumLength * i, MaximumLength))
                : EscapeString(stringToEscape.Substring(MaximumLength * i)));
        }

        return builder.ToString();
    }
}
