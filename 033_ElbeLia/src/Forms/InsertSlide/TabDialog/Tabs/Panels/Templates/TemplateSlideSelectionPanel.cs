/*
 * Lets the user pick a template file from an owner-drawn combo box and preview its slides.
 * Choosing a template asks the parent ImportMainPanel to import it, which fills slidePicker's
 * ViewData with an ImportStoryLineProject. Selection changes in the picker then show the slide's
 * name, its note (converted to RTF) and its thumbnail. When the list is empty, an info panel takes
 * the place of the combo box. OnBind and IRefreshView.Refresh rebuild the list and select again
 * the template whose path matches the loaded project.
 */
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Import.Common;
using ElbeLia.Import.StoryLine;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Spelling;
using System.ComponentModel;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.ThreeSixtyDegreeMedia;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Templates;

public sealed class TemplateSlideSelectionPanel : ImportSlideSelectionPanel, IRefreshView
{
    private IContainer? components = null;
    private MetroComboBox comboBoxTemplates;
    private PanelEx panelPreview;
    private PictureBox pictureBox;
    private MetroLabel labelTitle;
    private PanelEx panelRichTextBox;
    private RichTextBoxEx richTextBox;
    private MetroLinkLabel linkLabelManage;
    /// <summary>
    /// Shown instead of comboBoxTemplates when there are no templates; ShowInfo and HideInfo switch
    /// between the two.
    /// </summary>
    private DownloadPanel panelInfo;

    #region Constructor and destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="TemplateSlideSelectionPanel"/> class.
    /// </summary>
    public TemplateSlideSelectionPanel()
        : base(false)
    {
        this.InitializeComponent();
        // Must follow InitializeComponent, because panelInfo is created there.
        this.InitializeInfoPanel();
        this.linkLabelManage.Hide();
        this.labelSlidesTitle.Hide();
        this.richTextBox.BackColor = MetroTheme.ColorTable.WindowColor;
        // Every selection change in the picker refreshes the preview on the right.
        this.slidePicker.GroupViewPanel.OnSelectionChange += slidePicker_OnSelectionChange;
    }

    private void InitializeInfoPanel()
    {
        this.panelInfo.Clicked += panelInfo_Clicked;
    }

    private void panelInfo_Clicked(object? sender, EventArgs e)
    {
        Zaldaren.Instances.InProductContent.OpenHelpLink(Zaldaren.InProductContentId.TemplatesEditing);
    }

    public void ShowInfo()
    {
        this.comboBoxTemplates.Hide();
        this.panelInfo.BringToFront();
        this.panelInfo.Show();
    }

    public void HideInfo()
    {
        this.comboBoxTemplates.Show();
        this.panelInfo.Hide();
    }

