/*
 * Picks a WPF data template for an editable block from its EditorType, mapping five editor kinds
 * to the templates assigned to this selector's properties.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;
using System;

namespace ElbeLia.Triggers.Internal.View;

sealed class BlockEditorDataTemplateSelector : DataTemplateSelector
{
	public DataTemplate ComboBoxDataTemplate { get; set; }

	public DataTemplate TextDataTemplate { get; set; }

	public DataTemplate UrlDataTemplate { get; set; }

	public DataTemplate NumericDataTemplate { get; set; }

	public DataTemplate HotKeyDataTemplate { get; set; }

	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		// Every item must be an IEditableBlock or the cast throws; JavaScript blocks get the base
		// selector's result, and any unlisted editor type throws.
		switch (((IEditableBlock)item).EditorType)
		{
			case EditorType.ComboBox:
				return ComboBoxDataTemplate;
			case EditorType.Numeric:
				return NumericDataTemplate;
			case EditorType.String:
				return TextDataTemplate;
			case EditorType.Url:
				return UrlDataTemplate;
			case EditorType.Key:
				return HotKeyDataTemplate;
			case EditorType.JavaScript:
				return base.SelectTemplate(item, container);
			default:
				throw new ArgumentOutOfRangeException();
		}
	}
}
