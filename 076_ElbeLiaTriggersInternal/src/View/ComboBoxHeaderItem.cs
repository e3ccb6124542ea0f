/*
 * Describes a non-selectable 24-pixel header row for a Metro combo box that shows only its
 * description, with no value, image or warning.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.View;

sealed class ComboBoxHeaderItem : IMetroComboBoxItem
{
	public ComboBoxHeaderItem(string description)
	{
		Description = description;
	}

	public object Value => null;
	public string Description { get; }
	public string Warning => string.Empty;
	public bool CanSelect => false;

	public bool IsHeader => true;

	public bool IsEnabled => true;

	public Image Image => null;

	public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

	public int ItemHeight => 24;
}
