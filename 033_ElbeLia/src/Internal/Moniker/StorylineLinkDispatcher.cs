/*
 * Turns a parsed moniker request into an action or null. Only requests parsed as links go further,
 * and only links whose host is exactly cloud reach the cloud resolver. Rejected requests are
 * logged and dropped, and a request with no moniker gives null without a log entry.
 */
namespace ElbeLia.Internal.Moniker;

using System;
using Serilog;

/// <summary>
/// Accepts parsed Storyline monikers and maps them to actions.
/// </summary>
internal sealed class StorylineLinkDispatcher : IStorylineLinkDispatcher
{
    private readonly StorylineCloudLinkResolver cloudLinkResolver;
    private readonly ILogger logger;

    public StorylineLinkDispatcher(StorylineCloudLinkResolver cloudLinkResolver, ILogger logger)
    {
        this.cloudLinkResolver = cloudLinkResolver;
        this.logger = logger;
    }

    public IStorylineLinkAction? Dispatch(StorylineMonikerRequest request)
    {
        switch (request.Result)
        {
            case StorylineMonikerResult.Link:
                // Parse sets Link whenever Result is Link, so the null-forgiving operator holds
                // for requests built by Parse.
                return this.DispatchLink(request.Link!);

            case StorylineMonikerResult.Rejected:
                this.logger.Warning(
                    "Ignoring a malformed storyline:// link: {Reason}",
                    request.RejectionReason);
                return null;

            case StorylineMonikerResult.None:
                return null;

            default:
                // Any value outside the three known results throws.
                throw new ArgumentOutOfRangeException(nameof(request));
        }
    }

    private IStorylineLinkAction? DispatchLink(Uri link)
    {
        // Ordinal and case-sensitive comparison against the cloud host.
        if (string.Equals(link.Host, StorylineCloudRoutes.Host, StringComparison.Ordinal))
        {
            return this.cloudLinkResolver.Resolve(link);
        }

        this.logger.Information(
            "Ignoring a storyline:// link with host {Host}",
            StorylineLinkLogging.Truncate(link.Host));
        return null;
    }
}
