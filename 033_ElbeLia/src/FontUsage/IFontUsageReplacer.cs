/*
 * Declares two replacement operations, one across the whole project and one for a single usage
 * with its font source, both given an undo manager.
 */
using Zaldaren.Design;
using Zaldaren.Undo;

namespace ElbeLia.FontUsage;

internal interface IFontUsageReplacer
{
    void ReplaceAll(IProject project, string oldFontName, string newFontName, IUndoManager undoManager);

    void ReplaceUsage(
        FontUsage usage,
        IFontSource fontSource,
        IProject project,
        string oldFontName,
        string newFontName,
        IUndoManager undoManager);
}
