/*
 * Describes what an AI request was built from and rebuilds it from context JSON. It holds an
 * export option naming the scope, the GUIDs of the scenes or slides involved, Storyline state and
 * an export time. The export-option constants are the values the importer base switches on to
 * collect source slides. Constructors accept either one optional GUID or an array, and all of them
 * set ExportTime.
 */
#nullable enable

using System;
using System.Text.Json.Serialization;

using Zaldaren.Diagnostics;
using ElbeLia.AI.Utils;

using Microsoft.Extensions.Logging;
using Zaldaren;

namespace ElbeLia.Ai.Import;

internal sealed class AiImportContext
{
    public const string ProjectExportOptionName = "Project";
    public const string SlideExportOptionName = "Slide";
    public const string SpecificSlidesExportOptionName = "SpecificSlides";
    public const string SceneExportOptionName = "Scene";
    public const string SelectedSlidesExportOptionName = "SelectedSlides";
    public const string SelectedScenesExportOptionName = "SelectedScenes";
    public const string ProjectViewName = "Project";
    public const string SlideViewName = "Slide";
    public const string MultipleChoiceQuestionViewName = "MultipleChoiceQuestion";
    public const string MultipleResponseQuestionViewName = "MultipleResponseQuestion";
    public const string QuestionViewName = "Question";
    public const string ResultsViewName = "Results";
    public const string QuestionDrawViewName = "QuestionDraw";
    public const string QuestionBankViewName = "QuestionBank";
    public string ExportOption { get; }
    public Guid[] Guids { get; }
    public DateTime ExportTime { get; }
    public StorylineStateData StorylineState { get; }

    /// <summary>
    /// Deserialization comes through here. The chained constructor first stamps ExportTime with the
    /// current time, and the body then overwrites it with the serialized value. Because of that
    /// order, the exported time wins.
    /// </summary>
    [JsonConstructor]
    public AiImportContext(string exportOption, Guid[] guids, StorylineStateData storylineState, DateTime exportTime)
        : this(exportOption, guids, storylineState)
    {
        ExportTime = exportTime;
    }

    /// <summary>
    /// A null GUID becomes an empty array and a present one a one-element array, so Guids is filled
    /// in both cases.
    /// </summary>
    public AiImportContext(string exportOption, Guid? guid, StorylineStateData storylineState)
        : this(exportOption, (guid.HasValue == false) ? [] : [guid.Value], storylineState)
    {

    }

    public AiImportContext(string exportOption, Guid[] guids, StorylineStateData storylineState)
    {
        ExportOption = exportOption;
        Guids = guids;
        StorylineState = storylineState;

        // This is local time. It stands unless the JSON constructor replaces it.
        ExportTime = DateTime.Now;
    }

    public static AiImportContext? FromJson(string contextJson)
    {
        // Null or empty input returns null quietly, with nothing reported or logged.
        if (string.IsNullOrEmpty(contextJson) == true) return null;

        // A deserialization failure is reported without awaiting the report and logged with the
        // raw JSON, and then null is returned. Callers must therefore handle null both for empty
        // input and for bad input.
        try
        {
            return JsonHelper.DeserializeFromJson<AiImportContext>(contextJson);
        }
        catch (Exception ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            Loggers.AiPanel.LogError(ex, "Error deserializing AI Context JSON: \n{ContextJson}\n", contextJson);
        }

        return null;
    }
}
