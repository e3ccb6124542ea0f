using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using System.Globalization;
using System;

namespace ElbeLia.AI.Chat.Tools;

internal abstract class ToolBase<T>
{
    /// <summary>
    /// The class name is the tool name, so renaming a tool class changes the name it is known by.
    /// </summary>
    public string Name => this.GetType().Name;

    public Type ArgType => typeof(T);

    public string? TaskType { set; get; }

    /// <summary>
    /// Override by derived tool classes to provide a specific TaskType string to send to the API.
    /// Returned value is stored into <see cref="TaskType" /> when the tool is executed.
    /// The default implementation returns null which means the generic tool-based value will be used.
    /// </summary>
    public virtual string? TaskTypeOverride => null;

    public string? TaskResourceType { set; get; }

    /// <summary>
    /// Gets the <see cref="ResponseType"/> for the tool
    /// </summary>
    public abstract ResponseType ResponseType { get; }

    /// <summary>
    /// Optional reporter for user-visible chat progress emitted while the tool is executing.
    /// </summary>
    protected IProgress<ChatActivity>? ActivityReporter { get; set; }

    /// <summary>
    /// Derived tools that keep state between calls override this to clear it; the base keeps
    /// nothing.
    /// </summary>
    public virtual void Reset()
    {
        // Necessary to implement if you have an accumulator
    }

    protected bool SetProperty<TPropertyType>(TPropertyType value, Action<TPropertyType> setter, Func<bool>? canSet = null) =>
        ProjectModelHelper.SetProperty(value, setter, canSet);

    protected TValue GetNullableValue<TValue>(TValue? nullableType) where TValue : struct =>
        ProjectModelHelper.GetNullableValue(nullableType);

    /// <summary>
    /// Invariant culture keeps the failure text the same whatever the user's locale.
    /// </summary>
    protected IToolResult GetDeserializationFailureResult(string errorMessage) =>
        ToolResult.Failure(string.Format(CultureInfo.InvariantCulture,
            "The args appear invalid, please check the schema and try again: {0}.", errorMessage));

    /// <summary>
    /// Without an argument, reports the generic working message; with no reporter set, nothing is
    /// reported.
    /// </summary>
    protected void ReportChatActivity(string? activityMessage = null) =>
        ActivityReporter?.Report(new ChatActivity(
            ChatActivityKind.ExecutingTool,
            activityMessage ?? Resources.AiChatActivityWorking));
}
