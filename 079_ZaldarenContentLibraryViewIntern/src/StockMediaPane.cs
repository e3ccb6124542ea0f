/*
 * Lays out the stock media browser: a search box and a media-type combo on top, the results table
 * or a loading animation in the middle, and a zoom slider with an accept button at the bottom.
 * Every control is built from parts of the browser model. Whenever the items report an update, the
 * pane shows either the table or the animation depending on the search state.
 */
#region

using System;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;

#endregion

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class StockMediaPane : UserControl
{
    private readonly IStockMediaBrowserModel stockMediaBrowserModel;

    public StockMediaPane(IStockMediaBrowserModel stockMediaBrowserModel)
    {
        this.stockMediaBrowserModel = stockMediaBrowserModel;
        InitializeComponent();
        // Sets the starting table-or-animation state before any update event arrives.
        SetComponentVisibility();
        RegisterForEvents();
    }

    private void RegisterForEvents()
    {
        stockMediaBrowserModel.Items.Updated += ItemsOnUpdated;
    }

    private void UnregisterFromEvents()
    {
        stockMediaBrowserModel.Items.Updated -= ItemsOnUpdated;
    }

    private void ItemsOnUpdated(object sender, EventArgs eventArgs)
    {
        SetComponentVisibility();
    }

    private void SetComponentVisibility()
    {
        // Updated may be raised off the UI thread, so the call is re-run on the control's thread.
        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(SetComponentVisibility));
            return;
        }

        // Only a query that is executing shows the animation. Every other state, a queued query
        // included, shows the table.
        if (stockMediaBrowserModel.Items.SearchState == StockMediaSearchState.ExecutingQuery)
        {
            tableStockMedia.Hide();
            pictureBoxSearchAnimation.Show();
            pictureBoxSearchAnimation.Enabled = true;
        }
        else
        {
            tableStockMedia.Show();
            pictureBoxSearchAnimation.Hide();
            pictureBoxSearchAnimation.Enabled = false;
        }
    }

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Detaches from Items.Updated so the model stops calling into a disposed pane.
            UnregisterFromEvents();
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Dispose

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        panelInsert = new BorderedPanel
        {
            BackColor = stockMediaBrowserModel.ColorTable.WindowBottomPanelColor,
            TopBorderColor = stockMediaBrowserModel.ColorTable.FormBottomPanelSeperatorColor
        };

        buttonInsert = new AcceptButton(stockMediaBrowserModel.AcceptButton);
        panelStockMedia = new Panel();

        tableStockMedia = new StockMediaTable(stockMediaBrowserModel.Items,
                            stockMediaBrowserModel.Marquee,
                            stockMediaBrowserModel.WindowSettings.ZoomLevel,
                            stockMediaBrowserModel.ColorTable,
                            stockMediaBrowserModel.ViewOptions,
                            stockMediaBrowserModel.Selection,
                            stockMediaBrowserModel.VideoPreview,
                            stockMediaBrowserModel.TabFocusManager,
                            stockMediaBrowserModel.LoadMoreButton);
        pictureBoxSearchAnimation = new System.Windows.Forms.PictureBox();
        panelTop = new Panel();
        textBoxSearch = new ExecutableSearchTextBox(stockMediaBrowserModel.SearchTextBox, stockMediaBrowserModel.QueryExecutor, stockMediaBrowserModel.TabFocusManager);
        comboBox = new ComboBox<ThreeSixty.Model.StockMediaType>(stockMediaBrowserModel.ComboBox, stockMediaBrowserModel.ColorTable, stockMediaBrowserModel.TabFocusManager);
        sliderZoom = new ZoomSlider(stockMediaBrowserModel.WindowSettings.ZoomLevel, stockMediaBrowserModel.TabFocusManager);
        panelInsert.SuspendLayout();
        panelTop.SuspendLayout();
        SuspendLayout();

        panelInsert.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        panelInsert.Controls.Add(sliderZoom);
        panelInsert.Controls.Add(buttonInsert);
        panelInsert.Location = new System.Drawing.Point(0, 685);
        panelInsert.Margin = new System.Windows.Forms.Padding(0);
        panelInsert.Name = "panelInsert";
        panelInsert.Padding = new System.Windows.Forms.Padding(1);
        panelInsert.Size = new System.Drawing.Size(1024, 83);
        panelInsert.TabIndex = 2;

        sliderZoom.Location = new System.Drawing.Point(0, 46);
        sliderZoom.Name = "sliderZoom";
        sliderZoom.Size = new System.Drawing.Size(145, 19);
        sliderZoom.TabIndex = 0;

        buttonInsert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
        buttonInsert.Location = new System.Drawing.Point(908, 24);
        buttonInsert.Margin = new System.Windows.Forms.Padding(0);
        buttonInsert.Name = "buttonInsert";
        buttonInsert.Size = new System.Drawing.Size(99, 37);
        buttonInsert.TabIndex = 1;

        tableStockMedia.AutoScroll = true;
        tableStockMedia.Dock = DockStyle.Fill;
        tableStockMedia.ForeColor = stockMediaBrowserModel.ColorTable.TableForeColor;
        tableStockMedia.GridSpacing = 8;
        tableStockMedia.Location = new System.Drawing.Point(250, 0);
        tableStockMedia.Name = "tableStockMedia";
        tableStockMedia.PaintState = Zaldaren.Drawing.Imaging.PaintState.HighQuality;
        tableStockMedia.StageHeight = 600;
        tableStockMedia.StagePadding = 0;
        tableStockMedia.StageWidth = 586;
        tableStockMedia.TabIndex = 2;
        tableStockMedia.ZoomPercent = 100f;

        pictureBoxSearchAnimation.Dock = DockStyle.Fill;
        pictureBoxSearchAnimation.Image = Zaldaren.ContentLibrary.Resources.Properties.Resources.LoadingAnimation60px;
        pictureBoxSearchAnimation.SizeMode = PictureBoxSizeMode.CenterImage;
        pictureBoxSearchAnimation.ForeColor = stockMediaBrowserModel.ColorTable.TableForeColor;
        pictureBoxSearchAnimation.Location = new System.Drawing.Point(250, 0);
        pictureBoxSearchAnimation.Name = "pictureBoxSearchAnimation";
        pictureBoxSearchAnimation.TabIndex = 2;

        panelStockMedia.Controls.Add(tableStockMedia);
        panelStockMedia.Controls.Add(pictureBoxSearchAnimation);
        panelStockMedia.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
        panelStockMedia.Location = new System.Drawing.Point(0, 62);
        panelStockMedia.Margin = new System.Windows.Forms.Padding(0);
        panelStockMedia.Name = "panelStockMedia";
        panelStockMedia.Size = new System.Drawing.Size(1024, 620);
        panelStockMedia.TabIndex = 1;

        panelTop.Controls.Add(textBoxSearch);
        panelTop.Controls.Add(comboBox);
        panelTop.Dock = DockStyle.Top;
        panelTop.Location = new System.Drawing.Point(0, 0);
        panelTop.Margin = new System.Windows.Forms.Padding(0);
        panelTop.Name = "panelTop";
        panelTop.Size = new System.Drawing.Size(1024, 62);
        panelTop.TabIndex = 0;

        textBoxSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left;
        textBoxSearch.Location = new System.Drawing.Point(18, 16);
        textBoxSearch.Margin = new System.Windows.Forms.Padding(0);
        textBoxSearch.Name = "textBoxSearch";
        textBoxSearch.Size = new System.Drawing.Size(766, 30);
        textBoxSearch.TabIndex = 0;

        comboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        comboBox.FormattingEnabled = true;
        comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        comboBox.Location = new System.Drawing.Point(804, 16);
        comboBox.Margin = new System.Windows.Forms.Padding(0);
        comboBox.Name = "comboBox";
        comboBox.Size = new System.Drawing.Size(203, 30);
        comboBox.TabIndex = 1;

        AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        Controls.Add(panelInsert);
        Controls.Add(panelStockMedia);
        Controls.Add(panelTop);

        Margin = new System.Windows.Forms.Padding(0);

        Name = "StockMediaPane";
        Size = new System.Drawing.Size(1024, 768);
        panelInsert.ResumeLayout(false);
        panelTop.ResumeLayout(false);
        ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components;

    private Panel panelTop;
    private Panel panelStockMedia;
    private StockMediaTable tableStockMedia;
    private System.Windows.Forms.PictureBox pictureBoxSearchAnimation;
    private BorderedPanel panelInsert;
    private ZoomSlider sliderZoom;
    private AcceptButton buttonInsert;
    private ComboBox<ThreeSixty.Model.StockMediaType> comboBox;
    private ExecutableSearchTextBox textBoxSearch;
    #endregion
}
