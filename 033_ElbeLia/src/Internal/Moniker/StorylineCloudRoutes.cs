namespace ElbeLia.Internal.Moniker;

using System.Collections.Generic;

internal static class StorylineCloudRoutes
{
    public const string Host = "cloud";

    public static StorylineRoute NewProject { get; } = new(
        Resource: "project",
        Action: "new");

    public static StorylineRoute OpenProject { get; } = new(
        Resource: "project",
        Action: "open");

    public static StorylineRoute PublishProject { get; } = new(
        Resource: "project",
        Action: "publish");

    public static StorylineRoute TranslateProject { get; } = new(
        Resource: "project",
        Action: "translate");

    /// <summary>
    /// Lists the same routes the factory matches by hand; keep both in step when adding a route.
    /// </summary>
    public static IReadOnlyList<StorylineRoute> Supported { get; } =
    [
        NewProject,
        OpenProject,
        PublishProject,
        TranslateProject
    ];

    /// <summary>
    /// Routes that once existed and are honored with a "this link no longer works" message
    /// instead of the generic "update Storyline" one. None yet.
    /// </summary>
    public static IReadOnlyList<StorylineRoute> Retired { get; } = [];
}
