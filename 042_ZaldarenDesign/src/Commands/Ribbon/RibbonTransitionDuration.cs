/*
 * Ribbon spinner that edits the current slide transition duration in seconds. OnUpdate pushes
 * TransitionContext's duration into the spinner. User edits flow back through SpinnerValueChanged
 * inside an undo group whose field stays set until its end callback or the spinner's Validated
 * event clears it. OnExecute is empty; the widget makes every change.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Properties;
using SpinButtonEx = Zaldaren.Windows.Forms.SpinButtonEx;
using Zaldaren.Undo;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonTransitionDuration : BaseCommand, IRibbonWidgetCommand
    {
        public override string Text => Properties.Resources.RibbonTransitionDurationText;
        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.TransitionDurationToolTip;

        internal RibbonTransitionDuration()
        {
            this.Image = StockResources.GetSharedImage(StockImages.TransitionDuration);
            this.Events = ProjectEvent.CurrentProjectChanged | 
                          ProjectEvent.CurrentSlideChanged |
                          ProjectEvent.SlideTransitionChanged |
                          ProjectEvent.TimeManagerChanged;
            this.Visible = true;
            this.Enabled = false;            
            this.QuickAccessKey = "E";
        }
              
        protected override void OnExecute(params object[] values)
        {
           
        }

        protected override void OnUpdate()
        {
            this.Visible = true;
            this.Enabled = HasProject && ProjectProvider.CurrentSlideBase != null 
                           && !EditingShapeState  && !EditingSlideDraw;
            var duration = TransitionContext.SlideTransitionDuration;
            // A null duration shows 0 and marks the spinner indeterminate. A TimeSpan of 1.5 s
            // sets Value to 1.5.
            this.Spinner.Value = duration?.TotalSeconds ?? 0d;
            this.Spinner.Indeterminate = duration == null;
        }

        /// <summary>
        /// Shared by SpinnerValueChanged, the group's end callback and the Validated handler. Those
        /// last two set it back to null.
        /// </summary>
        private IUndoGroup undoGroup;

        private void SpinnerValueChanged(object sender , EventArgs e)
        {
            // While IsUpdating or Suspended is set, the change is ignored and nothing is written
            // to TransitionContext.
            if (IsUpdating || Suspended)
                return;

            // undoGroup is passed by ref. The callback clears it when the group ends, and the
            // Validated handler clears it too, so an edit after that begins with a null field.
            using (CommandBase.UndoManager.BeginUndoGrouping(ref undoGroup, Zaldaren.Design.Properties.Resources.SlideTransitionTransactionName, () => undoGroup = null))
            {              
                // The spinner value is read as seconds. With an increment of 0.25, two clicks up
                // from 2 give 2.5, which becomes TimeSpan.FromSeconds(2.5).
                TransitionContext.SlideTransitionDuration = TimeSpan.FromSeconds((float)this.Spinner.ValueAsFloat);
            }
        }
            
        private void SpinButtonKeyDown(object sender , KeyEventArgs e)
        {
            // Enter moves focus to the slide view instead of leaving it in the spinner text box.
            if(e.KeyCode == Keys.Enter)
                BaseCommand.SlideView.Focus();
        }

        private RibbonSpinner spinner;

        /// <summary>
        /// The spinner is built on first access. Its handlers are attached only then, so each
        /// handler is attached once per spinner instance.
        /// </summary>
        public RibbonSpinner Spinner
        {
            get
            {
                if (this.spinner == null)
                {
                    // Values range from 0.1 to 59 seconds in steps of 0.25 and are shown with two
                    // decimals.
                    this.spinner = new RibbonSpinner { Command = this, Minimum = 0.1f, Maximum = 59f, Increment = 0.25 , DecimalPlaces = 2 , Suffix = "/S" ,DisplayFormat = "00.00"};               
                    this.spinner.ValueChanged += SpinnerValueChanged;
                    this.spinner.SpinButtonEx.TextBox.KeyDown += SpinButtonKeyDown;
                    this.spinner.SpinButtonEx.Validated += (s,e) => undoGroup = null;
                }
                return this.spinner;
            }
        }

        public WidgetBase Widget => Spinner;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The spinner is disposed only if it was ever created.
            if(disposing)
            {
                if (this.spinner != null)
                {
                    this.spinner.Dispose();                   
                    this.spinner = null;
                }
            }
        }
    }
}
