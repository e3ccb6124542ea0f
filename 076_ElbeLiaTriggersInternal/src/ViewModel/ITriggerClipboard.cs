/*
 * Copies the selected triggers and pastes either whole triggers or only conditions.
 * IsPasteButtonEnabled reports both flags together, and WhenClipboardUpdated signals changes.
 */
using System;
using System.Reactive;
using Zaldaren.Design;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerClipboard : IPasteHandler, ICopyHandler
{
    (bool Paste, bool PasteConditions) IsPasteButtonEnabled { get; }
    IObservable<Unit> WhenClipboardUpdated { get; }
    bool CanPasteConditions();
    void CopySelected();
    void Paste();
    void PasteConditions();
}
