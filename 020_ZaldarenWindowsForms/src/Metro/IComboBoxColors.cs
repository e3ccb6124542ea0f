using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Metro combo box color providing
    /// </summary>
    public interface IComboBoxColors
    {
        /// <summary>Gets the color of the combo box arrow.</summary>
        /// <value>The color of the combo box arrow.</value>
        Color ComboBoxArrowColor { get; }

        /// <summary>Gets the color of the combo box arrow hover.</summary>
        /// <value>The color of the combo box arrow hover.</value>
        Color ComboBoxArrowHoverColor { get; }

        /// <summary>Gets the color of the combo box down background.</summary>
        /// <value>The color of the combo box down background.</value>
        Color ComboBoxArrowDownBackgroundColor { get; }

        /// <summary>Gets the color of the combo box arrow hover background.</summary>
        /// <value>The color of the combo box arrow hover background.</value>
        Color ComboBoxArrowHoverBackgroundColor { get; }

        /// <summary>Gets the default background color.</summary>
        /// <value>The default background color.</value>
        Color ComboBoxBackgroundColor { get; }

        /// <summary>Gets the border color.</summary>
        /// <value>The border color.</value>
        Color ComboBoxBorderColor { get; }

        /// <summary>Gets the color of the combo box disabled back.</summary>
        /// <value>The color of the combo box disabled back.</value>
        Color ComboBoxDisabledBackColor { get; }

        /// <summary>Gets the combo box disabled text color.</summary>
        /// <value>The combo box disabled text color.</value>
        Color ComboBoxDisabledTextColor { get; }

        /// <summary>Gets the item background color.</summary>
        /// <value>The item background color.</value>
        Color ComboBoxDropDownItemBackgroundColor { get; }

        /// <summary>Gets the drop down header background color.</summary>
        /// <value>The drop down header background color.</value>
        Color ComboBoxDropDownHeaderBackgroundColor { get; }

        /// <summary>Gets the edit background color.</summary>
        /// <value>The edit background color.</value>
        Color ComboBoxEditBackgroundColor { get; }

        /// <summary>Gets the combo box text color.</summary>
        /// <value>The combo box text color.</value>
        Color ComboBoxTextColor { get; }

        /// <summary>Gets the color of the combo box selected text.</summary>
        /// <value>The color of the combo box selected text.</value>
        Color ComboBoxSelectedTextColor { get; }

        /// <summary>
        /// Gets the color of the combo box arrow background.
        /// </summary>
        Color ComboBoxArrowBackgroundColor { get; }

        /// <summary>
        /// Gets the color of the combo box item when hovered
        /// </summary>
        Color ComboBoxItemHoverColor {get;}

    }
}
