/*
 * A banner with a visibility flag, text and a button.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using Zaldaren.Windows.Forms.ViewModel;

public interface IMarquee
{
	bool Visible { get; }
	string Text { get; }
	IButton Button { get; }
}
