using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;
using Application = System.Windows.Application;

namespace ElbeLia.Triggers.Internal.View;

#nullable enable

/// <summary>
/// I've used a selector to give me greater control over the spacing, although it is less elegant when viewing in the designer
/// </summary>
internal class TriggerWizardEditorDataTemplateSelector : DataTemplateSelector {

	/// <summary>
	/// Both templates must be assigned; a null template gives the item no visual.
	/// </summary>
	public DataTemplate NormalTemplate { get; set; }
	public DataTemplate SpacerTemplate { get; set; }

	/// <inheritdoc />
	public override DataTemplate? SelectTemplate(object item, DependencyObject container)
	{
		// Spacer items get their own template so spacing between lines can be controlled
		// separately from normal lines.
		if (item is SpacerWizardLineItem) {
			return this.SpacerTemplate;
		}
		return this.NormalTemplate;
	}
}
