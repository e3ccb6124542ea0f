/*
 * Trigger editor that ignores the given bounds and hands editing straight to the block's own Edit
 * method.
 */
using System;
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View {
	internal class JavascriptEditor : ITriggerEditor {
		private readonly IJavascriptBlock block;

		public JavascriptEditor(IJavascriptBlock block) {
			this.block = block;
		}

		public void Show(Rectangle bounds, Action onHidden) {
			block.Edit();
		}
	}
}
