/*
 * Adapts an xAPI advanced block to the editor interface. Show runs the block's Edit, then calls
 * onHidden and then onCommit once Edit returns, and it ignores the bounds.
 */
using System;
using System.Drawing;
using ICSharpCode.AvalonEdit.Highlighting;
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Button = System.Windows.Controls.Button;
using Point = System.Windows.Point;

namespace ElbeLia.Triggers.Internal.View;
#nullable enable
internal sealed class XApiAdvancedEditor(IXApiAdvancedBlock block) : ITriggerEditor {
	public void Show(Rectangle bounds, Action onHidden, Action onCommit) {
		block.Edit();
		onHidden();
		onCommit();
	}
}
