/*
 * Builds the state behind a two-choice dialog: create a new team project under a chosen folder, or
 * replace one of the current user's non-archived projects. The constructor reads the manifest
 * once. It fills a folder combo box and a grouped, sorted project combo box, and ties each input
 * to one of two radio buttons. Five change handlers all lead to OnIsValidChanged, so a view can
 * re-read IsValid after any edit. Dispose releases the two combo boxes.
 */
using System;
namespace ElbeLia.TeamSlides;

using System.Globalization;
using System.Drawing;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using IRadioButton = Zaldaren.Windows.Forms.ViewModel.IRadioButton;
using IComboBox = Zaldaren.Windows.Forms.ViewModel.IComboBox;
using IRadioButtonTextBox = Zaldaren.Windows.Forms.ViewModel.RadioButtonTextBox;
using ITextBox = Zaldaren.Windows.Forms.ViewModel.ITextBox;
using RadioButton = Zaldaren.Windows.Forms.ViewModel.RadioButton;
using RadioButtonComboBox = Zaldaren.Windows.Forms.ViewModel.RadioButtonComboBox;
using RadioButtonTextBox = Zaldaren.Windows.Forms.ViewModel.RadioButtonTextBox;

internal sealed class AddTeamSlidesViewModel : IAddTeamSlidesViewModel, IDisposable
{
    /// <summary>
    /// Raised after any of the five inputs changes; the old and new IsValid values are not
    /// compared, so it can fire when validity stays the same.
    /// </summary>
    public event EventHandler? IsValidChanged;

    /// <summary>
    /// Replacing needs a picked project; creating needs both a non-blank name and folder text.
    /// </summary>
    public bool IsValid => ReplaceExistingTemplateRadioButton.Checked ?
                           !string.IsNullOrWhiteSpace(ExistingTeamSlidesTemplatesComboBox.Text) :
                           !string.IsNullOrWhiteSpace(NewTemplateNameTextBox.Text) &&
                           !string.IsNullOrWhiteSpace(ExistingTeamSlidesFoldersComboBox.Text);

    public IRadioButton CreateNewTemplateRadioButton { get; }

    public ITextBox NewTemplateNameTextBox { get; }

    public IComboBox ExistingTeamSlidesFoldersComboBox { get; }

    public IRadioButton ReplaceExistingTemplateRadioButton { get; }

    public IComboBox ExistingTeamSlidesTemplatesComboBox { get; }

