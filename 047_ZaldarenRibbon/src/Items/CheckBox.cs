/*
 * Implements a ribbon checkbox on top of Label: the content area is a square box drawn by the
 * renderer, and activation flips Checked. A left press sets a private Pushed flag that only
 * affects drawing. A release inside the bounds activates, and leaving hot cancels the press. The
 * box size is worked out once from the screen's horizontal DPI and shared by all instances through
 * static fields.
 */
namespace Zaldaren.Ribbon.Items
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Zaldaren.Ribbon.Rendering;

    public class CheckBox : Label, ICheckableItem
    {
        public event EventHandler CheckedChanged;

        private bool @checked;
        private bool pushed;
        /// <summary>
        /// Cached box size in pixels. It is valid only after CalculateMetrics has run and set
        /// calculatedMetrics, so read it through CHECKBOXSIZE.
        /// </summary>
        protected static int checkboxSize;
        protected static bool calculatedMetrics;

        #region Initialization

        public CheckBox()
            : base()
        {
            this.LabelAlignment = Alignment.Far;
            this.TabStop = true;
        }

        protected internal override Type ShortcutBindingType
        {
            get { return typeof(CheckBoxShortcutBinding); }
        }
        #endregion

        /// <summary>
        /// Adds nothing to the base binding, so shortcuts for a checkbox use only the base
        /// behaviour.
        /// </summary>
        class CheckBoxShortcutBinding : ShortcutBinding
        {
            public CheckBoxShortcutBinding(CheckBox target, Shortcut shortcut)
                : base(target, shortcut)
            {
            }

        }
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new CheckBoxAccessibleObject(this);
        }

        class CheckBoxAccessibleObject : WidgetBase.WidgetBaseAccessibleObject
        {
            private CheckBox checkbox;
            public CheckBoxAccessibleObject(CheckBox checkbox) : base(checkbox)
            {
                this.checkbox = checkbox;
            }

            public override string DefaultAction
            {
                get
                {
                    return "Toggle";
                }
            }
            protected override AccessibleRole DefaultRole
            {
                get
                {
                    return AccessibleRole.CheckButton;
                }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates state = base.State;
                    if (checkbox.Checked)
                    {
                        state |= AccessibleStates.Checked;
                    }
                    return state;
                }
            }
        }

        #region Activation

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }
        #endregion

        #region Measurement and Layout

        protected override Size MeasureContent()
        {
            return new Size(CheckBox.CHECKBOXSIZE, CheckBox.CHECKBOXSIZE);
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            // Checked and pushed states are added to the state flags the caller passes in, so a
            // disabled state from the caller is kept.
            if (this.Checked)
            {
                state |= DrawState.Checked;
            }
            if (this.Pushed)
            {
                state |= DrawState.Pushed;
            }
            context.Renderer.DrawCheckBox(context, this.ContentBounds, state);
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Pushed = true;
            }

            base.OnMouseDown(e);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Pushed && e.Button == MouseButtons.Left)
            {
                this.Pushed = false;
                if (this.Bounds.Contains(e.X, e.Y))
                {
                    this.PerformActivate();
                }
            }

            base.OnMouseUp(e);
        }

        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            if (!this.Hot)
            {
                // Leaving the checkbox cancels a press, so a later release over it does not
                // toggle. The redraw below also reflects the change in hot state.
                this.Pushed = false;
            }
            this.InvalidateDrawing();
        }

        /// <summary>
        /// Every activation flips Checked and reports success, without calling Label's activation.
        /// </summary>
        protected override bool OnActivate(ActivateEventArgs e)
        {
            this.Checked = !this.Checked;
            return true;
        }

        /// <summary>
        /// Computes the box size on first read and returns the cached value after that, so a DPI
        /// change after the first read is not picked up.
        /// </summary>
        internal static int CHECKBOXSIZE
        {
            get
            {

                if (!calculatedMetrics)
                {
                    CalculateMetrics();
                }
                return checkboxSize;
            }
        }

        private static void CalculateMetrics()
        {
            IntPtr dc = Win32.GetDC(IntPtr.Zero);
            try
            {
                const int LOGPIXELSX = 88;
                // Scales the 13-pixel box used at 96 DPI by the screen's DPI. For example, 120 DPI
                // gives 16.25, which becomes 16, and 144 DPI gives 19.5, which Convert.ToInt32
                // rounds to the even value 20.
                checkboxSize = Convert.ToInt32(Win32.GetDeviceCaps(dc, LOGPIXELSX) / 96.0 * 13);
            }
            finally
            {
                Win32.ReleaseDC(IntPtr.Zero, dc);
            }
            // Set only after the size has been stored, so a failed DC call leaves the metrics
            // uncalculated for the next read.
            calculatedMetrics = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Unlike Button, a press is recorded even when the checkbox is not hot and no animation
        /// starts. Only a real change triggers a redraw.
        /// </summary>
        private bool Pushed
        {
            get { return this.pushed; }
            set
            {
                if (value != this.pushed)
                {
                    this.pushed = value;
                    this.InvalidateDrawing();
                }
            }
        }

        [DefaultValue(typeof(Alignment), "Far")]
        public override Alignment LabelAlignment
        {
            get
            {
                return base.LabelAlignment;
            }
            set
            {
                base.LabelAlignment = value;
            }
        }

        [DefaultValue(true)]
        public override bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Indicates whether the checkbox is checked.")]
        public bool Checked
        {
            get
            {
                return this.@checked;
            }
            set
            {
                if (value != this.@checked)
                {
                    this.@checked = value;
                    this.InvalidateDrawing();

                    this.OnCheckedChanged(EventArgs.Empty);
                }
            }
        }
        #endregion
    }
}
