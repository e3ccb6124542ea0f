using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Zaldaren.Ribbon.Rendering;
using System;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a progressbar showing a value on a scale.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    public class ProgressBar : Label
    {
        /// <summary>
        /// The setters keep Minimum &lt;= Value &lt;= Maximum.
        /// </summary>
        private int minimum;
        private int value;
        private int maximum = 100;
        private int step = 10;

        /// <summary>
        /// The bar is the label's content. Both dimensions must be at least 4.
        /// </summary>
        private int barWidth = 100;
        private int barHeight = 15;

        /// <summary>
        /// Creates a new <see cref="Zaldaren.Ribbon.Items.ProgressBar"/> object.
        /// </summary>
        public ProgressBar() : base()
        {
            // Reserves 30 px beside the bar even when there is no text.
            this.TextSpace = 30;
        }

        /// <summary>
        /// The bar takes any extra width the layout offers beyond DesiredSize.
        /// </summary>
        protected override bool StretchContent
        {
            get
            {
                return true;
            }
        }

        protected override Size MeasureContent()
        {
            return new Size(this.BarWidth, this.BarHeight);
        }

        /// <inheritdoc/>
        protected override void DrawForeground(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            base.DrawForeground(context);

            int progWidth = this.ContentBounds.Width;

            // The fill is proportional to the value. Minimum 0, maximum 100, value 25 and a 100 px
            // bar give 25 px. Value 1 gives 1 px, which is not drawn.
            int totalWidth = this.Maximum == this.Minimum ? 0 : Convert.ToInt32((double)(this.Value - this.Minimum) / (double)(this.Maximum - this.Minimum) * progWidth);

            // Fills narrower than 2 px are skipped.
            if (totalWidth >= 2)
            {
                Rectangle progressBounds = this.ContentBounds;
                progressBounds.Width = totalWidth;

                if (this.RightToLeft)
                {
                    // In right-to-left the fill grows from the right edge.
                    progressBounds.X = this.ContentBounds.Right - totalWidth;
                }

                // Draw the progress highlight
                context.Renderer.DrawStandaloneHighlight(context, progressBounds, 1.0, 0.0, DrawState.Hot);
            }
        }

        protected override void DrawBackground(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            base.DrawBackground(context);

            // Draw whole area until 100% to whiten it
            context.Renderer.DrawStandaloneHighlight(context, this.ContentBounds, 0.3, 0.0, DrawState.Disabled);
        }

        private void OnScrollPropertiesChanged()
        {
            // When hosted, Update forces an immediate repaint of the bounds, so the change shows
            // before control returns to the message loop.
            if (this.HostControl != null)
            {
                this.HostControl.Invalidate(this.Bounds);
                this.HostControl.Update();
            }
            else
            {
                this.InvalidateDrawing();
            }
        }

        /// <summary>
        /// Uses <see cref="Zaldaren.Ribbon.Items.ProgressBar.Step"/> to increment the current
        /// <see cref="Zaldaren.Ribbon.Items.ProgressBar.Value"/>.
        /// </summary>
        public void PerformStep()
        {
            this.Increment(this.Step);
        }

        /// <summary>
        /// Increments the current position of the progress bar with the specified value.
        /// </summary>
        /// <param name="step">The amount to increment the progress bar by.</param>
        public void Increment(int step)
        {
            // The sum is clamped to [Minimum, Maximum], so Increment never throws for an
            // out-of-range result. A negative step decreases the value.
            int newValue = this.Value + step;
            newValue = Math.Min(newValue, this.Maximum);
            newValue = Math.Max(newValue, this.Minimum);
            this.Value = newValue;
        }

        /// <summary>
        /// Gets or sets the amount by which a call to the <see cref="Zaldaren.Ribbon.Items.ProgressBar.PerformStep"/>
        /// method increases the current position.
        /// </summary>
        /// <value>The default value is 10.</value>
        [Category("Behavior")]
        [DefaultValue(10)]
        [Description("The amount by which a call to the PerformStep method increments the value.")]
        public int Step
        {
            get
            {
                return this.step;
            }
            set
            {
                // Not validated. Zero or negative steps are allowed, and PerformStep clamps the
                // result.
                this.step = value;
            }
        }

        /// <summary>
        /// Gets or sets the space available for the text.
        /// </summary>
        /// <value>The default value is 30.</value>
        /// <exception cref="ArgumentOutOfRangeException">The value assigned is less than 0.</exception>
        [DefaultValue(30)]
        public override int TextSpace
        {
            get
            {
                return base.TextSpace;
            }
            set
            {
                base.TextSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets the current value for the progress bar.
        /// </summary>
        /// <value>The default value is 0.</value>
        /// <exception cref="ArgumentOutOfRangeException"><see cref="Zaldaren.Ribbon.Items.ProgressBar.Value"/> is less than <see cref="Zaldaren.Ribbon.Items.ProgressBar.Minimum"/>, or <see cref="Zaldaren.Ribbon.Items.ProgressBar.Value"/> is greater than <see cref="Zaldaren.Ribbon.Items.ProgressBar.Maximum"/>.</exception>
        [Category("Behavior")]
        [DefaultValue(0)]
        [Description("Indicates the current value of the progress bar.")]
        public int Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Assigning the current value does nothing. Anything outside [Minimum, Maximum]
                // throws.
                if (value != this.value)
                {
                    if (value < this.Minimum || value > this.Maximum)
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    this.value = value;
                    this.OnScrollPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum value for the progress bar.
        /// </summary>
        /// <value>The default value is 0.</value>
        [Category("Behavior")]
        [DefaultValue(0)]
        [Description("Indicates the minimum value for the progress bar.")]
        public int Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                if (value != this.minimum)
                {
                    // This step is required to peform validation.
                    this.maximum = Math.Max(this.maximum, value);

                    // Change properties that are a part of scrolling.
                    this.minimum = value;
                    // The value goes through the Value setter, so it is validated against the
                    // updated range. With 0..100 and value 20, setting Minimum to 150 gives
                    // 150..150 and value 150.
                    this.Value = Math.Max(this.Value, this.minimum);
                    this.OnScrollPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum value for the progress bar.
        /// </summary>
        /// <value>The default value is 100.</value>
        [Category("Behavior")]
        [DefaultValue(100)]
        [Description("Indicates the maximum value for the progress bar.")]
        public int Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                if (value != this.maximum)
                {
                    // This step is required to peform validation.
                    this.minimum = Math.Min(this.minimum, value);

                    // Change properties that are a part of scrolling.
                    this.maximum = value;
                    // Mirrors Minimum. With 0..100, setting Maximum to -10 gives -10..-10 and
                    // value -10.
                    this.Value = Math.Min(this.Value, this.maximum);
                    this.OnScrollPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Gets or set the width of the bar area.
        /// </summary>
        /// <value>The default value is 100.</value>
        [Category("Layout")]
        [DefaultValue(100)]
        [Description("Indicates the width of the track area.")]
        public int BarWidth
        {
            get
            {
                return this.barWidth;
            }
            set
            {
                // Values below 4 throw.
                if (value < 4)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // The item is re-measured only on an actual change.
                if (value != this.barWidth)
                {
                    this.barWidth = value;
                    this.InvalidateMeasure(false);
                }
            }
        }

        /// <summary>
        /// Gets or set the height of the bar area.
        /// </summary>
        /// <value>The default value is 15.</value>
        [Category("Layout")]
        [DefaultValue(15)]
        [Description("Indicates the height of the track area.")]
        public int BarHeight
        {
            get
            {
                return this.barHeight;
            }
            set
            {
                // Values below 4 throw, the same rule as for BarWidth.
                if (value < 4)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                if (value != this.barHeight)
                {
                    this.barHeight = value;
                    this.InvalidateMeasure(false);
                }
            }
        }
    }
}
