/*
 * Sorts command-line arguments into no moniker, a rejected moniker or a storyline link. Parse and
 * the shared None instance are the only producers. Because the constructor is private, Link is set
 * only for the Link result and RejectionReason is set only for Rejected.
 */
namespace ElbeLia.Internal.Moniker;

using System;
using System.Collections.Generic;

public sealed class StorylineMonikerRequest
{
    public StorylineMonikerResult Result { get; }

    public StorylineMonikerRejectionReason RejectionReason { get; }

    public Uri? Link { get; }

    private StorylineMonikerRequest(
        StorylineMonikerResult result,
        StorylineMonikerRejectionReason rejectionReason,
        Uri? link)
    {
        this.Result = result;
        this.RejectionReason = rejectionReason;
        this.Link = link;
    }

    public static StorylineMonikerRequest Parse(IReadOnlyList<string> args)
    {
        if (args == null || args.Count == 0 || !IsMonikerArgument(args[0]))
        {
            return StorylineMonikerRequest.None;
        }

        // A moniker followed by any other argument is rejected as a whole, not partly used.
        if (args.Count != 1)
        {
            return Reject(StorylineMonikerRejectionReason.MultipleArguments);
        }

        // storyline:foo passes the prefix test but parses with an empty host, so it is rejected as
        // invalid.
        if (!Uri.TryCreate(args[0], UriKind.Absolute, out var link) ||
            !string.Equals(link.Scheme, "storyline", StringComparison.OrdinalIgnoreCase) ||
            link.Host.Length == 0)
        {
            return Reject(StorylineMonikerRejectionReason.InvalidUri);
        }

        return new StorylineMonikerRequest(
            StorylineMonikerResult.Link,
            StorylineMonikerRejectionReason.None,
            link);
    }

    private static bool IsMonikerArgument(string arg) =>
        arg != null && arg.StartsWith("storyline:", StringComparison.OrdinalIgnoreCase);

    private static StorylineMonikerRequest Reject(StorylineMonikerRejectionReason reason) =>
        new(
            StorylineMonikerResult.Rejected,
            reason,
            null);

    public static StorylineMonikerRequest None { get; } = new(
        StorylineMonikerResult.None,
        StorylineMonikerRejectionReason.None,
        null);
}
