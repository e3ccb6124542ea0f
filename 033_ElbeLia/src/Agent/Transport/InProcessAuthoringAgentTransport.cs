/*
 * Satisfies IAuthoringAgentTransport with no listener: TryStart only checks the feature flag and
 * logs which state applies, and Stop and Dispose have nothing to release.
 */
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Agent.Transport;

/// <summary>
/// In-process authoring agent transport.
/// No network listener is started.
/// </summary>
internal sealed class InProcessAuthoringAgentTransport : IAuthoringAgentTransport
{
    private static readonly ILogger Logger = Loggers.AuthoringAgent;

    public void TryStart()
    {
        // The feature check here goes through Features directly rather than through an injected
        // service.
        if (!Features.AuthoringAgentAutomation.IsAvailable())
        {
            Logger.LogInformation("Authoring agent transport skipped (feature unavailable).");
            return;
        }

        Logger.LogInformation("Authoring agent in-process transport active (no network listeners).");
    }

    public void Stop()
    {
    }

    public void Dispose()
    {
    }
}
