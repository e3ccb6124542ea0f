/*
 * Returns the text of a shape found by id as numbered lines for the chat model. For text boxes,
 * the plain text is split into non-blank trimmed lines. Any other shape gets its alt text as
 * exactly one line. Every line is cut to the current agent's context text limit when that limit is
 * turned on.
 */
using System.ComponentModel;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools.Shapes.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Autofac;
using Zaldaren.Undo;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Shapes;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

[Description("Gets the full text content from a shape or object on a slide. Use the object's Id from the slide context. For text shapes returns the text as an array of lines of text; for images and other non-text objects returns alt text as an array of length 1.")]
sealed class GetShapeTextTool : SyncToolBase<Tools.Args.GetShapeTextArgs>
{
    private IAgencyManager agencyManager;
    /// <summary>
    /// Resolved from the container on first use and cached. A null resolution is retried on the
    /// next access.
    /// </summary>
    private IAgencyManager AgencyManager => agencyManager ?? (agencyManager = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IAgencyManager>());
    private readonly ProjectModelHelper projectModelHelper;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public override string TaskTypeOverride => "audiosync:generate";

    public GetShapeTextTool(ProjectModelHelper projectModelHelper)
    {
        this.projectModelHelper = projectModelHelper;
    }
    protected override IToolResult Execute(string toolCallId, Tools.Args.GetShapeTextArgs args, IUndoGroup undoGroup)
    {
        var shape = projectModelHelper.GetShapeFromId(args.ObjectId);
        if (shape == null)
        {
            return ToolResult.FailureShapeNotFound(args.ObjectId);
        }

        // Text boxes use PlainText and other shapes use AltText, with null treated as empty. The
        // cast is repeated below to choose the result shape.
        string text = shape is ITextBoxBase textBox ? textBox.PlainText ?? string.Empty : shape.AltText ?? string.Empty;

        if (shape is ITextBoxBase textBoxBase)
        {
            // Splitting on '\n' and trimming also removes a trailing '\r'. Indices are assigned
            // after blank lines are filtered out, so "A\n\n  B " yields [{0,"A"},{1,"B"}] with
            // LineCount 2.
            var lines = text.Split('\n')
                .Select(s => s.Trim())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Select((s, index) => new { Index = index, Text = Truncate(s) })
                .ToArray();
            // For a non-text shape, one line is returned even when the alt text is empty, so
            // LineCount is always 1 there.
            return ToolResult.Success(new { LineCount = lines.Length, Lines = lines, ObjectId = args.ObjectId, ObjectName = shape.DisplayName }, null);
        }
        // For non-text shapes (e.g. images), return alt text as a single-element list
        return ToolResult.Success(new { LineCount = 1, Lines = new[] { new { Index = 0, Text = Truncate(text) } }, ObjectId = args.ObjectId, ObjectName = shape.DisplayName }, null);
    }

    /// <summary>
    /// Leaves the text whole when limiting is off, when the limit is negative, or when the text is
    /// shorter than the limit. With a limit of 100, a 250-character line keeps its first 100
    /// characters.
    /// </summary>
    private string Truncate(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        // A missing manager or agent counts as limiting turned off, and a missing limit counts as
        // 0.
        var limitText = AgencyManager?.CurrentAgent?.LimitTextInContext == true;
        var textLimit = AgencyManager?.CurrentAgent?.TextLimitInContext ?? 0;
        if (!limitText || textLimit < 0 || text.Length < textLimit)
        {
            return text;
        }
        return text.Substring(0, textLimit);
    }
}
