namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed partial class TeamSlidesItemPreview : Preview<string>
{
    private System.ComponentModel.IContainer components;
    private Windows.Forms.Metro.MetroLabel labelDescription;
    private Windows.Forms.Metro.MetroLabel labelAuthorName;
    private Windows.Forms.View.LinkLabel linkLabelFolder;
    private Windows.Forms.Metro.MetroLabel labelUpdatedOn;
    private Windows.Forms.Metro.MetroLabel labelSlideCountAndDimensions;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.labelDescription = new Windows.Forms.Metro.MetroLabel();
        this.labelAuthorName = new Windows.Forms.Metro.MetroLabel();
        this.labelUpdatedOn = new Windows.Forms.Metro.MetroLabel();
        this.labelSlideCountAndDimensions = new Windows.Forms.Metro.MetroLabel();
        this.linkLabelFolder = new Windows.Forms.View.LinkLabel();
        this.panelTop.SuspendLayout();
        this.panelBottom.SuspendLayout();
        this.panelImage.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelImage
        // 
        this.Controls.Remove(this.panelImage);
        this.panelImage.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelImage.Height = 244;
        // 
        // previewPicture
        // 
        this.previewPicture.Padding = new System.Windows.Forms.Padding(15);
        // 
        // labelName
        // 
        this.labelName.Dock = System.Windows.Forms.DockStyle.Top;
        this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.labelName.Font = new Drawing.DeviceIndependentFont(Windows.Forms.Metro.MetroTheme.SemiLightFontname, 20, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 1, null, true);
        // 
        // labelAuthorName
        // 
        this.labelAuthorName.Dock = System.Windows.Forms.DockStyle.Top;
        this.labelAuthorName.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        this.labelAuthorName.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
        this.labelAuthorName.UseMnemonic = false;
        // 
        // labelUpdatedOn
        // 
        this.labelUpdatedOn.Dock = System.Windows.Forms.DockStyle.Top;
        this.labelUpdatedOn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        this.labelUpdatedOn.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
        this.labelUpdatedOn.UseMnemonic = false;
        // 
        // labelSlideCountAndDimensions
        // 
        this.labelSlideCountAndDimensions.Dock = System.Windows.Forms.DockStyle.Top;
        this.labelSlideCountAndDimensions.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        this.labelSlideCountAndDimensions.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
        this.labelSlideCountAndDimensions.UseMnemonic = false;
        // 
        // labelDescription
        // 
        this.labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
        this.labelDescription.AutoSize = true;
        this.labelDescription.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        this.labelDescription.Padding = new System.Windows.Forms.Padding(3, 10, 3, 0);
        this.labelDescription.UseMnemonic = false;
        // 
        // linkLabelFolder
        // 
        this.linkLabelFolder.LabelType = Windows.Forms.Metro.MetroLinkLabelType.IconWithLink;
        this.linkLabelFolder.Dock = System.Windows.Forms.DockStyle.Top;
        this.linkLabelFolder.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        this.linkLabelFolder.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
        this.linkLabelFolder.UseMnemonic = false;
        // 
        // panelTop
        // 
        this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelTop.Padding = new System.Windows.Forms.Padding(17, 0, 17, 0);
        this.panelTop.Controls.Clear();
        this.panelTop.Controls.Add(this.labelDescription);
        this.panelTop.Controls.Add(this.labelSlideCountAndDimensions);
        this.panelTop.Controls.Add(this.labelUpdatedOn);
        this.panelTop.Controls.Add(this.linkLabelFolder);
        this.panelTop.Controls.Add(this.labelAuthorName);
        this.panelTop.Controls.Add(this.labelName);
        this.panelTop.TabIndex = 1;
        // 
        // panelBottom
        // 
        this.panelBottom.TabIndex = 2;
        // 
        // TeamSlidesItemPreview
        // 
        this.Controls.Add(panelImage);
        this.panelTop.ResumeLayout(false);
        this.panelBottom.ResumeLayout(false);
        this.panelImage.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion
}