    /// <summary>
    /// Reloading clears the combo box items first, so the selection is rebuilt from the loaded
    /// project's template and not from the previous combo state.
    /// </summary>
    private void SelectTemplate()
    {
        this.LoadTemplates();

        // Get the original project
        ImportStoryLineProject? project = this.slidePicker.GroupViewPanel.ViewData as ImportStoryLineProject;
        if (project != null)
        {
            TemplateFile? templateProject = project.UserData as TemplateFile;
            foreach (object? item in this.comboBoxTemplates.Items)
            {
                TemplateFile? template = item as TemplateFile;
                if (template != null)
                {
                    // Paths are compared ignoring case in the current culture, so "C:\T\A.tpl"
                    // matches "c:\t\a.tpl".
                    if (String.Compare(templateProject!.Path, template.Path, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        this.comboBoxTemplates.SelectedItem = template;
                        break;
                    }
                }
            }

        }

        // Select something
        if (this.comboBoxTemplates.SelectedItem == null)
        {
            // With no match, the first template is selected and imported. If the list is empty,
            // the info panel is shown instead.
            if (this.comboBoxTemplates.Items.Count > 0)
            {
                TemplateFile? template = this.comboBoxTemplates.Items[0] as TemplateFile;
                if (template != null)
                {
                    this.comboBoxTemplates.SelectedItem = template;
                    this.LoadTemplate(template);
                }
            }

            if (this.comboBoxTemplates.SelectedItem == null)
            {
                this.ShowInfo();
            }
        }

        // The tab's buttons are updated even when no template could be selected.
        TemplatesTab? tab = this.ImportMainPanel!.Tab as TemplatesTab;
        if (tab != null)
        {
            tab.UpdateButtons(ImportView.SlideSelect);
        }
    }

    /// <summary>
    /// Select All and Select None are hidden because this panel allows only one selected slide at a
    /// time.
    /// </summary>
    protected override void OnBind(EventArgs e)
    {
        try
        {
            base.OnBind(EventArgs.Empty);

            this.linkLabelSelectNone.Hide();
            this.linkLabelSelectAll.Hide();

            this.SelectTemplate();
        }
        catch (NullReferenceException)
        {
            // Here if the RichText is no longer visible/loaded
        }
    }

    /// <summary>
    /// The return leaves the whole method after marking the first child of the first root that has
    /// children. PreviewItem therefore runs here only when something was already selected or no
    /// child exists.
    /// </summary>
    protected internal override void SelectAllItems()
    {
        IImportViewData? viewData = this.slidePicker.GroupViewPanel.ViewData;
        if ((viewData != null))
        { 
            // Only select the first item
            if (this.slidePicker.GroupViewPanel.SelectedChildCount == 0)
            {
                foreach (IImportItem root in viewData.Items)
                {
                    List<IImportItem>? children = root.Children;
                    if (children != null)
                    {
                        foreach (IImportItem item in children)
                        {
                            item.Selected = true;
                            return; // only one
                        }
                    }
                }
            }

            this.PreviewItem();
        }
    }

    internal void LoadTemplates()
    {
        // EndUpdate sits in finally so that redrawing resumes even if GetTemplates throws.
        this.comboBoxTemplates.BeginUpdate();

        try
        {
            this.comboBoxTemplates.Items.Clear();
            foreach (TemplateFile template in TemplatesTab.GetTemplates())
            {
                this.comboBoxTemplates.Items.Add(template);
            }
        }
        finally
        {
            this.comboBoxTemplates.EndUpdate();
        }

        // Resize dropdown
        int itemHeight = 68;
        // The height is capped at six rows of 68 pixels, matching MeasureItem. For example, 10
        // templates give 6 * 68 + 8 = 416 and 2 templates give 144.
        int rows = Math.Min(6, this.comboBoxTemplates.Items.Count);
        int dropSize = rows * itemHeight;
        this.comboBoxTemplates.DropDownHeight = dropSize + 8;


        // Display the download panel
        if (this.comboBoxTemplates.Items.Count == 0)
        {
            this.ShowInfo();
        }
        else
        {
            this.HideInfo();
        }
    }

    private void linkLabelDownload_MouseClick(object sender, MouseEventArgs e)
    {
        Zaldaren.Instances.InProductContent.OpenHelpLink(Zaldaren.InProductContentId.TemplatesEditing);
    }

    /// <summary>
    /// Null when this panel is not hosted directly by an ImportMainPanel.
    /// </summary>
    private ImportMainPanel? ImportMainPanel => this.Parent as ImportMainPanel;

    private void slidePicker_OnSelectionChange(object? sender, EventArgs e)
    {
        this.PreviewItem(sender as IImportItem);
    }

    /// <summary>
    /// With no item, or an item that is no longer selected, the first selected child across all
    /// roots is used instead. This requires ViewData to be set.
    /// </summary>
    internal void PreviewItem(IImportItem? item = null)
    {
        if (item == null || !item.Selected)
        {
            foreach (IImportItem root in this.slidePicker.GroupViewPanel.ViewData!.Items)
            {
                List<IImportItem>? children = root.Children;
                if (children != null && children.Count > 0)
                {
                    item = children.Find(c => c.Selected);
                    if (item != null)
                    {
                        break;
                    }
                }
            }
        }

        if (item is ImportViewItem inputItem)
        {
            // Do we have a slide available?
            string? name = null;
            string? note = null;

            ISlide? slide = inputItem.Tag as ISlide;
            if (slide != null)
            {
                name = slide.Name;
                note = slide.Note;
            }

            // If the Tag were both types, the summary values would win. If it is neither, the
            // title and description are cleared but the thumbnail is still shown.
            SlideSummary? summary = inputItem.Tag as SlideSummary;
            if (summary != null)
            {
                name = summary.Name;
                note = summary.Note;
            }

            this.PreviewSlide(name, note, item.Thumbnail);
        }
    }

    /// <summary>
    /// An empty name or note clears the matching control, so an earlier slide's text never stays
    /// visible.
    /// </summary>
    private void PreviewSlide(string? name, string? note, Image? thumbnail)
    {
        // titles
        if (String.IsNullOrEmpty(name))
        {
            this.labelTitle.Text = String.Empty;
        }
        else
        {
            this.labelTitle.Text = name;
        }

        // description
        if (String.IsNullOrEmpty(note))
        {
            this.richTextBox.Clear();
        }
        else
        {
            using var parser = new TextEditor();
            parser.Control.Document.State = note;
            // Scales the document to 96 dpi. For example, a PixelsPerInchX of 120 gives a scale of
            // 0.8.
            parser.Control.Document.Scale = 96f / Twips.PixelsPerInchX; // Adjust to 96 dpi
            this.richTextBox.Rtf = parser.Control.Rtf;
        }

        this.pictureBox.Image = thumbnail;

        if (thumbnail != null)
        {
            // We want to keep the aspect ratio the same
            this.pictureBox.Height = (int)((float)this.pictureBox.Width * ((float)thumbnail.Height / (float)thumbnail.Width));
        }


        // panelRichTextBox draws the rich text itself in its Paint handler, so it must repaint
        // after the RTF changes.
        this.panelRichTextBox.Invalidate();
    }

    /// <summary>
    /// SelectionChangeCommitted fires only for user choices, so setting SelectedItem in code does
    /// not come back here.
    /// </summary>
    private void comboBoxTemplates_SelectionChangeCommitted(object? sender, EventArgs e)
    {
        object? selected = this.comboBoxTemplates.SelectedItem;
        if (selected is ManageTemplates)
        {
            ManageTemplates.Open();
            // Reloads and reselects once the folder window has been started.
            SelectTemplate();
        }

        TemplateFile? template = selected as TemplateFile;
        if (template != null)
        {
            this.LoadTemplate(template);
        }
    }

    private void LoadTemplate(TemplateFile? template)
    {
        if (template != null)
        {
            ImportStoryLineProject? project = this.slidePicker.GroupViewPanel.ViewData as ImportStoryLineProject;
            // The parent is notified only when no project is loaded or the loaded project came
            // from a different path, so picking the same template again does not import it twice.
            if (project == null || String.Compare((project.UserData as TemplateFile)!.Path, template.Path, StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                this.ImportMainPanel!.NotifyImportTypeSelected(ImportFileType.Template, template.WorkingPath, template);
            }
        }
    }

    private void comboBoxTemplates_MeasureItem(object? sender, MeasureItemEventArgs e)
    {
        object item = this.comboBoxTemplates.Items[e.Index];
        e.ItemHeight = 68;
    }

    /// <summary>
    /// The ComboBoxEdit state marks the closed box, which gets text only. Drop-down rows put the
    /// thumbnail 6 pixels in, at a top of (row height - image height) / 2, for example (68 - 48) /
    /// 2 = 10, with the label 4 pixels to its right.
    /// </summary>
    private void comboBoxTemplates_DrawItem(object? sender, DrawItemEventArgs e)
    {
        if (e.Index >= 0)
        {
            try
            {
                object item = this.comboBoxTemplates.Items[e.Index];
                if (item != null)
                {
                    // Draw selected in the box
                    if ((e.State & DrawItemState.ComboBoxEdit) > 0)
                    {
                        Painter.DrawComboBoxItem(e.Graphics, item.ToString()!, e.Font, e.Bounds, null, e.State);
                    }
                    else
                    {
                        TemplateFile? file = item as TemplateFile;
                        if (file != null)
                        {
                            Image? image = file.Thumbnail;
                            if (image != null)
                            {
                                // Thumbnail to the left, label to the right
                                Rectangle imageBounds = new Rectangle(e.Bounds.Left + 6, (e.Bounds.Height -
                                   image.Height) / 2, image.Width, image.Height);

                                Rectangle textBounds = new Rectangle(imageBounds.Right + 4, 0, e.Bounds.Width,
                                    e.Bounds.Height);

                                // Draw the item
                                Painter.DrawComboBoxItem(e.Graphics, item.ToString()!, e.Font, e.Bounds, image, e.State, imageBounds,
                                    textBounds);
                            }
                        }

                        if (item is ManageTemplates)
                        {
                            Rectangle b = e.Bounds;
                            e.Graphics.DrawLine(Pens.Black, b.Left, b.Top + 2, b.Right, b.Top + 2);
                            b.Offset(0, 5);

                            Image? imageEx = StockResources.GetSharedImage(StockImages.Config16);
                            if (imageEx != null)
                            {
                                Rectangle imageExBounds = new Rectangle(b.Left + 6, (b.Height - imageEx.Height) / 2, imageEx.Width, imageEx.Height);
                                Rectangle textBounds = new Rectangle(imageExBounds.Right + 4, 0, b.Width, b.Height);

                                Painter.DrawComboBoxItem(e.Graphics, item.ToString()!, e.Font, b, imageEx, e.State, imageExBounds, textBounds);
                            }
                        }

                    }
                }
            }
            catch
            {
            }
        }
    }

    private void linkLabelManage_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
    {
        ManageTemplates.Open();
    }

    /// <summary>
    /// A marker item for the combo box; ToString supplies the text that is drawn.
    /// </summary>
    internal sealed class ManageTemplates
    {
        public static void Open()
        {
            String? folder = exMainForm.DefaultTemplateFolder;
            // The folder is created first so that Explorer always has a folder to open.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            using Process explorer = new Process();
            explorer.StartInfo.FileName = "explorer.exe";
            explorer.StartInfo.WorkingDirectory = folder;
            // The path is quoted so that folders with spaces reach Explorer as a single argument.
            explorer.StartInfo.Arguments = $"\"{folder}\"";
            explorer.Start();
        }

        public override string ToString()
        {
            return "Manage templates...";
        }
    }

    /// <summary>
    /// Rebuilds the list, then runs the same matching and fallback selection that OnBind uses.
    /// </summary>
    void IRefreshView.Refresh()
    {
        this.LoadTemplates();
        this.SelectTemplate();
    }

    private void panelRichTextBox_Paint(object? sender, PaintEventArgs e)
    {
        // Renders the rich text box's content through its window handle onto this panel's
        // Graphics, inside the text box's bounds.
        Zaldaren.Windows.Forms.Spelling.RichTextBoxEx.Print(richTextBox.Handle, e.Graphics, this.richTextBox.Bounds);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// Each SetChildIndex(…, 0) call moves a control to the front, so the order of those calls
    /// decides the z-order and slidePicker, moved last, ends up frontmost.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(TemplateSlideSelectionPanel));
        this.comboBoxTemplates = new MetroComboBox();
        this.panelPreview = new PanelEx();
        this.panelRichTextBox = new PanelEx();
        this.richTextBox = new RichTextBoxEx();
        this.labelTitle = new MetroLabel();
        this.pictureBox = new PictureBox();
        this.linkLabelManage = new MetroLinkLabel();
        this.panelInfo = new DownloadPanel();
        this.panelPreview.SuspendLayout();
        this.panelRichTextBox.SuspendLayout();
        ((ISupportInitialize)this.pictureBox).BeginInit();
        this.SuspendLayout();
        //
        // slidePicker
        //
        resources.ApplyResources(this.slidePicker, "slidePicker");
        //
        // singleSlidePreview
        //
        resources.ApplyResources(this.singleSlidePreview, "singleSlidePreview");
        //
        // labelEx1
        //
        resources.ApplyResources(this.labelEx1, "labelEx1");
        //
        // textBoxFilename
        //
        resources.ApplyResources(this.textBoxFilename, "textBoxFilename");
        //
        // buttonBrowseForFile
        //
        resources.ApplyResources(this.buttonBrowseForFile, "buttonBrowseForFile");
        //
        // linkLabelSelectAll
        //
        resources.ApplyResources(this.linkLabelSelectAll, "linkLabelSelectAll");
        //
        // linkLabelSelectNone
        //
        resources.ApplyResources(this.linkLabelSelectNone, "linkLabelSelectNone");
        //
        // labelSlidesTitle
        //
        resources.ApplyResources(this.labelSlidesTitle, "labelSlidesTitle");
        //
        // comboBoxTemplates
        //
        resources.ApplyResources(this.comboBoxTemplates, "comboBoxTemplates");
        this.comboBoxTemplates.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxTemplates.DropDownWidth = 230;
        this.comboBoxTemplates.FormattingEnabled = true;
        this.comboBoxTemplates.Name = "comboBoxTemplates";
        this.comboBoxTemplates.DrawItem += this.comboBoxTemplates_DrawItem;
        this.comboBoxTemplates.MeasureItem += this.comboBoxTemplates_MeasureItem;
        this.comboBoxTemplates.SelectionChangeCommitted += this.comboBoxTemplates_SelectionChangeCommitted;
        //
        // panelPreview
        //
        resources.ApplyResources(this.panelPreview, "panelPreview");
        this.panelPreview.BackColor = Color.Transparent;
        this.panelPreview.Controls.Add(this.panelRichTextBox);
        this.panelPreview.Controls.Add(this.labelTitle);
        this.panelPreview.Controls.Add(this.pictureBox);
        this.panelPreview.Name = "panelPreview";
        //
        // panelRichTextBox
        //
        resources.ApplyResources(this.panelRichTextBox, "panelRichTextBox");
        this.panelRichTextBox.BackColor = Color.Transparent;
        this.panelRichTextBox.Controls.Add(this.richTextBox);
        this.panelRichTextBox.Name = "panelRichTextBox";
        this.panelRichTextBox.Paint += this.panelRichTextBox_Paint;
        //
        // richTextBox
        //
        resources.ApplyResources(this.richTextBox, "richTextBox");
        this.richTextBox.Autofit = TextAutofit.None;
        this.richTextBox.AutoWordSelection = true;
        this.richTextBox.Cursor = Cursors.Default;
        this.richTextBox.SpellCheckEnabled = true;
        this.richTextBox.Name = "richTextBox";
        this.richTextBox.ReadOnly = true;
        this.richTextBox.ShortcutsEnabled = false;
        this.richTextBox.VerticalAlignment = Zaldaren.Enums.VerticalAlign.Top;
        //
        // labelTitle
        //
        resources.ApplyResources(this.labelTitle, "labelTitle");
        this.labelTitle.AutoEllipsis = true;
        this.labelTitle.Name = "labelTitle";
        this.labelTitle.LabelType = MetroLabelType.Header;
        //
        // pictureBox
        //
        resources.ApplyResources(this.pictureBox, "pictureBox");
        this.pictureBox.BackColor = Color.Transparent;
        this.pictureBox.Name = "pictureBox";
        this.pictureBox.TabStop = false;
        //
        // linkLabelManage
        //
        resources.ApplyResources(this.linkLabelManage, "linkLabelManage");
        this.linkLabelManage.Name = "linkLabelManage";
        this.linkLabelManage.TabStop = true;
        this.linkLabelManage.LinkClicked += this.linkLabelManage_LinkClicked;
        //
        // panelInfo
        //
        resources.ApplyResources(this.panelInfo, "panelInfo");
        this.panelInfo.AllowHitTest = true;
        this.panelInfo.BackColor = Color.Transparent;
        this.panelInfo.ForeColor = Color.Black;
        this.panelInfo.Name = "panelInfo";
        //
        // TemplateSlideSelectionPanel
        //
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.None;
        this.Controls.Add(this.linkLabelManage);
        this.Controls.Add(this.panelPreview);
        this.Controls.Add(this.comboBoxTemplates);
        this.Controls.Add(this.panelInfo);
        this.DoubleBuffered = true;
        this.Name = "TemplateSlideSelectionPanel";
        this.Controls.SetChildIndex(this.panelInfo, 0);
        this.Controls.SetChildIndex(this.comboBoxTemplates, 0);
        this.Controls.SetChildIndex(this.panelPreview, 0);
        this.Controls.SetChildIndex(this.labelEx1, 0);
        this.Controls.SetChildIndex(this.textBoxFilename, 0);
        this.Controls.SetChildIndex(this.buttonBrowseForFile, 0);
        this.Controls.SetChildIndex(this.linkLabelSelectAll, 0);
        this.Controls.SetChildIndex(this.linkLabelSelectNone, 0);
        this.Controls.SetChildIndex(this.labelSlidesTitle, 0);
        this.Controls.SetChildIndex(this.linkLabelManage, 0);
        this.Controls.SetChildIndex(this.singleSlidePreview, 0);
        this.Controls.SetChildIndex(this.slidePicker, 0);
        this.panelPreview.ResumeLayout(false);
        this.panelRichTextBox.ResumeLayout(false);
        ((ISupportInitialize)this.pictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
