using System.Windows.Forms;

#pragma warning disable
namespace Zaldaren.Design.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.Commands.Ribbon;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Metro;

    /// <summary>
    /// Popup offering preset zoom levels, fit and a custom percentage. A preset or fit closes the
    /// popup and applies at once; the custom box applies every value change without closing.
    /// </summary>
    public sealed class ZoomPopup : Popup
    {
        /// <summary>
        /// The fit radio button
        /// </summary>
        private MetroRadioButton radioButtonFit;

        /// <summary>
        /// The 400% radio button
        /// </summary>
        private MetroRadioButton radioButton400;

        /// <summary>
        /// The 200% radio button
        /// </summary>
        private MetroRadioButton radioButton200;

        /// <summary>
        /// The 100% radio button
        /// </summary>
        private MetroRadioButton radioButton100;

        /// <summary>
        /// The 66% radio button
        /// </summary>
        private MetroRadioButton radioButton66;

        /// <summary>
        /// The 50% radio button
        /// </summary>
        private MetroRadioButton radioButton50;

        /// <summary>
        /// The 33% radio button
        /// </summary>
        private MetroRadioButton radioButton33;

        /// <summary>
        /// The custom zoom numeric up down
        /// </summary>
        private MetroNumericUpDown numericUpDownZoom;

        /// <summary>
        /// The percent label
        /// </summary>
        private MetroLabel labelPercent;

        /// <summary>
        /// The custom radio button
        /// </summary>
        private MetroRadioButton radioButtonCustom;

        /// <summary>
        /// The components
        /// </summary>
        private readonly IContainer components;

        /// <summary>
        /// The loading
        /// </summary>
        private bool loading;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomPopup" /> class.
        /// </summary>
        public ZoomPopup()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZoomPopup));
            this.radioButtonFit = new MetroRadioButton();
            this.radioButton400 = new MetroRadioButton();
            this.radioButton200 = new MetroRadioButton();
            this.radioButton100 = new MetroRadioButton();
            this.radioButton66 = new MetroRadioButton();
            this.radioButton50 = new MetroRadioButton();
            this.radioButton33 = new MetroRadioButton();
            this.numericUpDownZoom = new MetroNumericUpDown();
            this.labelPercent = new MetroLabel();
            this.radioButtonCustom = new MetroRadioButton();
            ((ISupportInitialize)this.numericUpDownZoom).BeginInit();
            this.SuspendLayout();

            // radioButtonFit
            resources.ApplyResources(this.radioButtonFit, "radioButtonFit");
            this.radioButtonFit.Checked = true;
            this.radioButtonFit.Name = "radioButtonFit";
            this.radioButtonFit.TabStop = true;
            this.radioButtonFit.CheckedChanged += new EventHandler(this.radioButtonFit_CheckedChanged);

            // radioButton400
            resources.ApplyResources(this.radioButton400, "radioButton400");
            this.radioButton400.Name = "radioButton400";
            this.radioButton400.Tag = "400";
            this.radioButton400.CheckedChanged += new EventHandler(this.radioButtonZoom_CheckedChanged);

            // radioButton200
            resources.ApplyResources(this.radioButton200, "radioButton200");
            this.radioButton200.Name = "radioButton200";
            this.radioButton200.Tag = "200";
            this.radioButton200.CheckedChanged += new EventHandler(this.radioButtonZoom_CheckedChanged);

            // radioButton100
            resources.ApplyResources(this.radioButton100, "radioButton100");
            this.radioButton100.Name = "radioButton100";
            this.radioButton100.Tag = "100";
            this.radioButton100.CheckedChanged += new EventHandler(this.radioButtonZoom_CheckedChanged);

            // radioButton66
            resources.ApplyResources(this.radioButton66, "radioButton66");
            this.radioButton66.Name = "radioButton66";
            this.radioButton66.Tag = "66";
            this.radioButton66.CheckedChanged += new EventHandler(this.radioButtonZoom_CheckedChanged);

            // radioButton50
            resources.ApplyResources(this.radioButton50, "radioButton50");
            this.radioButton50.Name = "radioButton50";
            this.radioButton50.Tag = "50";
            this.radioButton50.CheckedChanged += new EventHandler(this.radioButtonZoom_CheckedChanged);

            // radioButton33
            resources.ApplyResources(this.radioButton33, "radioButton33");
            this.radioButton33.Name = "radioButton33";
            this.radioButton33.Tag = "33";
            this.radioButton33.CheckedChanged += new EventHandler(this.radioButtonZoom_CheckedChanged);

            // numericUpDownZoom
            resources.ApplyResources(this.numericUpDownZoom, "numericUpDownZoom");
            this.numericUpDownZoom.BackColor = Color.FromArgb(232, 234, 236);
            this.numericUpDownZoom.Increment = 1D;
            this.numericUpDownZoom.Indeterminate = false;
            this.numericUpDownZoom.Maximum = 100D;
            this.numericUpDownZoom.Minimum = 0D;
            this.numericUpDownZoom.Name = "numericUpDownZoom";
            this.numericUpDownZoom.Value = 0D;
            this.numericUpDownZoom.ValueAsFloat = 0F;
            this.numericUpDownZoom.ValueChanged += new EventHandler(this.numericUpDownZoom_ValueChanged);
            this.numericUpDownZoom.Enter += new EventHandler(this.numericUpDownZoom_Enter);

            // labelPercent
            resources.ApplyResources(this.labelPercent, "labelPercent");
            this.labelPercent.Name = "labelPercent";

            // radioButtonCustom
            resources.ApplyResources(this.radioButtonCustom, "radioButtonCustom");
            this.radioButtonCustom.Name = "radioButtonCustom";

            // ZoomPopup
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelPercent);
            this.Controls.Add(this.radioButtonFit);
            this.Controls.Add(this.numericUpDownZoom);
            this.Controls.Add(this.radioButton33);
            this.Controls.Add(this.radioButton50);
            this.Controls.Add(this.radioButton66);
            this.Controls.Add(this.radioButton100);
            this.Controls.Add(this.radioButton200);
            this.Controls.Add(this.radioButton400);
            this.Controls.Add(this.radioButtonCustom);
            this.Name = "ZoomPopup";
            this.PopupBorderStyle = PopupBorderStyle.None;
            this.VisibleChanged += new EventHandler(this.ZoomPopup_VisibleChanged);
            ((ISupportInitialize)this.numericUpDownZoom).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the radioButtonFit control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs" /> instance containing the event data.
        /// </param>
        private void radioButtonFit_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }

            var button = sender as System.Windows.Forms.RadioButton;
            if (button.Checked)
            {
                // The popup closes before the ZoomFit command runs.
                this.ClosePopup();

                var command = Command.GetCommand("RibbonZoomFit");
                command.Execute();
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the radioButtonZoom control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs" /> instance containing the event data.
        /// </param>
        private void radioButtonZoom_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }

            var button = sender as System.Windows.Forms.RadioButton;
            if (button.Checked)
            {
                this.ClosePopup();

                // Tag holds the percent as a string; "66", for example, sets ZoomPercent to 66.
                if (button.Tag != null)
                {
                    RibbonZoomBaseCommand.ZoomStage.ZoomPercent = Convert.ToInt32(button.Tag);
                }
            }
        }

        private void ZoomPopup_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // While loading is set, every handler returns early. Syncing the controls to the
                // stage therefore never changes the zoom or closes the popup.
                this.loading = true;
                try
                {
                    // Custom is checked first so that a preset replaces it only when the zoom
                    // equals that preset's tag. A zoom of 75, for example, leaves Custom checked.
                    this.radioButtonCustom.Checked = true;

                    // 400% and 200% are offered only in the Normal view. When disabled they stay
                    // unchecked even if the zoom matches.
                    this.radioButton400.Enabled = BaseCommand.View == ViewType.Slide;
                    this.radioButton200.Enabled = BaseCommand.View == ViewType.Slide;

                    // The cast truncates: 66.7 becomes 66 and checks the 66% preset.
                    var zoom = RibbonZoomBaseCommand.ZoomStage != null
                        ? (int)RibbonZoomBaseCommand.ZoomStage.ZoomPercent
                        : 0;
                    this.radioButton400.Checked = this.radioButton400.Enabled &&
                        zoom == Convert.ToInt32(this.radioButton400.Tag);
                    this.radioButton200.Checked = this.radioButton200.Enabled &&
                        zoom == Convert.ToInt32(this.radioButton200.Tag);
                    this.radioButton100.Checked = this.radioButton100.Enabled &&
                        zoom == Convert.ToInt32(this.radioButton100.Tag);
                    this.radioButton66.Checked = this.radioButton66.Enabled &&
                        zoom == Convert.ToInt32(this.radioButton66.Tag);
                    this.radioButton50.Checked = this.radioButton50.Enabled &&
                        zoom == Convert.ToInt32(this.radioButton50.Tag);
                    this.radioButton33.Checked = this.radioButton33.Enabled &&
                        zoom == Convert.ToInt32(this.radioButton33.Tag);

                    // NotesMaster allows 20 to 100; every other view allows 10 to 400. The range
                    // is set before Value is assigned.
                    if (BaseCommand.View == ViewType.NotesMaster)
                    {
                        this.numericUpDownZoom.Minimum = 20;
                        this.numericUpDownZoom.Maximum = 100;
                    }
                    else
                    {
                        this.numericUpDownZoom.Minimum = 10;
                        this.numericUpDownZoom.Maximum = 400;
                    }

                    // Fit is applied after the presets and the custom value, so a fitted stage
                    // shows Fit even when its percent matches a preset.
                    if (RibbonZoomBaseCommand.ZoomStage != null)
                    {
                        this.numericUpDownZoom.Value = zoom;
                    }

                    // check whether the stage is set to fit
                    this.radioButtonFit.Checked = RibbonZoomBaseCommand.ZoomStage != null &&
                        RibbonZoomBaseCommand.ZoomStage.ImageSize == ImageSize.FitInWindow;
                }
                finally
                {
                    this.loading = false;
                }
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the numericUpDownZoom control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs" /> instance containing the event data.
        /// </param>
        private void numericUpDownZoom_ValueChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }

            // Each change made while not loading is applied to the stage at once, whether from the
            // arrows or typing.
            RibbonZoomBaseCommand.ZoomStage.ZoomPercent = (float)this.numericUpDownZoom.Value;
        }

        /// <summary>
        /// Handles the Enter event of the numericUpDownZoom control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs" /> instance containing the event data.
        /// </param>
        private void numericUpDownZoom_Enter(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }

            // Entering the box moves the selection to Custom without changing the zoom.
            this.radioButtonCustom.Checked = true;
        }
    }
}
