using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.AI;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// Generates a new quiz question from the editor ribbon and opens the AI question dialog.
/// </summary>
internal sealed class RibbonAiAddQuestionCommand : RibbonAiAssistantBaseCommand
{
  /// <inheritdoc />
  public override string Text => Properties.Resources.RibbonAiAddQuestionCommandText;

  /// <inheritdoc />
  public override string ToolTipTitle
  {
    get
    {
      // A disabled command explains why: an unsupported language gets the chat-disabled message,
      // anything else the generic disabled tip.
      if (!Enabled)
      {
        return IsSupportedForCurrentLanguage
                 ? Properties.Resources.RibbonAiAddQuestionCommandToolTipDisabled
                 : ElbeLia.AI.Properties.Resources.AiChatDisabledMessage;
      }

      return Properties.Resources.RibbonAiAddQuestionCommandToolTip;
    }
  }

  /// <inheritdoc />
  protected override string BeginWorkflowDisplayPrompt => Properties.Resources.GenerateQuestionDisplayPrompt;

  /// <inheritdoc />
  protected override string BeginWorkflowHiddenPrompt => Properties.Resources.GenerateQuestionHiddenPrompt;

  /// <inheritdoc />
  protected override KnownAgent KnownAgent => KnownAgent.QuizAssistant;

  /// <inheritdoc />
  protected override string TaskType => "question:generate";

  /// <inheritdoc />
  protected override string TaskResourceType => "question";

  /// <inheritdoc />
  protected override string TriggeredFrom => "menu_bar_ai_question";

  /// <summary>
  /// Initializes a new instance of the <see cref="RibbonAiAddQuestionCommand"/> class.
  /// </summary>
  public RibbonAiAddQuestionCommand()
  {
    // Access key used for this command on the ribbon.
    QuickAccessKey = "MK";
    Image = SR.GetSharedImage(SharedImages.NewQuiz);
    // Added to the base events so the enabled state is rechecked when the slide changes.
    Events |= ProjectEvent.CurrentSlideChanged;
  }

  /// <inheritdoc />
  protected override void OnUpdate()
  {
    base.OnUpdate();
    // Narrows the base result; the command stays disabled while no slide is current.
    Enabled &= ProjectProvider.CurrentSlide is not null;
  }
}
