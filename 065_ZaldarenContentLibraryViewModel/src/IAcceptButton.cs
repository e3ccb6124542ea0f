/*
 * Accept button view model: display text, fill colors for the normal, disabled, hover and down
 * states, text color, enabled and padlock flags, and the Execute action.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Drawing;

public interface IAcceptButton : IUpdateable
{
    string DisplayText { get; }
    Color NormalFillColor { get; }
	Color DisabledFillColor { get; }
	Color HoverFillColor { get; }
	Color DownFillColor { get; }

	Color ForeColor { get; }
	bool Enabled { get; }
	bool IsPadlockVisible { get; }

    void Execute();
}
