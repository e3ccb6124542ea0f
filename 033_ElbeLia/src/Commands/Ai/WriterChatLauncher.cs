using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.Undo;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// The task and triggered-from request sent to writer chat.
/// </summary>
internal sealed record WriterChatRequest(string DisplayPrompt, string HiddenPrompt, string TriggeredFrom, string TaskType)
{
	/// <summary>
	/// A new record is built on every access, so callers never share an instance.
	/// </summary>
	public static WriterChatRequest InsertText => new WriterChatRequest(Properties.Resources.InsertTextWithWriterDisplayPrompt, Properties.Resources.InsertTextWithWriterHiddenPrompt, "menu_bar_ai_insert_text", "writer:generate");

	public static WriterChatRequest EditText => new WriterChatRequest(Properties.Resources.EditTextWithWriterDisplayPrompt, Properties.Resources.EditTextWithWriterHiddenPrompt, "menu_bar_ai_edit_text", "writer:edit");

	/// <summary>
	/// Same prompts and task type as EditText, differing only in the reported trigger source.
	/// </summary>
	public static WriterChatRequest EditTextFromToolbar => EditText with
	{
		TriggeredFrom = "floating_toolbar_ai_edit_text"
	};
}

/// <summary>
/// Shared entry point for the Writer — routes the prompt to writer chat.
/// </summary>
internal static class WriterChatLauncher
{
	/// <summary>
	/// Resource type reported when a writer task is tracked.
	/// </summary>
	private const string TaskResourceType = "text";

	/// <summary>
	/// Tries to launch the writer chat.
	/// </summary>
	/// <returns>True if chat launched, otherwise false.</returns>
	public static async Task<bool> TryLaunchAsync(IChatMessageService chatMessageService, WriterChatRequest request, object[] values, bool editingSlideText, Action focusChat)
	{
		// Any caller argument forces the window path, since chat cannot receive a text pane,
		// bounds or placeholder.
		if (!editingSlideText || HasCallerArguments(values) || !chatMessageService.IsDisplayingPrimaryLanguage || !chatMessageService.IsWriterAgency)
		{
			return false;
		}
		focusChat();
		// The launch is tracked before sending, so it is recorded even if sending later fails.
		chatMessageService.TrackAiTaskLaunched(request.TaskType, TaskResourceType, request.TriggeredFrom);
		await chatMessageService.SendChatMessageAsync(request.DisplayPrompt, request.HiddenPrompt, KnownAgent.Writer).ConfigureAwait(continueOnCapturedContext: true);
		return true;
	}

	/// <summary>
	/// True when the command was invoked with caller arguments (for example a text pane, string, or placeholder).
	/// </summary>
	internal static bool HasCallerArguments(object[] values)
	{
		// A null argument array counts as no caller arguments.
		if (values == null)
		{
			return false;
		}
		// Any single matching value is enough; other argument types are ignored.
		return values.Any((object value) => value is string || value is RectangleF || value is Zaldaren.Text.Forms.TextPane || value is IUndoGroup || value is IPlaceholder);
	}
}
