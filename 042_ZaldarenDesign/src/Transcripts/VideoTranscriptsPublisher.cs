/*
 * Writes a video's caption data into a JavaScript file in the player's content folder and adds
 * that file to the player service. PublishTranscript does nothing unless the player is in HTML5
 * mode. Otherwise it opens a telemetry scope, builds the file name and URL, and chooses one of two
 * writers based on the language output type. Both writers serialize the extractor's result to
 * camel-case JSON. They wrap it in a self-invoking script that passes the data to a global loader,
 * keyed by the player URL.
 */
using System.IO;
using Zaldaren.Player;
using Zaldaren.Analytics;
using Newtonsoft.Json;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Design.Transcripts.Extraction;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.Design.Transcripts;

/// <summary>
/// Provides logic for saving video caption data as JavaScript files for use in media players.
/// </summary>
/// <remarks>This class is intended for internal use within the application to facilitate the publishing of caption
/// files alongside video resources.</remarks>
internal sealed class VideoTranscriptsPublisher
{
    private readonly IPlayerService playerService;
    private readonly ITranscriptExtractor transcriptExtractor;

    public VideoTranscriptsPublisher(
        IPlayerService playerService,
        ITranscriptExtractor transcriptExtractor)
    {
        this.playerService = playerService;
        this.transcriptExtractor = transcriptExtractor;
    }
        
    /// <summary>
    /// Returns the file's path relative to the player, or null when HTML5 output is off. For
    /// example, media name "intro" with content folder name "content" gives
    /// "content/intro_transcripts.js", while the file itself goes under ContentFolder.
    /// </summary>
    public string? PublishTranscript(string publishedMediaFileName, VideoPublishArgs publishArgs)
    {
        if (!playerService.Html5)
            return null;

        using var scope = PublishTelemetry.Scope(PublishTelemetryPhase.TranscriptsPublish);
        PublishTelemetry.Increment(PublishTelemetryCounter.TranscriptsPublished);
            
        var transcriptFileNameBase = publishedMediaFileName + "_transcripts.js";
        var playerUrl = $"{playerService.ContentFolderName}/{transcriptFileNameBase}";
        var destinationPath = Path.Combine(playerService.ContentFolder, transcriptFileNameBase);

        // Combined-language output reads data for every language through
        // GetMultipleTranscriptData; any other output type writes a single transcript set.
        if (playerService.LanguageOutputType == Windows.Forms.Publishing.LanguageOutputType.CombinedIntoOneFolder)
        {
            SaveMultipleCaptionsToTranscriptFile(destinationPath, playerUrl, publishArgs);
        }
        else
        {
            SaveCaptionsToTranscriptFile(destinationPath, playerUrl, publishArgs);
        }
            
        playerService.AddFile(destinationPath);

        return playerUrl;
    }

    private void SaveCaptionsToTranscriptFile(string destinationPath, string playerUrl, VideoPublishArgs publishArgs)
    {
        var transcriptData = transcriptExtractor.GetTranscriptData(publishArgs);

        var json = JsonConvert.SerializeObject(transcriptData, Formatting.None, new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        });

        // This script passes the data as a JSON string through JSON.stringify, whereas the
        // multiple-transcript script passes the object itself, so the loader receives a different
        // shape in each mode.
        var content = $@"
(function() {{
    const data = {json};
    window.globalLoadJsAsset('{playerUrl}', JSON.stringify(data));
}})();";

        File.WriteAllText(destinationPath, content);
    }

    private void SaveMultipleCaptionsToTranscriptFile(string destinationPath, string playerUrl, VideoPublishArgs publishArgs)
    {
        var transcriptData = transcriptExtractor.GetMultipleTranscriptData(publishArgs);

        var json = JsonConvert.SerializeObject(transcriptData, Formatting.None, new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        });

        var content = $@"
(function() {{
    const data = {json};
    window.globalLoadJsAsset('{playerUrl}', data);
}})();";

        File.WriteAllText(destinationPath, content);
    }
}
