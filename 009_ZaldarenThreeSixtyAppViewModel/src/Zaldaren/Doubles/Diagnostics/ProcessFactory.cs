using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Zaldaren.Doubles.Diagnostics;

/// <summary>
/// IProcessFactory over System.Diagnostics.Process. Create does not start the process.
/// </summary>
public sealed class ProcessFactory : IProcessFactory
{
    public IProcess Create(ProcessStartInfo startInfo) => new ProcessWrapper(new Process { StartInfo = startInfo });

    public IEnumerable<IProcess> Get(string processName) => Process.GetProcessesByName(processName).Select(process => (IProcess)new ProcessWrapper(process));
}
