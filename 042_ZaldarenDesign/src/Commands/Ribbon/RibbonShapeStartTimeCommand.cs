/*
 * Ribbon spinner for a shape's start time. The spinner works in seconds, while
 * FormatterContext.ShapeStartTime holds milliseconds. OnUpdate converts milliseconds to seconds
 * for display, and the spinner's ValueChanged handler converts back and writes the value inside an
 * undo group, then redraws the timeline. Subscribing to ProjectFile.ShapeTimeChanged keeps the
 * display current, and Dispose removes that handler and releases the spinner.
 */
using System;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapeStartTimeCommand : BaseCommand, IRibbonWidgetCommand
    {
        internal RibbonShapeStartTimeCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Clock16);
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged |
                     ProjectEvent.ShapeSelectionChanged;
            Enabled = false;
                Visible = true;
            QuickAccessKey = "S";
            ProjectFile.ShapeTimeChanged += ProjectFile_ShapeTimeChanged;
        }

        public override string Text => Zaldaren.Design.Properties.Resources.StartTimeColon;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ShapeStartTimeToolTip;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
                Visible = true;
                Enabled = HasProject;
            // Milliseconds become seconds, so 2500 gives 2.5.
            float val = UI.Ribbon.FormatterContext.ShapeStartTime / 1000.0f;
            // A positive converted value is shown. Otherwise the first selected shape's StartTime
            // is shown, or 0 when nothing is selected.
            this.Spinner.Value = val > 0 ? val : UI.Ribbon.FormatterContext.Shapes.Count > 0 ? UI.Ribbon.FormatterContext.Shapes[0].StartTime : 0;
            // A ShapeStartTime of -1 gives -0.001 here, and that value alone marks the spinner
            // indeterminate.
            this.Spinner.Indeterminate = val == -0.001F;
            
        }

        private void ProjectFile_ShapeTimeChanged(object sender, ShapeEventArgs e)
        {
            Update();
        }

        private void spinner_ValueChanged(object sender, EventArgs e)
        {
            // Changes made while the command is updating are skipped, so values that OnUpdate
            // pushes into the spinner are not written back as edits.
            if (!this.IsUpdating)
            {
                // Leaving the using block closes the group, so the write becomes one undo step
                // named after the start time.
                using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.StartTime))
                {
                    // Seconds are converted back to whole milliseconds, rounded to the nearest,
                    // e.g. 2.5 becomes 2500.
                    UI.Ribbon.FormatterContext.ShapeStartTime=((int) Math.Round(Spinner.Value*1000.0));
                }
                // The timeline is redrawn after the write so that shape bars reflect the new
                // start.
                SlideView.Timeline.Invalidate(true);
            }
        }

        private void SpinButtonEx_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Pressing Enter in the spinner's text box hands focus back to the slide view.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                SlideView.Focus();
            }
        }

        public RibbonSpinner Spinner
        {
            get
            {
                if (spinner == null)
                {
                    // The spinner is created on first access with a range of 0 to 1000 seconds, a
                    // step of 0.1 and two decimals. Its handlers are attached only here, so they
                    // are attached once.
                    spinner = new RibbonSpinner {Command = this, Minimum = 0, Maximum = 1000, Increment = 0.10f,DecimalPlaces = 2,Suffix=Zaldaren.Design.Properties.Resources.SecondsShort};
                    spinner.ValueChanged += spinner_ValueChanged;
                    spinner.SpinButtonEx.TextBox.KeyDown+=SpinButtonEx_KeyDown;
                }
                return spinner;
            }
        }

        public WidgetBase Widget => Spinner;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                ProjectFile.ShapeTimeChanged -= ProjectFile_ShapeTimeChanged;
                if (spinner != null)
                {
                    spinner.Dispose();
                    spinner = null;
                }
            }
        }

        private RibbonSpinner spinner;
    }
}
