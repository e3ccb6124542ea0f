/*
 * Runs a modal dialog in which the user picks one slide-number variable to insert or replace,
 * counted either in menu order or in project order. The constructor reads the project's current
 * mode and builds both variable lists once from the current slide's numbering state. It shows
 * warning icons when that slide is left out of the counts or the menu, then fills the combo box
 * with the list for the checked radio button. Switching the radio button refills the combo box
 * from the cached lists. Show ties these steps together: it preselects a given variable, and on OK
 * it stores the chosen mode on the project and returns the chosen variable.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using ElbeLia.Properties;
using ElbeLia.Shared;
using ElbeLia.SlideNumbers;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

using Autofac;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren;
using LayoutEventArgs = System.Windows.Forms.LayoutEventArgs;

namespace ElbeLia.Forms.SlideNumbers;

public class SlideNumbersForm : BaseDialogForm
{
    private System.ComponentModel.IContainer components;
    private ElbeLia.Forms.SlideNumbers.SlideNumbersComboBox comboBoxVariables;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelInsert;
    private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioMenu;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelOrder;
    private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioProject;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelMenuWarning;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelProjectWarning;
    #region Private

    protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.SlideNumbering;

    /// <summary>
    /// When SelectedEnum is not a Guid this yields Guid.Empty, which Show treats as no choice.
    /// </summary>
    private Guid VariableGuid => comboBoxVariables.SelectedEnum is Guid guid ? guid : System.Guid.Empty;

    /// <summary>
    /// Tooltips stay up for 20000 ms (20 s); this instance is released in Dispose.
    /// </summary>
    private ToolTipEx infoToolTip = new ToolTipEx() { AutoPopDelay = 20000 };
    #endregion

    public SlideNumbersForm()
    {
        this.InitializeComponent();

        this.ShowHelpLink = true;

        this.labelMenuWarning.Image = SR.GetSharedImage(SharedImages.WarningFlat);
        this.labelProjectWarning.Image = SR.GetSharedImage(SharedImages.WarningFlat);

        // This runs before the CheckedChanged handler is attached below, so it cannot trigger
        // UpdateList while cacheItems still holds null arrays.
        SetSlideNumbersMode(StoryFile.CurrentProject.SlideNumbersMode);

        // cacheItems is readonly, so it can only be filled in the constructor; both lists are
        // built once here and reused on every mode switch.
        this.cacheItems = GetItems(ProjectProvider.CurrentSlide);

        // If the slide is not included in the counts, both icons show, and the menu icon's tooltip
        // also mentions the menu when the slide is missing from it. If it is included but not in
        // the menu, only the menu icon shows. Otherwise neither is made visible here.
        if (!this.cacheItems.Item4)
        {
            this.labelMenuWarning.Visible = true;
            this.labelProjectWarning.Visible = true;
            this.infoToolTip.SetToolTip(this.labelProjectWarning, Properties.Resources.WarningSlideNotIncludedInCountsToolTip);
            if (!this.cacheItems.Item3)
            {
                this.infoToolTip.SetToolTip(this.labelMenuWarning, Properties.Resources.WarningSlideNotIncludedInCountsAndMenuTooltip);
            }
            else
            {
                this.infoToolTip.SetToolTip(this.labelMenuWarning, Properties.Resources.WarningSlideNotIncludedInCountsToolTip);
            }
        }
        else if (!this.cacheItems.Item3)
        {
            this.labelMenuWarning.Visible = true;
            this.infoToolTip.SetToolTip(this.labelMenuWarning, Properties.Resources.SlideNotInMenuToolTip);
        }

        UpdateList();

        this.radioMenu.CheckedChanged += (s, e) =>
        {
            UpdateList();
        };


        // Index 0 of both lists is the slide header row, so index 1 selects the first variable,
        // the slide number.
        comboBoxVariables.SelectedIndex = 1;
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        // OnLayout can run while these fields are still null, before InitializeComponent assigns
        // them. Each icon sits 5 px right of its radio button, e.g. a radio ending at x 120 puts
        // its icon at x 125.
        if (this.labelMenuWarning != null && this.radioMenu != null)
        {
            this.labelMenuWarning.Left = this.radioMenu.Right + 5;
        }

        if (this.labelProjectWarning != null && this.radioProject != null)
        {
            this.labelProjectWarning.Left = this.radioProject.Right + 5;
        }

    }

    public static bool Show(ref Guid variableGuid)
    {
        using (var form = new SlideNumbersForm())
        {
            // The CheckedChanged handler is already attached here, so a mode change refills the
            // list before the variable is selected.
            form.SetInitialVariableGuid(variableGuid);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The mode is written to the project only on OK; a cancelled dialog leaves both
                // the project and variableGuid unchanged.
                StoryFile.CurrentProject.SlideNumbersMode = form.radioMenu.Checked ? SlideNumbersMode.Menu : SlideNumbersMode.Project;
                variableGuid = form.VariableGuid;
                // On OK, variableGuid is overwritten even when the selection is empty, but the
                // result is true only for a real variable.
                return variableGuid != Guid.Empty;
            }
        }

        return false;
    }

    private void SetInitialVariableGuid(Guid variableGuid)
    {
        if (variableGuid != Guid.Empty)
        {
            // A non-empty Guid means an existing reference is being replaced, so the title changes
            // even if its mode is not recognised below.
            this.Text = Properties.Resources.ReplaceSlideNumber;
        }

        var mode = SlideNumberVariables.GetVariableMode(variableGuid);
        if (mode == SlideNumbersMode.None)
        {
            // For an unrecognised or empty Guid, the mode read from the project and the default
            // selection at index 1 stay in place.
            return;
        }

        // Setting the mode first refills the combo box with the matching list, so the Guid is
        // among the items when SelectedEnum is set.
        SetSlideNumbersMode(mode);
        this.comboBoxVariables.SelectedEnum = variableGuid;
    }

    private void SetSlideNumbersMode(SlideNumbersMode mode)
    {
        this.radioMenu.Checked = mode == SlideNumbersMode.Menu;
        // radioProject is derived from radioMenu, so exactly one of the two is checked; every mode
        // other than Menu, including None, selects Project.
        this.radioProject.Checked = !this.radioMenu.Checked;
    }

    private void UpdateList()
    {
        // The selected index is kept across the switch. Both lists have 16 rows with header rows
        // at 0, 4 and 11, so each row maps to its counterpart: index 6, total slides in menu
        // order, becomes total slides in project order.
        var index = comboBoxVariables.SelectedIndex;
        comboBoxVariables.ClearItems();
        this.comboBoxVariables.Items.AddRange(this.radioMenu.Checked ? this.cacheItems.Item1 : this.cacheItems.Item2);
        comboBoxVariables.SelectedIndex = index;
    }

    /// <summary>
    /// Item1 holds the menu-order rows, Item2 the project-order rows, Item3 whether the slide is in
    /// the menu and Item4 whether it is included in the counts.
    /// </summary>
    private readonly (object[] Item1,
        object[] Item2,
        bool Item3,
        bool Item4) cacheItems;

    private static (object[] Item1, object[] Item2, bool Item3, bool Item4)
        GetItems(ISlide slide)
    {
        // The slide's project is cast to Story to reach its numbering provider; a project of
        // another type throws InvalidCastException.
        var numbering = ((Story)slide.Project).SlideNumberProvider.Get(slide);
        // Row texts come from a lookup, resolved from the Autofac container and built for this
        // slide, that is keyed by variable Guid.
        var lookup = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ISlideNumberDescriptionLookupFactory>().CreateLookup(slide);

        // Each variable row gets a flag from the slide's numbering state. Slide-number rows need
        // the slide included in the counts, and also in the menu for menu order. The menu-order
        // rows for the slide's title, reference, section number and section counts need it in the
        // menu. Every other row is passed true.
        return (new object[] {
              new SlideNumbersComboBoxItem(Properties.Resources.SlideHeaderComboItem, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSlideNumberVariableGuid].Value, false, SlideNumberVariables.MenuSlideNumberVariableGuid, numbering.SlideIsIncluded && numbering.SlideIsInMenu)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSlideTitleVariableGuid].Value, false, SlideNumberVariables.MenuSlideTitleVariableGuid, numbering.SlideIsInMenu)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSlideReferenceVariableGuid].Value, false, SlideNumberVariables.MenuSlideReferenceVariableGuid, numbering.SlideIsInMenu)
            , new SlideNumbersComboBoxItem(Properties.Resources.MenuHeaderComboItem, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSlidesViewedVariableGuid].Value, false, SlideNumberVariables.MenuSlidesViewedVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuTotalSlidesVariableGuid].Value, false, SlideNumberVariables.MenuTotalSlidesVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuProgressVariableGuid].Value, false, SlideNumberVariables.MenuProgressVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSectionNumberVariableGuid].Value, false, SlideNumberVariables.MenuSectionNumberVariableGuid, numbering.SlideIsInMenu)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSectionsViewedVariableGuid].Value, false, SlideNumberVariables.MenuSectionsViewedVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuTotalSectionsVariableGuid].Value, false, SlideNumberVariables.MenuTotalSectionsVariableGuid, true)
            , new SlideNumbersComboBoxItem(Properties.Resources.MenuSectionHeaderComboItem, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSectionSlideNumberVariableGuid].Value, false, SlideNumberVariables.MenuSectionSlideNumberVariableGuid, numbering.SlideIsIncluded && numbering.SlideIsInMenu)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSectionSlidesViewedVariableGuid].Value, false, SlideNumberVariables.MenuSectionSlidesViewedVariableGuid, numbering.SlideIsInMenu)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSectionTotalSlidesVariableGuid].Value, false, SlideNumberVariables.MenuSectionTotalSlidesVariableGuid, numbering.SlideIsInMenu)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.MenuSectionProgressVariableGuid].Value, false, SlideNumberVariables.MenuSectionProgressVariableGuid, numbering.SlideIsInMenu) }
        , new object[] {
              new SlideNumbersComboBoxItem(Properties.Resources.SlideHeaderComboItem, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectSlideNumberVariableGuid].Value, false, SlideNumberVariables.ProjectSlideNumberVariableGuid, numbering.SlideIsIncluded)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectSlideTitleVariableGuid].Value, false, SlideNumberVariables.ProjectSlideTitleVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectSlideReferenceVariableGuid].Value, false, SlideNumberVariables.ProjectSlideReferenceVariableGuid, true)
            , new SlideNumbersComboBoxItem(Properties.Resources.CourseHeaderComboItem, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectSlidesViewedVariableGuid].Value, false, SlideNumberVariables.ProjectSlidesViewedVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectTotalSlidesVariableGuid].Value, false, SlideNumberVariables.ProjectTotalSlidesVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectProgressVariableGuid].Value, false, SlideNumberVariables.ProjectProgressVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectSceneNumberVariableGuid].Value, false, SlideNumberVariables.ProjectSceneNumberVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectScenesViewedVariableGuid].Value, false, SlideNumberVariables.ProjectScenesViewedVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.ProjectTotalScenesVariableGuid].Value, false, SlideNumberVariables.ProjectTotalScenesVariableGuid, true)
            , new SlideNumbersComboBoxItem(Properties.Resources.SceneHeaderComboItem, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.SceneSlideNumberVariableGuid].Value, false, SlideNumberVariables.SceneSlideNumberVariableGuid, numbering.SlideIsIncluded)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.SceneSlidesViewedVariableGuid].Value, false, SlideNumberVariables.SceneSlidesViewedVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.SceneTotalSlidesVariableGuid].Value, false, SlideNumberVariables.SceneTotalSlidesVariableGuid, true)
            , new SlideNumbersComboBoxItem(lookup[SlideNumberVariables.SceneProgressVariableGuid].Value, false, SlideNumberVariables.SceneProgressVariableGuid, true) },
        numbering.SlideIsInMenu,
        numbering.SlideIsIncluded);
    }

    #region Dispose
    protected override void Dispose(bool disposing)
    {
        // components is disposed only on an explicit Dispose. infoToolTip is disposed on either
        // path and then set to null, so a repeated call skips it through the null-conditional
        // operator.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        this.infoToolTip?.Dispose();
        this.infoToolTip = null;

        base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Each control's properties come from the form's resources. The SetChildIndex calls move each
    /// control to index 0 in turn, so labelProjectWarning ends at the front of the z-order and
    /// bottomPanel behind all the others that were moved.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(SlideNumbersForm));
        this.comboBoxVariables = new ElbeLia.Forms.SlideNumbers.SlideNumbersComboBox();
        this.labelInsert = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.radioMenu = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.labelOrder = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.radioProject = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.labelMenuWarning = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelProjectWarning = new Zaldaren.Windows.Forms.Metro.MetroLabel();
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
        // comboBoxVariables
        // 
        resources.ApplyResources(this.comboBoxVariables, "comboBoxVariables");
        this.comboBoxVariables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxVariables.FormattingEnabled = true;
        this.comboBoxVariables.Name = "comboBoxVariables";
        // 
        // labelInsert
        // 
        resources.ApplyResources(this.labelInsert, "labelInsert");
        this.labelInsert.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeaderBlack;
        this.labelInsert.Name = "labelInsert";
        // 
        // radioMenu
        // 
        resources.ApplyResources(this.radioMenu, "radioMenu");
        this.radioMenu.Name = "radioMenu";
        this.radioMenu.TabStop = true;
        // 
        // labelOrder
        // 
        resources.ApplyResources(this.labelOrder, "labelOrder");
        this.labelOrder.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeaderBlack;
        this.labelOrder.Name = "labelOrder";
        // 
        // radioProject
        // 
        resources.ApplyResources(this.radioProject, "radioProject");
        this.radioProject.Name = "radioProject";
        this.radioProject.TabStop = true;
        // 
        // labelMenuWarning
        // 
        resources.ApplyResources(this.labelMenuWarning, "labelMenuWarning");
        this.labelMenuWarning.Name = "labelMenuWarning";
        // 
        // labelProjectWarning
        // 
        resources.ApplyResources(this.labelProjectWarning, "labelProjectWarning");
        this.labelProjectWarning.Name = "labelProjectWarning";
        // 
        // SlideNumbersForm
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.labelProjectWarning);
        this.Controls.Add(this.labelMenuWarning);
        this.Controls.Add(this.radioProject);
        this.Controls.Add(this.labelOrder);
        this.Controls.Add(this.radioMenu);
        this.Controls.Add(this.labelInsert);
        this.Controls.Add(this.comboBoxVariables);
        this.Name = "SlideNumbersForm";
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.comboBoxVariables, 0);
        this.Controls.SetChildIndex(this.labelInsert, 0);
        this.Controls.SetChildIndex(this.radioMenu, 0);
        this.Controls.SetChildIndex(this.labelOrder, 0);
        this.Controls.SetChildIndex(this.radioProject, 0);
        this.Controls.SetChildIndex(this.labelMenuWarning, 0);
        this.Controls.SetChildIndex(this.labelProjectWarning, 0);
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
