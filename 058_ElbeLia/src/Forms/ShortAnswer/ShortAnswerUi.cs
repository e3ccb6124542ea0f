/*
 * Implements a modal dialog that edits a short-answer question's settings through an
 * IShortAnswerUIProvider. It covers the accepted answers (one per line), the sub-slides for
 * correct and incorrect answers, a key, case sensitivity and a string variable. Setting Provider
 * fills every control from the provider. ShowShortAnswerUi shows the dialog, and on OK SaveData
 * writes the controls back inside one undo grouping and then notifies variable use-count changes.
 * All three combo boxes are owner-drawn by one shared handler. It draws through a buffer, paints a
 * cached highlight strip for selected items and writes the item's name.
 */
namespace ElbeLia.Forms.ShortAnswer;

using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

public sealed class ShortAnswerUi : BaseDialogForm
{
    /// <summary>
    /// This is the pixel height of every owner-drawn item, also used to size the drop-down lists.
    /// </summary>
    private const int comboItemsHeight = 24;
    private IShortAnswerUIProvider prodiver;
    /// <summary>
    /// This bitmap is loaded on first draw and kept for all later draws, then released in Dispose.
    /// </summary>
    private Bitmap highlightbitmap;
    /// <summary>
    /// The stream stays open next to the bitmap, because Image.FromStream needs its stream for the
    /// image's lifetime.
    /// </summary>
    private System.IO.Stream highlightstream;
    private IContainer components;
    private System.Windows.Forms.TextBox textBox;
    private LabelEx labelCorrect;
    private ComboBox comboBoxCorrect;
    private LabelEx labelIncorrect;
    private ComboBox comboBoxInCorrect;
    private System.Windows.Forms.Label labelKey;
    private HotKey textBoxkey;
    private System.Windows.Forms.Label labelvar;
    private ComboBox comboBoxVariables;
    private System.Windows.Forms.Label labelCorrectAnswers;
    private System.Windows.Forms.CheckBox checkBoxCaseSensitive;

    public ShortAnswerUi()
    {
        InitializeComponent();
        // The buttons are positioned after InitializeComponent, so these positions override any
        // set from resources.
        okButton.Location = new System.Drawing.Point(215, 10);
        cancelButton.Location = new System.Drawing.Point(296, 10);
    }

    public void LoadList()
    {
        // With no provider the box is only cleared.
        if (prodiver == null)
        {
            textBox.Clear();
            return;
        }

        // Each stored answer becomes one line. A null list leaves the box empty.
        var list = prodiver.CorrectAnswers;
        textBox.Clear();
        if (list != null)
        {
            var arr = new string[list.Count];
            for (var i = 0; i < list.Count; i++)
            {
                arr.SetValue(list[i], i);
            }

            textBox.Lines = arr;
        }
    }

    private void UpdateList(IShortAnswerUIProvider value)
    {
        // Only empty lines are dropped; lines holding spaces are kept. Example: lines "yes", "",
        // "Yes" save as ["yes", "Yes"].
        var temp = new List<string>();
        for (var i = 0; i < textBox.Lines.Length; i++)
        {
            if (textBox.Lines[i].Length > 0)
            {
                temp.Add(textBox.Lines[i]);
            }
        }

        value.SetCorrectAnswers(temp);
    }

    public void LoadVariables()
    {
        // An index of -1 means no selection remains if no variable matches.
        var index = -1;
        comboBoxVariables.BeginUpdate();
        try
        {
            comboBoxVariables.Items.Clear();

            // Returning inside try still runs finally, so EndUpdate happens and the selection is
            // set to -1.
            if (this.prodiver == null)
            {
                return;
            }

            foreach (var item in this.prodiver.Shapes.Project.Variables)
            {
                // Only string variables are listed. The one whose Guid matches the provider's
                // VariableGuid is preselected.
                if (item.VariableDataType == VariableDataType.String)
                {
                    var pos = comboBoxVariables.Items.Add(item);
                    if (item.Guid == Provider.VariableGuid)
                    {
                        index = pos;
                    }
                }
            }
        }
        finally
        {
            comboBoxVariables.EndUpdate();
            if (comboBoxVariables.Items.Count > 0)
            {
                // Example: 5 items give (5+1)*24 = 144 px. 19 or more items reach the 480 px cap.
                comboBoxVariables.DropDownHeight = Math.Min((comboBoxVariables.Items.Count + 1) * comboItemsHeight, 480);
            }

            comboBoxVariables.SelectedIndex = index;
        }
    }

