/*
 * A resizable dialog whose only content is a StockMediaPane that fills it and is fed with the
 * browser's view model.
 */
#region

using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Model;

#endregion

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class StockMediaBrowser : Browser<IStockMediaBrowserModel>
{
    public StockMediaBrowser(IStockMediaBrowserModel viewModel)
        : base(viewModel)
    {
        // InitializeComponent builds the pane from ViewModel, which the base constructor receives.
        // Initialize runs only after the controls exist.
        InitializeComponent();
        Initialize();
    }

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Dispose

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        stockMediaPane = new StockMediaPane(ViewModel);
        SuspendLayout();

        stockMediaPane.Dock = DockStyle.Fill;
        stockMediaPane.Location = new System.Drawing.Point(Dpi(0), Dpi(0));
        stockMediaPane.Name = "stockMediaPane";
        stockMediaPane.Size = new System.Drawing.Size(Dpi(470), Dpi(650));
        stockMediaPane.TabIndex = 0;

        Controls.Add(stockMediaPane);

        KeyPreview = true;
        MinimumSize = new System.Drawing.Size(Dpi(470), Dpi(650));
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
        Name = "StockMediaBrowser";
        ShowInTaskbar = false;
        Size = new System.Drawing.Size(Dpi(1024), Dpi(768));
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private StockMediaPane stockMediaPane;
    #endregion Windows Form Designer generated code
}
