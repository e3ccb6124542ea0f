/*
 * Code-behind for the wizard editor user control; it only loads its XAML, so all of its behaviour
 * comes from the markup and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ElbeLia.Triggers.Internal.ViewModel;
using Application = System.Windows.Application;

namespace ElbeLia.Triggers.Internal.View;

#nullable enable

/// <summary>
/// Interaction logic for TriggerWizardEditor.xaml
/// </summary>
public partial class TriggerWizardEditor : UserControl {
	public TriggerWizardEditor() {
		InitializeComponent();
	}
}
