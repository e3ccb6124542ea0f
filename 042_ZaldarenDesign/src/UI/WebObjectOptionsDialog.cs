using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI;

/// <summary>
/// Windows Forms view behind IWebObjectView: it only mirrors control state and raises events,
/// leaving validation, browsing, testing and closing to whoever handles those events.
/// </summary>
public sealed class WebObjectOptionsDialog : BaseDialogForm, IWebObjectView
{
    private bool showStartTime;

    protected override InProductContentId? InProductContentId => ProductLibrary.InsertAsset.WebPage;

    public WebObjectOptionsDialog()
    {
        InitializeComponent();
        comboBoxBrowserControls.LoadEnum(typeof(BrowserControls));
        comboBoxWindowSize.LoadEnum(typeof(BrowserWindowSize));
        comboBoxDisplayIn.LoadEnum(typeof(WebObjectDisplayMode));
        comboBoxDisplayIn.SelectedIndexChanged += ComboBoxDisplayIn_SelectedIndexChanged;
        buttonBrowse.Image = StockResources.GetSharedImage(StockImages.FindMMenuImage);
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        UpdateControls();
    }

    public string? SaveUrl
    {
        get;
        set;
    }

    public string Url
    {
        get => textBoxAddress.Text;
        set
        {
            if (textBoxAddress.Text != value)
            {
                textBoxAddress.Text = value;

                int index = value.IndexOf(Uri.SchemeDelimiter);
                if (index > -1)
                {
                    index += Uri.SchemeDelimiter.Length;
                    textBoxAddress.SelectionStart = index;
                    textBoxAddress.SelectionLength = value.Length - index;
                }
                else
                {
                    textBoxAddress.SelectAll();
                }
            }
            // Focus is set even when the text is unchanged, so assigning the same address still
            // puts the caret in the box.
            textBoxAddress.Focus();
        }
    }

    public VideoDisplayMode VideoDisplayMode
    {
        // Any selection other than a new browser window, including no selection, maps to in-slide.
        get => comboBoxDisplayIn.SelectedEnum is WebObjectDisplayMode.InNewBrowserWindow ? VideoDisplayMode.InNewBrowserWindow : VideoDisplayMode.InSlide;
        set => comboBoxDisplayIn.SelectedEnum = value == VideoDisplayMode.InNewBrowserWindow ? WebObjectDisplayMode.InNewBrowserWindow : WebObjectDisplayMode.InSlide;
    }

    public PlayMovie LoadMode
    {
        get => checkBoxLoadAutomatically.Checked ? PlayMovie.Automatically : PlayMovie.NotAutomatically;
        set => checkBoxLoadAutomatically.Checked = value == PlayMovie.Automatically;
    }

    public BrowserControls BrowserControls
    {
        // The cast unboxes and throws if nothing is selected, so LoadEnum must have filled the
        // combo box and a value must be chosen before this is read.
        get => (BrowserControls)comboBoxBrowserControls.SelectedEnum!;
        set => comboBoxBrowserControls.SelectedEnum = value;
    }

    public BrowserWindowSize BrowserWindowSize
    {
        get => (BrowserWindowSize)comboBoxWindowSize.SelectedEnum!;
        set => comboBoxWindowSize.SelectedEnum = value;
    }

    public Size CustomWindowSize
    {
        // The width and height boxes limit values to 1 through 2047 with no decimals, so the casts
        // do not lose a fraction or go out of range.
        get => new Size((int)textBoxWidth.Value, (int)textBoxHeight.Value);
        set
        {
            textBoxWidth.Value = value.Width;
            textBoxHeight.Value = value.Height;
        }
    }

    public TimeSpan? StartTime
    {
        // Returns null whenever the start time controls are hidden, even if the box holds a
        // number, so callers can tell "no start time" apart from zero seconds.
        get => showStartTime ? TimeSpan.FromSeconds((long)textBoxStartTime.Value) : null;
        set
        {
            showStartTime = value.HasValue;
            // A null value still writes 0 to the box, so the control never keeps stale text. The
            // invariant format keeps a value such as 90.5 seconds from being written with a comma
            // decimal separator.
            textBoxStartTime.Text = (value ?? TimeSpan.Zero).TotalSeconds.ToString(CultureInfo.InvariantCulture);
        }
    }

