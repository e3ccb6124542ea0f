/*
 * Code-behind for one wizard line item control; it only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;
using Application = System.Windows.Application;

namespace ElbeLia.Triggers.Internal.View;

#nullable enable

public partial class TriggerWizardLineItem : UserControl {
	public TriggerWizardLineItem() {
		InitializeComponent();
	}
}
