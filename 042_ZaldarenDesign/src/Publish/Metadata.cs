/*
 * Lets the user edit a project's publishing metadata in a modal dialog. Show builds the form,
 * SetState copies the IProjectMetadata values into the controls, and GetState writes them back
 * only when the dialog closes with OK. The duration and date combos each have two entries, where
 * index 0 is stored as an empty string or DateTime.MinValue. The thumbnail comes either from an
 * image with a file path or from a slide picked through a popup, and setting one source clears the
 * other. Course identifiers are edited on a clone, so per-language changes reach the project only
 * in GetState.
 */
using Zaldaren.Model;
using Zaldaren.Design.UI.Ribbon.Popups.Context;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Properties;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class Metadata : BaseDialogForm
{

    #region Fields

    private MetroLabel labelTitle;
    private MetroTextBox textBoxTitle;
    private MetroLabel labelDescription;
    private MetroTextBox textBoxDescription;
    private MetroLabel labelKeywords;
    private MetroTextBox textBoxKeywords;
    private MetroLabel labelAuthor;
    private MetroTextBox textBoxAuthor;
    private MetroLabel labelEmail;
    private MetroTextBox textBoxEmail;
    private MetroLabel labelWebsite;
    private MetroTextBox textBoxWebsite;
    private MetroLabel labelDuration;
    private MetroComboBox comboBoxDuration;
    private MetroTextBox textBoxDuration;
    private MetroComboBox comboBoxDate;
    private MetroLabel labelDate;
    private DateTimePicker dateTimePickerDate;
    private MetroLabel labelVersion;
    private MetroTextBox textBoxVersion;
    private MetroLabel labelIdentifier;
    private MetroButtonTextBox textBoxIdentifier;
    private PictureBox pictureBox;
    private MetroLabel labelUse;
    private MetroLinkLabel linkLabelSlide;
    private MetroTextBox textBoxCustomDuration;
    private readonly IContainer components;

    #endregion

    #region Constructors

    /// <summary>
    /// Both combos are filled before Show calls SetState, which selects index 0 or 1 and would fail
    /// on an empty list. The identifier's translate button appears only for multi-language
    /// projects.
    /// </summary>
    public Metadata(IProjectMetadata projectMetadata)
    {
        InitializeComponent();

        learnMoreLabel.Text = Resources.LearnMoreDotDotDot;
        // Stretches the help label so it ends where the OK button begins.
        learnMoreLabel.Width = okButton.Left - learnMoreLabel.Left;

        this.projectMetadata = projectMetadata;

        LoadDurationOptions();
        LoadDateOptions();

        textBoxIdentifier.ButtonVisible = ProjectProvider.Current.IsMultiLanguageProject;
    }

    #endregion

    #region Methods

    private void LoadDateOptions()
    {
        this.comboBoxDate.Items.Clear();
        this.comboBoxDate.AddItem(Resources.LastPublished);
        this.comboBoxDate.AddItem(Resources.Custom);
        // Selecting index 1 raises comboBoxDate_SelectedIndexChanged, which is already wired in
        // InitializeComponent, so the picker starts enabled until SetState picks the real mode.
        this.comboBoxDate.SelectedIndex = 1;
    }

    private void LoadDurationOptions()
    {
        this.comboBoxDuration.Items.Clear();
        this.comboBoxDuration.AddItem(Resources.CalculateAutomatically);
        this.comboBoxDuration.AddItem(Resources.Custom);
        // Selecting index 1 raises comboBoxDuration_SelectedIndexChanged and shows the custom box.
        // If SetState later switches to index 0, that handler computes the automatic duration.
        this.comboBoxDuration.SelectedIndex = 1;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            // The popup is created lazily in linkLabelSlide_Click, so it may still be null here.
            if (slideRibbonPopup != null)
            {
                slideRibbonPopup.Dispose();
                slideRibbonPopup = null;
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(Metadata));
        labelTitle = new MetroLabel();
        textBoxTitle = new MetroTextBox();
        labelDescription = new MetroLabel();
        textBoxDescription = new MetroTextBox();
        labelKeywords = new MetroLabel();
        textBoxKeywords = new MetroTextBox();
        labelAuthor = new MetroLabel();
        textBoxAuthor = new MetroTextBox();
        labelEmail = new MetroLabel();
        textBoxEmail = new MetroTextBox();
        labelWebsite = new MetroLabel();
        textBoxWebsite = new MetroTextBox();
        labelDuration = new MetroLabel();
        comboBoxDuration = new MetroComboBox();
        textBoxDuration = new MetroTextBox();
        comboBoxDate = new MetroComboBox();
        labelDate = new MetroLabel();
        dateTimePickerDate = new DateTimePicker();
        labelVersion = new MetroLabel();
        textBoxVersion = new MetroTextBox();
        labelIdentifier = new MetroLabel();
        textBoxIdentifier = new MetroButtonTextBox();
        pictureBox = new PictureBox();
        labelUse = new MetroLabel();
        linkLabelSlide = new MetroLinkLabel();
        textBoxCustomDuration = new MetroTextBox();
        bottomPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
        SuspendLayout();
        resources.ApplyResources(bottomPanel, "bottomPanel");
        resources.ApplyResources(cancelButton, "cancelButton");
        resources.ApplyResources(okButton, "okButton");
        resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
        resources.ApplyResources(labelTitle, "labelTitle");
        labelTitle.Name = "labelTitle";
        resources.ApplyResources(textBoxTitle, "textBoxTitle");
        textBoxTitle.Name = "textBoxTitle";
        resources.ApplyResources(labelDescription, "labelDescription");
        labelDescription.Name = "labelDescription";
        resources.ApplyResources(textBoxDescription, "textBoxDescription");
        textBoxDescription.Name = "textBoxDescription";
        resources.ApplyResources(labelKeywords, "labelKeywords");
        labelKeywords.Name = "labelKeywords";
        resources.ApplyResources(textBoxKeywords, "textBoxKeywords");
        textBoxKeywords.Name = "textBoxKeywords";
        resources.ApplyResources(labelAuthor, "labelAuthor");
        labelAuthor.Name = "labelAuthor";
        resources.ApplyResources(textBoxAuthor, "textBoxAuthor");
        textBoxAuthor.Name = "textBoxAuthor";
        resources.ApplyResources(labelEmail, "labelEmail");
        labelEmail.Name = "labelEmail";
        resources.ApplyResources(textBoxEmail, "textBoxEmail");
        textBoxEmail.Name = "textBoxEmail";
        resources.ApplyResources(labelWebsite, "labelWebsite");
        labelWebsite.Name = "labelWebsite";
        resources.ApplyResources(textBoxWebsite, "textBoxWebsite");
        textBoxWebsite.Name = "textBoxWebsite";
        resources.ApplyResources(labelDuration, "labelDuration");
        labelDuration.Name = "labelDuration";
        resources.ApplyResources(comboBoxDuration, "comboBoxDuration");
        comboBoxDuration.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxDuration.FormattingEnabled = true;
        comboBoxDuration.Name = "comboBoxDuration";
        comboBoxDuration.SelectedIndexChanged += comboBoxDuration_SelectedIndexChanged;
        resources.ApplyResources(textBoxDuration, "textBoxDuration");
        textBoxDuration.Name = "textBoxDuration";
        resources.ApplyResources(comboBoxDate, "comboBoxDate");
        comboBoxDate.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxDate.FormattingEnabled = true;
        comboBoxDate.Name = "comboBoxDate";
        comboBoxDate.SelectedIndexChanged += comboBoxDate_SelectedIndexChanged;
        resources.ApplyResources(labelDate, "labelDate");
        labelDate.Name = "labelDate";
        resources.ApplyResources(dateTimePickerDate, "dateTimePickerDate");
        dateTimePickerDate.Format = DateTimePickerFormat.Short;
        dateTimePickerDate.Name = "dateTimePickerDate";
        resources.ApplyResources(labelVersion, "labelVersion");
        labelVersion.Name = "labelVersion";
        resources.ApplyResources(textBoxVersion, "textBoxVersion");
        textBoxVersion.Name = "textBoxVersion";
        resources.ApplyResources(labelIdentifier, "labelIdentifier");
        labelIdentifier.Name = "labelIdentifier";
        resources.ApplyResources(textBoxIdentifier, "textBoxIdentifier");
        textBoxIdentifier.Name = "textBoxIdentifier";
        textBoxIdentifier.ButtonVisible = false;
        textBoxIdentifier.ButtonClick += textBoxIdentifier_ButtonClick;
        resources.ApplyResources(pictureBox, "pictureBox");
        pictureBox.BackColor = System.Drawing.Color.Transparent;
        pictureBox.Name = "pictureBox";
        pictureBox.TabStop = false;
        resources.ApplyResources(labelUse, "labelUse");
        labelUse.Name = "labelUse";
        resources.ApplyResources(linkLabelSlide, "linkLabelSlide");
        linkLabelSlide.LabelType = MetroLinkLabelType.Normal;
        linkLabelSlide.Name = "linkLabelSlide";
        linkLabelSlide.TabStop = true;
        linkLabelSlide.Click += linkLabelSlide_Click;
        resources.ApplyResources(textBoxCustomDuration, "textBoxCustomDuration");
        textBoxCustomDuration.Name = "textBoxCustomDuration";
        resources.ApplyResources(this, "$this");
        Controls.Add(textBoxCustomDuration);
        Controls.Add(linkLabelSlide);
        Controls.Add(labelUse);
        Controls.Add(pictureBox);
        Controls.Add(labelIdentifier);
        Controls.Add(textBoxIdentifier);
        Controls.Add(labelVersion);
        Controls.Add(textBoxVersion);
        Controls.Add(dateTimePickerDate);
        Controls.Add(comboBoxDate);
        Controls.Add(labelDate);
        Controls.Add(textBoxDuration);
        Controls.Add(comboBoxDuration);
        Controls.Add(labelDuration);
        Controls.Add(labelWebsite);
        Controls.Add(textBoxWebsite);
        Controls.Add(labelEmail);
        Controls.Add(textBoxEmail);
        Controls.Add(labelAuthor);
        Controls.Add(textBoxAuthor);
        Controls.Add(labelKeywords);
        Controls.Add(textBoxKeywords);
        Controls.Add(labelDescription);
        Controls.Add(textBoxDescription);
        Controls.Add(labelTitle);
        Controls.Add(textBoxTitle);
        Name = "Metadata";
        Controls.SetChildIndex(textBoxTitle, 0);
        Controls.SetChildIndex(labelTitle, 0);
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(textBoxDescription, 0);
        Controls.SetChildIndex(labelDescription, 0);
        Controls.SetChildIndex(textBoxKeywords, 0);
        Controls.SetChildIndex(labelKeywords, 0);
        Controls.SetChildIndex(textBoxAuthor, 0);
        Controls.SetChildIndex(labelAuthor, 0);
        Controls.SetChildIndex(textBoxEmail, 0);
        Controls.SetChildIndex(labelEmail, 0);
        Controls.SetChildIndex(textBoxWebsite, 0);
        Controls.SetChildIndex(labelWebsite, 0);
        Controls.SetChildIndex(labelDuration, 0);
        Controls.SetChildIndex(comboBoxDuration, 0);
        Controls.SetChildIndex(textBoxDuration, 0);
        Controls.SetChildIndex(labelDate, 0);
        Controls.SetChildIndex(comboBoxDate, 0);
        Controls.SetChildIndex(dateTimePickerDate, 0);
        Controls.SetChildIndex(textBoxVersion, 0);
        Controls.SetChildIndex(labelVersion, 0);
        Controls.SetChildIndex(textBoxIdentifier, 0);
        Controls.SetChildIndex(labelIdentifier, 0);
        Controls.SetChildIndex(pictureBox, 0);
        Controls.SetChildIndex(labelUse, 0);
        Controls.SetChildIndex(linkLabelSlide, 0);
        Controls.SetChildIndex(textBoxCustomDuration, 0);
        bottomPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Returns true only after OK, once GetState has written the values. On cancel the metadata is
    /// left as it was. The using block disposes the form, and with it the popup, in both cases.
    /// </summary>
    public static bool Show(IProjectMetadata projectMetadata)
    {
        using (var form = new Metadata(projectMetadata))
        {
            form.SetState();
            form.ShowHelpLink = true;
            if (form.ShowDialog() == DialogResult.OK)
            {
                form.GetState();
                return true;
            }
            return false;
        }
    }

    private void SetState()
    {
        textBoxTitle.Text = ProjectMetadata.Title;
        textBoxDescription.Text = ProjectMetadata.Description;
        textBoxKeywords.Text = ProjectMetadata.Keywords;
        textBoxAuthor.Text = ProjectMetadata.Author.Name;
        textBoxEmail.Text = ProjectMetadata.Author.EmailAddress;
        textBoxWebsite.Text = ProjectMetadata.Author.WebsiteAddress;

        // An empty duration means automatic calculation.
        if (string.IsNullOrEmpty(ProjectMetadata.Duration))
        {
            // Automatically
            comboBoxDuration.SelectedIndex = 0;
        }
        else
        {
            // Custom
            comboBoxDuration.SelectedIndex = 1;
            textBoxCustomDuration.Text = ProjectMetadata.Duration;
        }

        // DateTime.MinValue marks the "last published" mode. The picker still gets today's date,
        // so it holds a sensible value if the user switches to Custom.
        if (ProjectMetadata.DatePublished == System.DateTime.MinValue)
        {
            // Last Published
            comboBoxDate.SelectedIndex = 0;
            dateTimePickerDate.Value = System.DateTime.Now;
        }
        else
        {
            // Custom
            comboBoxDate.SelectedIndex = 1;
            dateTimePickerDate.Value = ProjectMetadata.DatePublished;
        }

        textBoxVersion.Text = ProjectMetadata.Version;

        // Edits from the translations dialog go into this clone, not into ProjectMetadata.Id,
        // until GetState applies them.
        this.identifiers = ProjectMetadata.Id.Clone();
        textBoxIdentifier.Text = identifiers.Id;

        // Scales the preview width to the project's aspect ratio at the box's fixed height. For
        // example, a height of 90 and a 1280×720 project give 90 × 1.777… = 160.
        this.pictureBox.Width = (int)System.Math.Round((float)pictureBox.Height * ((float)ProjectMetadata.Size.Width / ProjectMetadata.Size.Height));
        
        // A stored image takes precedence over a slide. The ThumbnailFilePath setter also sets the
        // link label to the file name.
        if (ProjectMetadata.Thumbnail != null)
        {
            // that takes priority
            this.Thumbnail = ProjectMetadata.Thumbnail;
            this.ThumbnailFilePath = ProjectMetadata.ThumbnailFilePath;
        }
        else
        {
            this.ThumbnailSlideMetadata = ProjectMetadata.ThumbnailSlideMetadata;
        }
    }

    private void GetState()
    {
        ProjectMetadata.Title = textBoxTitle.Text;
        ProjectMetadata.Description = textBoxDescription.Text;
        ProjectMetadata.Keywords = textBoxKeywords.Text;

        ProjectMetadata.Author.Name = textBoxAuthor.Text;
        ProjectMetadata.Author.EmailAddress = textBoxEmail.Text;
        ProjectMetadata.Author.WebsiteAddress = textBoxWebsite.Text;

        // Index 0 is stored as an empty string, which is the same test SetState uses to choose
        // automatic.
        ProjectMetadata.Duration = comboBoxDuration.SelectedIndex == 0 ? string.Empty : textBoxCustomDuration.Text;
        // Only the date part is kept. The time of day from the picker is dropped.
        ProjectMetadata.DatePublished = comboBoxDate.SelectedIndex == 0 ? System.DateTime.MinValue : dateTimePickerDate.Value.Date;
        ProjectMetadata.Version = textBoxVersion.Text;

        // The typed identifier goes into the clone first, so CourseIds and the mapping below both
        // see it. That mapping pairs every project language with the edited identifier.
        identifiers.Id = textBoxIdentifier.Text;
        var courseids = CourseIds;
        ProjectMetadata.Id.SetVariantIdsForCourseId(courseids, courseids, ProjectProvider.Current.Languages.ToDictionary(lang => lang, lang => (string)this.identifiers.Id));

        // Keeps the two thumbnail sources exclusive: an image clears the slide reference, and a
        // slide clears the file path.
        if (this.Thumbnail != null)
        {
            if (ProjectMetadata.ThumbnailFilePath != ThumbnailFilePath)
            {
                ProjectMetadata.ThumbnailFilePath = ThumbnailFilePath;
            }

            ProjectMetadata.ThumbnailSlideMetadata = null;
        }
        else
        {
            ProjectMetadata.ThumbnailSlideMetadata = ThumbnailSlideMetadata;
            ProjectMetadata.ThumbnailFilePath = string.Empty;
        }
    }

    private IProjectMetadata ProjectMetadata => projectMetadata;
    private SlideMetadataRibbonPopup slideRibbonPopup;
    private readonly IProjectMetadata projectMetadata;
    private ICourseIds identifiers;

    private Image thumbnail;

    /// <summary>
    /// Setting the value replaces the preview image. ShowThumbnail disposes the previous one.
    /// </summary>
    internal Image Thumbnail
    {
        get => thumbnail;
        set
        {
            this.thumbnail = value;
            ShowThumbnail(value);
        }
    }

    private string thumbnailFilePath;

    /// <summary>
    /// The link label shows only the file name part of the path, and an empty path clears the
    /// label.
    /// </summary>
    internal string ThumbnailFilePath
    {
        get => thumbnailFilePath;
        set
        {
            this.thumbnailFilePath = value;
            this.linkLabelSlide.Text = string.IsNullOrEmpty(value) ? string.Empty : Path.GetFileName(value);
        }
    }

    private ISlideMetadata thumbnailSlideMetadata;

    internal ISlideMetadata ThumbnailSlideMetadata
    {
        get => thumbnailSlideMetadata;
        // Assigning null leaves the label and preview untouched, so the callers set the image
        // afterwards. The slide thumbnail is requested at the larger side of the preview box.
        set
        {
            this.thumbnailSlideMetadata = value;
            if (this.thumbnailSlideMetadata != null)
            {
                this.linkLabelSlide.Text = this.thumbnailSlideMetadata.Name;
                ShowThumbnail(this.thumbnailSlideMetadata.GetThumbnail(System.Math.Max(pictureBox.Height,pictureBox.Width)));
            }
        }
    }

    /// <summary>
    /// The old image is detached from the box before it is disposed, so the box never holds a
    /// disposed image.
    /// </summary>
    private void ShowThumbnail(Image newImage)
    {
        var image = pictureBox.Image;
        pictureBox.Image = newImage;
        image?.Dispose();
    }

    #endregion

    /// <summary>
    /// Chooses which help content the "learn more" link opens.
    /// </summary>
    protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.PublishProperties;

    private System.Collections.Generic.IDictionary<ILanguage, string> CourseIds
    {
        get
        {
            // A single-language project gets one entry, Language.Invariant, mapped to the typed
            // text. A multi-language project asks the cloned identifiers for variants, starting
            // from every language mapped to that text.
            return !ProjectProvider.Current.IsMultiLanguageProject ? new System.Collections.Generic.Dictionary<ILanguage, string> { { Language.Invariant, textBoxIdentifier.Text } } : identifiers.GetVariantIdsForCourseId(ProjectProvider.Current.Languages.ToDictionary(lang => lang, lang => this.textBoxIdentifier.Text));
        }
    }

    private void textBoxIdentifier_ButtonClick(object sender, System.EventArgs e)
    {
        var languages = ProjectProvider.Current.Languages;
        var courseIds = CourseIds;

        // The primary language is overwritten with the current text box value, so the dialog
        // starts from what the user typed.
        var variantIds = identifiers.GetVariantIdsForCourseId(courseIds);
        variantIds[languages.PrimaryLanguage] = textBoxIdentifier.Text;

        if (Zaldaren.Design.Localization.Internal.UI.AddTranslationsDialog.ShowAddTranslationsDialog(Resources.TranslateCourseIdentifiers, variantIds))
        {
            // On confirm, the possibly edited primary value returns to the text box, and all
            // variants are stored in the clone only.
            textBoxIdentifier.Text = variantIds[languages.PrimaryLanguage];
            identifiers.SetVariantIdsForCourseId(courseIds, variantIds, null);
        }
        textBoxIdentifier.Focus();
    }

    private void comboBoxDuration_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // Index 0 shows the calculated duration box and index 1 shows the editable one.
        this.textBoxDuration.Visible = comboBoxDuration.SelectedIndex == 0;
        this.textBoxCustomDuration.Visible = comboBoxDuration.SelectedIndex == 1;

        // The duration is calculated only once, the first time the box is empty. The custom box is
        // seeded with that value only if the user has not typed one.
        if (comboBoxDuration.SelectedIndex == 0 && string.IsNullOrEmpty(textBoxDuration.Text))
        {
            textBoxDuration.Text = MetaHelper.DurationToString(ProjectMetadata.CalculateDuration());
            if (string.IsNullOrEmpty(textBoxCustomDuration.Text))
            {
                this.textBoxCustomDuration.Text = this.textBoxDuration.Text;
            }
        }
    }

    private void comboBoxDate_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // The picker is editable only in Custom mode; "last published" ignores its value.
        dateTimePickerDate.Enabled = comboBoxDate.SelectedIndex == 1;
    }

    private void linkLabelSlide_Click(object sender, System.EventArgs e)
    {
        // The popup is built once and reused, so the handlers are attached only once.
        if (slideRibbonPopup == null)
        {
            slideRibbonPopup = new SlideMetadataRibbonPopup(projectMetadata, this);
            slideRibbonPopup.SlideSelected += (s, args) =>
            {
                // Clearing the image first disposes the current preview. Clearing the path empties
                // the label, and the slide then sets both again.
                this.Thumbnail = null;
                this.ThumbnailFilePath = string.Empty;
                this.ThumbnailSlideMetadata = args.SlideMetadata;
            };
            slideRibbonPopup.ThumbnailSelected += (s, args) =>
            {
                // The slide reference is cleared first, which changes nothing on screen, and the
                // chosen image and path then replace the preview and label.
                this.ThumbnailSlideMetadata = null;
                this.Thumbnail = args.Thumbnail;
                this.ThumbnailFilePath = args.ThumbnailFilePath;
            };
        }
        slideRibbonPopup.ShowStandalone(linkLabelSlide);
    }
}