    public bool ScaleToFitSlide
    {
        get => checkBoxScale.Checked;
        set => checkBoxScale.Checked = value;
    }

    private void ComboBoxDisplayIn_SelectedIndexChanged(object? sender, EventArgs e) => NotifyVideoDisplayModeChanged();

    public event EventHandler? BrowseForAddressClicked;
    private void NotifyBrowseForAddressClicked() => BrowseForAddressClicked?.Invoke(this, EventArgs.Empty);

    public event EventHandler? TestLinkClicked;
    private void NotifyTestLinkClicked() => TestLinkClicked?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Selection is not done separately; this only moves focus, and only for the width and height
    /// boxes.
    /// </summary>
    public void SelectAll(WebObjectViewControl control) => Focus(control);

    /// <summary>
    /// Any other control value is ignored.
    /// </summary>
    public void Focus(WebObjectViewControl control)
    {
        switch (control)
        {
            case WebObjectViewControl.TextBoxWidth:
                textBoxWidth.Focus();
                break;
            case WebObjectViewControl.TextBoxHeight:
                textBoxHeight.Focus();
                break;
        }
    }

    public event EventHandler? VideoDisplayModeChanged;
    private void NotifyVideoDisplayModeChanged() => VideoDisplayModeChanged?.Invoke(this, EventArgs.Empty);

    public event EventHandler? WindowSizeChanged;
    private void NotifyWindowSizeChanged() => WindowSizeChanged?.Invoke(this, EventArgs.Empty);

    public event EventHandler? OKClicked;
    private void NotifyOKClicked() => OKClicked?.Invoke(this, EventArgs.Empty);

    public event EventHandler? CancelClicked;
    private void NotifyCancelClicked() => CancelClicked?.Invoke(this, EventArgs.Empty);

    private void buttonTest_Click(object sender, EventArgs e) => NotifyTestLinkClicked();

    private void buttonBrowse_Click(object sender, EventArgs e) => NotifyBrowseForAddressClicked();

    public void ShowWarning(string message)
    {
        // After the warning the address is selected and focused so the user can correct it at
        // once.
        MessageBoxEx.ShowWarning(message);
        textBoxAddress.SelectAll();
        textBoxAddress.Focus();
    }

    private void okButton_Click(object sender, EventArgs e) => NotifyOKClicked();

    private void cancelButton_Click(object sender, EventArgs e) => NotifyCancelClicked();

    /// <summary>
    /// Rebuilds visibility from the current combo selections. It runs on first show, and other
    /// callers must call it again after the display mode or window size changes, since the change
    /// events only notify listeners.
    /// </summary>
    public void UpdateControls()
    {
        var isWeb = comboBoxDisplayIn.SelectedEnum is WebObjectDisplayMode.InNewBrowserWindow;

        labelBrowserControls.Visible = isWeb;
        comboBoxBrowserControls.Visible = isWeb;
        labelWindowSize.Visible = isWeb;
        comboBoxWindowSize.Visible = isWeb;
        checkBoxScale.Visible = !isWeb;

        // The null check comes first because the cast would throw when the window size list has no
        // selection.
        var isCustom = isWeb && comboBoxWindowSize.SelectedEnum is not null
            && (BrowserWindowSize)comboBoxWindowSize.SelectedEnum is BrowserWindowSize.Custom;

        labelWidth.Visible = isCustom;
        textBoxWidth.Visible = isCustom; 
        labelHeight.Visible = isCustom; 
        textBoxHeight.Visible = isCustom;
    }

