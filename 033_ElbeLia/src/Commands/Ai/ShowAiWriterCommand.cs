/*
 * Opens the AI writer for selected slide text or notes. Execution first asks WriterChatLauncher to
 * route the edit request to the side-panel chat. Only when that is refused does it open the
 * floating writer window, anchored to passed bounds or the cursor. OnUpdate and ToolTipTitle share
 * the selection and chat-language checks, so a disabled command shows its reason in the tooltip.
 */
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.Ai.Writer.View;
using ElbeLia.Engagement;
using ElbeLia.Forms;
using ElbeLia.Shapes.Controls.Tables;
using Autofac;

namespace ElbeLia.Commands.Ai;

internal class ShowAiWriterCommand : AsyncBaseCommand
{
	private IChatMessageService chatMessageService;

	public override string Text => Properties.Resources.ShowAiWriterCommandText;

	public override string ToolTipTitle
	{
		get
		{
			// Swaps in the disabled-chat message in exactly the case where OnUpdate also disables
			// the command.
			if (!IsWriterChatHidden)
			{
				return Properties.Resources.ShowAiWriterCommandToolTip;
			}
			return AI.Properties.Resources.AiChatDisabledMessage;
		}
	}

	/// <summary>
	/// First selected text box that is not a table when exactly one shape is selected, or null.
	/// </summary>
	protected static IShape SingleSelectedShape
	{
		get
		{
			if (SlideView?.Stage?.SelectedCount == 1)
			{
				// Yields null when the single selected shape is not a text box or is a table, so
				// callers see no usable shape.
				return SlideView.Stage.ActiveSlideBase.SelectedShapes.OfType<ITextBoxBase>().FirstOrDefault((ITextBoxBase s) => s is not ITableShape);
			}
			return null;
		}
	}

	/// <summary>
	/// True when slide text is being edited and the assistant is available,
	/// but chat is not in the primary language while the writer agency is on.
	/// </summary>
	protected bool IsWriterChatHidden
	{
		get
		{
			if (EditingSlideText)
			{
				IFeature aiAssistantSubscription = Features.AiAssistantSubscription;
				if (FeatureExtensions.IsAvailable(aiAssistantSubscription) && !ChatMessageService.IsDisplayingPrimaryLanguage)
				{
					return ChatMessageService.IsWriterAgency;
				}
			}
			return false;
		}
	}

	private static bool CanInlineEditSelected => SingleSelectedShape?.CanInlineEdit ?? false;

	/// <summary>
	/// True if a placeholder shape on a master slide or layout is selected.
	/// </summary>
	private static bool IsPlaceholderSelected
	{
		get
		{
			if (SingleSelectedShape is IPlaceholderShape)
			{
				ISlideBase slide = SingleSelectedShape?.Slide;
				if (slide is IMasterSlide || slide is ILayout)
				{
					return true;
				}
			}
			return false;
		}
	}

	private static bool EditingSlideText
	{
		get
		{
			if (View == Zaldaren.Design.UI.ViewType.Slide)
			{
				return !FormatterContext.EditingNotes;
			}
			return false;
		}
	}

	/// <summary>
	/// Resolved from the container on first access and cached in the field for later calls.
	/// </summary>
	private IChatMessageService ChatMessageService => chatMessageService ?? (chatMessageService = ContainerFactoryBase.Container.Resolve<IChatMessageService>());

	public ShowAiWriterCommand()
	{
		Events |= (ProjectEvent)0x2100102;
		base.Visible = FeatureExtensions.IsAvailable(Features.AiAssistantSubscription);
	}

	internal static async Task ShowAiWriterAsync(IShape shape, string initialPrompt = null)
	{
		// The shape center goes from stage to client to screen coordinates. The in-place editor
		// control is cast to TextPane, so an active editor of another type makes this cast throw.
		Point locationInStage = SlideView.Stage.StageToClient(Point.Round(shape.Location.Center()));
		Point screenLocation = SlideView.Stage.PointToScreen(locationInStage);
		await AiWriterWindow.ShowWindowAsync(MainForm.Handle, (Zaldaren.Text.Forms.TextPane)SlideView.InplaceEditor.Control, screenLocation, initialPrompt).ConfigureAwait(continueOnCapturedContext: true);
	}