    public IShortAnswerUIProvider Provider
    {
        get { return this.prodiver; }
        // LoadVariables reads Provider.VariableGuid, so the field must be assigned before the
        // loaders run.
        set
        {
            this.prodiver = value;
            LoadList();
            LoadSubSlides();
            LoadVariables();
            this.textBoxkey.Keys = value.KeyPressData;
            this.checkBoxCaseSensitive.Checked = value.CaseSensitive;
        }
    }

    public void LoadSubSlides()
    {
        comboBoxCorrect.BeginUpdate();
        comboBoxInCorrect.BeginUpdate();
        try
        {
            comboBoxCorrect.Items.Clear();
            comboBoxInCorrect.Items.Clear();

            ISlide selectedSlide = null;
            // The owning slide depends on what holds the shapes: the slide itself, a sub-slide's
            // parent slide, or, for a shape state, the parent of the project's current slide base.
            if (this.prodiver.Shapes.Slide is ISlide slide)
            {
                selectedSlide = slide;
            }
            else if (this.prodiver.Shapes.Slide is ISubSlide)
            {
                selectedSlide = ((ISubSlide)prodiver.Shapes.Slide).Slide;
            }
            else if (this.prodiver.Shapes.Slide is IShapeState)
            {
                var slideBase = (ProjectProvider.CurrentSlideBase as IShapeState).Slide;
                if (slideBase is ISlide)
                {
                    selectedSlide = (ISlide)slideBase;
                }
                else if (slideBase is ISubSlide)
                {
                    selectedSlide = ((ISubSlide)slideBase).Slide;
                }
            }

            var selectCorrectIndex = -1;
            var selectInCorrectIndex = -1;
            // With no slide found, both lists stay empty and both selections are -1.
            if (selectedSlide != null)
            {
                foreach (var item in selectedSlide.SubSlides)
                {
                    this.comboBoxCorrect.Items.Add(item);
                    if (item.Guid == prodiver.CorrectSlideGuid)
                    {
                        selectCorrectIndex = this.comboBoxCorrect.Items.Count - 1;
                    }

                    this.comboBoxInCorrect.Items.Add(item);
                    if (item.Guid == prodiver.InCorrectSlideGuid)
                    {
                        // Both combos receive the same items in the same order, so their counts
                        // are equal at this point.
                        selectInCorrectIndex = this.comboBoxCorrect.Items.Count - 1;
                    }
                }
            }

            this.comboBoxCorrect.SelectedIndex = selectCorrectIndex;

            this.comboBoxInCorrect.SelectedIndex = selectInCorrectIndex;
        }
        finally
        {
            comboBoxCorrect.EndUpdate();
            comboBoxInCorrect.EndUpdate();
            if (comboBoxCorrect.Items.Count > 0)
            {
                comboBoxCorrect.DropDownHeight = Math.Min((comboBoxCorrect.Items.Count + 1) * comboItemsHeight, 480);
            }

            if (comboBoxInCorrect.Items.Count > 0)
            {
                comboBoxInCorrect.DropDownHeight = Math.Min((comboBoxInCorrect.Items.Count + 1) * comboItemsHeight, 480);
            }
        }
    }

    private IUndoManager UndoManager
    {
        // This is null when there is no current project.
        get { return ProjectProvider.Current?.UndoManager; }
    }

    public void SaveData(IShortAnswerUIProvider value)
    {
        //store so we can update the variables counts
        var oldVariable = ProjectFile.Current.Variables.Find(value.VariableGuid);

        // All provider writes share one grouping, so a single undo reverts them together. The file
        // is then marked dirty.
        using (var undo = this.UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.ShortAnswerSettings, null))
        {
            UpdateList(value);
            UpdateSubSlides(value);
            value.KeyPressData = this.textBoxkey.Keys;
            value.CaseSensitive = this.checkBoxCaseSensitive.Checked;
            UpdateVariable(value);
            ProjectFile.Current.MakeDirty(true);
        }

        //refresh the usage counts
        var newVariable = comboBoxVariables.SelectedIndex != -1 ? (IVariable)comboBoxVariables.Items[comboBoxVariables.SelectedIndex] : null;
        // Variables are compared by reference. An unchanged variable is notified once through the
        // branch below, and the old one only when it differs from the new one.
        if (oldVariable != null && oldVariable != newVariable)
        {
            ProjectFile.Current.NotifyVariableUseCountChange(oldVariable);
        }

