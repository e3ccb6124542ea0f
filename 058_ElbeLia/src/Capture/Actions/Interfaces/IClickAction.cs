/*
 * Click action that sets its background image frame from an optional editor and an optional
 * previous action.
 */
using Zaldaren.Capture.Recording;

namespace ElbeLia.Capture.Actions.Interfaces;

public interface IClickAction : IAction
{
    void SetBackgroundImageFrame(IFlashbackEditor? editor, IAction? previousAction);
}
