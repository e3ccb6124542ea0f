using ElbeLia.AI.Analytics;
using System;

namespace ElbeLia.AI.Chat.Tools;

internal interface ITool
{
    /// <summary>
    /// The function name the model calls. Stable across renames of the implementing
    /// class, so set it explicitly with a <see cref="NameAttribute"/> on the class.
    /// </summary>
    string Name { get; }
    Type ArgType { get; }
    /// <summary>
    /// Settable, so the value can be assigned from outside the tool for analytics.
    /// </summary>
    string TaskType { get; set; }
    
    /// <summary>
    /// Null (as <see cref="ToolBase{T}"/> gives by default) means no override of TaskType.
    /// </summary>
    string TaskTypeOverride { get; }

    string TaskResourceType { get; set; }

    /// <summary>
    /// Telemetry-only response classification for ResponseDetail. Prefer keeping named (e.g., ScriptingResponse).
    /// </summary>
    ResponseType ResponseType { get; }

    /// <summary>
    /// Clears any state the tool keeps between calls.
    /// </summary>
    void Reset();
}
