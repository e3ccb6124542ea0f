using System.Collections.Generic;
using System.Diagnostics;

namespace Zaldaren.Doubles.Diagnostics;

/// <summary>
/// Creates and finds processes, replaceable in tests.
/// </summary>
public interface IProcessFactory
{
    IProcess Create(ProcessStartInfo startInfo);

    IEnumerable<IProcess> Get(string processName);
}
