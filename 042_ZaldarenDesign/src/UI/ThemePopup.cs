/*
 * Popup without a title that is filled by a borderless, docked catalog view. The constructor lays
 * out the view first and then clears it through RefreshThemes, so a new popup starts with an empty
 * catalog.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// Represents a popup that shows a catalog of designs.
/// </summary>
[System.ComponentModel.ToolboxItem(false)]
public sealed class ThemePopup : Popup
{
    private CatalogView catalogView;
    private System.ComponentModel.IContainer components = null;

    public ThemePopup()
    {
        InitializeComponent();
        catalogView.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.ShowTitle = false;
        RefreshThemes();
    }

    public void RefreshThemes()
    {
        this.catalogView.Clear();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.catalogView = new Zaldaren.Windows.Forms.CatalogView();
        this.SuspendLayout();
        //
        // catalogView
        //
        this.catalogView.AutoScroll = true;
        this.catalogView.AutoScrollMinSize = new System.Drawing.Size(320, 209);
        this.catalogView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
        this.catalogView.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.catalogView.DefaultGroupHeight = 23;
        this.catalogView.DividerColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
        this.catalogView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.catalogView.DrawDivider = false;
        this.catalogView.ForeColor = System.Drawing.Color.Black;
        this.catalogView.GridSpacing = ((long)(8));
        this.catalogView.GroupColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
        this.catalogView.GroupFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.catalogView.HighlightColor = System.Drawing.SystemColors.Highlight;
        this.catalogView.ItemHeight = 48;
        this.catalogView.ItemWidth = 64;
        this.catalogView.Location = new System.Drawing.Point(0, 0);
        this.catalogView.Name = "catalogView";
        this.catalogView.PaintState = ((Zaldaren.Drawing.Imaging.PaintState)((long)(983040)));
        this.catalogView.ShowGroups = true;
        this.catalogView.Size = new System.Drawing.Size(341, 209);
        this.catalogView.StageHeight = 209;
        this.catalogView.StagePadding = 0;
        this.catalogView.StageWidth = 341;
        this.catalogView.TabIndex = 2;
        this.catalogView.ZoomPercent = 100F;
        //
        // ThemePopup
        //
        this.ClientSize = new System.Drawing.Size(341, 209);
        this.Controls.Add(this.catalogView);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
        this.Name = "ThemePopup";
        this.Text = "Designs";
        this.ResumeLayout(false);
    }
}