    public AddTeamSlidesViewModel(
        ITeamSlidesManifest teamSlidesManifest,
        string templateSourceId,
        string defaultTemplateName,
        string userId,
        IComboBoxItemFactory comboBoxItemFactory)
    {
        // Checks every template in the manifest, matching on source id and skipping archived ones;
        // this flag decides which radio button gets a true second argument.
        bool teamTemplateExists = teamSlidesManifest.Templates.Any(
            teamTemplate => teamTemplate.SourceId.Equals(templateSourceId) && !teamTemplate.Archived);

        // A true first argument keeps this option always enabled; its second argument is the
        // negation of the replace button's, so exactly one of the two buttons gets true there.
        CreateNewTemplateRadioButton = new RadioButton(
            true,
            !teamTemplateExists,
            Properties.Resources.CreateAAndNewProject);

        NewTemplateNameTextBox = new RadioButtonTextBox(CreateNewTemplateRadioButton, defaultTemplateName);

        // Culture-aware comparison with StringSort, shared by folders, groups and projects;
        // CompareInfo.Compare orders null before any string, which puts the no-folder group first.
        var nameComparer = System.Collections.Generic.Comparer<string>.Create(
            (left, right) => CultureInfo.CurrentCulture.CompareInfo.Compare(left, right, CompareOptions.StringSort));

        // The none entry carries a null value and stays at the top, because only the folder items
        // after it are sorted.
        IMetroComboBoxItem[] comboBoxFolderItems =
        [
            CreateStandardComboBoxItem(comboBoxItemFactory, null, Properties.Resources.TeamSlidesNoneFolderName),
            .. teamSlidesManifest.Folders.Select(
                teamFolder => CreateStandardComboBoxItem(comboBoxItemFactory, teamFolder.Id, teamFolder.Name)).
                OrderBy(item => item.Description, nameComparer)
        ];

        ExistingTeamSlidesFoldersComboBox = new RadioButtonComboBox(
            CreateNewTemplateRadioButton,
            comboBoxFolderItems);

        // The user's own non-archived projects are grouped by folder, and a null or empty FolderId
        // forms one null group; Single throws if the id matches no folder or several. Each group
        // yields an unselectable header and then its projects by name. For example, A in Zeta, B
        // with no folder and C in Alpha give: none header, B, Alpha header, C, Zeta header, A.
        IMetroComboBoxItem[] comboBoxTemplateItems =
        [
            .. teamSlidesManifest.Templates.
                Where(template => !template.Archived && userId.Equals(template.UserId)).
                GroupBy(
                    teamTemplate =>
                        !string.IsNullOrEmpty(teamTemplate.FolderId) ?
                            teamSlidesManifest.Folders.Single(teamFolder => teamFolder.Id.Equals(teamTemplate.FolderId)) :
                            null).
                OrderBy(grouping => grouping.Key?.Name, nameComparer).
                SelectMany(
                    grouping =>
                        new IMetroComboBoxItem[]
                    {
                        CreateHeaderComboBoxItem(
                        comboBoxItemFactory,
                        grouping.Key == null ?
                            Properties.Resources.TeamSlidesNoneFolderName :
                            grouping.Key.Name)
                    }.Concat(
                        grouping.Select(teamTemplate => CreateStandardComboBoxItem(comboBoxItemFactory,
                            teamTemplate.Id,
                            teamTemplate.Name)).
                            OrderBy(comboBoxItem => comboBoxItem.Description, nameComparer)))
        ];

        // Enabled only when the user has a non-archived project to replace.
        ReplaceExistingTemplateRadioButton = new RadioButton(
            comboBoxTemplateItems.Length > 0,
            teamTemplateExists,
            Properties.Resources.AndReplaceAnExistingProject);

        ExistingTeamSlidesTemplatesComboBox = new RadioButtonComboBox(
            ReplaceExistingTemplateRadioButton,
            comboBoxTemplateItems);

        // Each input that IsValid reads raises IsValidChanged.
        CreateNewTemplateRadioButton.CheckedChanged += (_, _) => this.OnIsValidChanged();
        NewTemplateNameTextBox.TextChanged += (_, _) => this.OnIsValidChanged();
        ExistingTeamSlidesFoldersComboBox.TextChanged += (_, _) => this.OnIsValidChanged();
        ReplaceExistingTemplateRadioButton.CheckedChanged += (_, _) => this.OnIsValidChanged();
        ExistingTeamSlidesTemplatesComboBox.TextChanged += (_, _) => this.OnIsValidChanged();
    }

    /// <summary>
    /// Only the two combo boxes are released; the radio buttons and the text box are not touched
    /// here.
    /// </summary>
    public void Dispose()
    {
        ExistingTeamSlidesFoldersComboBox.Dispose();
        ExistingTeamSlidesTemplatesComboBox.Dispose();
    }

    private void OnIsValidChanged()
    {
        // With no subscribers the null-conditional call does nothing.
        this.IsValidChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Group heading with a null value, canSelect false and isHeader true, so it labels a folder
    /// but cannot be picked; it uses the same item height of 24 as normal entries.
    /// </summary>
    private static IMetroComboBoxItem CreateHeaderComboBoxItem(
        IComboBoxItemFactory comboBoxItemFactory,
        string description) =>
        comboBoxItemFactory.Create(
            value: null,
            description: description,
            warning: null,
            canSelect: false,
            isHeader: true,
            isEnabled: true,
            imageContainer: null,
            imageAlignment: ContentAlignment.MiddleLeft,
            itemHeight: 24);

    /// <summary>
    /// Selectable entry whose value is a folder id, a project id, or null for the none folder,
    /// shown by its description.
    /// </summary>
    private static IMetroComboBoxItem CreateStandardComboBoxItem(
        IComboBoxItemFactory comboBoxItemFactory,
        object? value,
        string description) =>
        comboBoxItemFactory.Create(
            value: value,
            description: description,
            warning: null,
            canSelect: true,
            isHeader: false,
            isEnabled: true,
            imageContainer: null,
            imageAlignment: ContentAlignment.MiddleLeft,
            itemHeight: 24);
}
