using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// The assistant's bubble of one turn: the answer as it streams in, what the assistant is doing meanwhile,
/// and the cards of the tools it ran.
/// </summary>
internal sealed class AssistantBubbleViewModel : ChatBubble
{
    private string activityText;
    private bool isResponding;
    private IReadOnlyCollection<string> streamingInlineTagNames = [];

    public AssistantBubbleViewModel()
    {
        ToolViewModels.CollectionChanged += (_, _) => NotifyPropertyChanged(nameof(ToolModelVisible));
    }

    public ObservableCollection<IToolViewModel> ToolViewModels { get; } = new();

    public bool ToolModelVisible => ToolViewModels.Any(toolViewModel => toolViewModel.DisplayToolView);

    /// <summary>
    /// What the assistant does now (thinking, running a tool ...), or null when it shows nothing.
    /// </summary>
    public string ActivityText
    {
        get => activityText;
        set
        {
            if (SetField(ref activityText, value))
            {
                NotifyPropertyChanged(nameof(HasActivity));
            }
        }
    }

    public bool HasActivity => !string.IsNullOrEmpty(ActivityText);

    /// <summary>
    /// True while the answer of this turn is still coming.
    /// </summary>
    public bool IsResponding
    {
        get => isResponding;
        set => SetField(ref isResponding, value);
    }

    /// <summary>
    /// The inline tags (such as audio) the markdown viewer draws; a tag of these that is still open while the
    /// answer streams is held back from the display until it is closed.
    /// </summary>
    public void SetStreamingInlineTagNames(IReadOnlyCollection<string> tagNames)
    {
        streamingInlineTagNames = tagNames ?? [];
        NotifyPropertyChanged(nameof(Message));
    }

    protected override string TransformMessageForDisplay(string value)
    {
        value ??= string.Empty;
        if (!IsResponding)
        {
            return value;
        }

        foreach (var tagName in streamingInlineTagNames)
        {
            var open = value.LastIndexOf("<" + tagName, System.StringComparison.OrdinalIgnoreCase);
            if (open >= 0 && value.IndexOf(">", open, System.StringComparison.Ordinal) < 0)
            {
                value = value.Substring(0, open);
            }
        }

        return value;
    }
}
