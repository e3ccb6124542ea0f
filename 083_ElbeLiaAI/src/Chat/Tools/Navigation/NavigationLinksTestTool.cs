/*
 * Lists a project's content masters and feedback masters as grouped result items, each holding a
 * markdown bullet list of navigate links. Execute reads the open project and maps every content
 * master, then every feedback master, through CreateMasterItem. It pairs those items with a text
 * response that reports both counts. For each master, BuildMasterMarkdown walks the master and
 * then its layouts, writing one link line per slide base and one per trigger on it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.Navigation.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Variables;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Navigation;

[Description("Internal QA tool. Lists every slide master and layout, including feedback masters, with links that open each one and each of its triggers. Takes no arguments.")]
internal sealed class NavigationLinksTestTool : SyncToolBase<EmptyToolArgs>, IToolBeginsOnMainThread
{
    private readonly IStorylineContext storylineContext;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public NavigationLinksTestTool(IStorylineContext storylineContext)
    {
        this.storylineContext = storylineContext;
    }

    protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup)
    {
        var project = storylineContext.Project;
        // Without an open project there is nothing to list, so a failure result is returned before
        // any masters are read.
        if (project is null)
        {
            return ToolResult.Failure("No project is open.");
        }

        // Materialized so each list is enumerated once to build items and again for its Count in
        // the response.
        var contentMasters = ProjectModelHelper.GetContentMasters(project).ToList();
        var feedbackMasters = ProjectModelHelper.GetFeedbackMasters(project).ToList();

        var items = contentMasters.Select(master => CreateMasterItem(master, Resources.SlideMaster))
            .Concat(feedbackMasters.Select(master => CreateMasterItem(master, Resources.FeedbackMaster)))
            .ToList();

        var response = new AgreeResponse<string>(string.Format(
            CultureInfo.InvariantCulture,
            "Listed {0} slide master(s) and {1} feedback master(s) with navigation links. The links are shown to the user; do not repeat them.",
            contentMasters.Count,
            feedbackMasters.Count));

        return new NavigationLinksTestToolGroupedResult(items, response);
    }

    private static IToolGroupedResultItem CreateMasterItem(IMasterSlide master, string roleName)
    {
        // The visible title is formatted with the current culture, while the link markup is
        // formatted with the invariant culture.
        var title = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", roleName, master.DisplayName);
        return new NavigationLinksTestResultItem(title, BuildMasterMarkdown(master));
    }

    private static string BuildMasterMarkdown(IMasterSlide master)
    {
        using var writer = new StringWriter(CultureInfo.InvariantCulture);
        foreach (var slideBase in EnumerateMasterAndLayouts(master))
        {
            writer.WriteLine("- " + NavigateLinkMarkdownBuilder.ForSlideBase(slideBase, slideBase.DisplayName));
            foreach (var trigger in slideBase.GetAllTriggers())
            {
                // Trigger lines follow their slide base's own link, so each trigger is listed
                // under the master or layout it belongs to.
                writer.WriteLine("- " + TriggerNavigationMarkdownBuilder.BuildTriggerLinkMarkdown(
                    trigger,
                    slideBase.DisplayName,
                    null));
            }
        }

        // WriteLine leaves a newline after the last bullet, which TrimEnd removes. The text is
        // never empty because the master itself always yields a line.
        return writer.ToString().TrimEnd();
    }

    private static IEnumerable<ISlideBase> EnumerateMasterAndLayouts(IMasterSlide master)
    {
        // Yielding the master first puts its link at the head of the list, ahead of its layouts.
        yield return master;
        foreach (var layout in master.GetAllLayouts())
        {
            yield return layout;
        }
    }
}
