using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Simple.Buttons
{
    /// <summary>
    /// Interface for complete radio button shape.
    /// </summary>
    /// <seealso cref="Zaldaren.IShape" />
    public interface IRadioButtonShape : ICheckedButtonBase , IButtonAppearanceWithStyle<RadioButtonStyle>
    {
        /// <summary>
        /// Gets or sets the color of the check.
        /// </summary>
        /// <value>
        /// The color of the check.
        /// </value>
        ThemeColor RadioColor { get; set; }

        /// <summary>
        /// Gets the left margin that the radio button requires.
        /// </summary>
        /// <value>
        /// The left margin.
        /// </value>
        int RadioLeftMargin { get; }

        /// <summary>
        /// Gets the appearance from the paint state.
        /// </summary>
        /// <param name="pstate">The state.</param>
        /// <returns></returns>
        IAppearance GetButtonAppearanceFromPaintState(PaintState pstate);

        /// <summary>
        /// Copies the button appearance.
        /// </summary>
        /// <param name="radio">The radio.</param>
        void CopyButtonAppearance(IRadioButtonShape radio);
    }
}
