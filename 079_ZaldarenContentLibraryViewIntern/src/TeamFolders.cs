/*
 * Shows a scrollable column of folder radio buttons, one per folder view model, and keeps it in
 * step with them. The constructor builds the list once and rebuilds it whenever the radio-button
 * collection raises Updated. A folder rename only reorders the existing controls, using the
 * FolderId-keyed dictionary kept from the last rebuild. Both paths run through UpdateRadioButtons,
 * which batches layout and then scrolls the checked folder into view. Drag events from the buttons
 * scroll the list near its edges and are passed outward through DragUpdated.
 */
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using RadioButton = System.Windows.Forms.RadioButton;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class TeamFolders : BorderedPanel
{
    /// <summary>
    /// Maps FolderId to its view model for every folder except NoResults; it is replaced on each
    /// rebuild and read by FolderNameChanged, which looks controls up by their Name.
    /// </summary>
    private Dictionary<string, ITeamFolderRadioButton> viewModels;
    private readonly ITeamFolderRadioButtons teamFolderRadioButtons;
    private readonly IMetroColorTable metroColorTable;
    private readonly ITabFocusManager tabFocusManager;
    private readonly ISuspendable suspendable;
    private IContainer components;
    private Panel containerPanel;

    /// <summary>
    /// Raised with true while a drag moves over a folder, and with false when the drag leaves or
    /// drops.
    /// </summary>
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> DragUpdated;

    public TeamFolders(
        ITeamFolderRadioButtons teamFolderRadioButtons,
        IMetroColorTable metroColorTable,
        ITabFocusManager tabFocusManager,
        ISuspendable suspendable)
    {
        this.teamFolderRadioButtons = teamFolderRadioButtons;
        this.metroColorTable = metroColorTable;
        this.tabFocusManager = tabFocusManager;
        this.suspendable = suspendable;

        InitializeComponent();
        // Updated can be raised off the UI thread, so the rebuild is marshaled through Invoke
        // before any control is touched.
        teamFolderRadioButtons.Updated += (_, __) =>
        {
            if (InvokeRequired)
            {
                Invoke(RecreateFolders);
            }
            else
            {
                RecreateFolders();
            }
        };
        RecreateFolders();
    }

    private void RecreateFolders()
    {
        UpdateRadioButtons(() =>
        {
            // ToList copies the collection first, because disposing a control removes it from its
            // parent; handlers are detached so the old buttons no longer call back into this
            // panel.
            foreach (TeamFolderRadioButton teamFolderRadioButton in containerPanel.Controls.Cast<TeamFolderRadioButton>().ToList())
            {
                teamFolderRadioButton.NameChanged -= FolderNameChanged;
                teamFolderRadioButton.DragOver -= RadioButtonDragOver;
                teamFolderRadioButton.DragLeave -= RadioButtonDragLeave;
                teamFolderRadioButton.DragDrop -= RadioButtonDragDrop;
                teamFolderRadioButton.Dispose();
            }

            containerPanel.Controls.Clear();
            var teamFolders = teamFolderRadioButtons.ToList();
            teamFolders.Sort(new TeamSlidesComparer());

            // ToDictionary throws if two folders share a FolderId.
            viewModels = teamFolders
                .Where(radioButton => radioButton.FolderType != TeamFolderType.NoResults)
                .ToDictionary(radioButton => radioButton.FolderId, radioButton => radioButton);

            // Controls are added from last to first in sort order; with Dock Top, WinForms docks
            // the highest child index first, so the first folder ends up at the top. TabIndex
            // counts down alongside: with three folders they get 2, 1, 0 in add order, so tab
            // order runs from top to bottom.
            var tabIndex = teamFolders.Count;
            foreach (var teamFolderRadioButton in Enumerable.Reverse(teamFolders))
            {
                var control = new TeamFolderRadioButton(
                    metroColorTable,
                    tabFocusManager,
                    teamFolderRadioButton.FolderType,
                    teamFolderRadioButton.ContextMenuItems,
                    suspendable)
                {
                    Padding = new Padding(0, 10, 0, 0),
                    Dock = DockStyle.Top,
                    AutoSize = true,
                    TabIndex = --tabIndex,
                    Name = teamFolderRadioButton.FolderId
                };

                control.NameChanged += FolderNameChanged;
                control.DragOver += RadioButtonDragOver;
                control.DragLeave += RadioButtonDragLeave;
                control.DragDrop += RadioButtonDragDrop;
                control.Initialize(teamFolderRadioButton);
                containerPanel.Controls.Add(control);
            }
        });
    }

    /// <summary>
    /// Reorders the existing controls in place after a rename instead of rebuilding them.
    /// </summary>
    private void FolderNameChanged(object? sender, System.EventArgs e)
    {
        UpdateRadioButtons(() =>
        {
            var controls = containerPanel.Controls
                .Cast<TeamFolderRadioButton>()
                .Where(control => !string.IsNullOrEmpty(control.Name));

            var index = 0;
            // ThenBy on Count minus the current index keeps folders that compare equal in their
            // current relative order. After Reverse, the last folder in sort order goes to child
            // index 0, at the bottom. With three controls, child indexes 0, 1, 2 get tab indexes
            // 3, 2, 1.
            foreach (var control in controls
                .OrderBy(radioButton => viewModels[radioButton.Name], new TeamSlidesComparer())
                .ThenBy(radioButton => radioButton.Parent.Controls.Count - radioButton.Parent.Controls.IndexOf(radioButton))
                .Reverse())
            {
                containerPanel.Controls.SetChildIndex(control, index);
                control.TabIndex = control.Parent.Controls.Count - index;
                index++;
            }
        });
    }

    /// <summary>
    /// Runs a change to the folder list with layout suspended; the finally block restores layout
    /// and repaints even if the action throws.
    /// </summary>
    private void UpdateRadioButtons(Action updateAction)
    {
        containerPanel.SuspendLayout();
        try
        {
            updateAction.Invoke();
        }
        finally
        {
            containerPanel.ResumeLayout();
            containerPanel.Invalidate();
        }

        // Single needs exactly one checked radio button among all descendants and throws
        // otherwise.
        containerPanel.ScrollControlIntoView(
            containerPanel.Controls
                .AllChildControls()
                .OfType<RadioButton>()
                .Single(radioButton => radioButton.Checked));
    }

    private void RadioButtonDragOver(object? sender, DragEventArgs e)
    {
        var control = (TeamFolderRadioButton)sender!;
        // e.Y is in screen coordinates, so it is converted to the container's client space before
        // it is compared with the container's height.
        var relativeY = containerPanel.PointToClient(new Point(0, e.Y)).Y;
        // Within one button height of the bottom edge, the list scrolls down by one button height.
        // AutoScrollPosition reads back as negative but is set with positive values, hence the
        // negation: at offset 40 the getter gives -40, and with a 30-pixel button, 70 is set.
        if (relativeY > containerPanel.ClientRectangle.Height - control.Height)
        {
            containerPanel.AutoScrollPosition = new Point(
                containerPanel.AutoScrollPosition.X,
                -containerPanel.AutoScrollPosition.Y + control.Height);
        }

        // Within one button height of the top edge, the list scrolls up by the same step.
        if (relativeY < control.Height)
        {
            containerPanel.AutoScrollPosition = new Point(
                containerPanel.AutoScrollPosition.X,
                -containerPanel.AutoScrollPosition.Y - control.Height);
        }

        Invalidate();
        OnDragUpdated(true);
    }

    private void RadioButtonDragLeave(object? sender, System.EventArgs e)
    {
        Invalidate();
        OnDragUpdated(false);
    }

    private void RadioButtonDragDrop(object? sender, DragEventArgs e)
    {
        OnDragUpdated(false);
    }

    private void OnDragUpdated(bool continueDrag)
    {
        DragUpdated?.Invoke(this, EventArgs.Create(continueDrag));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// MemberNotNull tells nullable analysis that both fields are assigned here, which the
    /// constructor relies on.
    /// </summary>
    [MemberNotNull(nameof(components), nameof(containerPanel))]
    private void InitializeComponent()
    {
        components = new Container();
        containerPanel = new Panel();
        containerPanel.Dock = DockStyle.Fill;
        containerPanel.AutoScroll = true;
        containerPanel.Padding = new Padding(0, 16, 0, 0);
        Controls.Add(containerPanel);
    }
}
