/*
 * Hosts a scene picker combo box above a storyboard slide list and lets the whole pane be torn off
 * into a floating window and docked back. Storyboard events rebuild the combo from the bound
 * story's scenes and question banks. Picking a scene pushes it into ProjectProvider and moves the
 * current slide into that scene. The _loading flag stops that push while the combo is filled or
 * changed from code. Floating state (flag, position, size) is kept in environment settings,
 * restored once the panel first sits in a form, and reset when the window ends up off screen.
 */
using ApplicationDispatcher = Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;

using static Zaldaren.Globalization.Translation.Messages;
using static Zaldaren.Design.Scene.Messages;
using Messages = Zaldaren.Runtime.InteropServices.Messages;

namespace ElbeLia.Storyboard;

public sealed class StoryBoardSidePanel : BaseUserControl, ISlideListSidePanel
{
    private const string FloatingStateSetting = "ScenesPaneState";

    private PanelEx panelTop;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxScenes;
    private PanelEx panelContent;
    /// <summary>
    /// The same StoryBoard instance that slideListControl holds; this field is typed concretely so
    /// BindSingleScene can be called on it.
    /// </summary>
    private StoryBoard storyboard;

    public ISlideListControl SlideListControl => storyboard;

    private readonly ISlideListControl slideListControl;
    private IDisposable displayLanguageChangedSubscription;
    private IDisposable sceneNameChangedSubscription;

    /// <summary>
    /// While true, comboBoxScenes_SelectedIndexChanged returns at once, so code that fills or
    /// selects combo items does not write back to ProjectProvider.
    /// </summary>
    private bool _loading;
    private bool isFloating;
    private FloatingWindow floatingWindow;
    /// <summary>
    /// Screen-space area around the mouse-down point on the title; Rectangle.Empty means no drag is
    /// pending.
    /// </summary>
    private Rectangle dragRectangle;
    private readonly ToolTipEx toolTip = new();
    private bool mouseIsOverDockUndoButton;


    public StoryBoardSidePanel()
    {
        InitializeComponent();
        Dock = DockStyle.Fill;

        toolTip.AutoPopDelay = 5000;
        toolTip.InitialDelay = 1000;
        toolTip.ReshowDelay = 500;
        toolTip.ShowAlways = false;

        // The storyboard fills panelContent; both panels later move together into the floating
        // window and back.
        slideListControl = CreateSlideListControl();
        panelContent.Controls.Add(slideListControl as Control);

        slideListControl.SceneCountChange += storyboard_SceneCountChange;
        slideListControl.CurrentSlideChange += storyboard_CurrentSlideChange;
        slideListControl.SlideSelectionChanged += storyboard_SlideSelectionChanged;

        comboBoxScenes.SelectedIndexChanged += comboBoxScenes_SelectedIndexChanged;
        comboBoxScenes.ShowMnemonic = false;
        comboBoxScenes.UseItemDescriptionForText = true;

        // The command is only looked up outside the designer.
        if (!Zaldaren.Configuration.IDE.DesignMode)
        {
            Zaldaren.Design.Commands.Command.GetCommand("SceneSidePanel").Updated += command_Updated;
        }

        // SystemEvents is static and keeps a reference to this handler, so Dispose must detach it.
        Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

        // Messages are observed on the main form's thread, so handlers can touch the combo box
        // directly.
        displayLanguageChangedSubscription = ApplicationDispatcher.Messages.Observe(typeof(DisplayLanguageUpdated)).ObserveOn(MainFormBase.Current).Subscribe(_ =>
        {
            comboBoxScenes.Invalidate();
        });

        // Any scene rename rebuilds the combo list so item texts stay current.
        sceneNameChangedSubscription = ApplicationDispatcher.Messages.Observe<NameChanged>().ObserveOn(MainFormBase.Current).Subscribe(_ =>
        {
            LoadScenes();
        });
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            displayLanguageChangedSubscription?.Dispose();
            displayLanguageChangedSubscription = null;

            sceneNameChangedSubscription?.Dispose();
            sceneNameChangedSubscription = null;

            if (!Zaldaren.Configuration.IDE.DesignMode)
            {
                Zaldaren.Design.Commands.Command.GetCommand("SceneSidePanel").Updated -= command_Updated;
            }

            toolTip.Dispose();

            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Fires when monitors or resolution change, which can leave a floating window outside every
    /// screen.
    /// </summary>
    private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs args)
    {
        // check if the window is not visible anymore
        if (isFloating && floatingWindow != null && !floatingWindow.IsOnScreen())
        {
            // dock the pane back in
            DockFloatingWindow(true);
        }
    }

