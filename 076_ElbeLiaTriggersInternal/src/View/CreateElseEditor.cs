/*
 * Creates an else trigger on its block as soon as Show is called, then commits at once without
 * using the bounds or onHidden.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using System;

namespace ElbeLia.Triggers.Internal.View;

sealed class CreateElseEditor : ITriggerEditor
{
	private readonly CreateElseActionBlock block;

	public CreateElseEditor(CreateElseActionBlock block)
	{
		this.block = block;
	}

	public void Show(Rectangle bounds, Action onHidden, Action onCommit)
	{
		this.block.CreateElseTrigger(null);
		onCommit();
	}
}