    /// <summary>
    /// Unknown controls report false rather than throwing.
    /// </summary>
    public bool IsControlEnabled(WebObjectViewControl control)
    {
        switch (control)
        {
            case WebObjectViewControl.LabelWidth:
                return labelWidth.Enabled;
            case WebObjectViewControl.LabelHeight:
                return labelHeight.Enabled;
            case WebObjectViewControl.TextBoxWidth:
                return textBoxWidth.Enabled;
            case WebObjectViewControl.TextBoxHeight:
                return textBoxHeight.Enabled;
            case WebObjectViewControl.LabelBrowserControls:
                return labelBrowserControls.Enabled;
            case WebObjectViewControl.ComboBoxBrowserControls:
                return comboBoxBrowserControls.Enabled;
            case WebObjectViewControl.LabelWindowSize:
                return labelWindowSize.Enabled;
            case WebObjectViewControl.ComboBoxWindowSize:
                return comboBoxWindowSize.Enabled;
            default:
                return false;
        }
    }

    /// <summary>
    /// Unknown controls report false rather than throwing.
    /// </summary>
    public bool IsControlVisible(WebObjectViewControl control)
    {
        switch (control)
        {
            case WebObjectViewControl.LabelWidth:
                return labelWidth.Visible;
            case WebObjectViewControl.LabelHeight:
                return labelHeight.Visible;
            case WebObjectViewControl.TextBoxWidth:
                return textBoxWidth.Visible;
            case WebObjectViewControl.TextBoxHeight:
                return textBoxHeight.Visible;
            case WebObjectViewControl.LabelBrowserControls:
                return labelBrowserControls.Visible;
            case WebObjectViewControl.ComboBoxBrowserControls:
                return comboBoxBrowserControls.Visible;
            case WebObjectViewControl.LabelWindowSize:
                return labelWindowSize.Visible;
            case WebObjectViewControl.ComboBoxWindowSize:
                return comboBoxWindowSize.Visible;
            default:
                return false;
        }
    }

    /// <summary>
    /// Disables the whole form and sets the application wait cursor; each call needs a matching
    /// EndWait, which always re-enables the form.
    /// </summary>
    public void BeginWait()
    {
        Enabled = false;
        Application.UseWaitCursor = true;
    }

    public void EndWait()
    {
        Enabled = true;
        Application.UseWaitCursor = false;
    }

