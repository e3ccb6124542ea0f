/*
 * Decides whether undo or redo is held back during a translation run. An entry is held when the
 * run's languages include the language of the next undo or redo entry. The formatter's undo
 * binding must also be absent, unable to undo or redo, or the project itself. The parameterless
 * methods read the run and state from the container and static providers, then pass them to the
 * internal overloads.
 */
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using ElbeLia;
using Zaldaren.Translation;
using Autofac;

namespace ElbeLia.Localization;

internal static class TranslationUndoGate
{
    /// <summary>
    /// ResolveOptional returns null when no tracker is registered, and with no run nothing is held.
    /// </summary>
    private static TranslationProgressSnapshot CurrentRun =>
        ContainerFactoryBase.Container.ResolveOptional<ITranslationProgressTracker>()?.Current;

    /// <summary>
    /// For example, a run over two target languages holds an entry tagged with either of them. A
    /// null entry, or one with no language, is not held.
    /// </summary>
    public static bool Holds(
        TranslationProgressSnapshot run,
        Zaldaren.Undo.IUndoGroupContext nextEntry) =>
        run is not null &&
        nextEntry?.Language is { } language &&
        run.Languages.Any(target => Equals(target, language));

    public static bool HoldsUndo()
    {
        var run = CurrentRun;
        return HoldsUndo(
            run,
            FormatterContext.UndoRedoBinding,
            ProjectProvider.Current,
            ProjectProvider.Current?.UndoManager?.NextUndoContext);
    }

    public static bool HoldsRedo()
    {
        var run = CurrentRun;
        return HoldsRedo(
            run,
            FormatterContext.UndoRedoBinding,
            ProjectProvider.Current,
            ProjectProvider.Current?.UndoManager?.NextRedoContext);
    }

    /// <summary>
    /// A separate binding that can still undo means the gate does not hold, even during a run.
    /// </summary>
    internal static bool HoldsUndo(
        TranslationProgressSnapshot run,
        Zaldaren.Model.IUndoRedo undoRedoBinding,
        Zaldaren.Model.IUndoRedo project,
        Zaldaren.Undo.IUndoGroupContext nextEntry) =>
        (undoRedoBinding is null || !undoRedoBinding.CanUndo || ReferenceEquals(undoRedoBinding, project)) &&
        Holds(run, nextEntry);

    /// <summary>
    /// Same rule as HoldsUndo, checked against CanRedo.
    /// </summary>
    internal static bool HoldsRedo(
        TranslationProgressSnapshot run,
        Zaldaren.Model.IUndoRedo undoRedoBinding,
        Zaldaren.Model.IUndoRedo project,
        Zaldaren.Undo.IUndoGroupContext nextEntry) =>
        (undoRedoBinding is null || !undoRedoBinding.CanRedo || ReferenceEquals(undoRedoBinding, project)) &&
        Holds(run, nextEntry);
}
