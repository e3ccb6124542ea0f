/*
 * Opens a named undo group, or turns off undo registration and returns an IDisposable for it.
 */
using System;
using Zaldaren.Undo;
namespace ElbeLia.Triggers.Internal.ViewModel;
/// <summary>
/// Stateless
/// </summary>
internal interface ITriggersUndoManager
{
    IUndoGroup BeginUndoGrouping(string actionName);
    IDisposable DisableUndoRegistration();
}
