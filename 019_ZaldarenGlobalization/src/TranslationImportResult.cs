/*
 * A dialog that shows a translation import first as a progress view and then as a result report.
 * Callers drive it by setting Status, Progress and ImportErrors, and listen for Ready and
 * Cancelled. The Status setter resizes the form and switches the progress bar, label and buttons.
 * When Status is Report, OnPaint draws an icon, a heading and a body text, choosing the success or
 * error variants by whether ImportErrors holds any text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Globalization
{
    public class TranslationImportResult : BaseDialogForm
    {
        /// <summary>
        /// Current phase; read by the Status setter, OnPaint and IsProgress.
        /// </summary>
        TranslationImportStatus status;
        string importErrors;

        /// <summary>
        /// Selects the help content by outcome, so the help link, which the ImportErrors setter
        /// shows, points to the error topic when errors exist.
        /// </summary>
        protected override InProductContentId? InProductContentId => HasErrors ? Zaldaren.InProductContentId.TranslationImportCompletedWithErrors : Zaldaren.InProductContentId.TranslationImportCompleted;

        private IContainer components;
        private MetroProgressBar progressBar;
        protected MetroLabel progressLabel;

        public TranslationImportResult()
        {
            this.InitializeComponent();
            this.cancelButton.Click += new EventHandler(cancelButton_Click);
        }

        /// <summary>
        /// Guards OnShown so Ready fires on the first showing only.
        /// </summary>
        private bool firsttime = true;
        
        /// <summary>
        /// The report is painted directly rather than placed in controls, and nothing is drawn in
        /// the other phases. In an error report, e.g. with the 26-pixel warning icon, the body text
        /// starts at y = 25 + 26 + 10 = 61 and gets Height − 61 pixels, which is 239 on the
        /// 300-pixel report form.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            if (status == TranslationImportStatus.Report)
            {
                var g = e.Graphics;
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                var y = 25;
                // The warning icon is scaled to 26×26 so it sits on the same line as the heading.
                var image = !HasErrors ? Windows.Forms.Resources.GetImage("CheckMark.png") : StockResources.GetImage(StockImages.Warning).Resize(26, 26, InterpolationMode.HighQualityBicubic);
                Rectangle boundingbox;
                int imageHeight;
                // Only the image's width and height are needed after drawing, so they are copied
                // into imageHeight and boundingbox before the using block disposes the image.
                using (image)
                {
                    g.DrawImage(image, 110, y, image.Width, image.Height);
                    imageHeight = image.Height;
                    boundingbox = new Rectangle(110 + image.Width, y, Width - 75, imageHeight);
                }
                var text = HasErrors ? Zaldaren.Globalization.Properties.Resources.CompletedWithExceptions : Zaldaren.Resources.Properties.Resources.CongratulationsBang;

                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                using (var format = new StringFormat())
                {
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Near;
                    using (var fnt = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 12F, FontStyle.Regular, GraphicsUnit.Pixel, 1))
                    {
                        g.DrawString(text, fnt, Brushes.Black, boundingbox, format);
                    }
                    y += imageHeight + 10;
                    text = HasErrors ? ImportErrors : Zaldaren.Resources.Properties.Resources.TranslationWasImportedSuccessfully;
                    boundingbox.Y = y;
                    boundingbox.X = 17;
                    boundingbox.Width = Width - 32;
                    boundingbox.Height = Height - y;
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Center;
                    using (var fnt2 = new DeviceIndependentFont(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel, 1))
                    {
                        g.DrawString(text, fnt2, Brushes.Black, boundingbox, format);
                    }
                }
            }
        }

        /// <summary>
        /// Only raises Cancelled; stopping the import is left to the handler.
        /// </summary>
        void cancelButton_Click(object sender, EventArgs e)
        {
            if (Cancelled != null)
                Cancelled(this, EventArgs.Empty);
        }

        public event EventHandler Cancelled;

        bool IsProgress()
        {
            return status == TranslationImportStatus.LoadProgress || status == TranslationImportStatus.SaveProgress;
        }

        /// <summary>
        /// In Report the form is 400×300 and shows only OK; in the other phases it is 400×234.
        /// Cancel is placed exactly where OK is, and their visibility conditions never overlap, so
        /// one button slot serves both. Cancel is offered during None and LoadProgress but not
        /// during SaveProgress.
        /// </summary>
        public virtual TranslationImportStatus Status
        {
            get { return status; }
            set
            {
                status = value;
                this.Size = status == TranslationImportStatus.Report ? new Size(400, 300) : new Size(400, 234);
                this.progressBar.Visible = IsProgress();
                this.progressLabel.Visible = IsProgress();
                // Centres OK horizontally: on the 400-pixel form with an 80-pixel button, X = 200
                // − 40 = 160.
                okButton.Location = new Point((Size.Width / 2) - (okButton.Width / 2), okButton.Location.Y);
                okButton.Enabled = status == TranslationImportStatus.Report;
                okButton.Visible = status == TranslationImportStatus.Report;
                cancelButton.Location = okButton.Location;
                cancelButton.Visible = status == TranslationImportStatus.None || status == TranslationImportStatus.LoadProgress;
                cancelButton.Enabled = cancelButton.Visible;
            }
        }

        /// <summary>
        /// Setting any non-empty text switches the report into error mode and shows the help link;
        /// null or empty switches it back.
        /// </summary>
        public string ImportErrors
        {
            get { return importErrors; }
            set
            {
                importErrors = value;
                ShowHelpLink = HasErrors;
            }
        }

        bool HasErrors => !string.IsNullOrEmpty(importErrors);

        /// <summary>
        /// Intentionally empty: the Status setter does all repositioning.
        /// </summary>
        protected override void PositionControls()
        {
        }

        public event EventHandler Ready;
        
        /// <summary>
        /// Ready is raised before base.OnShown, and only on the first showing.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (firsttime)
            {
                firsttime = false;
                if (Ready != null)
                    Ready(this, EventArgs.Empty);
            }
            base.OnShown(e);
        }
        
        /// <summary>
        /// Values above the bar's Maximum are clamped, e.g. with Maximum 100 setting 130 stores
        /// 100. Lower values are passed through unchanged.
        /// </summary>
        public int Progress
        {
            get { return progressBar.Value; }
            set
            {
                var newvalue = (value > progressBar.Maximum ? progressBar.Maximum : value);
                progressBar.Value = newvalue;
            }
        }

        /// <summary>
        /// Disposes the component container, when one exists, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the progress bar and label and lays out a 425×172 client area; the Status setter
        /// later resizes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new MetroProgressBar();
            this.progressLabel = new MetroLabel();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 103);
            this.bottomPanel.Size = new System.Drawing.Size(425, 69);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(332, 18);
            this.cancelButton.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(244, 18);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.progressBar.Location = new System.Drawing.Point(58 - 9, 34);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(327, 30);
            this.progressBar.TabIndex = 2;
            // 
            // progressLabel
            // 
            this.progressLabel.AccessibleDescription = "progressLabel";
            this.progressLabel.AutoSize = true;
            this.progressLabel.Location = new System.Drawing.Point(13, 69);
            this.progressLabel.MinimumSize = new Size(77, 13);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new Size(77, 17);
            this.progressLabel.TabIndex = 3;
            this.progressLabel.Visible = false;
            // 
            // TranslationImportResult
            // 
            this.ClientSize = new System.Drawing.Size(425, 172);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.progressBar);
            this.Name = "TranslationImportResult";
            this.Text = "Translation Import Result";
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.progressLabel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
