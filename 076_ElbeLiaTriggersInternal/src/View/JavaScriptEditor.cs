/*
 * Opens the block's own editor through Edit, then calls onHidden and onCommit in that order,
 * ignoring the bounds.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
using System;

namespace ElbeLia.Triggers.Internal.View;

class JavaScriptEditor : ITriggerEditor
{
	private readonly IJavaScriptBlock block;
	
	public JavaScriptEditor(IJavaScriptBlock block)
	{
		this.block = block;
	}

	public void Show(Rectangle bounds, Action onHidden, Action onCommit)
	{
		this.block.Edit();
		onHidden();
		onCommit();
	}
}
