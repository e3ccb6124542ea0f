using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Timeline.Presenter;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;

namespace Zaldaren.Design;

/// <summary>
/// The slide view's layout: the slide panel (stage and the ruler strips) in the middle, the left
/// panel (slide list or master strip) and the right panel (side panels) with their splitters, and
/// the timeline panel at the bottom; with the view's state (panel widths, collapsed panels, the
/// minimized timeline) that the main window saves with its own.
/// </summary>
public partial class SlideView
{
    private const string LeftPanelWidthSetting = "slideviewleftpanelwidth";
    private const int DefaultLeftPanelWidth = 200;
    private const int RulerSize = 20;

    /// <summary>The panel the stage (or the 360° media editor) is shown in, with the ruler strips.</summary>
    protected Panel PanelSlide { get; private set; }

    protected Panel panelRulerTop;
    protected Panel panelRulerLeft;
    protected CollapsiblePanel panelLeft;
    protected Splitter splitterLeft;
    protected TimelinePanel panelTimeline;
    private Splitter splitterTimeline;

    /// <summary>The panel at the right of the view that the side panels are docked in.</summary>
    public RightPanel RightPanel { get; private set; }

    /// <summary>The splitter that sizes the right panel.</summary>
    public Splitter RightSplitter { get; private set; }

    /// <summary>The renderer the view's ribbon-style controls draw with (the main window's ribbon's).</summary>
    public Zaldaren.Ribbon.Rendering.RibbonRenderer RibbonRenderer { get; set; }

    private void InitializeLayout()
    {
        SuspendLayout();

        panelRulerTop = new Panel { Dock = DockStyle.Top, Height = RulerSize, Visible = false };
        panelRulerLeft = new Panel { Dock = DockStyle.Left, Width = RulerSize, Visible = false };
        PanelSlide = new Panel { Dock = DockStyle.Fill };
        PanelSlide.Controls.Add(panelRulerLeft);
        PanelSlide.Controls.Add(panelRulerTop);

        panelLeft = new CollapsiblePanel { Dock = DockStyle.Left, MinimumPanelSize = 110 };
        panelLeft.PanelSize = DefaultLeftPanelWidth;
        splitterLeft = new Splitter { Dock = DockStyle.Left };
        RightPanel = new RightPanel { Dock = DockStyle.Right, Width = Zaldaren.Windows.Forms.CollapsibleControl.DefaultPanelWidth };
        RightSplitter = new Splitter { Dock = DockStyle.Right };
        panelTimeline = new TimelinePanel { Dock = DockStyle.Bottom };
        panelTimeline.VisibleChanged += timeline_VisibleChanged;
        splitterTimeline = new Splitter { Dock = DockStyle.Bottom };

        // Docked controls are laid out from the back of the z-order: the timeline takes the
        // bottom first, then the side panels, and the slide panel fills what is left.
        Controls.Add(PanelSlide);
        Controls.Add(splitterLeft);
        Controls.Add(panelLeft);
        Controls.Add(RightSplitter);
        Controls.Add(RightPanel);
        Controls.Add(splitterTimeline);
        Controls.Add(panelTimeline);

        ResumeLayout(false);
    }

