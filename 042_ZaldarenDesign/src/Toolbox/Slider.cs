/*
 * Combines a label, a track bar and a numeric up/down box into one slider whose numeric box holds
 * the float value, while the track bar mirrors that value as a whole number. Range, value and
 * indeterminate settings are pushed into both child controls. Each child's ValueChanged handler
 * copies its value to the other. The updating flag stops those handlers from echoing writes made
 * in code, so ValueChanged is raised only when the numeric box's handler runs outside such a
 * write. Layout right-aligns the track bar against the numeric box, sizing it from the label width
 * or a fixed width.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Toolbox
{
    [ToolboxItem(false), DefaultEvent(nameof(ValueChanged))]
    public sealed class Slider : BaseUserControl
    {
        /// <summary>
        /// Pixel gap that LayoutControls keeps between the track bar's right edge and the numeric
        /// box's left edge.
        /// </summary>
        private const int spaceBetweenControls = 20;
        public MetroNumericUpDown numericUpDown;
        public MetroTrackBar trackBar;
        public MetroLabel labelDesc;

        public event EventHandler ValueChanged;

        private readonly System.ComponentModel.Container components;
        /// <summary>
        /// True while a child control is being written from code, so both ValueChanged handlers
        /// skip their syncing and do not raise ValueChanged.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Zero or negative means the track bar width is computed from the leftover space in
        /// CalculateTrackBarWidth.
        /// </summary>
        private int fixedTrackBarWidth;
        private bool indeterminate;

        public Slider()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Sizes the label to its measured text, then places the track bar so it ends
        /// spaceBetweenControls pixels before the numeric box; rerun whenever the label text or the
        /// fixed width changes.
        /// </summary>
        void LayoutControls()
        {
            SuspendLayout();
            labelDesc.Width = TextRenderer.MeasureText(labelDesc.Text, labelDesc.Font).Width;
            trackBar.Width = CalculateTrackBarWidth();
            trackBar.Left = numericUpDown.Left - (spaceBetweenControls + trackBar.Width);
            ResumeLayout();
        }

        int CalculateTrackBarWidth()
        {
            if (fixedTrackBarWidth > 0) return fixedTrackBarWidth;

            // Example: a 400 px wide control with an 80 px label and a 60 px numeric box gives 400
            // - (80 + 40 + 60) = 220 px; the result is used as is.
            return this.Width - (labelDesc.Width + 40 + numericUpDown.Width);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Slider));
            this.numericUpDown = new MetroNumericUpDown();
            this.trackBar = new MetroTrackBar();
            this.labelDesc = new MetroLabel();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDown
            // 
            resources.ApplyResources(this.numericUpDown, "numericUpDown");
            this.numericUpDown.AlwaysShowDecimals = false;
            this.numericUpDown.BackColor = System.Drawing.Color.White;
            this.numericUpDown.DecimalPlaces = 2;
            this.numericUpDown.Increment = 1D;
            this.numericUpDown.Indeterminate = false;
            this.numericUpDown.Maximum = 100D;
            this.numericUpDown.Minimum = 0D;
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.TabStop = false;
            this.numericUpDown.Value = 0D;
            this.numericUpDown.ValueAsFloat = ((float)(0));
            this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // trackBar
            // 
            resources.ApplyResources(this.trackBar, "trackBar");
            this.trackBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(252)))), ((int)(((byte)(251)))));
            this.trackBar.LargeChange = 1;
            this.trackBar.Maximum = 100;
            this.trackBar.Name = "trackBar";
            this.trackBar.ValueChanged += new System.EventHandler(this.trackBar_ValueChanged);
            // 
            // labelDesc
            // 
            resources.ApplyResources(this.labelDesc, "labelDesc");
            this.labelDesc.Name = "labelDesc";
            // 
            // Slider
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.numericUpDown);
            this.Controls.Add(this.trackBar);
            this.Controls.Add(this.labelDesc);
            this.Name = "Slider";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string LabelText
        {
            get => labelDesc.Text;
            set
            {
                labelDesc.Text = value;
                LayoutControls();
            }
        }

        public int LargeChange
        {
            get => trackBar.LargeChange;
            set => trackBar.LargeChange = value;
        }

        public int SmallChange
        {
            get => trackBar.SmallChange;
            set => trackBar.SmallChange = value;
        }

        [DefaultValue(0)]
        [Description("If a value > 0 is specified, that value become the fixed width of the trackbar in pixels. If no value is specified, the trackbar width is automatically set to take up the space available between the label and the numeric up/down control.")]
        public int FixedTrackBarWidth
        {
            get => fixedTrackBarWidth;
            set
            {
                if (value != fixedTrackBarWidth)
                {
                    fixedTrackBarWidth = value;
                    LayoutControls();
                }
            }
        }

        [DefaultValue(typeof(float), "0")]
        public float Value
        {
            get => numericUpDown.ValueAsFloat;
            set
            {
                // Sets updating so the handlers triggered by these two writes neither copy values
                // back nor raise ValueChanged; finally clears the flag even if a child throws.
                updating = true;
                try
                {
                    numericUpDown.Value = value;
                    // Convert.ToInt32 rounds to nearest with ties to even, so 2.5 puts the bar at
                    // 2 and 3.7 at 4.
                    this.trackBar.Value = Convert.ToInt32(value);
                }
                finally
                {
                    updating = false;
                }
            }
        }

        [DefaultValue(typeof(float), "0")]
        public float Minimum
        {
            get => (float)numericUpDown.Minimum;
            set
            {
                numericUpDown.Minimum = value;
                // The track bar holds only integers, so a minimum of 0.6 becomes 1 on the bar
                // while the numeric box keeps 0.6.
                this.trackBar.Minimum = Convert.ToInt32(value);
            }
        }

        [DefaultValue(typeof(float), "100")]
        public float Maximum
        {
            get => Convert.ToSingle(numericUpDown.Maximum);
            set
            {
                numericUpDown.Maximum = value;
                this.trackBar.Maximum = Convert.ToInt32(value);
            }
        }

        [DefaultValue(typeof(float), "1")]
        public float Increment
        {
            get => Convert.ToSingle(numericUpDown.Increment);
            set
            {
                numericUpDown.Increment = value;
            }
        }

        [DefaultValue(2)]
        public int DecimalPlaces
        {
            get => numericUpDown.DecimalPlaces;
            set => numericUpDown.DecimalPlaces = value;
        }

        [DefaultValue("")]
        public string Suffix
        {
            get => numericUpDown.PostFix;
            set => numericUpDown.PostFix = value;
        }

        [DefaultValue(false)]
        public bool Indeterminate
        {
            get => indeterminate;
            set
            {
                // Also compares the numeric box's own flag, so setting the same value again
                // resynchronises the child if the two differ.
                if ((indeterminate != value) || numericUpDown.Indeterminate != value)
                {
                    indeterminate = value;

                    // Entering the indeterminate state resets the shown value to Minimum through
                    // the Value setter, which raises no ValueChanged.
                    if (Indeterminate)
                        this.Value = this.Minimum;

                    numericUpDown.Indeterminate = value;
                    Invalidate();
                }
            }
        }

        private void DoValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // A track bar move copies its integer into the numeric box, capped at its Maximum;
                // the numeric box's handler then raises ValueChanged if that box reports the
                // change.
                numericUpDown.Value = Math.Min(this.trackBar.Value, numericUpDown.Maximum);
            }
        }

        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                updating = true;
                try
                {
                    // The cast truncates, so 42.7 puts the bar at 42; values below the bar's
                    // Minimum are raised to it.
                    this.trackBar.Value = Math.Max(this.trackBar.Minimum, (int)numericUpDown.Value);
                    // A value edit that reaches this point ends the indeterminate state before
                    // listeners are notified.
                    Indeterminate = false;
                    DoValueChanged();
                }
                finally
                {
                    updating = false;
                }

            }
        }
    }
}
