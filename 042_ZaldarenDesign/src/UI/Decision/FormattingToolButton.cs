using System.ComponentModel;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Decision
{
    /// <summary>
    /// A button of the formatting bar: a tool button that stays pressed while its format (bold,
    /// alignment ...) applies to the selection, drawn as part of a group of buttons.
    /// </summary>
    [ToolboxItem(false)]
    public class FormattingToolButton : MetroToolButton
    {
        /// <summary>
        /// The button's place in a row of joined buttons.
        /// </summary>
        [DefaultValue(ToolButtonGroup.None)]
        public ToolButtonGroup Group { get; set; }

        [DefaultValue(ToolButtonDropDownType.None)]
        public ToolButtonDropDownType DropDownType { get; set; }

        /// <summary>
        /// Whether the button shows pressed.
        /// </summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get => Down;
            set => Down = value;
        }
    }
}
