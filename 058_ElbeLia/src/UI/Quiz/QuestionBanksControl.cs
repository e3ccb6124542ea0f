/*
 * Shows one question bank by docking a QuestionBankGridListUserControl to fill this control and
 * giving it the bank passed to the constructor. After every undo or redo message it assigns the
 * scene again, but only while the control is visible. The subscription is observed on the main
 * form's thread and is disposed together with the grid control in Dispose.
 */
using Zaldaren.Undo;
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Drawing;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using AF = ElbeLia.Properties.CaptureResources;
namespace ElbeLia.UI.Quiz
{
    public sealed class QuestionBanksControl : BaseUserControl
    {
        private readonly IDisposable undoManagerAfterUndoRedoSubscription;

        IQuestionBankScene questionbank;
        readonly QuestionBankGridListUserControl qbcontrol;

        

        private IContainer components = null;

        public QuestionBanksControl(IQuestionBankScene questionBank)
        {
            questionbank = questionBank;

            InitializeComponent();
            qbcontrol = new QuestionBankGridListUserControl();
            Controls.Add(qbcontrol);
            qbcontrol.Dock = DockStyle.Fill;

            PopulateUI();
            
            // Handling both AfterUndo and AfterRedo on the main form's thread lets PopulateUI
            // touch the grid safely; a hidden control skips the refresh.
            undoManagerAfterUndoRedoSubscription = Messages.Observe(typeof(AfterUndo), typeof(AfterRedo))
                .ObserveOn(MainFormBase.Current)
                .Subscribe(_ =>
                {
                    if (Visible) PopulateUI();
                });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so only the application background is drawn and Paint
            // handlers on this control are not raised.
            Painter.PaintAppBackground(e.Graphics, this.FindForm(), this, default(System.Drawing.Rectangle));
        }

        public QuestionBankGridListUserControl QuestionBankControl {
            get { return qbcontrol; }
        }

        

        private void PopulateUI()
        {
            // Assigning the same scene again is how the grid picks up changes after an undo or
            // redo.
            qbcontrol.Scene = questionbank;
        }

        

        private Story Story
        {
            get { return StoryFile.CurrentProject; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                undoManagerAfterUndoRedoSubscription?.Dispose();
                qbcontrol?.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // QuestionBanksControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            Name = "QuestionBanksControl";
            Padding = new Padding(8);
            Size = new System.Drawing.Size(688, 459);
            ResumeLayout(false);
        }
    }
}
