namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

/// <summary>
/// Stores generated question iterations, keyed by a unique identifier.
/// </summary>
internal sealed class QuestionIterationHistoryService
{
    /// <summary>
    /// The dictionary is concurrent, so adds and lookups may arrive from different threads;
    /// enumeration over Values gives a snapshot-style view that tolerates concurrent changes.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<System.Guid, QuestionIterationHistoryData> historyItems = new();

    /// <summary>
    /// Adds a new history item to the history dictionary and assigns it a new unique identifier.
    /// </summary>
    /// <param name="historyData">A history data instance containing state of a generated question.</param>
    /// <returns>A unique identifier associated with the history item.</returns>
    public System.Guid AddHistoryItem(QuestionIterationHistoryData historyData)
    {
        // A fresh Guid per call means the same data added twice gets two separate entries.
        System.Guid id = System.Guid.NewGuid();

        historyItems[id] = historyData;

        return id;
    }

    /// <summary>
    /// <para>Gets a specific history item based on its unique identifier.</para>
    /// <para>Returns null if the identifier has no associated historical question iteration.</para>
    /// </summary>
    /// <param name="questionIterationGuid">The identifier of the history item.</param>
    public QuestionIterationHistoryData GetHistoryItem(System.Guid questionIterationGuid)
    {
        // TryGetValue leaves foundData null when the id is unknown or was removed by Reset, which
        // is the null the summary promises.
        historyItems.TryGetValue(questionIterationGuid, out QuestionIterationHistoryData? foundData);

        return foundData;
    }

    public void NotifyQuestionGenerated()
    {
        // Every stored iteration's view model is told, not only the latest one.
        foreach (QuestionIterationHistoryData historyItem in historyItems.Values)
        {
            historyItem.ViewModel.NotifyQuestionGenerated();
        }
    }

    /// <summary>
    /// Clears the stored history.
    /// </summary>
    public void Reset()
    {
        historyItems.Clear();
    }
}
