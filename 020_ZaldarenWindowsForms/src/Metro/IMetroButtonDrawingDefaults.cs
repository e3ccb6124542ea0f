using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Border widths and drawing mode used when drawing metro buttons.
    /// </summary>
    public interface IMetroButtonDrawingDefaults
    {
        /// <summary>Gets the width of the border when the control is in its focused state.</summary>
        /// <value>The width of the focused border.</value>
        int FocusedBorderWidth { get; }

        /// <summary>Gets the width of the border when the control is in its normal state (not focused).</summary>
        /// <value>The width of the normal border.</value>
        int NormalBorderWidth { get; }

        /// <summary>Gets a value indicating the standard border styles for control should be utilized, or it should be custom drawn.</summary>
        /// <value>
        /// 	<see langword="true" /> if [custom border drawing]; otherwise, <see langword="false" />.</value>
        bool CustomBorderDrawing { get; }
    }
}
