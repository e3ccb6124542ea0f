/*
 * Reports the open project's language setup to the chat as a conversation result. It gives the
 * source and editing languages, and each target language with counts of source text and media
 * items changed since that language was last translated. It also says whether translation is
 * available to the user. Project state is read on the main thread, and the work then moves to the
 * thread pool before the update counts are computed. A single-language project returns early
 * without counting.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.Localization;

[Description("Returns this course's languages: whether it has been translated, the source language, the language the author is currently editing, and each target language with how many text and media items changed in the source since that language was last translated. Also returns whether the user can translate. Use a language's name as the id of a language link.")]
internal sealed class GetProjectLanguagesTool(IStorylineContext storylineContext, IFeatureService featureService, JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<EmptyToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // Project and feature state are read after this switch, so the switch has to come first.
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        IProject? project = storylineContext.Project;

        // A missing project and a project with null Languages both end here with the same failure.
        if (project?.Languages is null)
        {
            return ToolResult.Failure("No project is open.");
        }

        bool canTranslate = featureService.IsAvailable(Features.LocalizationCanTranslate);
        ProjectLanguageInfo? sourceLanguage = ProjectLanguageInfo.From(project.Languages.ExplicitPrimaryLanguage);

        // A single-language project reports IsTranslated false, uses the source language as the
        // editing language too, and returns an empty target array without counting updates.
        if (!project.IsMultiLanguageProject)
        {
            return ToolResult.Success(new GetProjectLanguagesToolResponse(canTranslate, IsTranslated: false, sourceLanguage, sourceLanguage, []));
        }

        ProjectLanguageInfo? editingLanguage = ProjectLanguageInfo.From(project.Languages.DisplayLanguage);
        // The languages are copied into a list on the main thread, so counting and mapping below
        // use the same snapshot after the thread switch.
        var targetLanguages = project.Languages.TranslatedLanguages.ToList();

        // Awaiting the default scheduler resumes on a thread-pool thread, so
        // CountTranslationUpdates runs off the main thread.
        await TaskScheduler.Default;
        var updateCounts = project.CountTranslationUpdates(targetLanguages);
        // Target order follows TranslatedLanguages. A language with no entry in updateCounts gets
        // a null count, which TargetLanguageInfo.From turns into zero text and media changes.
        var infos = targetLanguages.Select(language => TargetLanguageInfo.From(language, updateCounts.TryGetValue(language, out var updateCount) ? updateCount : null)).ToArray();

        return ToolResult.Success(new GetProjectLanguagesToolResponse(canTranslate, IsTranslated: true, sourceLanguage, editingLanguage, infos));
    }
}

internal sealed record GetProjectLanguagesToolResponse(
    bool CanTranslate,
    bool IsTranslated,
    ProjectLanguageInfo? SourceLanguage,
    ProjectLanguageInfo? EditingLanguage,
    TargetLanguageInfo[] TargetLanguages);
