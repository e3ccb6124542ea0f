/*
 * Keeps one note in memory; SetNote stores null as empty, so only ClearNote makes GetNote return
 * null.
 */
namespace ElbeLia.AI.Chat;

internal sealed class HiddenNoteService : IHiddenNoteService
{
    private string? note;

    public string? GetNote() => note;

    public void SetNote(string content) => note = content ?? string.Empty;

    public void ClearNote() => note = null;
}
