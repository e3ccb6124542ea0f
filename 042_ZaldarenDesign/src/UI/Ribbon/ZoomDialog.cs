/*
 * Lets the user pick a zoom level for an IZoomControl: a fixed percentage, a custom number, or fit
 * to window. Show creates the dialog, and assigning Stage copies the control's minimum, maximum
 * and current zoom into the controls, in that order. That order enables or disables the preset
 * buttons before ZoomPercent decides which one to check. On OK, the choice is written back only
 * when Fit is checked or the percentage differs from the control's.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Ribbon
{
    public sealed partial class ZoomDialog : BaseDialogForm
    {
        IZoomControl stage;
        /// <summary>
        /// These defaults match the limits the number box starts with, and Stage replaces both.
        /// </summary>
        int minzoompercent = 10;
        int maxzoompercent = 100;
        public ZoomDialog()
        {
            InitializeComponent();
        }
        public static bool Show(IZoomControl stage)
        {
            if (stage == null)
            {
                throw new ArgumentNullException("stage");
            }

            using (ZoomDialog dialog = new ZoomDialog())
            {
                dialog.Stage = stage;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // stage.ZoomPercent is cast to int before comparing, so a zoom of 66.7 counts
                    // as unchanged when 66 is picked.
                    if (dialog.ZoomPercent != (int)stage.ZoomPercent || dialog.radioButtonFit.Checked)
                    {
                        if (dialog.radioButtonFit.Checked)
                        {
                            stage.ImageSize = ImageSize.FitInWindow;
                        }
                        else
                        {
                            stage.ZoomPercent = dialog.ZoomPercent;
                        }

                        // Returns true only when a setting was applied; Cancel or an unchanged
                        // value returns false.
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Gets or sets the zoom control
        /// </summary>
        public IZoomControl Stage
        {
            get
            {
                return stage;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                stage = value;
                this.MinZoomPercent = stage.MinZoomPercent;
                this.MaxZoomPercent = stage.MaxZoomPercent;
                // Max is set before this line so that ZoomPercent sees the right Enabled flags for
                // 200 and 400.
                this.ZoomPercent = (int)stage.ZoomPercent;
            }
        }
        /// <summary>
        /// The minimum zoom shown in the dialog.
        /// </summary>
        public int MinZoomPercent
        {
            get
            {
                return minzoompercent;
            }
            set
            {
                minzoompercent = value;
                numericUpDownZoom.Minimum = minzoompercent;
            }
        }
        /// <summary>
        /// The maximum zoom shown in the dialog.
        /// </summary>
        public int MaxZoomPercent
        {
            get
            {
                return maxzoompercent;
            }
            set
            {
                maxzoompercent = value;
                // Presets above the maximum are disabled; with a maximum of 300, for example, 400
                // is off and 200 stays on, while 33 through 100 are never limited here.
                this.radioButton400.Enabled = maxzoompercent >= 400;
                this.radioButton200.Enabled = maxzoompercent >= 200;
                numericUpDownZoom.Maximum = maxzoompercent;
            }
        }
        public int ZoomPercent
        {
            get
            {
                // Checked presets are tried from largest to smallest, and when none is checked,
                // including when Fit or custom is chosen, the number box's value is returned.
                if (this.radioButton400.Checked)
                {
                    return 400;
                }
                else if (this.radioButton200.Checked)
                {
                    return 200;
                }
                else if (this.radioButton100.Checked)
                {
                    return 100;
                }
                else if (this.radioButton66.Checked)
                {
                    return 66;
                }
                else if (this.radioButton50.Checked)
                {
                    return 50;
                }
                else if (this.radioButton33.Checked)
                {
                    return 33;
                }
               
                return (int)numericUpDownZoom.Value;
            }
            set
            {
                // Custom is checked first, and a preset is checked only when it is enabled and
                // equals the value, so a value such as 75 leaves custom selected.
                this.radioButtonCustomPercent.Checked = true;
                this.radioButton400.Checked = radioButton400.Enabled && value == 400;
                this.radioButton200.Checked = radioButton200.Enabled && value == 200;
                this.radioButton100.Checked = radioButton100.Enabled && value == 100;
                this.radioButton66.Checked = radioButton66.Enabled && value == 66;
                this.radioButton50.Checked = radioButton50.Enabled && value == 50;
                this.radioButton33.Checked = radioButton33.Enabled && value == 33;
                this.numericUpDownZoom.Value = value;
                // Fit is checked last and only when the control is already in fit-to-window mode;
                // without a stage it is unchecked.
                this.radioButtonFit.Checked = stage != null && stage.ImageSize == ImageSize.FitInWindow;
            }
        }

        private void numericUpDownZoom_Enter(object sender, EventArgs e)
        {
            // Moving into the number box checks the custom option.
            this.radioButtonCustomPercent.Checked = true;
        }

        private void radioButton_MouseDown(object sender, MouseEventArgs e)
        {
            // A double-click on any option confirms the dialog at once, as the accept button does.
            if (e.Clicks > 1)
                this.AcceptButton.PerformClick();
        }
    }
}
