/*
 * A diagnostics logger that also keeps its network-failure messages and can clear them.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IDiagnosticsLogManager : IDiagnosticsLogger
    {
        IEnumerable<NetworkFailureLogMessage> Messages { get; }

        void ClearMessages();
    }
}
