using System;

namespace ElbeLia.Agent.Transport;

/// <summary>
/// A way for an agent to reach the authoring host (in process, a named pipe, or MCP over local
/// HTTP). The module starts every registered transport; one that can't start stays stopped.
/// </summary>
internal interface IAuthoringAgentTransport : IDisposable
{
    void TryStart();

    void Stop();
}
