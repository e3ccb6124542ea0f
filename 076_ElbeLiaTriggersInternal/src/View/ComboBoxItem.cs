/*
 * Wraps a trigger option as a selectable 24-pixel combo box row whose text is the option's display
 * name.
 */
#nullable enable

using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class ComboBoxItem : IComboBoxItem
{
	public ComboBoxItem(ITriggerOption triggerOption)
	{
		Value = triggerOption;
	}

	public bool CanSelect => !IsHeader;

	/// <summary>
	/// Only multi-select options carry a checked state; for other options the getter returns false
	/// and the setter does nothing, while true and false map to Select and Deselect.
	/// </summary>
	public bool Checked
	{
		get { return (Value as IMultiSelectTriggerOption)?.IsChecked ?? false; }
		set
		{
			if (Value is IMultiSelectTriggerOption multiSelectTriggerOption)
			{
				if (value)
				{
					multiSelectTriggerOption.Select();
				}
				else
				{
					multiSelectTriggerOption.Deselect();
				}
			}
		}
	}

	public string Description => Value.DisplayName;

	public Image? Image => null;

	public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

	public bool IsEnabled => true;

	public bool IsHeader => false;

	public int ItemHeight => 24;

	public ITriggerOption Value { get; }

	public string Warning => string.Empty;

	public override string ToString() => Description;

	object IMetroComboBoxItem.Value => Value;
}