    private ISlideListControl CreateSlideListControl()
    {
        Text = Zaldaren.Resources.Properties.Resources.Scenes;
        storyboard = new StoryBoard(true) { Dock = DockStyle.Fill };
        return storyboard;
    }

    /// <summary>
    /// Stretches the combo to the panel width minus its left margin on both sides plus 3; at width
    /// 275 with Left 20 it becomes 238 wide.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        comboBoxScenes.Size = new Size(ClientRectangle.Width - (comboBoxScenes.Left * 2) + 3, comboBoxScenes.Height);
    }

    /// <summary>
    /// Rebuilds the list without reselecting (LoadScenes(false)), then selects the item whose
    /// Object is the same reference as the slide's scene. With _loading false, that selection flows
    /// through comboBoxScenes_SelectedIndexChanged into ProjectProvider.
    /// </summary>
    private void storyboard_SlideSelectionChanged(object sender, EventArgs e)
    {
        // Storyboard events may arrive on another thread; the handler reruns itself on the UI
        // thread and returns.
        if (InvokeRequired)
        {
            Invoke(new Action(() =>
            {
                storyboard_SlideSelectionChanged(sender, e);
            }));
            return;
        }

        // Selection changes come after the panel is in a form, so this is a point where the saved
        // floating layout can first be applied.
        EnsureRestoredFloatingState();

        LoadScenes(false);

        IScene selectedScene = null;

        // When the sender is not a slide, selectedScene stays null, and the first item with a null
        // Object (the Scenes header) is selected.
        if (sender is ISlide)
        {
            selectedScene = (sender as ISlide).Scene;
        }

        foreach (Zaldaren.Design.Triggers.UI.TriggerWizardComboItem item in comboBoxScenes.Items)
        {
            if ((object)item.Object == selectedScene)
            {
                comboBoxScenes.SelectedItem = item;
                return;
            }
        }
    }

    /// <summary>
    /// The floating state is restored only once: when the window first gets an owner, which needs
    /// the panel to already be inside a form.
    /// </summary>
    private void EnsureRestoredFloatingState()
    {
        EnsureFloatingWindow();

        if (floatingWindow.Owner == null && FindForm() != null)
        {
            floatingWindow.Owner = FindForm();
            RestoreFloatingState();
        }
    }

    /// <summary>
    /// Returns the scene behind the selected item, or null for a header item or no selection.
    /// </summary>
    private IScene SelectedScene
    {
        get
        {
            if (comboBoxScenes.SelectedItem is Zaldaren.Design.Triggers.UI.TriggerWizardComboItem combo)
            {
                if (combo.Object != null)
                    return (IScene)combo.Object;
            }
            return null;
        }
        // Selects the item matching ProjectProvider.CurrentScene (Guid.Empty when there is none,
        // which matches a header item) under _loading, so the selection is not pushed back.
        set
        {
            _loading = true;
            try
            {
                foreach (Zaldaren.Design.Triggers.UI.TriggerWizardComboItem item in comboBoxScenes.Items)
                {
                    if (item.Guid == (ProjectProvider.CurrentScene == null ? Guid.Empty : ProjectProvider.CurrentScene.Guid))
                    {
                        comboBoxScenes.SelectedItem = item;
                        // we may be bouncing back and forth between different StoryBoards
                        // however only the project provider should be updated
                        return;
                    }
                }
            }
            finally
            {
                _loading = false;
            }
            // Reached only when no item matched, since a match returns from inside the try.
            UpdateCurrentSlide();
        }
    }

    /// <summary>
    /// Keeps the current slide inside the current scene: if there is no current slide, or it
    /// belongs to another scene, the first slide of the current scene is chosen, or null when that
    /// scene has no slides.
    /// </summary>
    private void UpdateCurrentSlide()
    {
        if (ProjectProvider.CurrentSlide == null || (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide.Scene != ProjectProvider.CurrentScene))
        {
            var slides = ProjectProvider.CurrentScene?.Slides?.AsReadOnly();

            var firstSlide = slides != null && slides.Count > 0 ? slides[0] : null;
            if (ProjectProvider.CurrentSlide != firstSlide)
            {
                ProjectProvider.CurrentSlide = firstSlide;
            }
        }
    }

    private void storyboard_CurrentSlideChange(object sender, EventArgs e)
    {
        if (InvokeRequired)
        {
            Invoke(new Action(() =>
            {
                storyboard_CurrentSlideChange(sender, e);
            }));
            return;
        }

        // Rebuilds only when the combo has fallen out of sync with the provider's scene.
        if (ProjectProvider.CurrentScene != SelectedScene)
        {
            LoadScenes();
        }
    }

    private void storyboard_SceneCountChange(object sender, SceneCountChangeEventArgs e)
    {
        if (InvokeRequired)
        {
            Invoke(new Action(() =>
            {
                storyboard_SceneCountChange(sender, e);
            }));
            return;
        }

        // The event args decide whether the rebuild also reselects the current scene and rebinds
        // the storyboard.
        LoadScenes(e.RebindScene);
    }

    /// <summary>
    /// User-driven path: a real scene item becomes ProjectProvider.CurrentScene, then the current
    /// slide is moved into it; header items carry no scene and are ignored.
    /// </summary>
    private void comboBoxScenes_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (_loading)
        {
            return;
        }

        IScene scene = null;

        if (comboBoxScenes.SelectedItem is Zaldaren.Design.Triggers.UI.TriggerWizardComboItem combo)
        {
            if (combo.Object != null)
                scene = combo.Object as IScene;
        }

        if (scene != null)
        {
            if (ProjectProvider.CurrentScene != scene)
            {
                ProjectProvider.CurrentScene = scene;
            }
            UpdateCurrentSlide();
        }
    }

    /// <summary>
    /// Builds the child controls; the 39-pixel top padding leaves room for the painted header and
    /// dock button above panelTop.
    /// </summary>
    private void InitializeComponent()
    {
        panelTop = new global::Zaldaren.Windows.Forms.PanelEx();
        comboBoxScenes = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        panelContent = new global::Zaldaren.Windows.Forms.PanelEx();
        panelTop.SuspendLayout();
        SuspendLayout();
        //
        // panelTop
        //
        panelTop.BackColor = Color.Transparent;
        panelTop.Controls.Add(comboBoxScenes);
        panelTop.Dock = DockStyle.Top;
        panelTop.Location = new Point(0, 39);
        panelTop.Name = "panelTop";
        panelTop.Padding = new Padding(2, 2, 2, 2);
        panelTop.Size = new Size(275, 35);
        panelTop.TabIndex = 0;
        //
        // comboBoxScenes
        //
        comboBoxScenes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        comboBoxScenes.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxScenes.FormattingEnabled = true;
        comboBoxScenes.Location = new Point(20, 0);
        comboBoxScenes.Name = "comboBoxScenes";
        comboBoxScenes.Size = new Size(244, 30);
        comboBoxScenes.TabIndex = 0;
        //
        // panelContent
        //
        panelContent.BackColor = Color.Transparent;
        panelContent.Dock = DockStyle.Fill;
        panelContent.Location = new Point(0, 74);
        panelContent.Name = "panelContent";
        panelContent.Size = new Size(275, 265);
        panelContent.TabIndex = 2;
        panelContent.Paint += panelContent_Paint;
        //
        // StoryBoardSidePanel
        //
        AccessibleName = "BaseUserControl";
        Controls.Add(panelContent);
        Controls.Add(panelTop);
        Margin = new Padding(0, 0, 0, 0);
        Name = "StoryBoardSidePanel";
        Padding = new Padding(0, 39, 0, 0);
        Size = new Size(275, 339);
        panelTop.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Setting a different story unbinds the old one and clears the combo, then binds the new one
    /// and fills the combo, each under _loading so no scene is pushed to ProjectProvider on the
    /// way.
    /// </summary>
    public IStory Story
    {
        get => slideListControl.Project as IStory;

        set
        {
            if (Story != value)
            {
                if (Story != null)
                {
                    slideListControl.Unbind();
                    _loading = true;
                    try
                    {
                        ClearComboBox();
                    }
                    finally
                    {
                        _loading = false;
                    }
                }

                slideListControl.Project = value;

                if (value != null)
                {
                    slideListControl.Bind(value as Story);
                    _loading = true;
                    try
                    {
                        LoadScenes();
                    }
                    finally
                    {
                        _loading = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Items that implement IDisposable are disposed before the list is cleared, since the combo
    /// would otherwise just drop them.
    /// </summary>
    private void ClearComboBox()
    {
        foreach (object item in comboBoxScenes.Items)
        {
            if (item is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
        comboBoxScenes.Items.Clear();
    }

    /// <summary>
    /// Lists a Scenes header followed by every project scene, then a question-bank header (only
    /// when banks exist) followed by each bank. With refresh, it reselects
    /// ProjectProvider.CurrentScene and rebinds the storyboard to that single scene.
    /// </summary>
    private void LoadScenes(bool refresh = true)
    {
        comboBoxScenes.BeginUpdate();
        try
        {
            // BeginUpdate/EndUpdate suspend redraw while the whole list is rebuilt; EndUpdate runs
            // even if loading throws.
            ClearComboBox();
            if (Story != null)
            {
                if (((IProject)Story).Scenes != null)
                {
                    LoadRootScenes(comboBoxScenes);

                    if (Story.QuizManager != null && Story.QuizManager.QuestionBanks != null)
                    {
                        var qb = Story.QuizManager.QuestionBanks;

                        if (qb.Count > 0)
                        {
                            comboBoxScenes.Items.Add(new Zaldaren.Design.Triggers.UI.TriggerWizardComboItem(Guid.Empty, null, QuestionBankGroupName, true, true));
                        }

                        foreach (IScene scene in qb)
                        {
                            comboBoxScenes.Items.Add(new Zaldaren.Design.Triggers.UI.TriggerWizardComboItem(scene.Guid, scene, string.Empty));
                        }
                    }
                }
            }
        }
        finally
        {
            comboBoxScenes.EndUpdate();
        }

        if (comboBoxScenes.Items.Count > 0)
        {
            // One row per item plus one spare, capped at 20 rows: 5 items give 6 row heights, 30
            // items give 20.
            comboBoxScenes.DropDownHeight = Math.Min((comboBoxScenes.Items.Count + 1) * Zaldaren.Design.Triggers.UI.ObjectComboDrawing.ComboItemsHeight, (20 * Zaldaren.Design.Triggers.UI.ObjectComboDrawing.ComboItemsHeight));
        }

        if (refresh)
        {
            SelectedScene = ProjectProvider.CurrentScene;

            if (storyboard != null)
            {
                storyboard.BindSingleScene();
            }
        }
    }

    private string QuestionBankGroupName => ElbeLia.Properties.Resources.QuestionBanks;

    /// <summary>
    /// Header items use Guid.Empty and a null Object, which the selection code treats as "no
    /// scene".
    /// </summary>
    private void LoadRootScenes(Zaldaren.Windows.Forms.Metro.MetroComboBox comboBox)
    {
        comboBox.Items.Add(new Zaldaren.Design.Triggers.UI.TriggerWizardComboItem(Guid.Empty, null, Zaldaren.Resources.Properties.Resources.Scenes, true, true));

        foreach (IScene scene in ((IProject)Story).Scenes)
        {
            comboBox.Items.Add(new Zaldaren.Design.Triggers.UI.TriggerWizardComboItem(scene.Guid, scene, string.Empty));
        }
    }

    /// <summary>
    /// Restores the saved layout before applying visibility, so a pane saved as floating is
    /// floating before it is shown or hidden.
    /// </summary>
    private void command_Updated(object sender, CommandEventArgs e)
    {
        if (e.Command != null)
        {
            EnsureRestoredFloatingState();

            // While docked the window is not touched here.
            if (isFloating)
            {
                floatingWindow.Visible = e.Command.Visible;
            }
        }
    }

    /// <summary>
    /// Lets the base handle the message first, then overrides only the WM_NCHITTEST result.
    /// </summary>
    protected override void WndProc(ref Message m)
    {

        base.WndProc(ref m);

        if (m.Msg != (int)Messages.NCHITTEST // handle only WM_NCHITTEST messages
            )
            return;
        // The hit-test point arrives in screen coordinates packed in LParam and is converted to
        // client coordinates before testing against the title.
        if (TitleBounds.Contains(PointToClient(gdi32.LParamToPoint(m.LParam))))
        {
            m.Result = new IntPtr((int)HitTestCode.HTCLIENT); // report the title area as client area so the control gets its mouse messages
        }
    }

    /// <summary>
    /// Header strip that paints the title and starts drags or double-click floating.
    /// </summary>
    private Rectangle TitleBounds => new(16, 7, ClientRectangle.Width, 23);

    protected override void OnDoubleClick(EventArgs e)
    {
        base.OnDoubleClick(e);

        var mouse = Control.MousePosition;

        if (TitleBounds.Contains(PointToClient(mouse)))
        {
            FloatDockedWindow();
        }
    }

    /// <summary>
    /// A click on the dock button floats at once; a press on the title only arms a drag, which
    /// OnMouseMove starts once the mouse leaves dragRectangle.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (DockUndockButtonRectangle.Contains(e.Location))
        {
            FloatDockedWindow();
            return;
        }

        var mouse = Control.MousePosition;
        if (TitleBounds.Contains(PointToClient(mouse)))
        {
            dragRectangle = Zaldaren.Windows.Forms.FloatingWindow.DragRectangle(mouse);
        }
    }

    /// <summary>
    /// Once the pointer leaves the armed area, the drag is cleared and the mouse capture released,
    /// then the pane floats at the pointer.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        if (!dragRectangle.IsEmpty && !dragRectangle.Contains(Control.MousePosition))
        {
            dragRectangle = Rectangle.Empty;
            Capture = false;

            FloatDockedWindow(Control.MousePosition);
            // Sending WM_NCLBUTTONDOWN with HTCAPTION makes Windows start a title-bar move of the
            // new window. The screen point is packed as Y in the high word and X in the low 16
            // bits: X=300, Y=200 gives (200 << 16) | 300.
            user32.SendMessage(floatingWindow.Handle, Messages.NCLBUTTONDOWN, new IntPtr((int)HitTestCode.HTCAPTION), new IntPtr((Control.MousePosition.Y << 16) | (Control.MousePosition.X & 0xFFFF)));
        }

        // Updated on every move so the tooltip and hover colour follow the pointer.
        MouseIsOverDockUndoButton = DockUndockButtonRectangle.Contains(e.Location);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        dragRectangle = Rectangle.Empty;
        MouseIsOverDockUndoButton = false;
    }

    /// <summary>
    /// Without a mouse position (double-click or dock button) the default (0,0) point is passed to
    /// Show.
    /// </summary>
    private void FloatDockedWindow(System.Drawing.Point mousePosition = default)
    {
        EnsureFloatingWindow();

        isFloating = true;
        var initSize = Size;
        Visible = false;
        floatingWindow.Show(FindForm(), mousePosition, initSize, false);
        // Adding the panels to the floating window's Controls takes them out of this control,
        // which is hidden and so leaves the side-panel space empty.
        floatingWindow.Controls.Add(panelContent);
        floatingWindow.Controls.Add(panelTop);
        SaveFloatingState();
    }

    /// <summary>
    /// Moves both panels back into this control when floating. With reset, the window location and
    /// every stored setting go back to docked/zero, so the next restore will not float again.
    /// </summary>
    private void DockFloatingWindow(bool reset = false)
    {
        if (isFloating)
        {
            floatingWindow.Hide();
            Visible = true;
            Controls.Add(panelContent);
            Controls.Add(panelTop);
            isFloating = false;
            SaveFloatingState();
        }

        if (reset)
        {
            if (floatingWindow != null)
            {
                floatingWindow.Location = System.Drawing.Point.Empty;
            }

            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateIsFloating", false);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateX", 0);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateY", 0);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateWidth", 0);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateHeight", 0);
        }
    }

    /// <summary>
    /// Applies the stored size and position, then floats the pane if it was saved floating and is
    /// docked now; if the restored window lies off every screen, it is docked back with a reset.
    /// </summary>
    private void RestoreFloatingState()
    {
        EnsureFloatingWindow();

        var state = LoadFloatingState();
        if (state == null)
        {
            return;
        }

        if (state.Size != System.Drawing.Size.Empty)
        {
            floatingWindow.Size = state.Size;
        }

        if (state.Location != System.Drawing.Point.Empty)
        {
            var mainForm = FindForm();
            if (mainForm != null)
            {
                // The stored offset is made absolute again by adding the form's current position.
                floatingWindow.Location = new System.Drawing.Point(state.Location.X + mainForm.Location.X, state.Location.Y + mainForm.Location.Y);
            }
        }

        if (!isFloating && state.IsFloating)
        {
            isFloating = true;
            Visible = false;
            // Refreshes the SceneSidePanel command so its state reflects that the pane now floats.
            Zaldaren.Design.Commands.Command.GetCommand("SceneSidePanel").Update(null);
            floatingWindow.Controls.Add(panelContent);
            floatingWindow.Controls.Add(panelTop);
            SaveFloatingState();
            if (!floatingWindow.IsOnScreen())
            {
                // dock the pane back in
                DockFloatingWindow(true);
            }
        }
    }

    /// <summary>
    /// Stores absolute screen coordinates of the floating window; it is also called on every move
    /// or resize of that window.
    /// </summary>
    private void SaveFloatingState()
    {
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateIsFloating", isFloating);
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateX", floatingWindow.Location.X);
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateY", floatingWindow.Location.Y);
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateWidth", floatingWindow.Size.Width);
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("ScenesPaneStateHeight", floatingWindow.Size.Height);
    }

    /// <summary>
    /// Turns the stored absolute position into an offset from the main form's stored position: pane
    /// X 500 and MainFormX 100 give 400; with the form now at X 200, RestoreFloatingState puts the
    /// window at 600. A zero offset or zero size is treated as unset there.
    /// </summary>
    private FloatingState LoadFloatingState()
    {
        var state = new FloatingState
        {
            IsFloating = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<bool>("ScenesPaneStateIsFloating", false)
        };
        state.Location.X = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("ScenesPaneStateX", 0) - Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("MainFormX", 0);
        state.Location.Y = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("ScenesPaneStateY", 0) - Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("MainFormY", 0);
        state.Size.Width = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("ScenesPaneStateWidth", 0);
        state.Size.Height = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("ScenesPaneStateHeight", 0);
        return state;
    }

    /// <summary>
    /// Creates the floating window lazily and only once; later floats and docks reuse it.
    /// </summary>
    private void EnsureFloatingWindow()
    {
        if (floatingWindow == null)
        {
            floatingWindow = Zaldaren.Windows.Forms.FloatingWindow.Create(FindForm(), Text, 42, int.MaxValue, null);
            floatingWindow.SizeChanged += (sender, args) => { SaveFloatingState(); };
            floatingWindow.LocationChanged += (sender, args) => { SaveFloatingState(); };
            // A user close is cancelled and turned into a redock, so the window object survives
            // for the next float and focus returns to the form.
            floatingWindow.FormClosing += (sender, args) =>
            {
                if (args.CloseReason == CloseReason.UserClosing)
                {
                    args.Cancel = true;
                    DockFloatingWindow();
                    FindForm()?.Activate();
                }
            };
        }
    }

    /// <summary>
    /// Fills the theme background, then draws the title and the dock glyph; panelContent_Paint
    /// calls this too, so the content panel gets the same background.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        using (var brush = new SolidBrush(MetroTheme.ColorTable.ScenesListBackgroundColor))
        {
            e.Graphics.FillRectangle(brush, ClientRectangle);
        }
        MetroRenderer.DrawHeaderText(this, e.Graphics, Text, TitleBounds);

        MetroRenderer.DrawDockIcon(e.Graphics, DockUndockButtonRectangle, DockUndockButtonColor);
    }

    private void panelContent_Paint(object sender, PaintEventArgs e)
    {
        OnPaintBackground(e);
    }

    public void RedockAllWindows()
    {
        DockFloatingWindow(true);
    }

    /// <summary>
    /// A 12 by 13 glyph 29 pixels in from the right edge: at width 275 it sits at (246, 13).
    /// </summary>
    private Rectangle DockUndockButtonRectangle
    {
        get
        {
            return new Rectangle(ClientRectangle.Right - 29, ClientRectangle.Top + 13, 12, 13);
        }
    }

    private Color DockUndockButtonColor
    {
        get
        {
            if (!MouseIsOverDockUndoButton)
            {
                return MetroTheme.ColorTable.FloatingWindowArrowNormalColor;
            }
            return ((ICaptionColors)MetroTheme.ColorTable).CaptionGlyphHoverColor;
        }
    }
    /// <summary>
    /// The tooltip text is reset on every set, reading Redock while floating and Undock while
    /// docked; a repaint happens only when the hover state actually flips.
    /// </summary>
    private bool MouseIsOverDockUndoButton
    {
        get
        {
            return mouseIsOverDockUndoButton;
        }
        set
        {
            if (value)
            {
                toolTip.SetToolTip(this, isFloating ? Zaldaren.Windows.Forms.Properties.Resources.Redock : Zaldaren.Windows.Forms.Properties.Resources.Undock);
            }
            else
            {
                toolTip.SetToolTip(this, string.Empty);
            }

            if (mouseIsOverDockUndoButton != value)
            {
                mouseIsOverDockUndoButton = value;
                Invalidate();
            }
        }
    }
}
