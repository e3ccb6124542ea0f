using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Tools;
using Zaldaren.Design.UI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// One card for the results of the tools of a turn that group their results (shapes, triggers, quiz
/// questions ...): a row per item, the failed ones marked, under a title that counts them.
/// </summary>
internal sealed class GroupedResultToolViewModel : ToolViewModelBase, IGroupedResultToolViewModel
{
    private readonly IToolGroupedResult firstResult;

    public GroupedResultToolViewModel(IToolGroupedResult toolResult, IStorylineContext storylineContext, IUndoGroup undoGroup)
        : base(storylineContext, undoGroup)
    {
        firstResult = toolResult;
        AddItems(toolResult);
    }

    public ObservableCollection<GroupedResultItemViewModel> Items { get; } = new();

    public override string Title => firstResult.GetToolBlockTitle(Items.Count);

    public Task AddToolResultAsync(IToolResult toolResult)
    {
        if (toolResult is IToolGroupedResult groupedResult)
        {
            AddItems(groupedResult);
        }

        return Task.CompletedTask;
    }

    private void AddItems(IToolGroupedResult groupedResult)
    {
        foreach (var item in groupedResult.Results ?? [])
        {
            Items.Add(new GroupedResultItemViewModel
            {
                Title = item.Title,
                Description = item.IsSuccess ? item.Description : item.ErrorMessage ?? item.Description,
                IsFailure = !item.IsSuccess,
            });
        }

        NotifyPropertyChanged(nameof(Title));
    }
}
