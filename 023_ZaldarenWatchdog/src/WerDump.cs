using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace Zaldaren.Watchdog;

/// <summary>
/// A Windows Error Reporting .dmp file and whether it is complete.
/// </summary>
internal sealed record WerDump(FileInfo File, bool IsComplete);
