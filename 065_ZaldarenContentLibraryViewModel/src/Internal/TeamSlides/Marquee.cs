/*
 * Marquee that is always visible and carries the text and button given to its constructor.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class Marquee : IMarquee
{
	public bool Visible => true;
	public string Text { get; }
	public IButton Button { get; }

	public Marquee(string text, IButton button)
	{
		Text = text;
		Button = button;
	}
}
