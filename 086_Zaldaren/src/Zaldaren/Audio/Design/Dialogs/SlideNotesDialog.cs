/*
 * A modeless, single-instance notes window whose contents live in static state shared by its
 * callers. ShowNotes creates the window on demand and positions it either beside its owner or at
 * the bounds saved when it last closed. It also hooks the owner's closing, so the window closes
 * with the owner and remembers whether it was visible. The static Notes property returns the
 * cached string when no live window exists and the pane's document state when one does. SetNotes's
 * updating flag stops programmatic loads from being copied back by the TextChanged handler.
 * SlideNotesTextBaseFormat and SlideNotesTextPane supply the pane's fixed formatting defaults and
 * shortcut filtering.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Model.Text;
using Zaldaren.Text;

namespace Zaldaren.Audio.Design.Dialogs
{
    public sealed class SlideNotesDialog : AudioBaseDialogForm
    {
        public static event EventHandler NotesChanged;
        /// <summary>
        /// The single live instance, or null. slidenotesdialogRect stays Empty until the first
        /// close saves bounds. disposed is set by Dispose, so ShowNotes and Notes treat a disposed
        /// instance as absent even before the reference is cleared.
        /// </summary>
        public static SlideNotesDialog slidenotesdialog = null;
        public static Rectangle slidenotesdialogRect = Rectangle.Empty;
        public static bool disposed = false;
        public static bool shouldshownotes = false;
        private static string notes = string.Empty;

        private SlideNotesTextPane richTextBoxExNotes;
        private readonly System.ComponentModel.Container components = null;
        private bool updating;

        #region Constructor
        /// <summary>
        /// Notes are loaded before TextChanged is subscribed, so the initial load does not
        /// overwrite the static cache through the handler.
        /// </summary>
        public SlideNotesDialog(string notes)
        {
            InitializeComponent();
            SetNotes(notes);

            richTextBoxExNotes.TextChanged += richTextBoxExNotes_TextChanged;
            richTextBoxExNotes.GotFocus += richTextBoxExNotes_GotFocus;
            richTextBoxExNotes.LostFocus += richTextBoxExNotes_LostFocus;
            this.cancelButton.Click += cancelButton_Click;
        }

        #endregion


        /// <summary>
        /// When a live instance already exists, value and owner are ignored and the existing window
        /// is only brought forward and shown. Removing owner_Closing before adding it keeps the
        /// handler from being attached twice to the same owner.
        /// </summary>
        public static void ShowNotes(Form owner, string value)
        {
            if (slidenotesdialog == null || disposed)
            {
                disposed = false;
                slidenotesdialog = new SlideNotesDialog(value) {Owner = owner};
                slidenotesdialog.Owner.FormClosing -= owner_Closing;
                slidenotesdialog.Owner.FormClosing += owner_Closing;
                slidenotesdialog.StartPosition = FormStartPosition.Manual;
                // First show: place the window 10 px right of the owner, top-aligned. If that
                // point falls past the right or bottom edge of the owner's screen, centre it
                // instead. Example: owner Right 1915 on a screen whose bounds end at 1920 gives X
                // 1925 > 1920, so CenterParent is used.
                if (slidenotesdialogRect == Rectangle.Empty)
                {
                    slidenotesdialog.Location = new Point(slidenotesdialog.Owner.Right + 10, slidenotesdialog.Owner.Top);
                    Screen s = Screen.FromControl(slidenotesdialog.Owner);
                    if (slidenotesdialog.Location.X > s.Bounds.Right || slidenotesdialog.Location.Y > s.Bounds.Bottom)
                    {
                        slidenotesdialog.StartPosition = FormStartPosition.CenterParent;
                    }
                }
                else
                {
                    // Reuses the saved size. If the saved top-left lies on a different screen from
                    // the owner, the position and the saved rectangle are moved back beside the
                    // owner.
                    Point p = new Point(slidenotesdialogRect.Left, slidenotesdialogRect.Top);
                    Screen s = Screen.FromPoint(p);
                    if (Screen.FromControl(slidenotesdialog.Owner).Bounds != s.Bounds)
                    {
                        slidenotesdialogRect.X = slidenotesdialog.Owner.Right + 10;
                        slidenotesdialogRect.Y = slidenotesdialog.Owner.Top;
                        p = new Point(slidenotesdialog.Owner.Right + 10, slidenotesdialog.Owner.Top);
                    }

                    slidenotesdialog.Location = p;
                    slidenotesdialog.Size = new Size(slidenotesdialogRect.Width, slidenotesdialogRect.Height);
                }
            }

            slidenotesdialog.BringToFront();
            slidenotesdialog.Show();
        }

        /// <summary>
        /// Bounds are saved before closing so the next ShowNotes can restore them. Dispose sets
        /// disposed, and the reference is cleared. Does nothing when no window exists.
        /// </summary>
        public static void CloseSlideNotes()
        {
            if (slidenotesdialog != null)
            {
                slidenotesdialogRect = new Rectangle(slidenotesdialog.Location.X, slidenotesdialog.Location.Y, slidenotesdialog.Width, slidenotesdialog.Height);
                slidenotesdialog.Close();
                slidenotesdialog.Dispose();
                slidenotesdialog = null;
            }
        }

        /// <summary>
        /// The updating flag marks a programmatic load so TextChanged skips it. try/finally resets
        /// the flag even if loading throws.
        /// </summary>
        private void SetNotes(string value)
        {
            if (updating) return;

            updating = true;
            try
            {
                richTextBoxExNotes.LoadRtfOrState(value);
            }
            finally
            {
                updating = false;
            }
        }

        public static string Notes
        {
            // The setter always caches the value and raises NotesChanged, then pushes it into a
            // live window. Edits typed in the pane update the cache through TextChanged but do not
            // raise NotesChanged.
            get { return slidenotesdialog == null || disposed ? notes : slidenotesdialog.richTextBoxExNotes.Document.State; }
            set
            {
                notes = value;
                NotifyNotesChanged();
                if (slidenotesdialog != null && !disposed)
                {
                    slidenotesdialog.SetNotes(value);
                }
            }
        }

        /// <summary>
        /// Focus leaving the pane makes Enter activate cancelButton, which closes the window
        /// through cancelButton_Click.
        /// </summary>
        private void richTextBoxExNotes_LostFocus(object sender, EventArgs e)
        {
            this.AcceptButton = cancelButton;
        }

        /// <summary>
        /// While the pane has focus, the form has no accept button, so Enter is not taken by the
        /// form.
        /// </summary>
        private void richTextBoxExNotes_GotFocus(object sender, EventArgs e)
        {
            this.AcceptButton = null;
        }

        /// <summary>
        /// Clearing shouldshownotes stops a recording form from reopening the notes on its first
        /// activation.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            shouldshownotes = false;
            CloseSlideNotes();
        }

        /// <summary>
        /// Remembers whether the notes were visible when the owner closed, so the next recording
        /// form can reopen them, then closes them.
        /// </summary>
        private static void owner_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            shouldshownotes = slidenotesdialog != null && slidenotesdialog.Visible;
            CloseSlideNotes();
        }

        private void richTextBoxExNotes_TextChanged(object sender, EventArgs e)
        {
            // Notes need to be updated but notify changed should not
            // be called...
            if (updating) return;
            // Reads through the static instance, which is this window while it is open.
            notes = slidenotesdialog.richTextBoxExNotes.Document.State;
        }

        /// <summary>
        /// The event is static, so the sender passed is null.
        /// </summary>
        static void OnNotesChanged(EventArgs e)
        {
            if (NotesChanged != null)
                NotesChanged(null, e);
        }

        static void NotifyNotesChanged()
        {
            OnNotesChanged(EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlideNotesDialog));
            this.richTextBoxExNotes = new Zaldaren.Audio.Design.Dialogs.SlideNotesTextPane();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // richTextBoxExNotes
            // 
            this.richTextBoxExNotes.AllowScroll = true;
            this.richTextBoxExNotes.Autofit = Zaldaren.Model.Text.TextAutofit.ResizeShape;
            resources.ApplyResources(this.richTextBoxExNotes, "richTextBoxExNotes");
            this.richTextBoxExNotes.BackColor = System.Drawing.Color.White;
            this.richTextBoxExNotes.LayoutBounds = new System.Drawing.Rectangle(0, 0, 368, 342);
            using (Matrix m = new Matrix())
            {
                this.richTextBoxExNotes.LayoutTransform = m;
            }
            this.richTextBoxExNotes.Name = "richTextBoxExNotes";
            this.richTextBoxExNotes.PainterMode = Zaldaren.Model.Text.TextPainterMode.None;
            this.richTextBoxExNotes.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil Zaldaren;}}\r\n\\" +
    "viewkind4\\uc1\\pard\\sl240\\slmult1\\f0\\fs18\\par\r\n}\r\n";
            this.richTextBoxExNotes.SelectionHighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.richTextBoxExNotes.TextBaseFormat = new Zaldaren.Audio.Design.Dialogs.SlideNotesTextBaseFormat();
            this.richTextBoxExNotes.TextDirection = Zaldaren.Enums.TextDirection.Horizontal;
            this.richTextBoxExNotes.Wrap = true;
            // 
            // SlideNotesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.richTextBoxExNotes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "SlideNotesDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.richTextBoxExNotes, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {

                if (components != null)
                {
                    components.Dispose();
                }
                disposed = true;
            }
            base.Dispose(disposing);
        }

        protected override InProductContentId? InProductContentId
        {
            get { return Zaldaren.InProductContentId.AudioSlideNotesDialog; }
        }
    }

    /// <summary>
    /// Fixed formatting defaults for the notes pane: default font at size 9, black text, left
    /// alignment and exactly 20 pt line spacing. Changed ignores subscriptions because none of
    /// these values ever change.
    /// </summary>
    class SlideNotesTextBaseFormat : ITextBaseFormat
    {
        public string DefaultFontName
        {
            get { return Drawing.Text.Fonts.DefaultFont; }
        }

        public event EventHandler Changed
        {
            add { }
            remove { }
        }

        public Model.ITextStyleRef DefaultTextStyle
        {
            get { return null; }
        }

        public float DefaultFontSize
        {
            get { return 9; }
        }

        public string MajorFontName
        {
            get { return DefaultFontName; }
        }

        public string MinorFontName
        {
            get { return DefaultFontName; }
        }

        public Model.Text.TextColor DefaultForeColor
        {
            get { return Color.Black; }
        }

        public Color DefaultLinkColor
        {
            get { return Color.Blue; }
        }

        public System.Drawing.FontStyle DefaultFontStyle
        {
            get { return FontStyle.Regular; }
        }

        public bool DefaultSmallCaps
        {
            get { return false; }
        }

        public bool DefaultAllCaps
        {
            get { return false; }
        }

        public TextAlign DefaultTextAlign
        {
            get { return TextAlign.Left; }
        }

        public bool DefaultTextShadow
        {
            get { return false; }
        }

        public float DefaultLineSpacing
        {
            get { return 20f; }
        }

        public LineSpacingRule DefaultLineSpacingRule
        {
            get { return LineSpacingRule.Exactly; }
        }

        public float DefaultFirstLineMargin
        {
            get { return 0f; }
        }

        public float DefaultLeadingMargin
        {
            get { return 0f; }
        }

        public float DefaultSpacingBefore
        {
            get { return 0f; }
        }

        public float DefaultSpacingAfter
        {
            get { return 0f; }
        }

        public Model.Text.TextStyles.IThemeTextStyleFactory ThemeTextStyleFactory
        {
            get { return null; }
        }

        /// <summary>
        /// Only explicit colours are honoured; any theme-based colour renders black.
        /// </summary>
        public Color GetColor(Model.Text.TextColor textColor)
        {
            if (textColor.ThemeColorType == ThemeColorType.None)
            {
                return textColor.Color;
            }
            return Color.Black;
        }
    }

    [System.ComponentModel.ToolboxItem(false)]
    sealed class SlideNotesTextPane : TextPane, IPreFilterShortcut
    {
        MetroScrollBarWrapper scrollBars;

        public SlideNotesTextPane()
        {
            // Behaviors/Layout
            AllowScroll = true;
            this.BackColor = System.Drawing.Color.White;
            Autofit = TextAutofit.ResizeShape;
            VerticalAlignment = VerticalAlign.Top;

            // Text handling
            SpellCheckEnabled = false;

            AdjustForDpi = true;
            TextBaseFormat = new SlideNotesTextBaseFormat();
        }

        /// <summary>
        /// The scroll-bar wrapper is bound to a window handle, so it is rebuilt each time the
        /// handle is created and the previous wrapper is disposed.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            scrollBars?.Dispose();
            scrollBars = new MetroScrollBarWrapper(Handle);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (scrollBars != null)
                {
                    scrollBars.Dispose();
                    scrollBars = null;
                }
            }
        }

        /// <summary>
        /// RTF input is assigned as RTF. Any other string is tried as a document state, and if that
        /// throws ArgumentException it is loaded as plain text.
        /// </summary>
        internal void LoadRtfOrState(string stateOrRtf)
        {
            if (DocumentStateHelper.IsRtf(stateOrRtf))
            {
                Rtf = stateOrRtf;
            }
            else
            {
                try
                {
                    Document.State = stateOrRtf;
                }
                catch (System.ArgumentException)
                {
                    Document.Text = stateOrRtf;
                }
            }
        }

        /// <summary>
        /// Reports Ctrl+S and Ctrl+F as not handled and every other shortcut as handled.
        /// </summary>
        bool IPreFilterShortcut.IsHandled(Shortcut shortCut)
        {
            if (shortCut == Shortcut.CtrlS) return false;
            if (shortCut == Shortcut.CtrlF) return false;
            return true;
        }
    }
}