        if (newVariable != null)
        {
            ProjectFile.Current.NotifyVariableUseCountChange(newVariable);
        }
    }

    private void UpdateVariable(IShortAnswerUIProvider value)
    {
        // Guid.Empty is stored when no variable is selected.
        if (comboBoxVariables.SelectedIndex != -1)
        {
            var variable = (IVariable)comboBoxVariables.Items[comboBoxVariables.SelectedIndex];
            value.VariableGuid = variable.Guid;
        }
        else
        {
            value.VariableGuid = System.Guid.Empty;
        }
    }

    private void UpdateSubSlides(IShortAnswerUIProvider value)
    {
        // Each target without a selection is saved as Guid.Empty.
        if (comboBoxCorrect.SelectedIndex != -1)
        {
            var slide = (ISubSlide)comboBoxCorrect.Items[comboBoxCorrect.SelectedIndex];
            value.CorrectSlideGuid = slide.Guid;
        }
        else
        {
            value.CorrectSlideGuid = System.Guid.Empty;
        }

        if (comboBoxInCorrect.SelectedIndex != -1)
        {
            var slide = (ISubSlide)comboBoxInCorrect.Items[comboBoxInCorrect.SelectedIndex];
            value.InCorrectSlideGuid = slide.Guid;
        }
        else
        {
            value.InCorrectSlideGuid = System.Guid.Empty;
        }
    }

    /// <summary>
    /// Shows the short answer settings dialog.
    /// </summary>
    /// <param name="value">The short answer provider.</param>
    /// <returns>True for ok</returns>
    public static bool ShowShortAnswerUi(IShortAnswerUIProvider value)
    {
        // SaveData runs before the form is disposed, while the controls still hold the user's
        // values. Any result other than OK leaves the provider untouched.
        using (var ui = new ShortAnswerUi())
        {
            ui.Provider = value;
            var result = ui.ShowDialog(Command.MainForm);
            if (result == DialogResult.OK)
            {
                ui.SaveData(value);
                return true;
            }
        }

        return false;
    }

    private void textBox_Enter(object sender, EventArgs e)
    {
        // Clearing AcceptButton lets Enter add a line in the answer box instead of pressing OK.
        // Leaving the box restores it.
        this.AcceptButton = null;
    }

    private void textBox_Leave(object sender, EventArgs e)
    {
        this.AcceptButton = okButton;
    }

    private void DrawSubSlideItem(object sender, DrawItemEventArgs e)
    {
    }

    [SuppressMessage("Webgear.Security", "WG115:String Presentation Vulnerability", Justification = "Internal use")]
    private void ComboBoxSelectedIndexChanged(object sender, EventArgs e)
    {
        // This handler is attached only to the two sub-slide combos, so every item is cast to
        // ISubSlide.
        var combo = (ComboBox)sender;
        if (combo.SelectedIndex != -1)
        {
            var item = (ISubSlide)combo.Items[combo.SelectedIndex];
            combo.Text = item.Name;
        }
    }

    [SuppressMessage("Webgear.Security", "WG115:String Presentation Vulnerability", Justification = "Internal use")]
    private void comboBoxVariables_DrawItem(object sender, DrawItemEventArgs e)
    {
        // A negative index occurs when there is no item to draw, and nothing is drawn.
        if (e.Index < ((ComboBox)sender).Items.Count && e.Index >= 0)
        {
            // The item is drawn into an off-screen buffer and copied to the screen by Render. The
            // rectangle has the item's size at origin 0,0.
            using (var buffered = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(e.Graphics, e.Bounds))
            {
                var graphics = buffered.Graphics;

                var rect = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
                using (var background = new SolidBrush(ZaldarenColors.Window))
                {
                    graphics.FillRectangle(background, rect);
                }

                // The highlight strip is loaded once from the Zaldaren.Drawing assembly resources
                // and cached for later draws.
                if (this.highlightbitmap == null)
                {
                    // The assembly is matched by name without regard to case. If it is not loaded,
                    // the bitmap stays null.
                    var assembly = System.AppDomain.CurrentDomain.GetAssemblies()
                      .FirstOrDefault(candidate => candidate.GetName().Name?.Equals("Zaldaren.Drawing", StringComparison.OrdinalIgnoreCase) ?? false);
                    if (assembly != null)
                    {
                        this.highlightstream = assembly.GetManifestResourceStream("Zaldaren.Drawing.Resources.ComboBoxItem.png");
                        this.highlightbitmap = (Bitmap)Image.FromStream(this.highlightstream);
                    }
                }
                using (var itemBackground = new SolidBrush(Color.FromArgb(247, 247, 247)))
                {
                    graphics.FillRectangle(itemBackground, rect);
                }

                // The strip is split into six equal frames. Frame 0 is used for hot-only or
                // selected items, and frame 1 for items both selected and hot. Example: a strip
                // 120 px wide gives w = 20, and selected+hot reads x 20 to 40.
                var w = this.highlightbitmap.Width / 6;
                var xpos = 0;
                if ((e.State & (DrawItemState.Selected | DrawItemState.HotLight)) > 0)
                {
                    var re = rect;
                    re.Inflate(-1, 0);
                    if ((e.State & DrawItemState.Selected) > 0)
                    {
                        xpos = 0;
                        if ((e.State & DrawItemState.HotLight) > 0)
                        {
                            xpos += w;
                        }
                    }

                    ImagingHelper.StretchDraw(graphics, re, new Rectangle(xpos, 0, w, this.highlightbitmap.Height), this.highlightbitmap);
                }

                // Sub-slides and variables show their Name; any other item shows an empty string.
                var comboItem = string.Empty;
                if ((sender as ComboBox).Items[e.Index] is ISubSlide)
                {
                    comboItem = (((sender as ComboBox).Items[e.Index] as ISubSlide)).Name;
                }
                else if ((sender as ComboBox).Items[e.Index] is IVariable)
                {
                    comboItem = ((sender as ComboBox).Items[e.Index] as Variable).Name;
                }

                // The text starts 5 px in from the left, in a fixed grey-blue colour.
                this.DrawText(graphics, comboItem, this.Font, false, Color.FromArgb(74, 82, 90), rect, 5);
                buffered.Render();
            }
        }
    }

    private void DrawText(Graphics graphics, string s, Font font, bool bold, Color color, Rectangle rect, int xoffset)
    {
        var style = bold ? FontStyle.Bold : FontStyle.Regular;
        // A device-independent font is built from the form font's family and size. The text is
        // left-aligned, vertically centred and drawn with ClearType. rect is a copy, so shifting
        // it does not affect the caller.
        using var efont = new DeviceIndependentFont(font.FontFamily.Name, font.Size, style, GraphicsUnit.Point, 1, default, true);
        using var format = new StringFormat();
        {
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            rect.X += xoffset;
            using var brush = new SolidBrush(color);
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            graphics.DrawString(s, efont, brush, rect, format);
        }
    }

    [SuppressMessage("Usage", "CA1801:Review unused parameters", Justification = "Mad")]
    private void comboBoxVariables_MeasureItem(object sender, MeasureItemEventArgs e)
    {
        // Every item gets the same fixed height.
        e.ItemHeight = comboItemsHeight;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        if (disposing)
        {
            // The bitmap is disposed before the stream that backs it.
            this.highlightbitmap?.Dispose();
            this.highlightbitmap = null;
            this.highlightstream?.Dispose();
            this.highlightstream = null;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout from resources. All three combos share the draw and measure handlers, and
    /// only the two sub-slide combos handle SelectedIndexChanged.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(ShortAnswerUi));
        this.textBox = new System.Windows.Forms.TextBox();
        this.labelCorrect = new LabelEx();
        this.comboBoxCorrect = new ComboBox();
        this.labelIncorrect = new LabelEx();
        this.comboBoxInCorrect = new ComboBox();
        this.labelKey = new System.Windows.Forms.Label();
        this.labelvar = new System.Windows.Forms.Label();
        this.comboBoxVariables = new ComboBox();
        this.labelCorrectAnswers = new System.Windows.Forms.Label();
        this.textBoxkey = new HotKey();
        this.checkBoxCaseSensitive = new System.Windows.Forms.CheckBox();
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
        // textBox
        // 
        resources.ApplyResources(this.textBox, "textBox");
        this.textBox.Name = "textBox";
        this.textBox.Enter += new EventHandler(this.textBox_Enter);
        this.textBox.Leave += new EventHandler(this.textBox_Leave);
        // 
        // labelCorrect
        // 
        this.labelCorrect.AllowWrapping = true;
        resources.ApplyResources(this.labelCorrect, "labelCorrect");
        this.labelCorrect.BackColor = Color.Transparent;
        this.labelCorrect.Name = "labelCorrect";
        // 
        // comboBoxCorrect
        // 
        this.comboBoxCorrect.DrawMode = DrawMode.OwnerDrawVariable;
        this.comboBoxCorrect.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxCorrect.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxCorrect, "comboBoxCorrect");
        this.comboBoxCorrect.Name = "comboBoxCorrect";
        this.comboBoxCorrect.DrawItem += new DrawItemEventHandler(this.comboBoxVariables_DrawItem);
        this.comboBoxCorrect.MeasureItem += new MeasureItemEventHandler(this.comboBoxVariables_MeasureItem);
        this.comboBoxCorrect.SelectedIndexChanged += new EventHandler(this.ComboBoxSelectedIndexChanged);
        // 
        // labelIncorrect
        // 
        this.labelIncorrect.AllowWrapping = true;
        resources.ApplyResources(this.labelIncorrect, "labelIncorrect");
        this.labelIncorrect.BackColor = Color.Transparent;
        this.labelIncorrect.Name = "labelIncorrect";
        // 
        // comboBoxInCorrect
        // 
        this.comboBoxInCorrect.DrawMode = DrawMode.OwnerDrawVariable;
        this.comboBoxInCorrect.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxInCorrect.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxInCorrect, "comboBoxInCorrect");
        this.comboBoxInCorrect.Name = "comboBoxInCorrect";
        this.comboBoxInCorrect.DrawItem += new DrawItemEventHandler(this.comboBoxVariables_DrawItem);
        this.comboBoxInCorrect.MeasureItem += new MeasureItemEventHandler(this.comboBoxVariables_MeasureItem);
        this.comboBoxInCorrect.SelectedIndexChanged += new EventHandler(this.ComboBoxSelectedIndexChanged);
        // 
        // labelKey
        // 
        resources.ApplyResources(this.labelKey, "labelKey");
        this.labelKey.BackColor = Color.Transparent;
        this.labelKey.Name = "labelKey";
        // 
        // labelvar
        // 
        resources.ApplyResources(this.labelvar, "labelvar");
        this.labelvar.BackColor = Color.Transparent;
        this.labelvar.Name = "labelvar";
        // 
        // comboBoxVariables
        // 
        resources.ApplyResources(this.comboBoxVariables, "comboBoxVariables");
        this.comboBoxVariables.DrawMode = DrawMode.OwnerDrawVariable;
        this.comboBoxVariables.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxVariables.Name = "comboBoxVariables";
        this.comboBoxVariables.DrawItem += new DrawItemEventHandler(this.comboBoxVariables_DrawItem);
        this.comboBoxVariables.MeasureItem += new MeasureItemEventHandler(this.comboBoxVariables_MeasureItem);
        // 
        // labelCorrectAnswers
        // 
        resources.ApplyResources(this.labelCorrectAnswers, "labelCorrectAnswers");
        this.labelCorrectAnswers.BackColor = Color.Transparent;
        this.labelCorrectAnswers.Name = "labelCorrectAnswers";
        // 
        // textBoxkey
        // 
        this.textBoxkey.AllowSystemKeys = true;
        resources.ApplyResources(this.textBoxkey, "textBoxkey");
        this.textBoxkey.Modifiers = HotKeyModifiers.None;
        this.textBoxkey.Name = "textBoxkey";
        // 
        // checkBoxCaseSensitive
        // 
        resources.ApplyResources(this.checkBoxCaseSensitive, "checkBoxCaseSensitive");
        this.checkBoxCaseSensitive.Name = "checkBoxCaseSensitive";
        this.checkBoxCaseSensitive.UseVisualStyleBackColor = true;
        // 
        // ShortAnswerUi
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.checkBoxCaseSensitive);
        this.Controls.Add(this.labelCorrectAnswers);
        this.Controls.Add(this.labelvar);
        this.Controls.Add(this.comboBoxVariables);
        this.Controls.Add(this.labelKey);
        this.Controls.Add(this.textBoxkey);
        this.Controls.Add(this.comboBoxInCorrect);
        this.Controls.Add(this.textBox);
        this.Controls.Add(this.labelCorrect);
        this.Controls.Add(this.comboBoxCorrect);
        this.Controls.Add(this.labelIncorrect);
        this.Name = "ShortAnswerUi";
        this.Controls.SetChildIndex(this.labelIncorrect, 0);
        this.Controls.SetChildIndex(this.comboBoxCorrect, 0);
        this.Controls.SetChildIndex(this.labelCorrect, 0);
        this.Controls.SetChildIndex(this.textBox, 0);
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.comboBoxInCorrect, 0);
        this.Controls.SetChildIndex(this.textBoxkey, 0);
        this.Controls.SetChildIndex(this.labelKey, 0);
        this.Controls.SetChildIndex(this.comboBoxVariables, 0);
        this.Controls.SetChildIndex(this.labelvar, 0);
        this.Controls.SetChildIndex(this.labelCorrectAnswers, 0);
        this.Controls.SetChildIndex(this.checkBoxCaseSensitive, 0);
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
