/*
 * A ribbon combo box that shows and sets the video display mode through an IVideoDisplayMode. It
 * lists one entry per VideoDisplayMode value. Update and each selection change read the mode back
 * and check the matching entry; a selection change first writes the chosen mode. Both do nothing
 * unless the current slide has exactly one selected shape.
 */
using System;
using Zaldaren;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;


namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonMovieDisplayModeCombo class.
    /// </summary>
    /// <seealso cref="Zaldaren.Windows.Forms.Ribbon.RibbonComboBox" />
    public sealed class RibbonMovieDisplayModeCombo : RibbonComboBox
    {
        private readonly IVideoDisplayMode displaymode;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonMovieDisplayModeCombo"/> class.
        /// </summary>
        public RibbonMovieDisplayModeCombo(IVideoDisplayMode displayMode)
        {
            this.displaymode = displayMode;

            foreach (VideoDisplayMode value in Enum.GetValues(typeof(VideoDisplayMode)))
            {
                Items.Add(new RibbonMovieDisplayModeComboItem(value));
            }

            DisplaySize = new System.Drawing.Size(145, 22);
            // The height is 17 per entry plus 4, e.g. three modes give 55.
            DropDownSize = new System.Drawing.Size(CalculatedDropDownWidth, Items.Count * 17 + 4);
        }


        /// <summary>
        /// Returns a fixed size equal to DisplaySize, whatever the context.
        /// </summary>
        protected override System.Drawing.Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            return new System.Drawing.Size(145, 22);
        }

        /// <summary>
        /// Updates the UI from the displaymode property.
        /// </summary>
        public void Update()
        {
            SetCheckedItem();
        }

        private void SetCheckedItem()
        {
            // Returns without change when there is no slide or the selection is not a single
            // shape.
            if (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
            {
                return;
            }

            VideoDisplayMode value = displaymode.DisplayMode;
            foreach (RibbonMovieDisplayModeComboItem item in Items)
            {
                // Each entry is checked only if its mode equals the current one, and a matching
                // entry also becomes SelectedItem.
                item.Checked = value == item.MovieDisplayMode;
                if (item.Checked)
                {
                    SelectedItem = item;
                }
            }
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);

            if (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
            {
                return;
            }

            RibbonMovieDisplayModeComboItem item = (SelectedItem as RibbonMovieDisplayModeComboItem);
            if (item != null)
            {
                // A SelectedItem that is null or not a display-mode entry leaves the mode
                // unchanged; the checks are refreshed in either case.
                displaymode.DisplayMode = item.MovieDisplayMode;
            }

            SetCheckedItem();
        }
    }
}
