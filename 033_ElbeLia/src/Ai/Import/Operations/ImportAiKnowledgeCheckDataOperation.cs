/*
 * Imports generated questions, one slide per question, and counts them for analytics.
 * CreateContentCore deserializes an array of question outputs and hands each question to an
 * importer chosen by AiQuestionImporterFactory. That importer also receives the edited slide when
 * the operation was built for editing. In that case the constructor finds the slide, and
 * AddHistory records it in its own undo group before creation begins.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.AI.Utils;
using ElbeLia.Quiz;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.Linq;

namespace ElbeLia.Ai.Import.Operations;

internal class ImportAiKnowledgeCheckDataOperation : ImportAiDataOperationBase
{
    /// <summary>
    /// Filled during CreateContentCore, because AddRange enumerates the Select at once;
    /// AddAnalyticsProperties reads them after creation.
    /// </summary>
    private int analyticsQuestionCount;
    private int analyticsMcCount;
    private int analyticsMrCount;
    private readonly ISlide editedSlide;

    protected override string ContentTypeName => Resources.AiKnowledgeCheckContentTypeName;

    protected override string NewSceneDefaultName => Resources.AiQuizSceneName;

    protected override string AiGeneratedContentType => "Knowledge Check";

    public ImportAiKnowledgeCheckDataOperation(string knowledgeCheckJson, string contextJson, string resultType, bool editingSlide = false) : base(knowledgeCheckJson, contextJson, resultType)
    {
        if (editingSlide)
        {
            // The last context guid is used when any are listed; otherwise the current slide id is
            // used. A guid that matches no slide leaves editedSlide null, so AddHistory records
            // nothing.
            editedSlide = SlideFromGuid(Context.Guids.Any() ? Context.Guids.LastOrDefault() : Context.StorylineState.CurrentSlideId);
        }
    }

    protected override void AddHistory()
    {
        base.AddHistory();
        // Store undo history in the target slide
        if (editedSlide is not null)
        {
            using (IUndoGroup undoGroup = editedSlide.UndoManager.BeginUndoGrouping(Resources.EditQuestionWithAiTransactionName))
            {
                undoGroup.Add(editedSlide);
            }
        }
    }

    protected override void AddAnalyticsProperties(IDictionary<string, object> properties)
    {
        properties.Add("ai-question-count", analyticsQuestionCount);
        properties.Add("ai-multiple-choice-question-count", analyticsMcCount);
        properties.Add("ai-multiple-response-question-count", analyticsMrCount);
    }

    protected override IEnumerable<ISlide> CreateContentCore(AiImportContext context)
    {
        List<ISlide> updatedSlides = [];
        foreach (AiConnectQuestionsResponseOutput questionResults in JsonHelper.DeserializeFromJson<AiConnectQuestionsResponseOutput[]>(AiResultJson))
        {
            updatedSlides.AddRange(questionResults.Data.Select(question =>
            {
                analyticsQuestionCount++;
                // Types are compared case-insensitively, and any other type counts only toward the
                // total. Example: "Multiple-Choice", "multiple-response" and "true-false" give a
                // total of 3, with 1 of each known type.
                if (question.Type.Equals("multiple-choice", StringComparison.OrdinalIgnoreCase))
                {
                    analyticsMcCount++;
                }
                else if (question.Type.Equals("multiple-response", StringComparison.OrdinalIgnoreCase))
                {
                    analyticsMrCount++;
                }

                return AiQuestionImporterFactory.GetQuestionImporter(question, context, editedSlide).Import(question);
            }));
        }

        return updatedSlides;
    }
}
