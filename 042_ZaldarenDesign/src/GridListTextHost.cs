/*
 * Hosts text editing for a text control with spell checking turned on. It supplies its own editor
 * and raises events before and after showing the context menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Model.Text;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design;

public sealed class GridListTextHost : TextHost
{
	private readonly ITextEditor textEditor;

	public GridListTextHost(ITextControl textControl)
		: base((ITextEditor)null)
	{
		// The base class receives no editor; the TextEditor override returns this one instead,
		// which needs this host as an argument.
		this.textEditor = new TextEditor(textControl, this);

		textControl.SpellCheckEnabled = true;
	}

	protected override ITextEditor TextEditor => textEditor;

	public event EventHandler<TypedEventArgs<ITextEditor>> BeforeShowContextMenu;
	public event EventHandler<TypedEventArgs<ITextEditor>> AfterShowContextMenu;

	public override void ShowContextMenu(ITextRange wordRange, SpellCheckResult spellCheckResult, Point position)
	{
		if (BeforeShowContextMenu != null)
			BeforeShowContextMenu(this, new TypedEventArgs<ITextEditor>(textEditor));

		try
		{
			base.ShowContextMenu(wordRange, spellCheckResult, position);
		}
		finally
		{
			// Raised in finally, so it still fires if showing the base menu throws.
			if (AfterShowContextMenu != null)
				AfterShowContextMenu(this, new TypedEventArgs<ITextEditor>(textEditor));
		}
	}
}