    /// <summary>Puts the stage into the slide panel once the view's handle exists.</summary>
    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        if (Stage.Parent == null && ThreeSixtyDegreeMediaEditor == null)
        {
            Stage.Dock = DockStyle.Fill;
            PanelSlide.Controls.Add(Stage);
            Stage.BringToFront();
        }
    }

    /// <summary>Docks the timeline's tabs in the timeline panel.</summary>
    private TimelinePresenter DockTimeline(TimelinePresenter presenter)
    {
        if (presenter?.TabControl is { } tabs && tabs.Parent == null)
        {
            tabs.Dock = DockStyle.Fill;
            panelTimeline.TabControl ??= tabs;
            panelTimeline.Controls.Add(tabs);
        }

        return presenter;
    }

    /// <summary>True while the timeline panel is collapsed to its title strip.</summary>
    public bool TimelineMinimized
    {
        get => panelTimeline.Collapsed;
        set => panelTimeline.Collapsed = value;
    }

    /// <summary>True while the notes box has the input focus.</summary>
    public bool EditingNote => richTextBoxSlideNote.ContainsFocus;

    /// <summary>Shows or hides the ruler strips beside the stage.</summary>
    public bool ShowRulers
    {
        get => panelRulerTop.Visible;
        set
        {
            panelRulerTop.Visible = value;
            panelRulerLeft.Visible = value;
        }
    }

    /// <summary>Shows or hides the stage's grid.</summary>
    public bool ShowGrid
    {
        get => Stage.ShowGrid;
        set
        {
            Stage.ShowGrid = value;
            Stage.Invalidate();
        }
    }

    /// <summary>Shows or hides the stage's guides.</summary>
    public bool ShowGuides
    {
        get => Stage.ShowGuides;
        set
        {
            Stage.ShowGuides = value;
            Stage.Invalidate();
        }
    }

    /// <summary>Docks <paramref name="control"/> in the left panel and shows the panel.</summary>
    public void AddToLeftPanel(Control control, DockStyle dock)
    {
        control.Dock = dock;
        if (control.Parent != panelLeft)
        {
            panelLeft.Controls.Add(control);
        }

        UpdateLeftPanelVisibility(Slide);
    }

    /// <summary>Takes <paramref name="control"/> out of the left panel.</summary>
    public void RemoveFromLeftPanel(Control control)
    {
        if (control != null && control.Parent == panelLeft)
        {
            panelLeft.Controls.Remove(control);
        }

        UpdateLeftPanelVisibility(Slide);
    }

    /// <summary>The left panel's width (its expanded width while it is collapsed).</summary>
    public int GetLeftPanelSize() => panelLeft.PanelSize;

    /// <summary>Sets the left panel's width, and keeps it as the width the user last gave it.</summary>
    public void SetLeftPanelSize(int size)
    {
        panelLeft.PanelSize = size;
        Workspace.SetSetting(LeftPanelWidthSetting, panelLeft.PanelSize);
    }

    public void SetLeftPanelMinimumSize(int size)
    {
        panelLeft.MinimumPanelSize = size;
        if (panelLeft.PanelSize < size)
        {
            panelLeft.PanelSize = size;
        }
    }

    /// <summary>Gives the left panel the width the user last gave it.</summary>
    public void RestoreLeftPanelWidth() => panelLeft.PanelSize = Workspace.GetSetting(LeftPanelWidthSetting, DefaultLeftPanelWidth);

    /// <summary>Docks <paramref name="control"/> in the right panel; returns the right panel.</summary>
    public RightPanel AddToRightPanel(Control control, DockStyle dock)
    {
        control.Dock = dock;
        RightPanel.Controls.Add(control);
        return RightPanel;
    }

    /// <summary>
    /// The view's layout as one string: left panel width, right panel width, right panel
    /// collapsed, timeline height, timeline minimized.
    /// </summary>
    public string GetState()
    {
        return string.Join(";",
            panelLeft.PanelSize.ToString(CultureInfo.InvariantCulture),
            RightPanel.PanelSize.ToString(CultureInfo.InvariantCulture),
            RightPanel.Collapsed.ToString(CultureInfo.InvariantCulture),
            panelTimeline.PanelSize.ToString(CultureInfo.InvariantCulture),
            TimelineMinimized.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Restores a layout that <see cref="GetState"/> gave; a string it can't read resets the layout.</summary>
    public void SetState(string state)
    {
        var parts = (state ?? string.Empty).Split(';');
        if (parts.Length != 5
            || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var left)
            || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var right)
            || !bool.TryParse(parts[2], out var rightCollapsed)
            || !int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out var timelineHeight)
            || !bool.TryParse(parts[4], out var timelineMinimized))
        {
            ResetState();
            return;
        }

        panelLeft.PanelSize = left;
        RightPanel.PanelSize = right;
        RightPanel.Collapsed = rightCollapsed;
        panelTimeline.PanelSize = timelineHeight;
        TimelineMinimized = timelineMinimized;
    }

    /// <summary>Gives the panels their first widths; the program's view also resets the stage's settings.</summary>
    public virtual void ResetState()
    {
        panelLeft.PanelSize = DefaultLeftPanelWidth;
        RightPanel.PanelSize = Zaldaren.Windows.Forms.CollapsibleControl.DefaultPanelWidth;
        RightPanel.Collapsed = false;
        TimelineMinimized = false;
    }

    /// <summary>Docks again the side panels floated out of the right panel.</summary>
    public virtual void RedockAllWindows()
    {
        foreach (var collapsibleControl in RightPanel.Controls.OfType<Zaldaren.Windows.Forms.CollapsibleControl>())
        {
            collapsibleControl.RedockAllWindows();
        }
    }

    /// <summary>Raised when the timeline panel is shown or hidden.</summary>
    protected virtual void timeline_VisibleChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Lays the view out again after the selected shapes were turned or flipped: the in-place
    /// editor follows its shape's new transform and the stage is drawn afresh.
    /// </summary>
    public void SetTransform()
    {
        InplaceEditor?.ForceUpdate();
        Stage.Invalidate();
    }

    /// <summary>Shows the timeline of <paramref name="slide"/> when it is the slide being edited.</summary>
    public void UpdateTimeline(ISlideBase slide)
    {
        if (ReferenceEquals(slide, Slide))
        {
            timeline?.Refresh();
        }
    }

    /// <summary>Opens <paramref name="masterOrLayout"/> in the master view, selected in the master strip.</summary>
    public virtual void ShowMasterOrLayout(IBaseLayout masterOrLayout)
    {
        Slide = masterOrLayout;
        ShowStrip(masterOrLayout);
    }

    /// <summary>Hands the master strip's selection to the formatter while the master view is shown.</summary>
    protected virtual void UpdateFormatterContext()
    {
        if (strip is { Visible: true })
        {
            strip.UpdateFormatterContext();
        }
    }

    /// <summary>
    /// Shows the left panel, with its splitter, while it holds a visible control; the program's
    /// view also asks its rules whether the slide shows the left panel.
    /// </summary>
    protected virtual void UpdateLeftPanelVisibility(IShapeContainer shapeContainer)
    {
        var visible = panelLeft.Controls.Cast<Control>().Any(c => c.Visible);
        panelLeft.Visible = visible;
        splitterLeft.Visible = visible;
    }
}
