/*
 * User control for the custom-animation pane: the designer half builds labels, combo boxes, an
 * effect list and add/remove buttons, while this half holds an optional slide view and keeps the
 * background in step with a ribbon renderer's color table.
 */
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.Design.UI
{
    [ToolboxItem(false)]
    public sealed partial class CustomAnimation : System.Windows.Forms.UserControl
    {

        public CustomAnimation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the slide view is
        /// stored.
        /// </summary>
        public CustomAnimation(SlideView slideView) : this()
        {
            slideview = slideView;
        }

        public SlideView SlideView => slideview;

        public RibbonRenderer RibbonRenderer
        {
            get => ribbonrenderer;
            set
            {
                // Unhooks the old color table before swapping, so a replaced renderer no longer
                // changes this control's background; assigning null keeps the last background.
                if (ribbonrenderer != value)
                {
                    if (ribbonrenderer != null)
                    {
                        ribbonrenderer.ColorTable.ColorsChanged -= ColorTable_ColorsChanged;
                    }
                    ribbonrenderer = value;
                    if (ribbonrenderer != null)
                    {
                        UpdateColors();
                        ribbonrenderer.ColorTable.ColorsChanged += ColorTable_ColorsChanged;
                    }
                }
            }
        }

        private void ColorTable_ColorsChanged(object sender, EventArgs e)
        {
            UpdateColors();
        }

        private void UpdateColors()
        {
            if (RibbonRenderer != null && RibbonRenderer.ColorTable != null)
            {
                BackColor = RibbonRenderer.ColorTable.InformationBackground;
            }
        }
    }
}
