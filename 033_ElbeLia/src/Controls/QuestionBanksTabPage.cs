/*
 * Shows a question bank scene as a closable, unpinnable tab page whose body is a panel filled by a
 * QuestionBanksControl built on that scene. The tab's Text and EditText both read and write the
 * scene's Name, so renaming the tab renames the scene. Slide returns the page itself. The
 * constructor must store the scene before building the child controls, because InitializeComponent
 * passes it to the QuestionBanksControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Controls;
using ElbeLia.Forms;
using ElbeLia.Shared;
using ElbeLia.UI.Quiz;
using ElbeLia.Quiz;

namespace ElbeLia.Controls
{
    public sealed class QuestionBanksTabPage : CustomTabPage, ISlidePage
    {
        /// <summary>
        /// Created in InitializeComponent and disposed explicitly in Dispose.
        /// </summary>
        private QuestionBanksControl ctl;
        private exMainForm _mainform;
        private IQuestionBankScene questionbank;

        private void InitializeComponent()
        {
            Panel cpnl = new Panel();
            this.Controls.Add(cpnl);
            cpnl.BackColor = Color.FromKnownColor(KnownColor.Control);
            cpnl.Dock = DockStyle.Fill;

            ctl = new QuestionBanksControl(questionbank)
            {
                Dock = DockStyle.Fill
            };

            cpnl.Controls.Add(ctl);
        }

        public QuestionBanksControl QuestionBanksControl { get { return ctl; } }

        [Browsable(false)]
        public override Image Thumbnail
        {
            get { return SR.GetSharedImage(SharedImages.AillustrateChart); }
        }

        public override void DrawQuickTab(Graphics g, Image image, ref Rectangle bounds)
        {

            // The border is drawn one pixel smaller in width and height so its right and bottom
            // edges stay inside bounds.
            g.FillRectangle(Brushes.White, bounds);
            g.DrawRectangle(Pens.GhostWhite, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
            // On return, bounds becomes an image-sized rectangle centred in the old bounds; for
            // example, bounds (0,0,100,60) with a 32x32 image gives (34,14,32,32). An image larger
            // than bounds gives negative offsets.
            bounds = new Rectangle(bounds.Left + (bounds.Width - image.Width) / 2,
                bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_mainform != null)
                {
                    _mainform = null;
                }

                ctl.Dispose();
            }
            base.Dispose(disposing);
        }

        public IQuestionBankScene QuestionBank { get { return questionbank; } }

        public override string Text
        {
            get
            {

                // With no scene, the tab shows an empty name and the setter discards the value.
                if (questionbank != null) { return questionbank.Name; }

                return string.Empty;
            }
            set
            {
                if (questionbank != null) questionbank.Name = value;
            }
        }

        public override bool CanEditName
        {
            get
            {

                // The getter ignores whatever the setter passed to the base, so the name stays
                // editable.
                return true;
            }
            set
            {
                base.CanEditName = value;
            }
        }
        /// <summary>
        /// Mirrors Text, so both edit paths change the same scene Name.
        /// </summary>
        public override string EditText
        {
            get
            {
                if (questionbank != null) return questionbank.Name;

                return string.Empty;
            }
            set
            {
                if (questionbank != null) questionbank.Name = value;
            }
        }

        public override bool IsEmpty => false;

        [Browsable(false)]
        public override Zaldaren.Design.ISlidePage Slide
        {
            get
            {
                return this;
            }
            set
            {
                // Only null is accepted; assigning any other page throws, because the page is
                // always its own slide.
                if (value != null)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public QuestionBanksTabPage(exMainForm mainForm, IQuestionBankScene questionBank)
        {
            // Assigned before InitializeComponent, since that method constructs the
            // QuestionBanksControl with this value.
            questionbank = questionBank;

            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            _mainform = mainForm;

            // change default icon
            TabImage = SR.GetSharedImage(SharedImages.AillustrateChart);

            this.BackColor = Color.FromKnownColor(KnownColor.Control);
            this.CanClose = true;
            CanPin = false;
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "tabPageQuestionBanks";
            // Fixed tab width in pixels; the font and background above match the inner panel's
            // look.
            TabWidth = 140;
        }

        // ISlidePage interface implementations

        Guid ISlidePage.Guid => Guid.Empty;

        string ISlidePage.EditName
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        string ISlidePage.DisplayName => throw new NotImplementedException();

        bool ISlidePage.CanEditName => throw new NotImplementedException();

        /// <summary>
        /// Reads as never pinned; setting it to false is a no-op, and setting it to true throws.
        /// </summary>
        bool ISlidePage.IsPinned
        {
            get { return false; }
            set
            {
                if (value) throw new NotImplementedException();
            }
        }
        event EventHandler ISlidePage.NameChanged
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
        event EventHandler ISlidePage.Removed
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
    }
}
