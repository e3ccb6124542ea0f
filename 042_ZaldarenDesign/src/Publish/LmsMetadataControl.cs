/*
 * A WinForms user control edits the LMS publishing metadata of a course: LMS type, SCORM edition,
 * course fields, launch addresses, lesson fields and reporting mode. SetState clones the three
 * identifier sets from an ILmsData into private fields and fills the boxes, and GetState writes
 * the edited values back into an ILmsData. Changing the LMS combo decides which identifier set and
 * which launch address the shared text boxes show. It also hides or shows fields for each LMS
 * type, moves them, and raises BoundsOfBottomChanged with the new bottom edge. The identifier
 * fields stay null until SetState runs, so SetState must come before the LMS combo changes or a
 * translate button is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Localization.Internal.UI;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Publish;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class LmsMetadataControl : BaseUserControl
{

    /// <summary>
    /// Holds the launch address for Tin Can, apart from the cmi5 one, because both use the same
    /// text box; switching LMS type keeps both values.
    /// </summary>
    private string tinCanLaunchUrl;
    private string cmi5LaunchUrl;
    /// <summary>
    /// These three are working copies cloned in SetState, so edits stay local until GetState copies
    /// them out; they are null before SetState.
    /// </summary>
    private ICourseIds courseIdentifiers;
    private ICourseIds cmi5CourseIris;
    private ICourseIds cmi5AssignableUnitIris;

    private string CourseIdentifier
    {
        get => courseIdentifiers.Id;
        set => courseIdentifiers.Id = value;
    }
    
    private string Cmi5CourseIri
    {
        get => cmi5CourseIris.Id;
        set => cmi5CourseIris.Id = value;
    }
    
    
    public LmsMetadataControl()
    {
        InitializeComponent();

        // The combos are filled only at run time; the designer gets empty combos.
        if (!IDE.DesignMode)
        {
            comboBoxLMS.LoadEnum(typeof(LmsType));
            comboBoxScormEdition.LoadEnum(typeof(ScormEdition));
            comboBoxReporting.LoadEnum(typeof(LmsReporting));
        }

        // The handlers are attached after the combos are filled, so any selection change raised
        // while loading the enums does not reach the layout handler while the identifier sets are
        // still null.
        comboBoxLMS.SelectedIndexChanged += comboBoxLMS_SelectedIndexChanged;
        textBoxDuration.Validating += textBoxDuration_Validating;
        // One launch box serves two LMS types, so each edit goes to the field of the current type;
        // for SCORM and AICC the text is not stored anywhere.
        textBoxLaunchUrl.TextChanged += (_, __) =>
        {
            if (Lms == LmsType.TinCan)
            {
                tinCanLaunchUrl = textBoxLaunchUrl.Text;
            }
            else if (Lms == LmsType.Cmi5)
            {
                cmi5LaunchUrl = textBoxLaunchUrl.Text;
            }
        };

        // The translate buttons appear only in multi-language projects; CourseIds below has the
        // matching single-language case.
        textBoxCourseIdentifier.ButtonVisible = ProjectProvider.Current.IsMultiLanguageProject;
        textBoxAssignableUnitIri.ButtonVisible = ProjectProvider.Current.IsMultiLanguageProject;
    }

    /// <summary>
    /// Builds a language-to-identifier dictionary, puts the box text under the primary language,
    /// and opens the translations dialog. The result is kept only if the dialog confirms: the
    /// primary entry goes back into the box and the whole dictionary into the working set. With
    /// cmi5 the dictionary comes from cmi5CourseIris, looked up by the plain course ids; otherwise
    /// the CourseIds dictionary is edited directly.
    /// </summary>
    private void textBoxCourseIdentifier_ButtonClick(object sender, EventArgs e)
    {
        var languages = ProjectProvider.Current.Languages;
        var ids = CourseIds;
        if (Lms == LmsType.Cmi5)
        {
            var dictionaryCmi5 = cmi5CourseIris.GetVariantIdsForCourseId(ids);
            dictionaryCmi5[languages.PrimaryLanguage] = textBoxCourseIdentifier.Text;
            if (AddTranslationsDialog.ShowAddTranslationsDialog(Properties.Resources.TranslateCourseIdentifiers, dictionaryCmi5))
            {
                textBoxCourseIdentifier.Text = dictionaryCmi5[languages.PrimaryLanguage];
                cmi5CourseIris.SetVariantIdsForCourseId(ids, dictionaryCmi5);
            }    
        }
        else
        {
            ids[languages.PrimaryLanguage] = textBoxCourseIdentifier.Text;
            if (AddTranslationsDialog.ShowAddTranslationsDialog(Properties.Resources.TranslateCourseIdentifiers, ids))
            {
                textBoxCourseIdentifier.Text = ids[languages.PrimaryLanguage];
                // CourseIds is read again here, so the key comes from the current box text, which
                // was just set to the dialog's primary value.
                courseIdentifiers.SetVariantIdsForCourseId(CourseIds, ids);
            }    
        }

        textBoxCourseIdentifier.Focus();
    }

    /// <summary>
    /// Seeds the language map used as the key for every identifier lookup. Under cmi5 the seed is
    /// courseIdentifiers.Id, not the box text, because the box then holds the cmi5 course IRI.
    /// </summary>
    private IDictionary<ILanguage, string> CourseIds
    {
        get
        {
            if (!ProjectProvider.Current.IsMultiLanguageProject)
            {
                // In a single-language project there is one entry under the invariant language and
                // no variant lookup.
                return new Dictionary<ILanguage, string>()
                {
                    { Translation.Language.Invariant, Lms == LmsType.Cmi5 ? courseIdentifiers.Id : textBoxCourseIdentifier.Text },
                };
            }
            // Every project language starts with the same seed, for example {en: "C1", de: "C1"},
            // and is then passed through courseIdentifiers.
            return courseIdentifiers.GetVariantIdsForCourseId(ProjectProvider.Current.Languages.ToDictionary(lang => lang, lang => Lms == LmsType.Cmi5 ? courseIdentifiers.Id : textBoxCourseIdentifier.Text));
        }
    }

    /// <summary>
    /// Works like the course identifier button but always on the assignable unit set. The button is
    /// only visible under cmi5.
    /// </summary>
    private void textBoxAssignableUnitIri_ButtonClick(object sender, EventArgs e)
    {
        var languages = ProjectProvider.Current.Languages;
        var ids = CourseIds;
        
        var dictionaryCmi5 = cmi5AssignableUnitIris.GetVariantIdsForCourseId(ids);
        dictionaryCmi5[languages.PrimaryLanguage] = textBoxAssignableUnitIri.Text;
        if (AddTranslationsDialog.ShowAddTranslationsDialog(Properties.Resources.TranslateCourseIdentifiers, dictionaryCmi5))
        {
            textBoxAssignableUnitIri.Text = dictionaryCmi5[languages.PrimaryLanguage];
            cmi5AssignableUnitIris.SetVariantIdsForCourseId(ids, dictionaryCmi5);
        }    
        
        textBoxAssignableUnitIri.Focus();
    }

    /// <summary>
    /// Copies the edited values into lmsData and throws on null; hidden fields are written too,
    /// with whatever they last held.
    /// </summary>
    public void GetState(ILmsData lmsData)
    {
        if (lmsData is null)
        {
            throw new ArgumentNullException(nameof(lmsData));
        }

        lmsData.Lms = Lms;
        lmsData.ScormEdition = ScormEdition;
        lmsData.Course.Title = textBoxCourseTitle.Text;
        lmsData.Course.Description = textBoxDescription.Text;
        var ids = CourseIds;
        // The box text becomes the working set's Id before the variants are copied, so the primary
        // value matches what the user sees.
        if (Lms == LmsType.Cmi5)
        {
            cmi5CourseIris.Id = textBoxCourseIdentifier.Text;
            lmsData.Course.Cmi5CourseIris.SetVariantIdsForCourseId(ids, cmi5CourseIris.GetVariantIdsForCourseId(ids));
        }
        else
        {
            courseIdentifiers.Id = textBoxCourseIdentifier.Text;
            lmsData.Course.Identifiers.SetVariantIdsForCourseId(ids, ids);
        }

        lmsData.Course.Version = textBoxVersion.Text;
        lmsData.Course.Duration = textBoxDuration.Text;
        lmsData.Course.Keywords = textBoxKeywords.Text;
        // Only the launch address of the current type is written; the other one keeps the value
        // already in lmsData.
        if (Lms == LmsType.TinCan)
        {
            lmsData.Course.TinCanLaunchUrl = tinCanLaunchUrl;
        }
        else if (Lms == LmsType.Cmi5)
        {
            lmsData.Course.Cmi5LaunchUrl = cmi5LaunchUrl;
            cmi5AssignableUnitIris.Id = textBoxAssignableUnitIri.Text;
            lmsData.Course.Cmi5AssignableUnitIris.SetVariantIdsForCourseId(ids, cmi5AssignableUnitIris.GetVariantIdsForCourseId(ids));
            lmsData.Course.Cmi5AssignableUnitIris.Id = textBoxAssignableUnitIri.Text;
        }
        lmsData.Course.Creator = textBoxCreator.Text;
        lmsData.Course.AiccLaunchUrl = textBoxUrl.Text;
        lmsData.Lesson.Title = textBoxLessonTitle.Text;
        lmsData.Lesson.Identifier = textBoxLessonIdentifier.Text;
        lmsData.Reporting = Reporting;
    }

    /// <summary>
    /// Loads lmsData into the control and throws on null.
    /// </summary>
    public void SetState(ILmsData lmsData)
    {
        if (lmsData is null)
        {
            throw new ArgumentNullException(nameof(lmsData));
        }

        // The sets are cloned before Lms is assigned, because that assignment can fire the LMS
        // handler, which reads these fields.
        courseIdentifiers = lmsData.Course.Identifiers.Clone();
        cmi5CourseIris = lmsData.Course.Cmi5CourseIris.Clone();
        cmi5AssignableUnitIris = lmsData.Course.Cmi5AssignableUnitIris.Clone();
        
        Lms = lmsData.Lms;
        ScormEdition = lmsData.ScormEdition;
        
        textBoxCourseTitle.Text = lmsData.Course.Title;
        textBoxDescription.Text = lmsData.Course.Description;
        textBoxCourseIdentifier.Text = Lms == LmsType.Cmi5 ? cmi5CourseIris.Id : courseIdentifiers.Id;
        textBoxVersion.Text = lmsData.Course.Version;
        textBoxDuration.Text = lmsData.Course.Duration;
        textBoxKeywords.Text = lmsData.Course.Keywords;
        
        tinCanLaunchUrl = lmsData.Course.TinCanLaunchUrl;
        cmi5LaunchUrl = lmsData.Course.Cmi5LaunchUrl;
        // The launch box shows the cmi5 address under cmi5 and the Tin Can address for every other
        // type, including SCORM and AICC, where it is hidden.
        textBoxLaunchUrl.Text = Lms == LmsType.Cmi5 ? cmi5LaunchUrl : tinCanLaunchUrl;
       
        textBoxAssignableUnitIri.Text = cmi5AssignableUnitIris.Id;
        textBoxCreator.Text = lmsData.Course.Creator;
        textBoxUrl.Text = lmsData.Course.AiccLaunchUrl;
        textBoxLessonTitle.Text = lmsData.Lesson.Title;
        textBoxLessonIdentifier.Text = lmsData.Lesson.Identifier;
        Reporting = lmsData.Reporting;
    }

    /// <summary>
    /// Setting a different type changes the combo selection, which runs
    /// comboBoxLMS_SelectedIndexChanged and redoes the layout.
    /// </summary>
    public LmsType Lms
    {
        get => (LmsType)comboBoxLMS.SelectedEnum;
        set => comboBoxLMS.SelectedEnum = value;
    }

    public ScormEdition ScormEdition
    {
        get => (ScormEdition)this.comboBoxScormEdition.SelectedEnum;
        set => comboBoxScormEdition.SelectedEnum = value;
    }

    public LmsReporting Reporting
    {
        get => (LmsReporting)comboBoxReporting.SelectedEnum;
        set => comboBoxReporting.SelectedEnum = value;
    }

    /// <summary>
    /// Relabels the identifier row, swaps which stored values the shared boxes show, sets which
    /// fields are visible, moves them, and resizes the control.
    /// </summary>
    private void comboBoxLMS_SelectedIndexChanged(object? sender, EventArgs e)
    {
        bool IsFrench() => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";
        void SetControlPositions()
        {
            labelCourseIdentifier.Top = textBoxCourseIdentifier.Top + GetLabelOffset(labelCourseIdentifier.Text);
            if (Lms != LmsType.Cmi5)
            {
                // Re-applies the designer resources to the launch box and its label, so they go
                // back to their usual place after a cmi5 layout moved them.
                var resources = new ComponentResourceManager(typeof(LmsMetadataControl));
                resources.ApplyResources(textBoxLaunchUrl, nameof(textBoxLaunchUrl));
                resources.ApplyResources(labelLaunchUrl, nameof(labelLaunchUrl));
            }
            else
            {
                // Stacks the cmi5 rows below the course identifier, 10 px apart in French and 7 px
                // otherwise. Example: identifier bottom 100 gives an AU box top of 107, and a
                // one-line label top of 114.
                int cmi5VSpacing = IsFrench() && Lms == LmsType.Cmi5 ? 10 : 7;
                textBoxAssignableUnitIri.Top = textBoxCourseIdentifier.Bottom + cmi5VSpacing;
                labelAssignableUnitIri.Top = textBoxAssignableUnitIri.Top + GetLabelOffset(labelAssignableUnitIri.Text);
                textBoxLaunchUrl.Top = textBoxAssignableUnitIri.Bottom + cmi5VSpacing;
                labelLaunchUrl.Top = textBoxLaunchUrl.Top + GetLabelOffset(labelLaunchUrl.Text);
            }
        }

        var verticalSpacing = 7;
        if (Lms == LmsType.Cmi5)
        {
            labelCourseIdentifier.Text = Resources.labelCourseIdAmpersand;
            labelAssignableUnitIri.Text = Resources.labelAuIdAmpersand;
            // Assigning the launch text fires the TextChanged lambda, which writes the same value
            // back into cmi5LaunchUrl.
            textBoxCourseIdentifier.Text = cmi5CourseIris.Id;
            textBoxLaunchUrl.Text = cmi5LaunchUrl;
            SetControlPositions();
        }
        else
        {
            labelCourseIdentifier.Text = Resources.labelCourseIdentifierAmpersand;
            textBoxCourseIdentifier.Text = courseIdentifiers.Id;
            // For SCORM and AICC the launch box keeps its text but is hidden further down.
            if (Lms == LmsType.TinCan)
            {
                textBoxLaunchUrl.Text = tinCanLaunchUrl;
            }
            
            SetControlPositions();
        }

        var lms = Lms;
        bool isAicc = lms == LmsType.AICC;
        bool isCmi5 = lms == LmsType.Cmi5;
        // cmi5 counts as Tin Can here, so it gets the launch row and hides the SCORM-only, lesson
        // and reporting groups; isCmi5 adds the AU row.
        bool isTinCan = lms == LmsType.TinCan || isCmi5;
        // SCORM2004 Specific
        labelScormEdition.Visible = lms == LmsType.Scorm2004;
        comboBoxScormEdition.Visible = lms == LmsType.Scorm2004;

        // AICC Specific
        this.labelCreator.Visible = isAicc;
        textBoxCreator.Visible = isAicc;
        labelUrl.Visible = isAicc;
        textBoxUrl.Visible = isAicc;

        // TinCan only
        labelLaunchUrl.Visible = isTinCan;
        textBoxLaunchUrl.Visible = isTinCan;
        
        // Cmi5
        labelAssignableUnitIri.Visible = isCmi5;
        textBoxAssignableUnitIri.Visible = isCmi5;
        
        // Only SCORM
        {
            labelVersion.Visible = !isAicc && !isTinCan;
            textBoxVersion.Visible = !isAicc && !isTinCan;
            labelDuration.Visible = !isAicc && !isTinCan;
            textBoxDuration.Visible = !isAicc && !isTinCan;
            labelHHMMSS.Visible = !isAicc && !isTinCan;
            labelKeywords.Visible = !isAicc && !isTinCan;
            textBoxKeywords.Visible = !isAicc && !isTinCan;
            // The reporting group stays visible for AICC as well as SCORM.
            labelReportingHeader.Visible = !isTinCan;
            labelReporting.Visible = !isTinCan;
            comboBoxReporting.Visible = !isTinCan;
        }
        
        // AICC & SCORM Only
        {
            labelLessonHeader.Visible = !isAicc && !isTinCan;
            labelLessonTitle.Visible = !isAicc && !isTinCan;
            textBoxLessonTitle.Visible = !isAicc && !isTinCan;
            labelLessonIdentifier.Visible = !isAicc && !isTinCan;
            textBoxLessonIdentifier.Visible = !isAicc && !isTinCan;
        }

        // Reposition the controls on the fly
        if (lms == LmsType.AICC)
        {
            // Under AICC the reporting block sits 20 px below the AICC URL box. The combo is
            // placed 7 px above its label's top, so it lines up with the header bottom: header
            // bottom 300 gives a label at 307 and a combo at 300.
            this.labelReportingHeader.Top = textBoxUrl.Bottom + 20;
            this.labelReporting.Top = this.labelReportingHeader.Bottom + verticalSpacing;
            this.comboBoxReporting.Top = this.labelReporting.Top - verticalSpacing;
        }
        else if (lms == LmsType.TinCan || lms == LmsType.Cmi5)
        {
            // Nothing to do
        }
        else 
        {
            this.labelLessonHeader.Top = textBoxKeywords.Bottom + 20;
            // The label-to-box gap is measured from the current layout before anything moves, so
            // the lesson rows keep that spacing. Example: box 210 and label 217 give an offset of
            // -7.
            int offset = textBoxLessonTitle.Top - labelLessonTitle.Top;
            this.labelLessonTitle.Top = this.labelLessonHeader.Bottom + 13;
            this.textBoxLessonTitle.Top = this.labelLessonTitle.Top + offset;
            this.textBoxLessonIdentifier.Top = this.textBoxLessonTitle.Bottom + verticalSpacing;
            this.labelLessonIdentifier.Top = this.textBoxLessonIdentifier.Top - offset;
            // For SCORM the reporting block follows the lesson block, again 20 px below it.
            this.labelReportingHeader.Top = this.textBoxLessonIdentifier.Bottom + 20;
            this.labelReporting.Top = this.labelReportingHeader.Bottom + verticalSpacing;
            this.comboBoxReporting.Top = this.labelReporting.Top - verticalSpacing;
        }

        // Final height
        base.Height = this.comboBoxReporting.Bottom + 5;
        // Tin Can and cmi5 hide the reporting combo, so their visible content ends at the launch
        // address. The height above still uses the combo.
        OnBottomOfBoundsChanged(lms == LmsType.TinCan || lms == LmsType.Cmi5 ? textBoxLaunchUrl.Bottom : this.comboBoxReporting.Bottom);
    }

    /// <summary>
    /// Returns how far a label sits below its box's top: 7 px for one line, or 4 px above it when
    /// the text contains a line break.
    /// </summary>
    private int GetLabelOffset(string text)
    {
        if (text.Contains(Environment.NewLine, StringComparison.Ordinal))
        {
            return -4;
        }

        return 7;
    }
    
    /// <summary>
    /// Raised after every LMS change; BottomOfBounds is the lowest visible edge, which can differ
    /// from Height.
    /// </summary>
    public event EventHandler<BottomOfBoundsChangedArgs> BoundsOfBottomChanged;

    public class BottomOfBoundsChangedArgs(int bottomOfBounds) : EventArgs
    {
        public int BottomOfBounds { get; } = bottomOfBounds;
    }

    private void OnBottomOfBoundsChanged(int bottomOfBounds)
    {
        BoundsOfBottomChanged?.Invoke(this, new BottomOfBoundsChangedArgs(bottomOfBounds));
    }

    /// <summary>
    /// An empty duration is allowed. Any other text must pass TimeSpan.Parse with the current
    /// culture: "01:30:00" passes, "90 min" cancels, shows the format warning and keeps focus. If
    /// another handler already cancelled, the parse is skipped but the warning still appears.
    /// </summary>
    private void textBoxDuration_Validating(object sender, CancelEventArgs e)
    {

        string value = textBoxDuration.Text;
        if (!string.IsNullOrEmpty(value))
        {
            try
            {
                if (!e.Cancel)
                {
                    _ = TimeSpan.Parse(value);
                }
            }
            catch
            {
                e.Cancel = true;
            }

            if (e.Cancel)
            {
                MessageBoxEx.Show(Properties.Resources.DurationFormat, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.textBoxDuration.Focus();
            }
        }
    }

    /// <summary>
    /// Disposes the designer container, if one was created, before the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the child controls and takes their texts, sizes and positions from the control's
    /// resources. The LMS handler re-reads the same resources to reset the launch row. Layout is
    /// suspended until every control is added.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(LmsMetadataControl));
        this.comboBoxScormEdition = new MetroComboBox();
        this.labelScormEdition = new MetroLabel();
        this.labelCourseHeader = new MetroLabel();
        this.labelLaunchUrl = new MetroLabel();
        this.textBoxLaunchUrl = new MetroTextBox();
        this.labelHHMMSS = new MetroLabel();
        this.textBoxDuration = new MetroTextBox();
        this.labelDuration = new MetroLabel();
        this.textBoxKeywords = new MetroTextBox();
        this.labelKeywords = new MetroLabel();
        this.textBoxVersion = new MetroTextBox();
        this.labelVersion = new MetroLabel();
        this.textBoxCourseIdentifier = new MetroButtonTextBox();
        this.labelCourseIdentifier = new MetroLabel();
        this.textBoxAssignableUnitIri = new MetroButtonTextBox();
        this.labelAssignableUnitIri = new MetroLabel();
        this.textBoxDescription = new MetroTextBox();
        this.labelDescription = new MetroLabel();
        this.textBoxCourseTitle = new MetroTextBox();
        this.labelCourseTitle = new MetroLabel();
        this.labelCreator = new MetroLabel();
        this.textBoxCreator = new MetroTextBox();
        this.labelUrl = new MetroLabel();
        this.textBoxUrl = new MetroTextBox();
        this.comboBoxLMS = new MetroComboBox();
        this.labelLMS = new MetroLabel();
        this.labelLessonHeader = new MetroLabel();
        this.textBoxLessonIdentifier = new MetroTextBox();
        this.labelLessonIdentifier = new MetroLabel();
        this.textBoxLessonTitle = new MetroTextBox();
        this.labelLessonTitle = new MetroLabel();
        this.labelReportingHeader = new MetroLabel();
        this.labelReporting = new MetroLabel();
        this.comboBoxReporting = new MetroComboBox();
        this.SuspendLayout();
        // 
        // comboBoxScormEdition
        // 
        this.comboBoxScormEdition.DropDownStyle = ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.comboBoxScormEdition, "comboBoxScormEdition");
        this.comboBoxScormEdition.Name = "comboBoxScormEdition";
        // 
        // labelScormEdition
        // 
        resources.ApplyResources(this.labelScormEdition, "labelScormEdition");
        this.labelScormEdition.Name = "labelScormEdition";
        // 
        // labelCourseHeader
        // 
        resources.ApplyResources(this.labelCourseHeader, "labelCourseHeader");
        this.labelCourseHeader.LabelType = MetroLabelType.Header;
        this.labelCourseHeader.Name = "labelCourseHeader";
        // 
        // labelLaunchUrl
        // 
        resources.ApplyResources(this.labelLaunchUrl, "labelLaunchUrl");
        this.labelLaunchUrl.Name = "labelLaunchUrl";
        // 
        // textBoxLaunchUrl
        // 
        resources.ApplyResources(this.textBoxLaunchUrl, "textBoxLaunchUrl");
        this.textBoxLaunchUrl.Name = "textBoxLaunchUrl";
        // 
        // labelHHMMSS
        // 
        resources.ApplyResources(this.labelHHMMSS, "labelHHMMSS");
        this.labelHHMMSS.Name = "labelHHMMSS";
        // 
        // textBoxDuration
        // 
        resources.ApplyResources(this.textBoxDuration, "textBoxDuration");
        this.textBoxDuration.Name = "textBoxDuration";
        // 
        // labelDuration
        // 
        resources.ApplyResources(this.labelDuration, "labelDuration");
        this.labelDuration.Name = "labelDuration";
        // 
        // textBoxKeywords
        // 
        resources.ApplyResources(this.textBoxKeywords, "textBoxKeywords");
        this.textBoxKeywords.Name = "textBoxKeywords";
        // 
        // labelKeywords
        // 
        resources.ApplyResources(this.labelKeywords, "labelKeywords");
        this.labelKeywords.Name = "labelKeywords";
        // 
        // textBoxVersion
        // 
        resources.ApplyResources(this.textBoxVersion, "textBoxVersion");
        this.textBoxVersion.Name = "textBoxVersion";
        // 
        // labelVersion
        // 
        resources.ApplyResources(this.labelVersion, "labelVersion");
        this.labelVersion.Name = "labelVersion";
        // 
        // textBoxCourseIdentifier
        // 
        resources.ApplyResources(this.textBoxCourseIdentifier, "textBoxCourseIdentifier");
        this.textBoxCourseIdentifier.Name = "textBoxCourseIdentifier";
        this.textBoxCourseIdentifier.ButtonClick += new EventHandler(this.textBoxCourseIdentifier_ButtonClick);
        // 
        // labelCourseIdentifier
        // 
        resources.ApplyResources(this.labelCourseIdentifier, "labelCourseIdentifier");
        this.labelCourseIdentifier.Name = "labelCourseIdentifier";
        // 
        // textBoxAssignableUnitIri
        // 
        resources.ApplyResources(this.textBoxAssignableUnitIri, "textBoxAssignableUnitIri");
        this.textBoxAssignableUnitIri.Name = "textBoxAssignableUnitIri";
        this.textBoxAssignableUnitIri.ButtonClick += new EventHandler(this.textBoxAssignableUnitIri_ButtonClick);
        // 
        // labelAssignableUnitIri
        // 
        resources.ApplyResources(this.labelAssignableUnitIri, "labelAssignableUnitIri");
        this.labelAssignableUnitIri.Name = "labelAssignableUnitIri";
        // 
        // textBoxDescription
        // 
        this.textBoxDescription.AcceptsReturn = true;
        resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
        this.textBoxDescription.Name = "textBoxDescription";
        // 
        // labelDescription
        // 
        resources.ApplyResources(this.labelDescription, "labelDescription");
        this.labelDescription.Name = "labelDescription";
        // 
        // textBoxCourseTitle
        // 
        resources.ApplyResources(this.textBoxCourseTitle, "textBoxCourseTitle");
        this.textBoxCourseTitle.Name = "textBoxCourseTitle";
        // 
        // labelCourseTitle
        // 
        resources.ApplyResources(this.labelCourseTitle, "labelCourseTitle");
        this.labelCourseTitle.Name = "labelCourseTitle";
        // 
        // labelCreator
        // 
        resources.ApplyResources(this.labelCreator, "labelCreator");
        this.labelCreator.Name = "labelCreator";
        // 
        // textBoxCreator
        // 
        resources.ApplyResources(this.textBoxCreator, "textBoxCreator");
        this.textBoxCreator.Name = "textBoxCreator";
        // 
        // labelUrl
        // 
        resources.ApplyResources(this.labelUrl, "labelUrl");
        this.labelUrl.Name = "labelUrl";
        // 
        // textBoxUrl
        // 
        resources.ApplyResources(this.textBoxUrl, "textBoxUrl");
        this.textBoxUrl.Name = "textBoxUrl";
        // 
        // comboBoxLMS
        // 
        this.comboBoxLMS.DropDownStyle = ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.comboBoxLMS, "comboBoxLMS");
        this.comboBoxLMS.Name = "comboBoxLMS";
        // 
        // labelLMS
        // 
        resources.ApplyResources(this.labelLMS, "labelLMS");
        this.labelLMS.Name = "labelLMS";
        // 
        // labelLessonHeader
        // 
        resources.ApplyResources(this.labelLessonHeader, "labelLessonHeader");
        this.labelLessonHeader.LabelType = MetroLabelType.Header;
        this.labelLessonHeader.Name = "labelLessonHeader";
        // 
        // textBoxLessonIdentifier
        // 
        resources.ApplyResources(this.textBoxLessonIdentifier, "textBoxLessonIdentifier");
        this.textBoxLessonIdentifier.Name = "textBoxLessonIdentifier";
        // 
        // labelLessonIdentifier
        // 
        resources.ApplyResources(this.labelLessonIdentifier, "labelLessonIdentifier");
        this.labelLessonIdentifier.Name = "labelLessonIdentifier";
        // 
        // textBoxLessonTitle
        // 
        resources.ApplyResources(this.textBoxLessonTitle, "textBoxLessonTitle");
        this.textBoxLessonTitle.Name = "textBoxLessonTitle";
        // 
        // labelLessonTitle
        // 
        resources.ApplyResources(this.labelLessonTitle, "labelLessonTitle");
        this.labelLessonTitle.Name = "labelLessonTitle";
        // 
        // labelReportingHeader
        // 
        resources.ApplyResources(this.labelReportingHeader, "labelReportingHeader");
        this.labelReportingHeader.LabelType = MetroLabelType.Header;
        this.labelReportingHeader.Name = "labelReportingHeader";
        // 
        // labelReporting
        // 
        resources.ApplyResources(this.labelReporting, "labelReporting");
        this.labelReporting.Name = "labelReporting";
        // 
        // comboBoxReporting
        // 
        this.comboBoxReporting.DropDownStyle = ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.comboBoxReporting, "comboBoxReporting");
        this.comboBoxReporting.Name = "comboBoxReporting";
        // 
        // LmsMetadataControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.None;
        this.Controls.Add(this.textBoxCourseTitle);
        this.Controls.Add(this.comboBoxScormEdition);
        this.Controls.Add(this.labelScormEdition);
        this.Controls.Add(this.labelCourseHeader);
        this.Controls.Add(this.comboBoxLMS);
        this.Controls.Add(this.labelLMS);
        this.Controls.Add(this.labelLessonHeader);
        this.Controls.Add(this.labelReportingHeader);
        this.Controls.Add(this.labelLaunchUrl);
        this.Controls.Add(this.labelHHMMSS);
        this.Controls.Add(this.textBoxDuration);
        this.Controls.Add(this.labelDuration);
        this.Controls.Add(this.textBoxKeywords);
        this.Controls.Add(this.labelKeywords);
        this.Controls.Add(this.textBoxVersion);
        this.Controls.Add(this.labelVersion);
        this.Controls.Add(this.textBoxAssignableUnitIri);
        this.Controls.Add(this.labelAssignableUnitIri);
        this.Controls.Add(this.textBoxCourseIdentifier);
        this.Controls.Add(this.labelCourseIdentifier);
        this.Controls.Add(this.textBoxDescription);
        this.Controls.Add(this.labelDescription);
        this.Controls.Add(this.labelCourseTitle);
        this.Controls.Add(this.labelCreator);
        this.Controls.Add(this.textBoxCreator);
        this.Controls.Add(this.labelUrl);
        this.Controls.Add(this.textBoxUrl);
        this.Controls.Add(this.textBoxLessonIdentifier);
        this.Controls.Add(this.labelLessonIdentifier);
        this.Controls.Add(this.textBoxLessonTitle);
        this.Controls.Add(this.labelLessonTitle);
        this.Controls.Add(this.comboBoxReporting);
        this.Controls.Add(this.labelReporting);
        this.Controls.Add(this.textBoxLaunchUrl);
        this.Name = "LmsMetadataControl";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// The designer-created children; LMS changes make visibility and vertical position the only
    /// properties that vary.
    /// </summary>
    private MetroComboBox comboBoxLMS;
    private MetroComboBox comboBoxReporting;
    private MetroComboBox comboBoxScormEdition;
    private MetroLabel labelAssignableUnitIri;
    private MetroLabel labelCourseHeader;
    private MetroLabel labelCourseIdentifier;
    private MetroLabel labelCourseTitle;
    private MetroLabel labelCreator;
    private MetroLabel labelDescription;
    private MetroLabel labelDuration;
    private MetroLabel labelHHMMSS;
    private MetroLabel labelKeywords;
    private MetroLabel labelLaunchUrl;
    private MetroLabel labelLessonHeader;
    private MetroLabel labelLessonIdentifier;
    private MetroLabel labelLessonTitle;
    private MetroLabel labelLMS;
    private MetroLabel labelReporting;
    private MetroLabel labelReportingHeader;
    private MetroLabel labelScormEdition;
    private MetroLabel labelUrl;
    private MetroLabel labelVersion;
    private MetroButtonTextBox textBoxAssignableUnitIri;
    private MetroButtonTextBox textBoxCourseIdentifier;
    private MetroTextBox textBoxCourseTitle;
    private MetroTextBox textBoxCreator;
    private MetroTextBox textBoxDescription;
    private MetroTextBox textBoxDuration;
    private MetroTextBox textBoxKeywords;
    private MetroTextBox textBoxLaunchUrl;
    private MetroTextBox textBoxLessonIdentifier;
    private MetroTextBox textBoxLessonTitle;
    private MetroTextBox textBoxUrl;
    private MetroTextBox textBoxVersion;
    private IContainer components;
}
