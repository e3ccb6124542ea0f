/*
 * Hosts the team slides pane in a resizable dialog and adds keyboard commands for renaming and
 * deleting. With KeyPreview on, OnKeyDown sees keys before the child controls do. Escape cancels
 * any rename in progress. F2 and Delete act on the checked user-created folder or on the selected
 * table item, depending on which control holds focus. FindActiveControl finds that control, and
 * keys not handled here go to the base browser.
 */
using System.ComponentModel;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class TeamSlidesBrowser : Browser<ITeamSlidesBrowserModel>
{
    private readonly ITeamSlidesBrowserModel teamSlidesBrowserModel;
    private IContainer components;
    private TeamSlidesPane teamSlidesPane;

    public TeamSlidesBrowser(ITeamSlidesBrowserModel teamSlidesBrowserModel)
        : base(teamSlidesBrowserModel)
    {
        this.teamSlidesBrowserModel = teamSlidesBrowserModel;
        InitializeComponent();
        Initialize();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case Keys.Escape:
                // SingleOrDefault throws if more than one folder, or more than one item, is
                // renaming; a renaming folder takes precedence over items.
                var teamFolder = teamSlidesBrowserModel.TeamFolderRadioButtons.SingleOrDefault(radioButton => radioButton.IsRenaming);
                var item = teamFolder ?? teamSlidesBrowserModel.Items.OfType<IRenameable>().SingleOrDefault(item => item.IsRenaming);
                // The key is suppressed only when a rename is cancelled; otherwise Escape goes on
                // to the base handler.
                if (item != null)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    item.CancelRename();
                    break;
                }

                base.OnKeyDown(e);
                break;
            case Keys.F2:
                switch (FindActiveControl())
                {
                    case TeamFolderRadioButton:
                        // Only a checked user-created folder can be renamed; if none is checked,
                        // nothing happens.
                        teamSlidesBrowserModel.TeamFolderRadioButtons
                            .SingleOrDefault(radioButton => radioButton.Checked && radioButton.FolderType == TeamFolderType.UserCreated)?
                            .StartRename();
                        break;
                    case TeamSlidesTable:
                        // Renames only when exactly one selected item is renameable; with none
                        // nothing happens, and with more than one SingleOrDefault throws.
                        teamSlidesBrowserModel.Items.Where(item => item.Selected).OfType<IRenameable>().SingleOrDefault()?.StartRename();
                        break;
                    default:
                        base.OnKeyDown(e);
                        break;
                }
                break;
            case Keys.Delete:
                switch (FindActiveControl())
                {
                    case TeamFolderRadioButton:
                        // The delete task is not awaited; it is passed to
                        // ForceExceptionsToForeground instead.
                        teamSlidesBrowserModel.TeamFolderRadioButtons
                            .SingleOrDefault(radioButton => radioButton.Checked && radioButton.FolderType == TeamFolderType.UserCreated)?
                            .DeleteAsync()
                            .ForceExceptionsToForeground();
                        break;
                    case TeamSlidesTable:
                        teamSlidesBrowserModel.Items.Where(item => item.Selected).OfType<IDeleteable>().SingleOrDefault()?.DeleteAsync().ForceExceptionsToForeground();
                        break;
                    default:
                        base.OnKeyDown(e);
                        break;
                }
                break;
            default:
                base.OnKeyDown(e);
                break;
        }
    }

    /// <summary>
    /// Descends through nested ContainerControls by their ActiveControl until it reaches a leaf or
    /// an empty container; a null result falls to the default case in the key switch.
    /// </summary>
    private Control FindActiveControl()
    {
        var activeControl = ActiveControl;
        while (activeControl is ContainerControl { Controls.Count: > 0 })
        {
            activeControl = ((ContainerControl)activeControl).ActiveControl;
        }

        return activeControl;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    [MemberNotNull(nameof(components), nameof(teamSlidesPane))]
    private void InitializeComponent()
    {
        components = new Container();
        teamSlidesPane = new TeamSlidesPane(ViewModel);
        SuspendLayout();
        teamSlidesPane.BackColor = ViewModel.ColorTable.WindowColor;
        teamSlidesPane.Dock = DockStyle.Fill;
        teamSlidesPane.Location = new Point(205, 0);
        teamSlidesPane.Name = "teamSlidesPane";
        teamSlidesPane.Size = new Size(649, 572);
        teamSlidesPane.TabIndex = 18;
        Controls.Add(teamSlidesPane);
        FormBorderStyle = FormBorderStyle.Sizable;
        KeyPreview = true;
        MinimumSize = new Size(1200, 768);
        Name = "teamSlidesBrowser";
        ShowInTaskbar = false;
        Size = new Size(1024, 768);
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
    }
}
