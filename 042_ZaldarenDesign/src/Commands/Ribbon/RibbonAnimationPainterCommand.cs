/*
 * Drives the animation painter from a ribbon toggle button. A single click flips painting on or
 * off, and a double click turns on a mode that stays active. Clicks arrive in one of two ways. The
 * nested button reports the mouse-down click count directly, while OnExecute infers a double click
 * from the time since the previous execute. Both paths call AnimationPaint, which starts or
 * cancels painting on the Stage. The checked state is then re-derived from the Stage's mode in
 * OnUpdate, so the button always mirrors what the stage is actually doing.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Windows.Forms;



namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAnimationPainterCommand : BaseCommand, IRibbonWidgetCommand
    {
        /// <summary>
        /// Tick count of the previous OnExecute, compared with the next one to detect a double
        /// click; it starts at zero until the first execute.
        /// </summary>
        private int _lastclicktime;
        private RibbonCustomButton _button;
        private RibbonAnimationPainterCommand()
        {
            Shortcut = Shortcut.None;
            Image = Zaldaren.Resources.Properties.Resources.AnimationPainter32x32;
            Events |= ProjectEvent.ViewChanged | ProjectEvent.ClipboardChanged | ProjectEvent.ShapeSelectionChanged;
            Enabled = false;
            QuickAccessKey = "AP";
        }

        /// <summary>
        /// Button that reacts on mouse-down so the native click count in e.Clicks reaches
        /// AnimationPaint without any timing of its own.
        /// </summary>
        class RibbonAnimationPainterButton : RibbonCustomButton
        {
            /// <summary>
            /// Only left clicks act, and only while a Stage exists and the bound command is of this
            /// type; otherwise the base handling is all that runs.
            /// </summary>
            protected internal override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (e.Button == MouseButtons.Left && Stage != null)
                {
                    var command = Command as RibbonAnimationPainterCommand;  
                    if (command != null)
                    {
                        command.AnimationPaint(e.Clicks);
                    }
                }
            }
            /// <summary>
            /// Overridden with an empty body so the base mouse-up handling does not run; the action
            /// has already happened on mouse-down.
            /// </summary>
            protected internal override void OnMouseUp(MouseEventArgs e)
            {
                
            }
        }

        public override string Text
        {
            get
            { 
                return Zaldaren.Design.Properties.Resources.RibbonAnimationPainterCommandText; 
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Resources.Properties.Resources.AnimationPainterToolTip;
            }
        }

        /// <summary>
        /// Cancel callback handed to the Stage, so the button unchecks when the stage ends painting
        /// on its own.
        /// </summary>
        private void CancelAnimationPainter(object sender, StageOperationCancelEventArgs e)
        {
            CancelAnimationPainter();
        }

        private void CancelAnimationPainter()
        {
            Checked = false;
        }

        /// <summary>
        /// Execution path for callers other than the nested button's mouse handling: it acts only
        /// when a Stage exists and the first argument is a RibbonCustomButton.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            if (Stage != null)
            {
                if (!CommandBase.IsNullOrEmpty(values))
                {
                    if (values[0] is RibbonCustomButton)
                    {
                        var clicks = 1;

                        var now = Environment.TickCount;
                        var timelapsed = now - _lastclicktime;
                        // Example: with a 500 ms double-click time, two executes 300 ms apart give
                        // clicks = 2, while 800 ms apart give clicks = 1.
                        if (timelapsed <= SystemInformation.DoubleClickTime)
                            clicks = 2;

                        _lastclicktime = now;

                        AnimationPaint(clicks);
                    }
                }
            }
        }

        /// <summary>
        /// A click count above one always starts painting and checks the button; a single click
        /// toggles the checked state and starts or cancels painting to match.
        /// </summary>
        private void AnimationPaint(int clicks)
        {
            if (Stage != null)
            {
                if (clicks > 1)
                {
                    Checked = true;
                    Stage.StartAnimationPainter(false, CancelAnimationPainter);
                }
                else
                {
                    // The new state is computed before acting, so a single click on a checked
                    // button cancels painting and a single click on an unchecked one starts it.
                    var isChecked = !Checked;
                    if (isChecked)
                        Stage.StartAnimationPainter(true, CancelAnimationPainter);
                    else
                        Stage.CancelAnimationPainter();

                    Checked = isChecked;
                }
            }
        }

       
        /// <summary>
        /// Update re-runs OnUpdate, which resets Checked from the stage mode, keeping the button in
        /// line with the stage after any change to the check.
        /// </summary>
        protected override void OnCheckChanged(EventArgs e)
        {
            base.OnCheckChanged(e);
            Update();
        }

        protected override void OnUpdate()
        {
            Checked = Stage != null && (Stage.Mode == StageMode.AnimationPainterShapeOnce || Stage.Mode == StageMode.AnimationPainterShapeAlways);
            // Staying enabled while Checked lets the user turn painting off even when the
            // selection no longer qualifies; otherwise exactly one shape to animate and no
            // non-visual selection are required.
            Enabled = HasProject && ProjectProvider.CurrentSlide != null && (Checked ||
                (Design.UI.Ribbon.FormatterContext.ShapesToAnimate.Count == 1 && !Design.UI.Ribbon.FormatterContext.NonVisualIsSelected));
            Visible = true;
        }
        
        public RibbonButton Button
        {
            get
            {
                // Created on first access and bound to this command; Dispose releases it.
                return _button ?? (_button = new RibbonAnimationPainterButton()
                {
                    Command = this,
                    AutoToggle = Zaldaren.Ribbon.AutoToggleType.Single,
                    TextContentRelation = Zaldaren.Ribbon.TextContentRelation.Vertical
                });
            }
        }
        public Zaldaren.Ribbon.Items.WidgetBase Widget { get { return Button; } }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_button != null)
                {
                    _button.Dispose();
                    _button = null;
                }
            }
        }
    }
}