    private void comboBoxWindowSize_SelectedIndexChanged(object sender, EventArgs e) => NotifyWindowSizeChanged();

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        // showStartTime is read once when the handle is created, so StartTime must be set before
        // the dialog is first shown; setting it later does not show or hide these controls.
        if (!showStartTime)
        {
            labelStartTime.Hide();
            textBoxStartTime.Hide();
            labelStartTimeInSlide.Hide();
        }
    }

    DialogResult IWebObjectView.DialogResult
    {
        get => base.DialogResult;
        set => base.DialogResult = value;
    }

    /// <summary>
    /// Explicit implementation routes the view interface to the Form's own modal display with an
    /// owner window.
    /// </summary>
    DialogResult IWebObjectView.ShowDialog(IWin32Window owner) => base.ShowDialog(owner);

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
        var resources = new ComponentResourceManager(typeof(WebObjectOptionsDialog));
        this.labelStartTimeInSlide = new MetroLabel();
        this.textBoxStartTime = new MetroNumericUpDown();
        this.labelStartTime = new MetroLabel();
        this.textBoxHeight = new MetroNumericUpDown();
        this.labelHeight = new MetroLabel();
        this.labelWidth = new MetroLabel();
        this.textBoxWidth = new MetroNumericUpDown();
        this.comboBoxWindowSize = new MetroComboBox();
        this.labelWindowSize = new MetroLabel();
        this.comboBoxBrowserControls = new MetroComboBox();
        this.labelBrowserControls = new MetroLabel();
        this.labelAddress = new MetroLabel();
        this.buttonBrowse = new MetroToolButton();
        this.buttonTest = new MetroLinkButton();
        this.metroLabelWebAddress = new MetroLabel();
        this.textBoxAddress = new WebAddressTextBox();
        this.metroLabelBehavior = new MetroLabel();
        this.metroLabelDisplaySettings = new MetroLabel();
        this.checkBoxLoadAutomatically = new MetroCheckBox();
        this.labelDisplayIn = new MetroLabel();
        this.comboBoxDisplayIn = new MetroComboBox();
        this.checkBoxScale = new MetroCheckBox();
        this.bottomPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textBoxStartTime)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textBoxHeight)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textBoxWidth)).BeginInit();
        this.SuspendLayout();
        //
        // bottomPanel
        //
        resources.ApplyResources(this.bottomPanel, "bottomPanel");
        //
        // cancelButton
        //
        resources.ApplyResources(this.cancelButton, "cancelButton");
        this.cancelButton.Click += this.cancelButton_Click;
        //
        // okButton
        //
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.None;
        resources.ApplyResources(this.okButton, "okButton");
        this.okButton.Click += this.okButton_Click;
        //
        // learnMoreLabel
        //
        resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
        //
        // labelStartTimeInSlide
        //
        resources.ApplyResources(this.labelStartTimeInSlide, "labelStartTimeInSlide");
        this.labelStartTimeInSlide.Name = "labelStartTimeInSlide";
        //
        // textBoxStartTime
        //
        this.textBoxStartTime.BackColor = Color.FromArgb(232, 234, 236);
        this.textBoxStartTime.DecimalPlaces = 0;
        this.textBoxStartTime.Increment = 1D;
        this.textBoxStartTime.Indeterminate = false;
        resources.ApplyResources(this.textBoxStartTime, "textBoxStartTime");
        this.textBoxStartTime.Maximum = 1000D;
        this.textBoxStartTime.Minimum = 0D;
        this.textBoxStartTime.Name = "textBoxStartTime";
        this.textBoxStartTime.ShouldConstrainTextLength = false;
        this.textBoxStartTime.Value = 0D;
        this.textBoxStartTime.ValueAsFloat = 0F;
        //
        // labelStartTime
        //
        resources.ApplyResources(this.labelStartTime, "labelStartTime");
        this.labelStartTime.Name = "labelStartTime";
        //
        // textBoxHeight
        //
        this.textBoxHeight.BackColor = Color.FromArgb(232, 234, 236);
        this.textBoxHeight.DecimalPlaces = 0;
        this.textBoxHeight.Increment = 1D;
        this.textBoxHeight.Indeterminate = false;
        resources.ApplyResources(this.textBoxHeight, "textBoxHeight");
        this.textBoxHeight.Maximum = 2047D;
        this.textBoxHeight.Minimum = 1D;
        this.textBoxHeight.Name = "textBoxHeight";
        this.textBoxHeight.ShouldConstrainTextLength = false;
        this.textBoxHeight.Value = 240D;
        this.textBoxHeight.ValueAsFloat = 240F;
        //
        // labelHeight
        //
        resources.ApplyResources(this.labelHeight, "labelHeight");
        this.labelHeight.Name = "labelHeight";
        //
        // labelWidth
        //
        resources.ApplyResources(this.labelWidth, "labelWidth");
        this.labelWidth.Name = "labelWidth";
        //
        // textBoxWidth
        //
        this.textBoxWidth.BackColor = Color.FromArgb(232, 234, 236);
        this.textBoxWidth.DecimalPlaces = 0;
        this.textBoxWidth.Increment = 1D;
        this.textBoxWidth.Indeterminate = false;
        resources.ApplyResources(this.textBoxWidth, "textBoxWidth");
        this.textBoxWidth.Maximum = 2047D;
        this.textBoxWidth.Minimum = 1D;
        this.textBoxWidth.Name = "textBoxWidth";
        this.textBoxWidth.ShouldConstrainTextLength = false;
        this.textBoxWidth.Value = 320D;
        this.textBoxWidth.ValueAsFloat = 320F;
        //
        // comboBoxWindowSize
        //
        this.comboBoxWindowSize.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxWindowSize.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxWindowSize, "comboBoxWindowSize");
        this.comboBoxWindowSize.Name = "comboBoxWindowSize";
        this.comboBoxWindowSize.ShowMnemonic = false;
        this.comboBoxWindowSize.SelectedIndexChanged += this.comboBoxWindowSize_SelectedIndexChanged;
        //
        // labelWindowSize
        //
        resources.ApplyResources(this.labelWindowSize, "labelWindowSize");
        this.labelWindowSize.Name = "labelWindowSize";
        //
        // comboBoxBrowserControls
        //
        this.comboBoxBrowserControls.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxBrowserControls.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxBrowserControls, "comboBoxBrowserControls");
        this.comboBoxBrowserControls.Name = "comboBoxBrowserControls";
        this.comboBoxBrowserControls.ShowMnemonic = false;
        //
        // labelBrowserControls
        //
        resources.ApplyResources(this.labelBrowserControls, "labelBrowserControls");
        this.labelBrowserControls.Name = "labelBrowserControls";
        //
        // labelAddress
        //
        resources.ApplyResources(this.labelAddress, "labelAddress");
        this.labelAddress.Name = "labelAddress";
        //
        // buttonBrowse
        //
        resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
        this.buttonBrowse.Name = "buttonBrowse";
        this.buttonBrowse.Click += this.buttonBrowse_Click;
        //
        // buttonTest
        //
        resources.ApplyResources(this.buttonTest, "buttonTest");
        this.buttonTest.LabelType = MetroLinkLabelType.Default;
        this.buttonTest.Name = "buttonTest";
        this.buttonTest.TabStop = true;
        this.buttonTest.Click += this.buttonTest_Click;
        //
        // metroLabelWebAddress
        //
        resources.ApplyResources(this.metroLabelWebAddress, "metroLabelWebAddress");
        this.metroLabelWebAddress.LabelType = MetroLabelType.Header;
        this.metroLabelWebAddress.Name = "metroLabelWebAddress";
        //
        // textBoxAddress
        //
        resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
        this.textBoxAddress.Name = "textBoxAddress";
        //
        // metroLabelBehavior
        //
        resources.ApplyResources(this.metroLabelBehavior, "metroLabelBehavior");
        this.metroLabelBehavior.LabelType = MetroLabelType.Header;
        this.metroLabelBehavior.Name = "metroLabelBehavior";
        //
        // metroLabelDisplaySettings
        //
        resources.ApplyResources(this.metroLabelDisplaySettings, "metroLabelDisplaySettings");
        this.metroLabelDisplaySettings.LabelType = MetroLabelType.Header;
        this.metroLabelDisplaySettings.Name = "metroLabelDisplaySettings";
        //
        // checkBoxLoadAutomatically
        //
        resources.ApplyResources(this.checkBoxLoadAutomatically, "checkBoxLoadAutomatically");
        this.checkBoxLoadAutomatically.Name = "checkBoxLoadAutomatically";
        this.checkBoxLoadAutomatically.WordWrap = false;
        //
        // labelDisplayIn
        //
        resources.ApplyResources(this.labelDisplayIn, "labelDisplayIn");
        this.labelDisplayIn.Name = "labelDisplayIn";
        //
        // comboBoxDisplayIn
        //
        this.comboBoxDisplayIn.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxDisplayIn.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxDisplayIn, "comboBoxDisplayIn");
        this.comboBoxDisplayIn.Name = "comboBoxDisplayIn";
        this.comboBoxDisplayIn.ShowMnemonic = false;
        //
        // checkBoxScale
        //
        resources.ApplyResources(this.checkBoxScale, "checkBoxScale");
        this.checkBoxScale.Name = "checkBoxScale";
        this.checkBoxScale.WordWrap = false;
        //
        // $this
        //
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.checkBoxScale);
        this.Controls.Add(this.comboBoxDisplayIn);
        this.Controls.Add(this.labelDisplayIn);
        this.Controls.Add(this.checkBoxLoadAutomatically);
        this.Controls.Add(this.metroLabelDisplaySettings);
        this.Controls.Add(this.metroLabelBehavior);
        this.Controls.Add(this.labelStartTime);
        this.Controls.Add(this.textBoxStartTime);
        this.Controls.Add(this.textBoxHeight);
        this.Controls.Add(this.labelStartTimeInSlide);
        this.Controls.Add(this.labelHeight);
        this.Controls.Add(this.labelWidth);
        this.Controls.Add(this.textBoxWidth);
        this.Controls.Add(this.comboBoxWindowSize);
        this.Controls.Add(this.labelAddress);
        this.Controls.Add(this.labelWindowSize);
        this.Controls.Add(this.comboBoxBrowserControls);
        this.Controls.Add(this.metroLabelWebAddress);
        this.Controls.Add(this.labelBrowserControls);
        this.Controls.Add(this.textBoxAddress);
        this.Controls.Add(this.buttonBrowse);
        this.Controls.Add(this.buttonTest);
        this.Name = "WebObjectOptionsDialog";
        this.ShowHelpLink = true;
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.buttonTest, 0);
        this.Controls.SetChildIndex(this.buttonBrowse, 0);
        this.Controls.SetChildIndex(this.textBoxAddress, 0);
        this.Controls.SetChildIndex(this.labelBrowserControls, 0);
        this.Controls.SetChildIndex(this.metroLabelWebAddress, 0);
        this.Controls.SetChildIndex(this.comboBoxBrowserControls, 0);
        this.Controls.SetChildIndex(this.labelWindowSize, 0);
        this.Controls.SetChildIndex(this.labelAddress, 0);
        this.Controls.SetChildIndex(this.comboBoxWindowSize, 0);
        this.Controls.SetChildIndex(this.textBoxWidth, 0);
        this.Controls.SetChildIndex(this.labelWidth, 0);
        this.Controls.SetChildIndex(this.labelHeight, 0);
        this.Controls.SetChildIndex(this.labelStartTimeInSlide, 0);
        this.Controls.SetChildIndex(this.textBoxHeight, 0);
        this.Controls.SetChildIndex(this.textBoxStartTime, 0);
        this.Controls.SetChildIndex(this.labelStartTime, 0);
        this.Controls.SetChildIndex(this.metroLabelBehavior, 0);
        this.Controls.SetChildIndex(this.metroLabelDisplaySettings, 0);
        this.Controls.SetChildIndex(this.checkBoxLoadAutomatically, 0);
        this.Controls.SetChildIndex(this.labelDisplayIn, 0);
        this.Controls.SetChildIndex(this.comboBoxDisplayIn, 0);
        this.Controls.SetChildIndex(this.checkBoxScale, 0);
        this.bottomPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.textBoxStartTime)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textBoxHeight)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textBoxWidth)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private MetroLabel labelStartTimeInSlide;
    private MetroNumericUpDown textBoxStartTime;
    private MetroLabel labelStartTime;
    private MetroNumericUpDown textBoxHeight;
    private MetroLabel labelHeight;
    private MetroLabel labelWidth;
    private MetroNumericUpDown textBoxWidth;
    private MetroComboBox comboBoxWindowSize;
    private MetroLabel labelWindowSize;
    private MetroLabel labelAddress;
    private WebAddressTextBox textBoxAddress;
    private MetroToolButton buttonBrowse;
    private MetroLinkButton buttonTest;
    private MetroLabel metroLabelWebAddress;
    private MetroLabel metroLabelBehavior;
    private MetroLabel metroLabelDisplaySettings;
    private MetroCheckBox checkBoxLoadAutomatically;
    private MetroLabel labelDisplayIn;
    private MetroComboBox comboBoxDisplayIn;
    private MetroCheckBox checkBoxScale;
    private System.ComponentModel.IContainer components;
    private MetroComboBox comboBoxBrowserControls;
    private MetroLabel labelBrowserControls;
}
