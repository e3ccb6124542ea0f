/*
 * Splits a link's path into a resource and an action at the first slash, so /project/open becomes
 * project and open.
 */
namespace ElbeLia.Internal.Moniker;

using System;

public readonly record struct StorylineRoute(
    string Resource,
    string Action)
{
    public static StorylineRoute FromUri(Uri link)
    {
        string path = link.AbsolutePath;

        // Trim at most one slash at each end.
        path = path.StartsWith('/') ? path[1..] : path;
        path = path.EndsWith('/') ? path[..^1] : path;

        int separator = path.IndexOf('/');
        // Anything after the first slash stays in Action: /a/b/c gives a and b/c, and a path
        // without a slash gives an empty action.
        return separator < 0
            ? new StorylineRoute(path, string.Empty)
            : new StorylineRoute(path[..separator], path[(separator + 1)..]);
    }
}
