namespace ElbeLia.AI.Chat;

/// <summary>
/// A hidden scratchpad the model can read and write from the system message, surviving history clear.
/// The content is an ordinary user message, not instructions.
/// </summary>
internal interface IHiddenNoteService
{
    string GetNote();

    /// <summary>
    /// Replaces the whole note rather than appending to it.
    /// </summary>
    void SetNote(string content);

    void ClearNote();
}
