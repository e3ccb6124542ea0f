/*
 * Forwards keyboard input and close requests from the trigger wizard window to its
 * TriggerWizardViewModel. Each handler casts the DataContext directly, so the view model must be
 * set before a key is pressed or the window closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ElbeLia.Triggers.Internal.ViewModel;
using static ElbeLia.Triggers.Internal.ViewModel.TriggerWizardViewModel;

namespace ElbeLia.Triggers.Internal.View;

#nullable enable

/// <summary>
/// Interaction logic for TriggerWizard.xaml
/// </summary>
public partial class TriggerWizard : Window {
	public TriggerWizard() {
		this.InitializeComponent();
	}

	protected override void OnPreviewKeyDown(KeyEventArgs e) {

		// A key counts only if its name is a single letter, so Key.A passes while Key.D1 and
		// Key.Space do not.
		static bool IsCharacter(Key key) => char.TryParse(key.ToString(), out var chr) && char.IsLetter(chr);

		base.OnPreviewKeyDown(e);

		// Keys are routed only while the window itself holds focus, not a child. Tab is consumed
		// only if Navigate reports it handled, and a letter key starts editing the current block.
		if (Equals(Keyboard.FocusedElement, this)) {
			if (e.Key == Key.Tab) {
				e.Handled = ((TriggerWizardViewModel)this.DataContext).Navigate( Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? NavigationDirection.Backwards : NavigationDirection.Forwards);
			} else if (IsCharacter(e.Key)) {
				((TriggerWizardViewModel)this.DataContext).EditCurrentBlock();
			}
		}
	}

	protected override void OnClosing(CancelEventArgs e) {
		// The view model can veto the close based on DialogResult; a veto cancels the close and
		// skips the base handler.
		if (!((TriggerWizardViewModel)this.DataContext).CanClose(this.DialogResult)) {
			e.Cancel = true;
			return;
		}
		base.OnClosing(e);
	}

	protected override void OnActivated(EventArgs e) {
		base.OnActivated(e);
		// Setting Topmost and then clearing it brings the window to the front without leaving it
		// pinned above other windows.
		this.Topmost = true;
		this.Topmost = false;
		this.Focus();
	}
}
