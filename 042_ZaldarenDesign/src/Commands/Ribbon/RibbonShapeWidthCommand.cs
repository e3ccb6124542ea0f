/*
 * Spinner command that shows and sets the width of the selected shapes through the virtual
 * ShapeWidth property, which subclasses can redirect to another value. Besides the ribbon events,
 * it listens to ProjectFile.ShapeMoved. Moves of selected shapes are pushed into a Reactive
 * subject that is throttled to 50 ms and observed on the synchronization context captured at first
 * use, so a burst of moves produces a single Update. Dispose removes the handler and the
 * subscription.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonShapeWidthCommand : RibbonSpinnerCommand
    { 

        public override string Text
        {
            get { return global::Zaldaren.Design.Properties.Resources.WidthColon; }
        }

        public override string ToolTipTitle
        {
            get { return global::Zaldaren.Resources.Properties.Resources.ShapeWidthToolTip; }
        }

        /// <summary>
        /// The subject carries only a signal; its bool value is ignored by the subscriber.
        /// </summary>
        private readonly Subject<bool> updateSubject = new Subject<bool>();
        private IDisposable updateSubscription;

        protected virtual float ShapeWidth
        {
            get
            {

                return UI.Ribbon.FormatterContext.ShapeWidth;
            }
            set
            {

                UI.Ribbon.FormatterContext.ShapeWidth = value;
            }
        }



        protected internal RibbonShapeWidthCommand()
        {
            this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
            this.Enabled = false;
            this.Visible = true;
            this.QuickAccessKey = "W";
            // A minimum of 1 keeps the spinner from offering widths below 1.
            this.Spinner.Minimum = 1;
            ProjectFile.ShapeMoved += ProjectFile_ShapeMoved;
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void SetValue(float newValue)
        {
            this.ShapeWidth = newValue;
        }

        protected override void OnUpdate()
        {
            // If any line is selected, the command is hidden and the method returns. Enabled and
            // the spinner value stay as they were.
            if (UI.Ribbon.FormatterContext.Shapes.OfType<ILine>().Any())
            {
                Visible = false;
                return;
            }
            Visible = true;
            this.Enabled = HasProject && UI.Ribbon.FormatterContext.CanSize;
            // do not update width if we just created a new shape.
            if (UI.Ribbon.FormatterContext.Shapes.Count == 1 && UI.Ribbon.FormatterContext.Shapes[0].Layer.New)
            {
                return;
            }
            var value = ShapeWidth;
            // A ShapeWidth of float.MaxValue is shown as 0 with the spinner marked indeterminate.
            this.Spinner.Value = (value == float.MaxValue) ? 0 : value;
            this.Spinner.Indeterminate = (value == float.MaxValue);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
            {
                return;
            }
            ProjectFile.ShapeMoved -= ProjectFile_ShapeMoved;
            if (updateSubscription != null)
            {
                updateSubscription.Dispose();
                updateSubscription = null;
            }
        }

        private void ProjectFile_ShapeMoved(object? sender, ShapeMoveEventArgs e)
        {
            // Only the first moved shape is checked; the update is pumped when that shape is
            // selected.
            if (e.Shapes.Count > 0 && e.Shapes[0].Selected)
            {
                PumpUpdate();
            }
        }

        private void PumpUpdate()
        {
            // The subscription is built on the first pumped move and captures
            // SynchronizationContext.Current at that moment, so Update runs on that context.
            if (this.updateSubscription == null)
            {
                this.updateSubscription =
                    this.updateSubject.Throttle(TimeSpan.FromMilliseconds(50))
                        .ObserveOn(SynchronizationContext.Current).Subscribe(subject => this.Update());
            }
            // Throttle passes a value on only after 50 ms with no newer one. For example, moves at
            // 0, 20 and 40 ms produce one Update at about 90 ms.
            this.updateSubject.OnNext(true);
        }
    }
}
