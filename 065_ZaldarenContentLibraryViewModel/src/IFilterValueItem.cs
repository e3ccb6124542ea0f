/*
 * One filter value in the view: its text, applied and enabled flags, check mark and text colors
 * for each check box state, and Apply and Remove.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Drawing;
using System.Windows.Forms.VisualStyles;

public interface IFilterValueItem : IUpdateable
{
	string DisplayValue { get; }
	bool IsApplied { get; }
	bool IsEnabled { get; }

	Color CalculateCheckColor(CheckBoxState checkBoxState);
	Color CalculateTextColor(CheckBoxState checkBoxState);

	void Apply();
	void Remove();
}
