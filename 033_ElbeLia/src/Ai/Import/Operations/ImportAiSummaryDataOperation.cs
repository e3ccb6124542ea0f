/*
 * Imports an AI summary as slides and tags them as summary content. CreateContentCore deserializes
 * the summary outputs and passes them to AiSummaryImporter, or, for text-only requests, to
 * AiTextSummaryImporter, which builds one plain text slide. Placement follows the base rules,
 * except in project view, where a new scene is always created. The layout choice is sent to
 * analytics as "blank" for text-only requests and "prebuilt" otherwise.
 */
using Zaldaren.Design;
using ElbeLia.AI.Utils;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace ElbeLia.Ai.Import.Operations;

internal sealed class ImportAiSummaryDataOperation : ImportAiDataOperationBase
{
    private const string PrebuiltLayoutType = "prebuilt";
    private const string BlankLayoutType = "blank";

    private readonly bool textOnly;

    protected override string ContentTypeName => Resources.AiSummaryContentTypeName;

    protected override string NewSceneDefaultName => Resources.AiSummarySceneName;

    protected override string AiGeneratedContentType => "Summary";

    public ImportAiSummaryDataOperation(string summaryJson, string contextJson, string resultType, bool textOnly = false) : base(summaryJson, contextJson, resultType)
    {
        this.textOnly = textOnly;
    }

    protected override void AddAnalyticsProperties(IDictionary<string, object> properties)
    {
        properties.Add("ai-summary-type", textOnly ? BlankLayoutType : PrebuiltLayoutType);
    }

    protected override IEnumerable<ISlide> CreateContentCore(AiImportContext context)
    {
        // Both branches deserialize the same JSON shape; only the importer differs.
        if (!textOnly)
        {
            AiSummaryImporter importer = new(context);
            AiConnectSummaryResponseOutput[] summaryResult = JsonHelper.DeserializeFromJson<AiConnectSummaryResponseOutput[]>(AiResultJson);
            return importer.Import(summaryResult);
        }
        else
        {
            AiTextSummaryImporter importer = new(context);
            AiConnectSummaryResponseOutput[] summaryResult = JsonHelper.DeserializeFromJson<AiConnectSummaryResponseOutput[]>(AiResultJson);
            return importer.Import(summaryResult);
        }
    }

    // If in project view (i.e., the start screen), create a new scene.
    // Otherwise, use the current scene.
    protected override IScene GetTargetScene(AiImportContext context)
    {
        // A null context skips this branch and falls back to the base resolution order.
        if (context?.StorylineState.View == "Project")
        {
            return GetNewScene();
        }

        return base.GetTargetScene(context);
    }
}
