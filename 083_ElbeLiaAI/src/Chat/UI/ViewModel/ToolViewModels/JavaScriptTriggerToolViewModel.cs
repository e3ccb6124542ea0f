using System.Windows.Input;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using Zaldaren.Wpf.Icons;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers.Results;
using Resources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// The chat card of a JavaScript trigger: the script as it streams in, then the trigger it was
/// written to and the card's buttons (preview the slide, edit the trigger, restore this version,
/// copy the script). The card streams until it is activated; of the cards of one trigger only the
/// active one offers editing, the others offer to restore their version. Each card registers with
/// the tools' block service, which finds it by its tool call id.
/// </summary>
internal sealed class JavaScriptTriggerToolViewModel : MessageToolViewModelBase
{
    private string title;
    private string? javaScript;
    private string? actionName;
    private bool isActive;
    private bool isStreaming = true;
    private bool isPreviewActive;
    private ToolButtonViewModel? previewButton;
    private ToolButtonViewModel? editButton;
    private ToolButtonViewModel? restoreButton;

    public JavaScriptTriggerToolViewModel(JavaScriptTriggerToolResult toolResult, IStorylineContext storylineContext,
        JavaScriptTriggerToolViewModelService blockService, IUndoGroup? undoGroup = null)
        : base(storylineContext, undoGroup!)
    {
        Id = toolResult.Id;
        title = toolResult.Title ?? string.Empty;
        actionName = toolResult.ActionName;
        javaScript = toolResult.JavaScript;
        Message = toolResult.Message ?? string.Empty;
        SlideId = toolResult.SlideId;
        Trigger = toolResult.Trigger;
        isPreviewActive = toolResult.IsPreviewActive;
        streamingJsonParser.AddStreamingProperty(nameof(JavaScript), value => JavaScript = value);
        blockService.Register(this);
    }

    public override string Title => title;

    public ITriggerBase? Trigger { get; set; }

    public string? SlideId { get; set; }

    public string? JavaScript
    {
        get => javaScript;
        set
        {
            if (SetField(ref javaScript, value))
            {
                OnContentAdded();
            }
        }
    }

    public string? ActionName
    {
        get => actionName;
        set => SetField(ref actionName, value);
    }

    public bool IsActive
    {
        get => isActive;
        private set
        {
            if (SetField(ref isActive, value))
            {
                UpdateButtonVisibility();
            }
        }
    }

    public bool IsStreaming
    {
        get => isStreaming;
        private set
        {
            if (SetField(ref isStreaming, value))
            {
                UpdateButtonVisibility();
            }
        }
    }

    public bool IsPreviewActive
    {
        get => isPreviewActive;
        set
        {
            if (SetField(ref isPreviewActive, value))
            {
                UpdateButtonVisibility();
            }
        }
    }

    /// <summary>
    /// Gives the card the undo group of the tool's changes and the commands of its buttons.
    /// </summary>
    public void UpdateButtonCommands(IUndoGroup undoGroup, ICommand previewCommand, string previewToolTip,
        ICommand restoreCommand, ICommand editCommand, ICommand copyCommand)
    {
        UndoGroup = undoGroup;

        Buttons.Clear();
        RightButtons.Clear();
        previewButton = new ToolButtonViewModel(previewCommand, Resources.JavaScriptTriggerPreviewButtonText, previewToolTip, IconType.Preview);
        editButton = new ToolButtonViewModel(editCommand, Resources.JavaScriptTriggerEditButtonText, string.Empty, IconType.Edit);
        restoreButton = new ToolButtonViewModel(restoreCommand, Resources.JavaScriptTriggerRestoreButtonText, Resources.JavaScriptTriggerRestoreButtonToolTip, IconType.Restore);
        Buttons.Add(previewButton);
        Buttons.Add(editButton);
        Buttons.Add(restoreButton);
        RightButtons.Add(new ToolButtonViewModel(copyCommand, string.Empty, Resources.JavaScriptTriggerCopyToolTip, IconType.Copy) { ToolButtonStyle = true });
        UpdateButtonVisibility();
    }

    /// <summary>
    /// Streaming ends before the card becomes active, so the buttons never show a state between.
    /// </summary>
    public void Activate()
    {
        IsStreaming = false;
        IsActive = true;
    }

    public void Deactivate()
    {
        IsActive = false;
    }

    private void UpdateButtonVisibility()
    {
        if (previewButton != null)
        {
            previewButton.Visible = IsActive || IsStreaming;
        }

        if (editButton != null)
        {
            editButton.Visible = !IsPreviewActive && (IsActive || IsStreaming);
        }

        if (restoreButton != null)
        {
            restoreButton.Visible = !IsActive;
        }
    }
}