	internal static async Task ShowAiWriterAsync(Zaldaren.Text.Forms.TextPane textPane, string initialPrompt = null)
	{
		Point screenLocation = SlideView.Stage.PointToScreen(SlideView.Stage.ClientRectangle.Center());
		await AiWriterWindow.ShowWindowAsync(MainForm.Handle, textPane, screenLocation, initialPrompt).ConfigureAwait(continueOnCapturedContext: true);
	}

	protected override async Task OnExecuteAsync(params object[] values)
	{
		if (!EngagementWindow.ShowWindowIfFeatureUnavailable(Zaldaren.Configuration.Subscriptions.SubscriptionFeatures.AiAssistant))
		{
			return;
		}
		// The chat route is refused when slide text is not being edited, or when any caller
		// argument such as a prompt, bounds or pane is passed. It is also refused when the chat
		// language is not primary or the writer agency is off. Only then does the floating window
		// open.
		if (!(await TryLaunchWriterChatAsync(WriterChatRequest.EditTextFromToolbar, values).ConfigureAwait(continueOnCapturedContext: true)))
		{
			string initialPrompt = ExtractInitialPrompt(values);
			// With null values or no TextPane argument, the in-place editor control is used.
			Zaldaren.Text.Forms.TextPane textPane = values?.OfType<Zaldaren.Text.Forms.TextPane>().FirstOrDefault() ?? (Zaldaren.Text.Forms.TextPane)SlideView.InplaceEditor.Control;
			// For bounds X=10, Y=20, W=100, H=40 the anchor is the center (60, 40), rounded and
			// then mapped from stage to client to screen.
			RectangleF? bounds = ExtractBounds(values);
			// Without bounds to anchor to, the window opens at the current mouse position.
			Point screenLocation = bounds.HasValue ? SlideView.Stage.PointToScreen(SlideView.Stage.StageToClient(Point.Round(new PointF(bounds.Value.X + bounds.Value.Width / 2f, bounds.Value.Y + bounds.Value.Height / 2f)))) : System.Windows.Forms.Cursor.Position;
			await AiWriterWindow.ShowWindowAsync(MainForm.Handle, textPane, screenLocation, initialPrompt).ConfigureAwait(continueOnCapturedContext: true);
		}
	}

	protected override void OnUpdate()
	{
		base.Visible = FeatureExtensions.IsAvailable(Features.AiAssistantSubscription);
		// Enabled only when no master or layout placeholder is selected, a single inline-editable
		// text box is selected or notes are being edited, and writer chat is not hidden.
		base.Enabled = !IsPlaceholderSelected && (CanInlineEditSelected || FormatterContext.EditingNotes) && !IsWriterChatHidden;
	}

	/// <summary>
	/// Tries to launch the writer chat.
	/// </summary>
	/// <returns>True if chat launched, otherwise false.</returns>
	protected Task<bool> TryLaunchWriterChatAsync(WriterChatRequest request, object[] values)
	{
		// The focus callback runs only once the launcher accepts the request, just before the task
		// is tracked and the message is sent.
		return WriterChatLauncher.TryLaunchAsync(ChatMessageService, request, values, EditingSlideText, delegate
		{
			((exMainForm)(object)MainForm).FocusRightSidePanel(Command.GetCommand<SidePanelAiChatCommand>());
		});
	}

	protected static string ExtractInitialPrompt(object[] values)
	{
		return values?.OfType<string>().FirstOrDefault();
	}

	protected static RectangleF? ExtractBounds(object[] values)
	{
		// Projecting to nullable lets FirstOrDefault return null when no rectangle is passed,
		// instead of an empty RectangleF.
		return values?.OfType<RectangleF>().Select((RectangleF r) => (RectangleF?)r).FirstOrDefault();
	}
}
