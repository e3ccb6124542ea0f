/*
 * Opens the cloud project named by a link's id query parameter. The factory reads the id with
 * GetProjectId before it builds this action. Run hides the splash, asks the lazily created opener
 * for a local file path and, if one comes back, runs the open command with that path. The path is
 * then kept so that follow-up actions can check through IsProjectOpen whether the current project
 * is still the one this action opened.
 */
namespace ElbeLia.Internal.Moniker;

using System;
using System.Collections.Specialized;
using System.Web; // System.Web.HttpUtility
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using Zaldaren.Windows.Forms;

internal sealed class OpenCloudProjectLinkAction : IStorylineLinkAction
{
    internal const string ProjectIdParameter = "id";

    private string? openedFilePath;
    private readonly ICommandRegistry commandRegistry;
    private readonly Lazy<CloudProjectOpener> cloudProjectOpener;
    private readonly ISplash splash;

    public StorylineLinkTiming Timing => StorylineLinkTiming.UiReady;

    internal string ProjectId { get; }

    /// <summary>
    /// False until Run has opened a path, and false again once another file becomes current; the
    /// file names are compared ignoring case.
    /// </summary>
    internal bool IsProjectOpen => this.openedFilePath is not null &&
                                   string.Equals(
                                       ProjectFile.Current?.FileName,
                                       this.openedFilePath,
                                       StringComparison.OrdinalIgnoreCase);

    public OpenCloudProjectLinkAction(
        string projectId,
        ICommandRegistry commandRegistry,
        Lazy<CloudProjectOpener> cloudProjectOpener,
        ISplash splash)
    {
        this.ProjectId = projectId;
        this.commandRegistry = commandRegistry;
        this.cloudProjectOpener = cloudProjectOpener;
        this.splash = splash;
    }

    public void Run()
    {
        this.splash.Hide();

        string? projectFilePath = this.cloudProjectOpener.Value.GetProjectFilePathToOpen(this.ProjectId);
        if (projectFilePath is not null)
        {
            this.commandRegistry.GetCommand<OpenCommand>().Execute(projectFilePath);
            this.openedFilePath = projectFilePath;
        }
    }

    internal static string? GetProjectId(Uri link)
    {
        NameValueCollection query = HttpUtility.ParseQueryString(link.Query);
        string[]? values = query.GetValues(ProjectIdParameter);
        // The id counts only if it appears exactly once and passes the project-id check; a missing
        // id, ?id=a&id=b or an invalid id all give null.
        return values is [var value] &&
               CloudProjectPaths.IsValidProjectId(value)
            ? value
            : null;
    }
}
