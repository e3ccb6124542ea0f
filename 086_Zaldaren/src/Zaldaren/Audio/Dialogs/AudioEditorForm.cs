/*
 * Hosts an audio Editor control in a ribbon-based modal dialog that edits either one sound file or
 * a set of per-slide recordings laid end to end in one working file. The constructor builds the
 * controls and wires every ribbon, menu, panel and editor event. After Load it queues
 * LoadAudioEditor, which fills the editor from FileToEdit or AudioListItems. Commands stop
 * playback first and then call the editor, and editor events flow back to refresh buttons, zoom,
 * status text and the slide panel. Long file work (save, export, import, open) goes through the
 * nested FileStateInfo, which runs it on a worker thread while a modal progress form blocks the
 * caller. Closing saves through SaveBeforeClose and reports back through DialogResult, SavedFile
 * and SavedMp3File, which the static Edit helpers read.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autofac;
using Microsoft.Extensions.Logging;
using Zaldaren.Audio.Controls;
using Zaldaren.Audio.DataModel.Design;
using Zaldaren.Audio.Design;
using Zaldaren.Audio.Design.Dialogs;
using Zaldaren.Audio.Properties;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;
using Label = Zaldaren.Ribbon.Items.Label;
using MainMenuItem = Zaldaren.Ribbon.Items.MainMenuItem;
using Menu = Zaldaren.Ribbon.Items.Menuing.Menu;
using MenuItem = Zaldaren.Ribbon.Items.Menuing.MenuItem;
using WidgetBase = Zaldaren.Ribbon.Items.WidgetBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Audio.Dialogs;

public partial class AudioEditorForm : RibbonForm, IAudioConversionProgress
{
    /// <summary>
    /// Registry key name for persisting the last-used export folder across process instances.
    /// </summary>
    private const string ExportFolderSettingName = "AudioEditorExportFolder";

    protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.AudioEditor;

    /// <summary>
    /// Initializes a new instance of the <see cref="AudioEditorForm"/> class.
    /// </summary>
    public AudioEditorForm()
        : this(null)
    {
    }

    #region Private Fields

    /// <summary>
    /// The component container.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Created together with the form. Dispose disposes it and sets it to null, so a second Dispose
    /// pass skips it.
    /// </summary>
    private ToolTipEx toolTips = new();
    /// <summary>
    /// The controlspanel.
    /// </summary>
    private AudioControlButtonsPanel controlspanel;
    /// <summary>
    /// The editor.
    /// </summary>
    private Editor editor;
    /// <summary>
    /// The button play.
    /// </summary>
    private ThreeStateButton buttonPlay;
    /// <summary>
    /// The button record.
    /// </summary>
    private ThreeStateButton buttonRecord;
    /// <summary>
    /// The panel audio editor slides.
    /// </summary>
    private AudioEditorSlidesPanel panelAudioEditorSlides;
    private CommandContextMenuStrip contextMenuStrip;
    private StatusBarStrip statusBarStrip1;
    private RibbonManager ribbonManager;
    /// <summary>
    /// InitializeComponent fills this Home tab with the chunks in the order Close, Clipboard, Edit,
    /// Timing, Volume, View, Tools. Each chunk groups the ribbon buttons declared around it.
    /// </summary>
    private RibbonTab ribbonTabHome;
    private AudioRibbonChunk ribbonChunkClose;
    private AudioRibbonChunk ribbonChunkClipboard;
    private AudioRibbonChunk ribbonChunkEdit;
    private AudioRibbonChunk ribbonChunkView;
    private AudioRibbonChunk ribbonChunkTools;
    /// <summary>
    /// InitializeComponent gives the quick access toolbar only the Undo and Redo buttons.
    /// UpdateMenusAndButtons rebuilds their enabled state and tooltip text on every refresh.
    /// </summary>
    private QuickAccessToolBar quickAccessToolBar1;
    private AudioRibbonButton buttonribbonSaveAndClose;
    private AudioRibbonButton buttonribbonCut;
    private AudioRibbonButton buttonribbonCopy;
    private AudioRibbonButton buttonribbonPaste;
    private AudioRibbonButton buttonribbonImport;
    private AudioRibbonButton buttonribbonDelete;
    private AudioRibbonButton buttonribbonSilence;
    private AudioRibbonButton buttonribbonNormalize;
    private AudioRibbonButton buttonribbonVolume;
    private AudioRibbonButton buttonribbonShowAll;
    private AudioRibbonButton buttonribbonZoomSelection;
    private AudioRibbonButton buttonribbonOptions;
    private AudioRibbonButton buttonribbonUndo;
    private AudioRibbonButton buttonribbonRedo;
    private StatusBarStrip statusBarStrip2;
    private RibbonSlider sliderZoom;
    private AudioRibbonButton buttonribbonCrop;
    private RibbonStatusBar statusBar;
    private Zaldaren.Ribbon.Items.Label labelribbonStatus;
    private MainMenuItem mainMenuItemImport;
    private MainMenuItem mainMenuItemExport;
    private ApplicationMenu applicationMenu;
    private AudioRibbonChunk ribbonChunkVolume;
    private ThreeStateButton buttonStop;
    /// <summary>
    /// buttonPause is moved onto buttonPlay's location in AssignThreeStateButtons. Play, Pause,
    /// Stop and the status handler always set the two visibilities together, so only one of the
    /// pair shows at a time.
    /// </summary>
    private ThreeStateButton buttonPause;
    private MainMenuItem mainMenuItemSaveAndClose;
    private MainMenuItem mainMenuItemClose;
    /// <summary>
    /// Shown only while editor.TimingVisible is true (set in UpdateMenusAndButtons). The context
    /// menu copies its two buttons only in that case.
    /// </summary>
    private AudioRibbonChunk ribbonChunkTiming;
    private AudioRibbonButton buttonStartNextSlide;
    private AudioRibbonButton buttonStartNextAnim;
    private MenuItem menuItemExportAsWav;
    private MenuItem menuItemExportAsMp3;
    private MenuItem menuItemImportSingle;
    private MenuItem menuItemImportMulti;
    /// <summary>
    /// menuExport and menuImport are built in InitializeComponent but are attached to the
    /// application menu only in LoadAudioEditor, when slide items are loaded.
    /// </summary>
    private Menu menuExport;
    private Menu menuImport;
    /// <summary>
    /// buttonribbonApImport and buttonribbonImport sit together in the Edit chunk and share the
    /// InsertFile handler. UpdateMenusAndButtons shows exactly one of them, depending on
    /// editor.CanMultiImport.
    /// </summary>
    private AudioRibbonButton buttonribbonApImport;
    /// <summary>
    /// Drop-down of buttonribbonApImport. It holds menu1 with the single-file and multiple-file
    /// import items.
    /// </summary>
    private Zaldaren.Ribbon.Items.Menuing.Popup popup1;
    private Menu menu1;
    private MenuItem menuItemApSingleImport;
    private MenuItem menuItemApMultipleImport;
    private MainMenuItem mainMenuItemApImport;
    /// <summary>
    /// Delegates passed to Invoke by editor_OnFilePropertiesChange and editor_OnSelectionChange to
    /// move those editor events onto the UI thread. Initialize assigns them before AssignEvents
    /// subscribes to the editor, so they are never null when an event arrives.
    /// </summary>
    public AudioChangeEventHandler propertieschange;
    public AudioChangeEventHandler selectionchange;
    /// <summary>
    /// Read from Instances.Analytics in the constructor. LogCommand uses a null-conditional call,
    /// so a null value simply turns tracking off.
    /// </summary>
    private readonly ILegacyAnalytics analytics;
    /// <summary>
    /// Set in OnKeyDown only when Shift is pressed while the mouse is over buttonPlay. Play and
    /// buttonPause_Click pass it once to TogglePlayPause and then clear it, so it affects only the
    /// next toggle.
    /// </summary>
    private bool shift;
    /// <summary>
    /// True only while UpdateZoom writes the slider. sliderZoom_ValueChanged then skips its
    /// ZoomIn/ZoomOut step, so a programmatic sync does not feed back into the editor.
    /// </summary>
    private bool updatingzoom;
    /// <summary>
    /// Used only by ShowAudioEditor, which creates the instance, shows it and then disposes it and
    /// resets this field to null. The static Edit methods use locals of the same name, not this
    /// field.
    /// </summary>
    private static AudioEditorForm audioeditor;
    /// <summary>
    /// Overwritten in the constructor. It is true when no Editor was passed in and the form built
    /// its own. Dispose uses it to decide between disposing the editor and only detaching it, and
    /// to set editor.DisposeWorkingFile.
    /// </summary>
    private readonly bool internaleditor = true;
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="AudioEditorForm"/> class.
    /// </summary>
    /// <param name="edt">
    /// The editor to host, or null to create an internal one.
    /// </param>
    public AudioEditorForm(Editor edt)
    {
        analytics = Instances.Analytics;
        // The order of these calls matters. InitializeComponent creates every control the later
        // steps touch. The steps that read editor (AssignEvents, AssignFonts' neighbours,
        // AssignThreeStateButtons, UpdateTitle) run only after InitializeEditor has assigned it.
        InitializeComponent();
        AssignImages();
        Initialize();
        RibbonResources.ApplySandRibbonLanguageSettings();
        AssignButtonsText();
        AssignButtonsToolTips();
        AssignRibbonChunkNames();
        AssignMenuItemsText();
        // Must be decided before InitializeEditor replaces a null argument with a new Editor,
        // since afterwards editor is never null and ownership could no longer be told apart.
        this.internaleditor = edt == null;
        InitializeEditor(edt);
        AssignEvents();
        AssignFonts();
        AssignThreeStateButtons();
        UpdateTitle();
    }

    /// <summary>
    /// Becomes true only after a dirty single-file save in SaveBeforeClose. A later clean close
    /// then leaves cancelled as it is instead of forcing it back to true.
    /// </summary>
    private bool saved;

    #endregion

    #region Overrides

    /// <summary>
    /// Initialize the form.
    /// </summary>
    private void Initialize()
    {
        // Outside the designer, an 8.25-point theme font is applied here. OnLoad later replaces it
        // with a pixel-sized font at the theme's default size.
        if (!IDE.DesignMode)
        {
            Font = new DeviceIndependentFont(MetroTheme.Fontname, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 1);
        }
        // The working temp folder is created before any conversion, import or save can run.
        AudioConversion.CreateWorkingTempFolder();
        Icon = ZaldarenApplication.AppIcon;
        base.AutoScaleMode = AutoScaleMode.None;
        propertieschange = DoFilePropertiesChange;
        selectionchange = DoSelectionChange;
        // Replaces the RibbonRenderer instance that InitializeComponent assigned with one created
        // by the manager itself.
        ribbonManager.Renderer = ribbonManager.CreateRibbonRenderer();
        // The Tools chunk (holding the Options button) and the application menu's Options button
        // are both hidden. Options stays reachable only through handlers that are still wired.
        ribbonChunkTools.Visible = false;
        applicationMenu.OptionsButtonVisible = false;
        // editor is still null at this point in the constructor, so this call returns at once.
        // Real layout happens later in OnSizeChanged, ribbon_SizeChanged and the load path.
        UpdateEditorSize();
        SetImeMode();
        SetTheme();
        // Overrides the ShowApplicationMenu value of true that InitializeComponent set on the
        // ribbon.
        Ribbon.ShowApplicationMenu = false;
    }

    private void SetTheme()
    {
        controlspanel.ForeColor = MetroTheme.ColorTable.WindowColor;
    }

    private void SetImeMode()
    {
        ImeMode = ImeMode.NoControl;
    }

    /// <summary>
    /// Uses the caller's editor or a new one. It places the editor just below the ribbon, gives it
    /// the form's context menu, marker images and tooltip provider, and adds it to Controls. While
    /// the editor is a child, WinForms would dispose it along with the form, which Dispose prevents
    /// for a caller-supplied editor by detaching it first.
    /// </summary>
    private void InitializeEditor(Editor editorParameter)
    {
        editor = editorParameter ?? new Editor();
        editor.Location = new System.Drawing.Point(0, Ribbon.Height);
        editor.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
        editor.DiamondMarker = Resources.GetImage("DiamondMarker.png");
        editor.ContextMenuStrip = contextMenuStrip;
        editor.PlayHeadGripper = null;
        editor.SlideMarker = Resources.GetImage("SlideMarker.png");
        editor.ToolTipProvider = ZaldarenApplication.ToolTipProvider;
        Controls.Add(editor);
        // Gives the editor keyboard focus when the form opens. OnKeyUp checks editor.Focused to
        // decide whether to forward keys.
        ActiveControl = editor;
    }

    /// <summary>
    /// base.OnLoad raises the Load event, so AudioEditorFormLoad runs before the pixel-sized font
    /// below is applied. AssignFonts is called again so the status bar, application menu, toolbar
    /// and slide panel pick up the new fonts.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        Font = new DeviceIndependentFont(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel, 1);
        AssignFonts();
    }

    /// <summary>
    /// Binds the transport buttons to editor and gives each its action. Record gets an action but
    /// no Editor reference, and all four buttons also have Click handlers wired in
    /// AssignThreeStateButtonEvents.
    /// </summary>
    protected void AssignThreeStateButtons()
    {
        buttonPause.Location = buttonPlay.Location;
        buttonPause.Visible = false;
        buttonPlay.Editor = editor;
        buttonPlay.Action = ThreeStateButtonAction.Play;
        buttonPause.Editor = editor;
        buttonPause.Action = ThreeStateButtonAction.Pause;
        buttonStop.Editor = editor;
        buttonStop.Action = ThreeStateButtonAction.Stop;
        buttonRecord.Action = ThreeStateButtonAction.Record;
    }

    /// <summary>
    /// Copies the ribbon font to the status bar, application menu and quick access toolbar, and the
    /// form font to the slide panel. It is called from the constructor and again from OnLoad after
    /// the font changes.
    /// </summary>
    private void AssignFonts()
    {
        statusBar.Font = Ribbon.Font;
        applicationMenu.Font = Ribbon.Font;
        quickAccessToolBar1.Font = Ribbon.Font;
        this.panelAudioEditorSlides.Font = this.Font;
        applicationMenu.DisplayAreaVisible = false;
    }

    /// <summary>
    /// Write-only property. It puts one image on both multiple-import items, the one in the ribbon
    /// popup and the one in menuImport.
    /// </summary>
    public Image ImportMulti
    {
        set
        {
            this.menuItemApMultipleImport.Image = value;
            this.menuItemImportMulti.Image = value;
        }
    }

    /// <summary>
    /// Write-only property. It puts one image on both single-file import items, in the ribbon popup
    /// and in menuImport.
    /// </summary>
    public Image ImportSingle
    {
        set
        {
            this.menuItemApSingleImport.Image = value;
            this.menuItemImportSingle.Image = value;
        }
    }

    /// <summary>
    /// Unsubscribes every handler before tearing anything down. It then either disposes the owned
    /// editor or detaches a borrowed one, and finally disposes tooltips and designer components.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Runs first, while editor is still set, because the release methods dereference
            // editor and every control they unsubscribe from.
            ReleaseCommands();
            // Tells the editor whether disposing should also remove its working file. That happens
            // only for an editor this form created.
            editor.DisposeWorkingFile = this.internaleditor;
            if (this.internaleditor)
            {
                editor.Dispose();
                editor = null;
            }
            else
            {
                // Clearing Parent removes a caller-supplied editor from Controls, so base.Dispose,
                // which disposes child controls, leaves it alive for the caller of Edit(Editor,
                // ...).
                editor.Parent = null;
            }
            if (toolTips != null)
            {
                toolTips.Dispose();
                toolTips = null;
            }
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// False once Dispose has released an owned editor. WndProc and the closing code test it
    /// because window messages and closing can still arrive at that point.
    /// </summary>
    private bool IsEditorValid
    {
        get
        {
            return editor != null;
        }
    }

    protected override void WndProc(ref Message m)
    {
        switch ((Messages)m.Msg)
        {
            // For a non-client right-click with wParam 2, the system menu is requested explicitly
            // with the click's LParam coordinates, and the message is marked handled.
            case Messages.WM_NCRBUTTONDOWN:
                if (m.WParam == new IntPtr(2))
                {
                    user32.SendMessage(new HandleRef(this, Handle), Messages.WM_POPUPSYSTEMMENU, System.IntPtr.Zero, m.LParam);
                    m.Result = IntPtr.Zero;
                }
                // Every WM_NCRBUTTONDOWN returns here, whatever its wParam, so base.WndProc never
                // sees non-client right-clicks.
                return;
            // Size and sizing messages tell the editor that resizing has begun, and they still
            // reach base.WndProc through the break.
            case Messages.WM_SIZE:
            case Messages.WM_SIZING:
                if (IsEditorValid)
                {
                    editor.StartSizing();
                }
                break;
            // The end of a move or size loop tells the editor that sizing has finished. It pairs
            // with the StartSizing call above.
            case Messages.WM_EXITSIZEMOVE:
                if (IsEditorValid)
                {
                    editor.EndSizing();
                }
                break;
        }
        base.WndProc(ref m);
    }

    /// <summary>
    /// Zero when there is no editor. Otherwise it is the editor's PptHandle.
    /// mainMenuItemSaveAndClose_Activate uses zero versus non-zero to choose between buttonOkClick
    /// and ButtonOkClickClose.
    /// </summary>
    public IntPtr PptHandle
    {
        get
        {
            if (editor == null)
            {
                return IntPtr.Zero;
            }
            return editor.PptHandle;
        }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        UpdateEditorSize();
    }
    #endregion

    #region Private Methods
    #region ContextMenu
    /// <summary>
    /// Rebuilds the context menu from scratch every time it opens. It mirrors the current ribbon
    /// buttons, so the entries always share the ribbon's enabled state and handlers.
    /// </summary>
    private void ContextMenuStripOpening(object sender, EventArgs e)
    {
        // Refreshes the ribbon buttons' Enabled values first, because AddContextMenuItem copies
        // Enabled at the moment each entry is created.
        UpdateMenusAndButtons();
        contextMenuStrip.Items.Clear();
        AddContextMenuItem(buttonribbonCut, StockResources.GetImage(StockImages.Cut));
        AddContextMenuItem(buttonribbonCopy, StockResources.GetImage(StockImages.Copy));
        AddContextMenuItem(buttonribbonPaste, StockResources.GetImage(StockImages.Paste));
        contextMenuStrip.Items.Add(new ToolStripSeparator());
        AddContextMenuItem(this.buttonPlay, StockResources.GetImage(StockImages.PlaySound));
        contextMenuStrip.Items.Add(new ToolStripSeparator());
        // The next-slide and next-animation entries appear only when timing is visible, the same
        // rule that shows ribbonChunkTiming.
        if (editor.TimingVisible)
        {
            AddContextMenuItem(this.buttonStartNextSlide, null);
            AddContextMenuItem(this.buttonStartNextAnim, null);
            contextMenuStrip.Items.Add(new ToolStripSeparator());
        }
        // With a selection, the menu offers Delete, Crop (only when timing is hidden) and Silence,
        // labelled as silencing the selection. With no selection, only Silence remains, labelled
        // as inserting silence.
        if (editor.SelectionLength > 0)
        {
            AddContextMenuItem(buttonribbonDelete, StockResources.GetImage(StockImages.Delete16x16));
            if (!editor.TimingVisible)
            {
                AddContextMenuItem(buttonribbonCrop, null);
            }
            AddContextMenuItem(buttonribbonSilence, null, Resources.SilenceSelection);
        }
        else
        {
            AddContextMenuItem(buttonribbonSilence, null, Resources.InsertSilence);
        }
    }

    /// <summary>
    /// Overload without a text override. The empty string makes the other overload use the source
    /// button's own text.
    /// </summary>
    private void AddContextMenuItem(object buddy, Image img)
    {
        AddContextMenuItem(buddy, img, string.Empty);
    }

    /// <summary>
    /// Creates one CommandContextMenuStripItem that mirrors a ribbon or three-state button. The
    /// source object is stored in Tag so MenuItemClick can route the click back to it.
    /// </summary>
    private void AddContextMenuItem(object buddy, Image img, string textOverride)
    {
        bool enabled = true;
        string text = string.Empty;
        // Any other buddy type keeps enabled as true and text as empty, so the entry shows
        // textOverride or nothing.
        switch (buddy)
        {
            // A ribbon button supplies its Text, while a ThreeStateButton has no caption and
            // supplies its Tooltip instead. For example, the Play entry shows
            // Resources.TooltipPlay, which AssignButtonsToolTips set.
            case AudioRibbonButton button:
                enabled = button.Enabled;
                text = button.Text;
                break;
            case ThreeStateButton stateButton:
                enabled = stateButton.Enabled;
                text = stateButton.Tooltip;
                break;
        }
        contextMenuStrip.Items.Add(new CommandContextMenuStripItem(MenuItemClick)
        {
            Enabled = enabled,
            Image = img,
            Tag = buddy,
            Text = textOverride.Length == 0 ? text : textOverride
        });
    }

    /// <summary>
    /// Routes a context-menu click to the button kept in Tag. Items without a
    /// CommandContextMenuStripItem sender or without a Tag are ignored.
    /// </summary>
    private void MenuItemClick(object sender, EventArgs e)
    {
        if (!(sender is CommandContextMenuStripItem item) || item.Tag == null)
        {
            return;
        }
        if (item.Tag is AudioRibbonButton button)
        {
            // ActivateDirect with ContextMenuActivateArgs runs the same handler as the ribbon. The
            // handlers test for this argument type to log "ContextMenu.*" instead of "Toolbar.*".
            button.ActivateDirect(new ContextMenuActivateArgs());
        }
        else if (item.Tag == this.buttonPlay)
        {
            // Play is handled here directly instead of through buttonPlay's Click handler, so it
            // logs its own name. The Play/Pause visibility is then left to editor_OnStatusChange.
            LogCommand("ContextMenu.Play");
            editor.TogglePlayPause();
        }
        else if (item.Tag is ThreeStateButton threeStateButton)
        {
            // The remaining three-state buttons raise their normal Click, which reaches the
            // handlers wired in AssignThreeStateButtonEvents.
            threeStateButton.PerformClick();
        }
    }

    /// <summary>
    /// Marker type only: its presence in an Activate call lets the edit handlers tell context-menu
    /// use from ribbon use.
    /// </summary>
    private sealed class ContextMenuActivateArgs : ActivateEventArgs
    {
        public ContextMenuActivateArgs() : base(false) { }
    }
    #endregion
    #region Startup
    /// <summary>
    /// Creates and configures all child controls and ribbon items, taking most settings from the
    /// form's resource manager. Text, images, tooltips and events are assigned afterwards by the
    /// constructor. Layout is suspended on the control panel, ribbon and form while the items are
    /// built, and resumed at the end with one PerformLayout.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioEditorForm));
        Zaldaren.Ribbon.Rendering.RibbonRenderer ribbonRenderer1 = new Zaldaren.Ribbon.Rendering.RibbonRenderer();
        contextMenuStrip = new CommandContextMenuStrip();
        ribbonManager = new RibbonManager(components);
        statusBar = new RibbonStatusBar();
        statusBarStrip2 = new StatusBarStrip();
        sliderZoom = new RibbonSlider();
        statusBarStrip1 = new StatusBarStrip();
        labelribbonStatus = new Label();
        menuExport = new Menu();
        menuItemExportAsWav = new MenuItem();
        menuItemExportAsMp3 = new MenuItem();
        menuImport = new Menu();
        menuItemImportSingle = new MenuItem();
        menuItemImportMulti = new MenuItem();
        controlspanel = new AudioControlButtonsPanel();
        buttonPause = new ThreeStateButton();
        buttonStop = new ThreeStateButton();
        buttonRecord = new ThreeStateButton();
        buttonPlay = new ThreeStateButton();
        panelAudioEditorSlides = new AudioEditorSlidesPanel();
        ribbonChunkClose = new AudioRibbonChunk();
        buttonribbonSaveAndClose = new AudioRibbonButton();
        ribbonChunkClipboard = new AudioRibbonChunk();
        buttonribbonCut = new AudioRibbonButton();
        buttonribbonCopy = new AudioRibbonButton();
        buttonribbonPaste = new AudioRibbonButton();
        ribbonChunkEdit = new AudioRibbonChunk();
        buttonribbonImport = new AudioRibbonButton();
        buttonribbonApImport = new AudioRibbonButton();
        popup1 = new Zaldaren.Ribbon.Items.Menuing.Popup();
        menu1 = new Menu();
        menuItemApSingleImport = new MenuItem();
        menuItemApMultipleImport = new MenuItem();
        buttonribbonDelete = new AudioRibbonButton();
        buttonribbonCrop = new AudioRibbonButton();
        ribbonChunkTiming = new AudioRibbonChunk();
        buttonStartNextSlide = new AudioRibbonButton();
        buttonStartNextAnim = new AudioRibbonButton();
        ribbonChunkVolume = new AudioRibbonChunk();
        buttonribbonSilence = new AudioRibbonButton();
        buttonribbonNormalize = new AudioRibbonButton();
        buttonribbonVolume = new AudioRibbonButton();
        ribbonChunkView = new AudioRibbonChunk();
        buttonribbonShowAll = new AudioRibbonButton();
        buttonribbonZoomSelection = new AudioRibbonButton();
        ribbonChunkTools = new AudioRibbonChunk();
        buttonribbonOptions = new AudioRibbonButton();
        this.Ribbon = new Zaldaren.Windows.Forms.Ribbon.CustomRibbon();
        ribbonTabHome = new RibbonTab(Ribbon);
        applicationMenu = new ApplicationMenu();
        mainMenuItemSaveAndClose = new MainMenuItem();
        mainMenuItemClose = new MainMenuItem();
        mainMenuItemImport = new MainMenuItem();
        mainMenuItemApImport = new MainMenuItem();
        mainMenuItemExport = new MainMenuItem();
        quickAccessToolBar1 = new QuickAccessToolBar();
        buttonribbonUndo = new AudioRibbonButton();
        buttonribbonRedo = new AudioRibbonButton();
        controlspanel.SuspendLayout();
        Ribbon.SuspendLayout();
        SuspendLayout();
        // 
        // contextMenu
        // 
        resources.ApplyResources(this.contextMenuStrip, "contextMenu");
        // 
        // ribbonManager
        // 
        this.ribbonManager.OwnerForm = this;
        this.ribbonManager.Renderer = ribbonRenderer1;
        // 
        // statusBar
        // 
        resources.ApplyResources(this.statusBar, "statusBar");
        this.statusBar.ExtendedStrip = this.statusBarStrip2;
        this.statusBar.MainStrip = this.statusBarStrip1;
        this.statusBar.Manager = this.ribbonManager;
        this.statusBar.Name = "statusBar";
        // 
        // statusBarStrip2
        // 
        this.statusBarStrip2.DrawSeparators = false;
        this.statusBarStrip2.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.sliderZoom});
        this.statusBarStrip2.ItemSpacing = 4;
        // 
        // sliderZoom
        // 
        resources.ApplyResources(this.sliderZoom, "sliderZoom");
        this.sliderZoom.Minimum = 1;
        this.sliderZoom.Value = 1;
        // 
        // statusBarStrip1
        // 
        this.statusBarStrip1.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.labelribbonStatus});
        // 
        // menuExport
        // 
        this.menuExport.DrawMargin = false;
        this.menuExport.ItemJustification = Zaldaren.Ribbon.ItemJustification.Near;
        this.menuExport.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.menuItemExportAsWav,
            this.menuItemExportAsMp3});
        // 
        // menuImport
        // 
        this.menuImport.DrawMargin = false;
        this.menuImport.ItemJustification = Zaldaren.Ribbon.ItemJustification.Near;
        this.menuImport.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.menuItemImportSingle,
            this.menuItemImportMulti});
        // 
        // controlspanel
        // 
        resources.ApplyResources(controlspanel, "controlspanel");
        controlspanel.BackColor = System.Drawing.Color.FromArgb(228, 228, 228);
        this.controlspanel.Controls.Add(this.buttonPause);
        this.controlspanel.Controls.Add(this.buttonStop);
        this.controlspanel.Controls.Add(this.buttonRecord);
        this.controlspanel.Controls.Add(this.buttonPlay);
        controlspanel.CurrentPosition = "0.00";
        controlspanel.ForeColor = System.Drawing.Color.FromArgb(228, 228, 228);
        controlspanel.HasAudioSlides = false;
        controlspanel.Name = "controlspanel";
        controlspanel.SelectionEnd = "0.00";
        controlspanel.SelectionLength = "0.00";
        controlspanel.SelectionStart = "0.00";
        controlspanel.SlideDuration = "0.00";
        controlspanel.TabStop = true;
        controlspanel.Totalduration = "0.00";
        // 
        // buttonPause
        // 
        resources.ApplyResources(this.buttonPause, "buttonPause");
        this.buttonPause.Action = ThreeStateButtonAction.None;
        this.buttonPause.BackColor = System.Drawing.Color.Transparent;
        this.buttonPause.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonPause.Down = false;
        this.buttonPause.Editor = null;
        this.buttonPause.Name = "buttonPause";
        this.buttonPause.StateCount = 3;
        this.buttonPause.TabStop = true;
        this.buttonPause.Tooltip = "";
        this.buttonPause.UseImage2 = true;
        // 
        // buttonStop
        // 
        resources.ApplyResources(this.buttonStop, "buttonStop");
        this.buttonStop.Action = ThreeStateButtonAction.None;
        this.buttonStop.BackColor = System.Drawing.Color.Transparent;
        this.buttonStop.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonStop.Down = false;
        this.buttonStop.Editor = null;
        this.buttonStop.Name = "buttonStop";
        this.buttonStop.StateCount = 3;
        this.buttonStop.TabStop = true;
        this.buttonStop.Tooltip = "";
        this.buttonStop.UseImage2 = false;
        // 
        // buttonRecord
        // 
        resources.ApplyResources(this.buttonRecord, "buttonRecord");
        this.buttonRecord.Action = ThreeStateButtonAction.None;
        this.buttonRecord.BackColor = System.Drawing.Color.Transparent;
        this.buttonRecord.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonRecord.Down = false;
        this.buttonRecord.Editor = null;
        this.buttonRecord.Name = "buttonRecord";
        this.buttonRecord.StateCount = 3;
        this.buttonRecord.TabStop = true;
        this.buttonRecord.Tooltip = "";
        this.buttonRecord.UseImage2 = false;
        // 
        // buttonPlay
        // 
        resources.ApplyResources(this.buttonPlay, "buttonPlay");
        this.buttonPlay.Action = ThreeStateButtonAction.None;
        this.buttonPlay.BackColor = System.Drawing.Color.Transparent;
        this.buttonPlay.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonPlay.Down = false;
        this.buttonPlay.Editor = null;
        this.buttonPlay.Name = "buttonPlay";
        this.buttonPlay.StateCount = 3;
        this.buttonPlay.TabStop = true;
        this.buttonPlay.Tooltip = "";
        this.buttonPlay.UseImage2 = false;
        // 
        // panelAudioEditorSlides
        // 
        resources.ApplyResources(this.panelAudioEditorSlides, "panelAudioEditorSlides");
        this.panelAudioEditorSlides.BackColor = System.Drawing.Color.FromArgb(228, 232, 239);
        this.panelAudioEditorSlides.Name = "panelAudioEditorSlides";
        this.panelAudioEditorSlides.Slides = null;
        // 
        // ribbonTabHome
        // 
        resources.ApplyResources(this.ribbonTabHome, "ribbonTabHome");
        this.ribbonTabHome.BackColor = System.Drawing.Color.FromArgb(234, 237, 243);
        this.ribbonTabHome.Chunks.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.ribbonChunkClose,
            this.ribbonChunkClipboard,
            this.ribbonChunkEdit,
            this.ribbonChunkTiming,
            this.ribbonChunkVolume,
            this.ribbonChunkView,
            this.ribbonChunkTools});
        this.ribbonTabHome.Manager = this.ribbonManager;
        this.ribbonTabHome.Name = "ribbonTabHome";
        // 
        // ribbonChunkClose
        // 
        this.ribbonChunkClose.Collapsed = false;
        this.ribbonChunkClose.Command = null;
        this.ribbonChunkClose.FullSize = new System.Drawing.Size(47, 90);
        this.ribbonChunkClose.FurtherOptions = false;
        this.ribbonChunkClose.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonribbonSaveAndClose});
        // 
        // buttonribbonSaveAndClose
        // 
        resources.ApplyResources(this.buttonribbonSaveAndClose, "buttonribbonSaveAndClose");
        this.buttonribbonSaveAndClose.Collapsed = false;
        this.buttonribbonSaveAndClose.DropDownStyle = DropDownStyle.None;
        this.buttonribbonSaveAndClose.TextContentRelation = TextContentRelation.Vertical;
        // 
        // ribbonChunkClipboard
        // 
        this.ribbonChunkClipboard.Collapsed = false;
        this.ribbonChunkClipboard.Command = null;
        this.ribbonChunkClipboard.FullSize = new System.Drawing.Size(33, 83);
        this.ribbonChunkClipboard.FurtherOptions = false;
        this.ribbonChunkClipboard.ItemJustification = Zaldaren.Ribbon.ItemJustification.Near;
        this.ribbonChunkClipboard.Padding = new Zaldaren.Ribbon.WidgetEdges(10, 5, 10, 5);
        this.ribbonChunkClipboard.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonribbonCut,
            this.buttonribbonCopy,
            this.buttonribbonPaste});
        this.ribbonChunkClipboard.ItemSpacing = 0;
        this.ribbonChunkClipboard.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
        // 
        // buttonribbonCut
        // 
        resources.ApplyResources(this.buttonribbonCut, "buttonribbonCut");
        this.buttonribbonCut.Collapsed = false;
        this.buttonribbonCut.Stretch = true;
        // 
        // buttonribbonCopy
        // 
        resources.ApplyResources(this.buttonribbonCopy, "buttonribbonCopy");
        this.buttonribbonCopy.Collapsed = false;
        this.buttonribbonCopy.Stretch = true;
        // 
        // buttonribbonPaste
        // 
        resources.ApplyResources(this.buttonribbonPaste, "buttonribbonPaste");
        this.buttonribbonPaste.Collapsed = false;
        this.buttonribbonPaste.Stretch = true;
        // 
        // ribbonChunkEdit
        // 
        this.ribbonChunkEdit.Collapsed = false;
        this.ribbonChunkEdit.Command = null;
        this.ribbonChunkEdit.FullSize = new System.Drawing.Size(185, 90);
        this.ribbonChunkEdit.FurtherOptions = false;
        this.ribbonChunkEdit.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonribbonImport,
            this.buttonribbonApImport,
            this.buttonribbonDelete,
            this.buttonribbonCrop});
        // 
        // buttonribbonImport
        // 
        resources.ApplyResources(this.buttonribbonImport, "buttonribbonImport");
        this.buttonribbonImport.Collapsed = false;
        this.buttonribbonImport.TextContentRelation = TextContentRelation.Vertical;
        // 
        // buttonribbonApImport
        // 
        resources.ApplyResources(this.buttonribbonApImport, "buttonribbonApImport");
        this.buttonribbonApImport.Collapsed = false;
        this.buttonribbonApImport.PopupWidget = popup1;
        this.buttonribbonApImport.Stretch = true;
        this.buttonribbonApImport.TextContentRelation = TextContentRelation.Vertical;
        // 
        // popup1
        // 
        this.popup1.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.menu1});
        // 
        // menu1
        // 
        this.menu1.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.menuItemApSingleImport,
            this.menuItemApMultipleImport});
        // 
        // menuItemApSingleImport
        // 
        resources.ApplyResources(this.menuItemApSingleImport, "menuItemApSingleImport");
        // 
        // menuItemApMultipleImport
        // 
        resources.ApplyResources(this.menuItemApMultipleImport, "menuItemApMultipleImport");
        // 
        // buttonribbonDelete
        // 
        resources.ApplyResources(this.buttonribbonDelete, "buttonribbonDelete");
        this.buttonribbonDelete.Collapsed = false;
        this.buttonribbonDelete.TextContentRelation = TextContentRelation.Vertical;
        // 
        // buttonribbonCrop
        // 
        resources.ApplyResources(this.buttonribbonCrop, "buttonribbonCrop");
        this.buttonribbonCrop.Collapsed = false;
        this.buttonribbonCrop.TextContentRelation = TextContentRelation.Vertical;
        this.buttonribbonCrop.Visible = false;
        // 
        // ribbonChunkTiming
        // 
        this.ribbonChunkTiming.Collapsed = false;
        this.ribbonChunkTiming.Command = null;
        this.ribbonChunkTiming.FullSize = new System.Drawing.Size(31, 70);
        this.ribbonChunkTiming.FurtherOptions = false;
        this.ribbonChunkTiming.ItemJustification = Zaldaren.Ribbon.ItemJustification.Near;
        this.ribbonChunkTiming.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonStartNextSlide,
            this.buttonStartNextAnim});
        this.ribbonChunkTiming.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
        // 
        // buttonStartNextSlide
        // 
        resources.ApplyResources(this.buttonStartNextSlide, "buttonStartNextSlide");
        this.buttonStartNextSlide.Collapsed = false;
        // 
        // buttonStartNextAnim
        // 
        resources.ApplyResources(this.buttonStartNextAnim, "buttonStartNextAnim");
        this.buttonStartNextAnim.Collapsed = false;
        // 
        // ribbonChunkVolume
        // 
        this.ribbonChunkVolume.Collapsed = false;
        this.ribbonChunkVolume.Command = null;
        this.ribbonChunkVolume.FullSize = new System.Drawing.Size(131, 90);
        this.ribbonChunkVolume.FurtherOptions = false;
        this.ribbonChunkVolume.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonribbonSilence,
            this.buttonribbonNormalize,
            this.buttonribbonVolume});
        // 
        // buttonribbonSilence
        // 
        resources.ApplyResources(this.buttonribbonSilence, "buttonribbonSilence");
        this.buttonribbonSilence.Collapsed = false;
        this.buttonribbonSilence.TextContentRelation = TextContentRelation.Vertical;
        // 
        // buttonribbonNormalize
        // 
        resources.ApplyResources(this.buttonribbonNormalize, "buttonribbonNormalize");
        this.buttonribbonNormalize.Collapsed = false;
        this.buttonribbonNormalize.TextContentRelation = TextContentRelation.Vertical;
        this.buttonribbonNormalize.Visible = false;
        // 
        // buttonribbonVolume
        // 
        resources.ApplyResources(this.buttonribbonVolume, "buttonribbonVolume");
        this.buttonribbonVolume.Collapsed = false;
        this.buttonribbonVolume.TextContentRelation = TextContentRelation.Vertical;
        // 
        // ribbonChunkView
        // 
        this.ribbonChunkView.Collapsed = false;
        this.ribbonChunkView.Command = null;
        this.ribbonChunkView.FullSize = new System.Drawing.Size(86, 90);
        this.ribbonChunkView.FurtherOptions = false;
        this.ribbonChunkView.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonribbonShowAll,
            this.buttonribbonZoomSelection});
        // 
        // buttonribbonShowAll
        // 
        resources.ApplyResources(this.buttonribbonShowAll, "buttonribbonShowAll");
        this.buttonribbonShowAll.Collapsed = false;
        this.buttonribbonShowAll.DropDownStyle = DropDownStyle.None;
        this.buttonribbonShowAll.TextContentRelation = TextContentRelation.Vertical;
        // 
        // buttonribbonZoomSelection
        // 
        resources.ApplyResources(this.buttonribbonZoomSelection, "buttonribbonZoomSelection");
        this.buttonribbonZoomSelection.Collapsed = false;
        this.buttonribbonZoomSelection.DropDownStyle = DropDownStyle.None;
        this.buttonribbonZoomSelection.Padding = new Zaldaren.Ribbon.WidgetEdges(0, 2, 0, 2);
        this.buttonribbonZoomSelection.TextContentRelation = TextContentRelation.Vertical;
        // 
        // ribbonChunkTools
        // 
        this.ribbonChunkTools.Collapsed = false;
        this.ribbonChunkTools.Command = null;
        this.ribbonChunkTools.FullSize = new System.Drawing.Size(46, 90);
        this.ribbonChunkTools.FurtherOptions = false;
        this.ribbonChunkTools.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonribbonOptions});
        // 
        // buttonribbonOptions
        // 
        resources.ApplyResources(this.buttonribbonOptions, "buttonribbonOptions");
        this.buttonribbonOptions.Collapsed = false;
        this.buttonribbonOptions.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 3, 2);
        this.buttonribbonOptions.TextContentRelation = TextContentRelation.Vertical;
        // 
        // Ribbon
        // 
        resources.ApplyResources(this.Ribbon, "ribbon");
        this.Ribbon.ApplicationMenu = applicationMenu;
        this.Ribbon.BackColor = System.Drawing.Color.FromArgb(234, 237, 243);
        this.Ribbon.Controls.Add(this.ribbonTabHome);
        this.Ribbon.Manager = this.ribbonManager;
        this.Ribbon.Name = "Ribbon";
        this.Ribbon.ShowApplicationMenu = true;
        this.Ribbon.ShowTabs = true;
        this.Ribbon.ToolBar = quickAccessToolBar1;
        // 
        // applicationMenu
        // 
        applicationMenu.CenterLayout = true;
        this.applicationMenu.DisplayAreaVisible = false;
        this.applicationMenu.DisplayAreaWidth = 200;
        this.applicationMenu.ExitButtonVisible = false;
        this.applicationMenu.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.mainMenuItemSaveAndClose,
            this.mainMenuItemClose,
            this.mainMenuItemImport,
            this.mainMenuItemApImport,
            this.mainMenuItemExport});
        this.applicationMenu.MinimumViewportSize = new System.Drawing.Size(200, 20);
        this.applicationMenu.PopupAnimation = PopupAnimation.System;
        this.applicationMenu.Stretch = true;
        this.applicationMenu.TabStop = true;
        // 
        // mainMenuItemSaveAndClose
        // 
        resources.ApplyResources(this.mainMenuItemSaveAndClose, "mainMenuItemSaveAndClose");
        this.mainMenuItemSaveAndClose.GroupName = "Close";
        // 
        // mainMenuItemClose
        // 
        resources.ApplyResources(this.mainMenuItemClose, "mainMenuItemClose");
        this.mainMenuItemClose.GroupName = "Close";
        // 
        // mainMenuItemImport
        // 
        resources.ApplyResources(this.mainMenuItemImport, "mainMenuItemImport");
        this.mainMenuItemImport.Padding = new Zaldaren.Ribbon.WidgetEdges(40, 5, 120, 5);
        this.mainMenuItemImport.Stretch = true;
        this.mainMenuItemImport.GroupName = "Import";
        // 
        // mainMenuItemApImport
        // 
        resources.ApplyResources(this.mainMenuItemApImport, "mainMenuItemApImport");
        this.mainMenuItemApImport.GroupName = "Import";
        // 
        // mainMenuItemExport
        // 
        resources.ApplyResources(this.mainMenuItemExport, "mainMenuItemExport");
        this.mainMenuItemExport.Padding = new Zaldaren.Ribbon.WidgetEdges(40, 5, 10, 5);
        this.mainMenuItemExport.Stretch = true;
        this.mainMenuItemExport.GroupName = "Import";
        // 
        // quickAccessToolBar1
        // 
        this.quickAccessToolBar1.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonribbonUndo,
            this.buttonribbonRedo});
        this.buttonribbonUndo.Collapsed = false;
        this.buttonribbonRedo.Collapsed = false;
        // 
        // AudioEditorForm
        // 
        resources.ApplyResources(this, "$this");
        BackColor = System.Drawing.Color.FromArgb(228, 232, 240);
        Controls.Add(controlspanel);
        Controls.Add(this.panelAudioEditorSlides);
        Controls.Add(this.Ribbon);
        Controls.Add(this.statusBar);
        this.ForeColor = System.Drawing.Color.FromArgb(208, 212, 221);
        KeyPreview = true;
        MinimizeBox = false;
        Name = "AudioEditorForm";
        ShowInTaskbar = false;
        controlspanel.ResumeLayout(false);
        this.Ribbon.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
    #region Images
    /// <summary>
    /// Stock images come from StockResources, and the audio-specific ones come from this assembly's
    /// Resources by file name. Both ribbon import buttons and both application-menu import items
    /// use the same Import image.
    /// </summary>
    private void AssignImages()
    {
        applicationMenu.ExitButtonImage = StockResources.GetSharedImage(StockImages.Exit);
        applicationMenu.OptionsButtonImage = StockResources.GetSharedImage(StockImages.Options);
        buttonribbonUndo.Image = StockResources.GetSharedImage(StockImages.Undo16x16);
        buttonribbonRedo.Image = StockResources.GetSharedImage(StockImages.Redo16x16);
        buttonribbonSaveAndClose.Image = StockResources.GetSharedImage(StockImages.SaveAndClose);
        buttonribbonCut.Image = StockResources.GetSharedImage(StockImages.Cut);
        buttonribbonCopy.Image = StockResources.GetSharedImage(StockImages.Copy);
        buttonribbonPaste.Image = StockResources.GetSharedImage(StockImages.Paste);
        buttonribbonImport.Image = Resources.GetImage("Import.png");
        buttonribbonApImport.Image = Resources.GetImage("Import.png");
        buttonribbonDelete.Image = Resources.GetImage("Delete.png");
        buttonribbonCrop.Image = Resources.GetImage("Crop.jpg");
        buttonStartNextAnim.Image = Resources.GetImage("StartNextAnimation.png");
        buttonStartNextSlide.Image = Resources.GetImage("StartNextSlide.png");
        buttonribbonSilence.Image = Resources.GetImage("Silence.png");
        buttonribbonNormalize.Image = Resources.GetImage("Normalize.png");
        buttonribbonVolume.Image = Resources.GetImage("Volume.png");
        buttonribbonShowAll.Image = Resources.GetImage("ShowAll.png");
        buttonribbonZoomSelection.Image = Resources.GetImage("ZoomSelection.png");
        buttonribbonOptions.Image = StockResources.GetSharedImage(StockImages.Options);
        menuItemExportAsWav.Image = Resources.GetImage("ExportAsWav.png");
        menuItemExportAsMp3.Image = Resources.GetImage("ExportAsMp3.png");
        buttonPause.Image = Resources.GetImage("Pause.png");
        buttonStop.Image = Resources.GetImage("Stop.png");
        buttonRecord.Image = Resources.GetImage("Record.png");
        buttonPlay.Image = Resources.GetImage("Play.png");
        mainMenuItemSaveAndClose.Image = StockResources.GetSharedImage(StockImages.SaveAndClose16x16);
        mainMenuItemClose.Image = StockResources.GetSharedImage(StockImages.Exit); 
        mainMenuItemImport.Image = Resources.GetImage("Import.png");
        mainMenuItemApImport.Image = Resources.GetImage("Import.png");
        mainMenuItemExport.Image = StockResources.GetSharedImage(StockImages.Save16x16);
        menuItemExportAsWav.Image = Resources.GetImage("ExportAsWav.png");
        menuItemExportAsMp3.Image = Resources.GetImage("ExportAsMp3.png");
    }
    #endregion

    #region Text
    /// <summary>
    /// Fills captions from localized resources after InitializeComponent. LoadAudioEditor
    /// overwrites some of these (export and import menu items) when slide items are loaded.
    /// </summary>
    private void AssignButtonsText()
    {
        sliderZoom.Text = Resources.SliderDefault;
        labelribbonStatus.Text = Resources.StatusbarReady;
        buttonribbonSaveAndClose.Text = Resources.SaveAndClose;
        buttonribbonCut.Text = Resources.ButtonCut;
        buttonribbonCopy.Text = Resources.ButtonCopy;
        buttonribbonPaste.Text = Resources.ButtonPaste;
        buttonribbonImport.Text = Resources.ButtonImport;
        buttonribbonApImport.Text = Resources.ButtonImport;
        buttonribbonDelete.Text = Resources.ButtonDelete;
        buttonribbonCrop.Text = Resources.ButtonCrop;
        buttonStartNextAnim.Text = Resources.ButtonStartNextAnimation;
        buttonStartNextSlide.Text = Resources.ButtonStartNextSlide;
        buttonribbonSilence.Text = Resources.ButtonSilence;
        buttonribbonNormalize.Text = Resources.ButtonNormalize;
        buttonribbonVolume.Text = Resources.ChunkVolume;
        buttonribbonShowAll.Text = Resources.ButtonShowAll;
        buttonribbonZoomSelection.Text = Resources.ButtonZoomSelection;
        buttonribbonOptions.Text = Resources.ButtonOptions;
        applicationMenu.ExitButtonText = Resources.ApplicationMenuButtonSaveAndClose;
        applicationMenu.OptionsButtonText = Resources.ApplicationMenuButtonOptions;
        applicationMenu.RecentDocumentsHeading = string.Empty;
        mainMenuItemSaveAndClose.Text = Resources.ApplicationMenuItemButtonSaveAndClose;
        mainMenuItemClose.Text = Resources.ApplicationMenuItemButtonClose;
        mainMenuItemImport.Text = Resources.ApplicationMenuItemButtonImport;
        mainMenuItemApImport.Text= Resources.ApplicationMenuItemButtonImport;
        mainMenuItemExport.Text = Resources.ApplicationMenuItemButtonExport;
        menuItemExportAsWav.Text= Resources.ApplicationMenuItemButtonExportAsWav;
        menuItemExportAsMp3.Text = Resources.ApplicationMenuItemButtonExportAsMp3;
        menuItemImportSingle.Text = Resources.MenuItemImportSingleFile;
        menuItemImportMulti.Text = Resources.MenuItemImportMultipleFiles;
    }

    private void AssignButtonsToolTips()
    {
        // Each ThreeStateButton's Tooltip also becomes its caption in the context menu, through
        // AddContextMenuItem.
        buttonRecord.Tooltip = Resources.TooltipRecord;
        buttonPlay.Tooltip = Resources.TooltipPlay;
        buttonPause.Tooltip = Resources.TooltipPause;
        buttonStop.Tooltip = Resources.TooltipStop;        
        // Only the ribbon's application button gets a SuperToolTip here. The ribbon buttons get
        // theirs in AssignRibbonButtonCommands and UpdateMenusAndButtons.
        Ribbon.ApplicationToolTip = new SuperToolTip(Resources.TooltipFile, Resources.TooltipFileExtended, null, true);
    }

    private void AssignRibbonChunkNames()
    {
        ribbonTabHome.Text = Resources.TabHome;
        ribbonChunkClose.Text = Resources.ChunkClose;
        ribbonChunkClipboard.Text = Resources.ChunkClipboard;
        ribbonChunkEdit.Text = Resources.ChunkEdit;
        ribbonChunkTiming.Text = Resources.ChunkTiming;
        ribbonChunkVolume.Text = Resources.ChunkVolume;
        ribbonChunkView.Text = Resources.ChunkView;
        ribbonChunkTools.Text = Resources.ChunkTools;
    }

    private void AssignMenuItemsText()
    {
        // These popup items share their resource strings with menuItemImportSingle and
        // menuItemImportMulti, which AssignButtonsText fills.
        this.menuItemApSingleImport.Text = Resources.MenuItemImportSingleFile;
        this.menuItemApMultipleImport.Text = Resources.MenuItemImportMultipleFiles;
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets FileToEdit.
    /// </summary>
    public string FileToEdit
    {
        // Read only in LoadAudioEditor, and only when AudioListItems is null and the file exists.
        // It is then opened directly into the working file.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets AudioListItems.
    /// </summary>
    public IList<AudioListItem> AudioListItems
    {
        // When non-null, the form works in slide mode: LoadAudioEditor builds one AudioSlide per
        // item, UpdateEditorSize shows the slide panel, and SaveBeforeClose saves through
        // SaveSlides.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets DestinationFolder.
    /// </summary>
    public string DestinationFolder
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets TempFolder.
    /// </summary>
    public string TempFolder
    {
        // Handed to the editor as ProjectTempFolder on load and used as the conversion folder.
        // InsertFile falls back to a fixed subfolder of the system temp path when it is null or
        // empty.
        get;
        set;
    }
    #endregion

    #region Duration
    /// <summary>
    /// Saves the whole working file through a FileStateInfo. The call blocks on the progress dialog
    /// until the worker finishes, so both the returned WAV path and Mp3Filename are final when
    /// read.
    /// </summary>
    private string SaveFile(string filename)
    {
        AudioEditorForm.FileStateInfo f = new AudioEditorForm.FileStateInfo(this.editor);
        try
        {
            string result = f.SaveFile(filename);
            this.savedmp3File = f.Mp3Filename;
            return result;
        }
        finally
        {
            // Disposing releases the progress form and any worker that FileStateInfo created. It
            // runs even if the save throws.
            f.Dispose();
        }

    }

    #endregion


    #region MultipleSlides
    /// <summary>
    /// Gets AudioListItem.
    /// </summary>
    /// <param name="idx">
    /// The idx.
    /// </param>
    /// <returns>
    /// The <see cref="AudioListItem"/>.
    /// </returns>
    private AudioListItem GetAudioListItem(int idx)
    {
        // Scans for a matching AudioListItem.Index, not a list position. It returns null for a
        // null or empty list, or when no item has that index.
        if (AudioListItems == null || AudioListItems.Count <= 0)
        {
            return null;
        }
        foreach (AudioListItem item in this.AudioListItems)
        {
            if (item.Index == idx)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Save slides.
    /// </summary>
    private void SaveSlides()
    {
        // Collects only the slides whose audio must be rewritten. Each key is the AudioListItem
        // that receives the converted file.
        Dictionary<AudioListItem, AudioSlide> slidestosave = new Dictionary<AudioListItem, AudioSlide>();
        AudioListItem item;
        foreach (AudioSlide slide in this.editor.AudioSlides)
        {
            item = GetAudioListItem(slide.Index);
            // A slide flagged ToClearAudio clears its list item first. The check below can still
            // queue it if its samples changed.
            if (slide.ToClearAudio)
            {
                item.Clear();
            }
            // A slide is queued when it is marked Changed or when its sample count differs from
            // OriginalSamplesCount. For example, trimming 1 s at 44100 Hz drops SamplesCount by
            // 44100 and queues it even if Changed is false.
            if (slide.Changed || slide.SamplesCount != slide.OriginalSamplesCount)
            {
                item.OriginalFileName = slide.OriginalAudioFilePath;                
                slidestosave.Add(item, slide);
            }
        }
        // Click markers and durations are rebuilt for every slide, not just the queued ones, once
        // conversion returns true.
        if (SaveAndConvertFilesToApMp3(slidestosave))
        {
            foreach (AudioSlide slide in this.editor.AudioSlides)
            {
                item = GetAudioListItem(slide.Index);
                // Existing click markers are discarded and recreated from the editor's
                // ObjectMarker markers that carry this slide's index.
                item.ClickMarkers.Clear();
                float startoffset = editor.SampleToSec(slide.StartSample);
                foreach (Marker marker in this.editor.Markers)
                {
                    if (marker.MarkerType == AudioMarkerType.ObjectMarker)
                    {
                        if (marker.SlideIndex == slide.Index)
                        {
                            // A marker's offset is its time minus the slide's start time, and it
                            // is stored in milliseconds. A slide starting at 10.0 s with a marker
                            // at 12.5 s gives 2.5 s, passed as 2500.
                            float markeroffset = this.editor.SampleToSec(marker.Sample) - startoffset;
                            item.AddClickMarker(marker.Name, markeroffset * 1000);
                        }
                    }
                }
                item.Duration = System.TimeSpan.FromSeconds(slide.CurrentDuration);
            }
            // Marks the result as not cancelled and sets DialogResult to OK. Setting it closes a
            // modal dialog, and AudioEditorForm_Closing then returns early because the result is
            // already OK.
            cancelled = false;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }

    /// <summary>
    /// Runs AudioProgress over the queued slides only when there are any, using the editor's
    /// working file and TempFolder. It returns true in every case, so SaveSlides always goes on to
    /// rebuild markers and durations.
    /// </summary>
    private bool SaveAndConvertFilesToApMp3(Dictionary<AudioListItem, AudioSlide> items)
    {
        if (items != null && items.Count > 0)
        {
            using (AudioProgress ap = new AudioProgress())
            {
                ap.SaveAndConvertFilesToApMp3(items, this.editor.WorkingFile, this.TempFolder);
            }
        }
        return true;
    }
    #endregion


    /// <summary>
    /// Builds a WAV name from the source file's base name in basepath, adding a counter until no
    /// file exists. For "talk.mp3" it tries "talk" plus the WAV extension, then "talk1", "talk2"
    /// and so on.
    /// </summary>
    private string CalcPCMFileName(string basepath, string basefilename)
    {
        int i = 0;
        string pcmFile = Path.Combine(basepath, Path.GetFileNameWithoutExtension(basefilename) + AudioDefaultsSettings.FileExtentionWav);
        while (File.Exists(pcmFile))
        {
            i++;
            pcmFile = Path.Combine(basepath, Path.GetFileNameWithoutExtension(basefilename) + string.Format("{0}{1}", i, AudioDefaultsSettings.FileExtentionWav));
        }
        return pcmFile;
    }


    #region Insert / Import
    /// <summary>
    /// Imports one file at the editor's chosen position. It converts the file to a PCM wave at the
    /// editor's sample rate, inserts it, and marks the slide that receives it as changed so
    /// SaveSlides rewrites it. An empty filename (a cancelled browse) does nothing beyond stopping
    /// playback.
    /// </summary>
    private void InsertFile(string filename, AudioAction action)
    {
        this.Stop();
        if (!string.IsNullOrEmpty(filename))
        {
            string tempfolder = string.IsNullOrEmpty(TempFolder) ? Path.Combine(Path.GetTempPath(), @"Zaldaren\AudioEditor") : TempFolder;
            List<AudioListItem> items = new List<AudioListItem>();
            // The file is wrapped in a one-item list because ConvertFilesToPcmWave works on lists.
            // The PCM target name comes from CalcPCMFileName, so it does not collide with an
            // existing file.
            AudioListItem item = new AudioListItem(0, string.Empty, filename, string.Empty, filename, string.Empty, string.Empty, new TimeSpan(1))
            {
                PcmWaveFileName = CalcPCMFileName(tempfolder, filename)
            };

            items.Add(item);
            // Any file at the target path is removed before conversion writes there.
            FileHelper.TryDelete(item.PcmWaveFileName);
            using (AudioProgress progress = new AudioProgress())
            {
                progress.ConvertFilesToPcmWave(items, (int)this.editor.SampleRate, tempfolder, AudioStatusType.Saving);
            }
            if (items.Count > 0)
            {
                // -1 is passed through when the editor has no insert-position dialog. With the
                // dialog, a non-empty selection sets the position without asking.
                long position = -1;
                if (editor.HasInsertPosDialog)
                {
                    if (editor.SelectionLength > 0)
                    {
                        // A SelectionStartSample of -1 means the value has to be computed, so
                        // GetSelectionStartSample is asked instead.
                        if (editor.SelectionStartSample == -1)
                        {
                            position = editor.GetSelectionStartSample();
                        }
                        else
                        {
                            position = editor.SelectionStartSample;
                        }
                    }
                    else if (editor.GetInsertFilePosLr(ref position) != AudioEditorLoadResult.Ok)
                    {
                        // A dialog result other than Ok abandons the import after conversion has
                        // already produced the PCM file.
                        return;
                    }
                }
                this.editor.InsertFileDirect(items[0].PcmWaveFileName, action, position);
                // Looks up the slide containing the insert position. Without a matching slide (for
                // example in single-file mode) there is no slide state to update, so the method
                // stops here.
                AudioSlide slide = this.editor.SlideFromSample(position);
                if (slide == null)
                {
                    return;
                }
                // Recording OriginalAudioFilePath and setting Changed makes SaveSlides queue this
                // slide and copy the path onto its list item.
                slide.OriginalAudioFilePath = items[0].OriginalFileName;
                slide.ToClearAudio = false;
                slide.Changed = true;
            }
        }
    }

    /// <summary>
    /// Opens the multi-slide import list over the current editor, AudioListItems and TempFolder,
    /// after stopping playback.
    /// </summary>
    private void MenuItemApMultipleImportActivate(object sender, EventArgs e)
    {
        this.editor.Stop();
        ImportMultiSlidesList.Show(this.editor, TempFolder, AudioListItems, this, TempFolder, true);
    }

    /// <summary>
    /// Shared Activate handler for both ribbon import buttons and both single-file import menu
    /// items. Every route is logged as "Toolbar.Import".
    /// </summary>
    private void InsertFile(object sender, EventArgs e)
    {
        LogCommand("Toolbar.Import");
        DoInsertFile();
    }

    /// <summary>
    /// BrowseForFile supplies the path. A cancelled browse presumably yields an empty string, which
    /// InsertFile treats as nothing to do.
    /// </summary>
    private void DoInsertFile()
    {
        Stop();
        InsertFile(AudioConversion.BrowseForFile(), AudioAction.Import);
    }
    #endregion

    #region Export
    /// <summary>
    /// Hands the whole working file to FileStateInfo.Export. That call blocks on the progress
    /// dialog until the export thread closes it, and the instance is disposed afterwards.
    /// </summary>
    private void Export(string filename, bool mp3, bool wav, bool forceAll)
    {
        FileStateInfo f = new FileStateInfo(this.editor);
        try
        {
            f.Export(filename, mp3, wav, forceAll);
        }
        finally
        {
            f.Dispose();
        }
    }

    /// <summary>
    /// Shared implementation for exporting all slides as either WAV or MP3 files.
    /// </summary>
    /// <param name="path">Destination folder.</param>
    /// <param name="exportAsMp3">When true exports .mp3 versions; otherwise .wav.</param>
    private void ExportSlides(string path, bool exportAsMp3)
    {
        // Same pattern as Export but per slide: FileStateInfo writes one file per AudioSlide into
        // path.
        FileStateInfo f = new FileStateInfo(editor);
        try
        {
            f.ExportSlides(path, exportAsMp3);
        }
        finally
        {
            f.Dispose();
        }
    }
    #endregion

    /// <summary>
    /// Dropped files are handed to FileStateInfo.Drop, which opens, inserts or appends them
    /// depending on whether the editor already has audio. AfterOpen(true) then runs once for the
    /// whole drop.
    /// </summary>
    private void EditorDragDrop(object sender, DragEventArgs e)
    {
        string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
        using (AudioEditorForm.FileStateInfo f = new AudioEditorForm.FileStateInfo(this.editor))
        {
            f.Drop(files);
            this.editor.AfterOpen(true);
        }
    }

    /// <summary>
    /// Shows a dialog around a caller-owned editor and returns whether it ended with OK. When
    /// mp3FileName is given, an OK result is reported as true only if a saved MP3 existed and was
    /// moved onto that name, replacing any existing file.
    /// </summary>
    public static bool Edit(Editor editor, IWin32Window parentWindow = null, string mp3FileName = null)
    {
        if (editor == null)
        {
            return false;
        }
        bool dr;
        using (AudioEditorForm audioeditor = new AudioEditorForm(editor))
        {
            audioeditor.ShowInTaskbar = false;
            audioeditor.StartPosition = FormStartPosition.CenterParent;
            // The editor's own ProjectTempFolder becomes TempFolder, which LoadAudioEditor hands
            // back to the editor.
            audioeditor.TempFolder = editor.ProjectTempFolder;
            dr = audioeditor.ShowDialog(parentWindow ?? ZaldarenApplication.MainForm) == System.Windows.Forms.DialogResult.OK;
            if (dr)
            {
                // With no target MP3 name, OK alone counts as success and nothing is moved.
                if (string.IsNullOrWhiteSpace(mp3FileName))
                {
                    return true;
                }
                if (!string.IsNullOrWhiteSpace(audioeditor.SavedMp3File))
                {
                    FileHelper.TryDelete(mp3FileName);
                    File.Move(audioeditor.SavedMp3File, mp3FileName);
                    return true;
                }
                // OK without a saved MP3 (for example, a clean close where SaveFile never ran) is
                // reported as false.
                return false;
            }
        }
        return dr;
    }

    /// <summary>
    /// Convenience overload that discards the duration and uses the main form as parent.
    /// </summary>
    public static bool Edit(string projectTempFolder, string toEditFileName, ref string newwavefilename, ref string newmp3Filename)
    {
        TimeSpan duration;
        return Edit(projectTempFolder, toEditFileName, ref newwavefilename, ref newmp3Filename, out duration);
    }

    /// <summary>
    /// Edits a file by path in a form that owns its own editor. On OK it returns the saved WAV and
    /// MP3 paths and the edited duration. It returns true only when the saved WAV path differs from
    /// toEditFileName.
    /// </summary>
    public static bool Edit(string projectTempFolder, string toEditFileName, ref string newwavefilename, ref string newmp3Filename, out TimeSpan duration, IWin32Window parentWindow = null)
    {
        duration = TimeSpan.Zero;
        using (AudioEditorForm audioeditor = new AudioEditorForm())
        {
            audioeditor.ShowInTaskbar = false;
            audioeditor.StartPosition = FormStartPosition.CenterParent;
            audioeditor.TempFolder = projectTempFolder;
            audioeditor.FileToEdit = toEditFileName;
            if (audioeditor.ShowDialog(parentWindow ?? ZaldarenApplication.MainForm) == System.Windows.Forms.DialogResult.OK)
            {
                newwavefilename = audioeditor.SavedFile;
                newmp3Filename = audioeditor.SavedMp3File;
                duration = TimeSpan.FromSeconds(audioeditor.editor.Duration);
                // The comparison ignores case. A clean close sets SavedFile to the editor's
                // current wave file name, which can equal toEditFileName, and that case is
                // reported as false.
                return !string.Equals(toEditFileName, newwavefilename, StringComparison.OrdinalIgnoreCase);
            }
        }
        return false;
    }

    #region Play
    /// <summary>
    /// Swaps back to Play before toggling, and passes the one-shot shift flag to TogglePlayPause.
    /// </summary>
    private void buttonPause_Click(object sender, EventArgs e)
    {
        LogCommand("Pause");
        buttonPlay.Visible = true;
        buttonPause.Visible = false;
        this.editor.TogglePlayPause(this.shift);
        this.shift = false;
    }

    /// <summary>
    /// Shows Pause in place of Play and toggles playback. The logged name distinguishes the context
    /// menu from the button, although the context menu reaches the editor directly through
    /// MenuItemClick.
    /// </summary>
    private void Play(object sender, EventArgs e)
    {
        string commandName = e is ContextMenuActivateArgs ? "ContextMenu.Play" : "Play";
        LogCommand(commandName);
        buttonPause.Visible = true;
        buttonPlay.Visible = false;
        this.editor.TogglePlayPause(this.shift);
        this.shift = false;
    }
    #endregion

    #region ZoomFit
    /// <summary>
    /// Stops playback and shows the whole waveform.
    /// </summary>
    private void ZoomFit(object sender, EventArgs e)
    {
        LogCommand("Toolbar.ShowAll");
        Stop();
        this.editor.ShowAll();
    }

    /// <summary>
    /// Buttons are refreshed afterwards because zooming to the selection changes what
    /// UpdateMenusAndButtons reports, such as CanZoomSelection.
    /// </summary>
    private void ZoomSelection(object sender, EventArgs e)
    {
        LogCommand("Toolbar.ZoomSelection");
        Stop();
        this.editor.ZoomSelection();
        UpdateMenusAndButtons();
    }
    #endregion

    #region Undo_Redo
    /// <summary>
    /// Each undo or redo stops playback before changing the audio. Button states follow through
    /// editor events.
    /// </summary>
    private void DoUndo(object sender, EventArgs e)
    {
        LogCommand("Undo");
        Stop();
        this.editor.Undo();
    }

    private void DoRedo(object sender, EventArgs e)
    {
        LogCommand("Redo");
        Stop();
        this.editor.Redo();
    }
    #endregion

    #region Cut_Delete_Copy
    /// <summary>
    /// Each edit handler logs "ContextMenu.*" when it was reached through MenuItemClick
    /// (ContextMenuActivateArgs) and "Toolbar.*" otherwise. It stops playback, then calls the
    /// matching editor operation.
    /// </summary>
    private void DoCut(object sender, EventArgs e)
    {
        string commandName = e is ContextMenuActivateArgs ? "ContextMenu.Cut" : "Toolbar.Cut";
        LogCommand(commandName);
        Stop();
        this.editor.Cut();
    }

    private void DoCrop(object sender, EventArgs e)
    {
        string commandName = e is ContextMenuActivateArgs ? "ContextMenu.Crop" : "Toolbar.Crop";
        LogCommand(commandName);
        Stop();
        this.editor.Crop();
    }

    private void DoDelete(object sender, EventArgs e)
    {
        string commandName = e is ContextMenuActivateArgs ? "ContextMenu.Delete" : "Toolbar.Delete";
        LogCommand(commandName);
        Stop();
        this.editor.Delete();
    }

    private void DoCopy(object sender, EventArgs e)
    {
        string commandName = e is ContextMenuActivateArgs ? "ContextMenu.Copy" : "Toolbar.Copy";
        LogCommand(commandName);
        Stop();
        this.editor.Copy();
    }

    private void DoPaste(object sender, EventArgs e)
    {
        string commandName = e is ContextMenuActivateArgs ? "ContextMenu.Paste" : "Toolbar.Paste";
        LogCommand(commandName);
        Stop();
        this.editor.Paste();
    }
    #endregion

    #region Export Slides
    /// <summary>
    /// Prompts the user to select a folder to export audio slides, starting from the last-used one.
    /// </summary>
    /// <remarks>
    /// The last-used folder is read from the product setting <see cref="ExportFolderSettingName"/>.
    /// </remarks>
    /// <returns>
    /// The selected folder path, or an empty string if the user cancelled or slides are unavailable.
    /// </returns>
    private string GetSlidesExportFolder()
    {
        AudioSlidesCollection slides = editor.AudioSlides;

        // No slides means nothing to export, so the folder browser is not shown.
        if (slides == null || slides.Count <= 0)
        {
            return string.Empty;
        }

        // Starts the browser at the folder stored by the last confirmed slide export. An empty
        // default is used when none was stored.
        var path = (string)RegistryHelper.ReadFromProductSettingsRegistryPath(ExportFolderSettingName, string.Empty);

        // A confirmed browse with an empty path counts as cancelled.
        if (FolderSelectDialog.BrowseForFolder(this, ref path, Resources.MessageExportAudioFolder) && path.Length > 0)
        {
            var destinationFolderInfo = new DirectoryInfo(path);

            try
            {
                // A missing folder is created. Any failure to create it is swallowed and reported
                // as an empty string, which callers treat as cancelled.
                if (!destinationFolderInfo.Exists)
                {
                    destinationFolderInfo.Create();
                }
            }
            catch
            {
                return string.Empty;
            }

            return path;
        }

        return string.Empty;
    }

    /// <summary>
    /// Performs the actual export of slides to the chosen folder, confirming overwrites with the user.
    /// </summary>
    private void DoExportSlides(string path, bool exportAsMp3)
    {
        // Checks whether any target file already exists, asks once before overwriting, then
        // remembers the folder and exports.
        AudioSlidesCollection slides = editor.AudioSlides;
        ArrayList existing = new ArrayList();
        string fileExtension = exportAsMp3
            ? AudioDefaultsSettings.FileExtentionMp3
            : AudioDefaultsSettings.FileExtentionWav;

        foreach (AudioSlide slide in slides)
        {
            // Builds each expected file name from the slide index, title and extension, made valid
            // for the file system by GetValidFileName.
            string file = Path.Combine(path,
                AudioConversion.GetValidFileName(string.Format(Resources.SlideNumberSlideTitleExtention,
                    slide.Index, slide.Title, fileExtension)));
            if (File.Exists(file))
            {
                // Existing paths are indented by three spaces so they read as a list under the
                // overwrite question.
                existing.Add("   " + file);
            }
        }

        if (existing.Count > 0)
        {
            string files = string.Empty;
            for (int i = 0; i < existing.Count; i++)
            {
                files = files + existing[i] + "\n";
            }
            // The default button is the second one (No), so pressing Enter does not overwrite.
            // Answering No cancels the whole export.
            if (MessageBoxEx.Show(Resources.MessageFilesExistOverwrite + "\n" + files, Resources.MessageConfirmOverwrite, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
        }

        // The folder is stored only after the user has agreed to any overwrite, so a cancelled
        // export does not change the remembered folder.
        RegistryHelper.WriteToProductSettingsRegistryPath(ExportFolderSettingName, path);

        ExportSlides(path, exportAsMp3);
    }

    /// <summary>
    /// Handles the click event for the menu item to export slides as WAV files.
    /// </summary>
    /// <param name="sender">The event source.</param>
    /// <param name="e">The event data.</param>
    private void MenuItemExportAsWavActivate(object sender, EventArgs e)
    {
        // Stops playback, asks for the folder, and exports WAV files only when a folder was
        // chosen.
        this.Stop();
        string path = GetSlidesExportFolder();

        if (path.Length != 0)
        {
            DoExportSlides(path, false);
        }
    }

    /// <summary>
    /// Handles the click event for the menu item to export slides as MP3 files.
    /// </summary>
    /// <param name="sender">The event source.</param>
    /// <param name="e">The event data.</param>
    private void MenuItemExportAsMp3Activate(object sender, EventArgs e)
    {
        // Same flow as the WAV export, but exportAsMp3 is true, so FileStateInfo encodes each
        // slide to MP3.
        this.Stop();
        string path = GetSlidesExportFolder();

        if (path.Length != 0)
        {
            DoExportSlides(path, true);
        }
    }
    #endregion

    #region Export entire file
    /// <summary>
    /// Asks for one output name and format and then exports the whole working file through Export
    /// with forceAll set. Cancelling the dialog leaves filename empty, and nothing is exported.
    /// </summary>
    private void DoExport()
    {
        Stop();
        string filename = string.Empty;
        bool exportmp3 = false;
        bool exportwav = false;
        using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
        {
            saveFileDialog1.Title = Resources.ExportFilesDialogTitle;
            // The filter has three entries: a combined WAV and MP3 entry first, then the MP3
            // filter, then the WAV filter. FilterMp3 and FilterWav are expected to contain their
            // own name and pattern pairs.
            saveFileDialog1.Filter =
                string.Format("{0}|*{1};*{2}|{3}|{4}",
                Resources.DefaultExportFilterName,
                AudioDefaultsSettings.FileExtentionWav,
                AudioDefaultsSettings.FileExtentionMp3,
                AudioDefaultsSettings.FilterMp3,
                AudioDefaultsSettings.FilterWav);

            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // Proposes a unique default name inside the Documents folder, so the first suggestion
            // never names an existing file.
            saveFileDialog1.FileName = FileHelper.GetUniqueFileName(Path.Combine(saveFileDialog1.InitialDirectory, Resources.DefaultExportName));

            if (Dialog.ShowDialog(saveFileDialog1) == System.Windows.Forms.DialogResult.OK)
            {
                filename = saveFileDialog1.FileName;
                // The filter index picks the formats. Index 1 exports both, 2 only MP3, and 3 only
                // WAV. For example, choosing index 2 gives exportmp3 true and exportwav false.
                exportmp3 = saveFileDialog1.FilterIndex == 1 || saveFileDialog1.FilterIndex == 2;
                exportwav = saveFileDialog1.FilterIndex == 1 || saveFileDialog1.FilterIndex == 3;
            }
        }
        if (filename.Length != 0)
        {
            Export(filename, exportmp3, exportwav, true);
        }
    }
    #endregion

    #region InsertSilence
    private void DoInsertSilence(object sender, EventArgs e)
    {
        string commandName = e is ContextMenuActivateArgs ? "ContextMenu.Silence" : "Toolbar.Silence";
        LogCommand(commandName);
        Stop();
        this.editor.InsertSilence(this);
    }
    #endregion
    #region ChangeVolume
    private void DoChangeVolume(object sender, EventArgs e)
    {
        LogCommand("Toolbar.Volume");
        Stop();
        this.editor.ChangeVolume(this);
    }
    #endregion
    #region Record
    /// <summary>
    /// Record shows as pressed for the length of the blocking editor.DoRecord call. The finally
    /// block releases it even when recording throws.
    /// </summary>
    private void DoRecord(object sender, EventArgs e)
    {
        LogCommand("Record");
        Stop();
        this.buttonRecord.Down = true;
        try
        {
            editor.DoRecord(this);
        }
        finally
        {
            this.buttonRecord.Down = false;
        }
        // Buttons are refreshed after recording because the editor may now have audio, which
        // changes Save, Export, Play and others.
        UpdateMenusAndButtons();
    }
    #endregion
    #region Normalize
    /// <summary>
    /// Stops playback, then normalizes. This command is not logged.
    /// </summary>
    private void DoNormalize(object sender, EventArgs e)
    {
        Stop();
        editor.DoNormalize();
    }
    #endregion
    #region Navigation&scrolling
    /// <summary>
    /// Escape closes the form, which runs AudioEditorForm_Closing with its save prompt.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.KeyCode == Keys.Escape)
        {
            this.Close();
            return;
        }
        // Re-evaluated on every key press, so any other key clears a pending shift.
        this.shift = this.buttonPlay.IsMouseInControl && (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Shift);
    }

    /// <summary>
    /// Keys are forwarded to the editor only when it does not have focus. Space or Enter on a hot
    /// Save &amp; Close button is not forwarded, so those keys act only on the button.
    /// </summary>
    protected override void OnKeyUp(KeyEventArgs e)
    {
        base.OnKeyUp(e);
        if (editor.Focused)
        {
            return;
        }
        if (this.buttonribbonSaveAndClose.Hot)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
            {
                return;
            }
        }
        this.editor.DoKeyUp(e);
    }

    /// <summary>
    /// The getter always returns the theme's window color, whatever was set. The setter still
    /// passes the value to the base control.
    /// </summary>
    public override Color BackColor
    {
        get
        {
            return MetroTheme.ColorTable.WindowColor;
        }
        set
        {
            base.BackColor = value;
        }
    }

    /// <summary>
    /// Each wheel notch moves one zoom step: a positive delta zooms out and a negative one zooms
    /// in. Playback is stopped first.
    /// </summary>
    private void EditorMouseWheel(object sender, MouseEventArgs e)
    {
        Stop();
        if (e.Delta > 0)
        {
            this.editor.ZoomOut();
        }
        else
        {
            this.editor.ZoomIn();
        }
    }
    #endregion
    #region AudioControlButtonsPanel / Editor events
    /// <summary>
    /// Moves the editor's notification onto the UI thread with the cached propertieschange delegate
    /// when needed. Otherwise it refreshes directly.
    /// </summary>
    private void editor_OnFilePropertiesChange()
    {
        if (this.InvokeRequired)
        {
            this.Invoke(this.propertieschange);
        }
        else
        {
            DoFilePropertiesChange();
        }
    }

    private void DoFilePropertiesChange()
    {
        UpdateMenusAndButtons();
    }

    /// <summary>
    /// Audio editor form load.
    /// </summary>
    /// <param name="sender"> The sender.</param>
    /// <param name="e"> The event data.</param>
    private void AudioEditorFormLoad(object sender, EventArgs e)
    {
        // Lays out and refreshes immediately, then queues LoadAudioEditor with BeginInvoke so
        // loading runs after Load returns and the window is already on screen.
        UpdateEditorSize();
        UpdateMenusAndButtons();
        this.BeginInvoke(new LoadAudioEditorDelegate(LoadAudioEditor));
    }

    private delegate void LoadAudioEditorDelegate();

    /// <summary>
    /// Fills the editor once the window exists. In slide mode it converts every AudioListItem to a
    /// 44100 Hz PCM wave and concatenates them into one working file with one AudioSlide and marker
    /// per item. Otherwise it opens FileToEdit. It finishes by recording an undo baseline and
    /// clearing Dirty.
    /// </summary>
    private void LoadAudioEditor()
    {
        this.BringToFront();
        this.TopLevel = true;
        this.BringToFront();
        // Processes pending window messages so the raised, top-level window paints before the
        // blocking load work below.
        Application.DoEvents();
        UpdateEditorSize();
        // The editor must know the temp folder before AfterOpen and the conversions below.
        editor.ProjectTempFolder = TempFolder;
        editor.AfterOpen();
        editor.SaveUndoStack();
        if (AudioListItems != null)
        {
            this.panelAudioEditorSlides.Width = 175;
            using (AudioProgress progress = new AudioProgress())
            {
                // All items are converted to PCM at a fixed 44100 Hz, matching the Hz value and
                // the silence sample rates used below.
                progress.ConvertFilesToPcmWave(this.AudioListItems, 44100, TempFolder, AudioStatusType.Loading);
            }
            using (new WaitCursor())
            {
                foreach (AudioListItem item in this.AudioListItems)
                {
                    // Passes 0 for the slide whose Index is 1. Otherwise it passes one past the
                    // working file's current SamplesCount, read before this slide's audio is
                    // appended.
                    AudioSlide slide = new AudioSlide(item.Index == 1 ? 0 : this.editor.WorkingFile.SamplesCount + 1)
                    {
                        FileName = item.PcmWaveFileName,
                        Title = item.Title,
                        ThumbnailPath = item.ThumbNailPath,
                        Index = item.Index,
                        Hz = 44100,
                        OriginalAudioFilePath = item.OriginalFileName,
                        OutputMp3FilePath = item.Mp3FilePath,
                    };
                    AudioFileInfo info = new AudioFileInfo(item.PcmWaveFileName);
                    // OriginalDuration keeps the item's planned duration, even when the measured
                    // audio is shorter.
                    slide.OriginalDuration = (float)item.DefaultDuration.TotalSeconds;
                    SourceFile silencesource = null;
                    if (info.Valid)
                    {
                        /* calc length in bytes for the measured duration, so it is the length without artificial slide error*/
                        slide.SamplesCount = (int)((info.DurationInMs / 1000) * info.Frequency);
                        // Audio shorter than the item's default duration is padded with silence.
                        // For 3000 ms measured at 44100 Hz against a 5 s default: 132300 samples,
                        // plus 88200 silent samples, gives SamplesCount 220500.
                        if (item.DefaultDuration.TotalMilliseconds > info.DurationInMs)
                        {
                            int silencelength = (int)((item.DefaultDuration.TotalSeconds - (info.DurationInMs / 1000)) * 44100);
                            slide.SamplesCount += silencelength;
                            silencesource = new SourceFile(string.Empty);
                            // At 16 bits per sample the silent block is two bytes per sample. The
                            // 88200 silent samples above become 176400 bytes.
                            int l = silencelength * 2;
                            silencesource.SetSilentData((uint)l, 16, 44100);
                        }
                    }
                    else
                    {
                        // An unreadable file gets silence for the whole default duration, appended
                        // right away. A 4 s default gives 176400 samples, 352800 bytes and
                        // Duration 4.
                        slide.SamplesCount = (int)(item.DefaultDuration.TotalSeconds * 44100);
                        SourceFile source = new SourceFile(string.Empty);
                        long l = slide.SamplesCount * 2;
                        source.SetSilentData((uint)l, 16, 44100);
                        this.editor.WorkingFile.AppendSilenceFile(source);
                        slide.Duration = (float)item.DefaultDuration.TotalSeconds;
                    }
                    // OriginalSamplesCount is what SaveSlides compares against later to decide
                    // whether the slide's audio changed.
                    slide.OriginalSamplesCount = slide.SamplesCount;
                    this.editor.AudioSlides.Add(slide);
                    this.editor.Markers.Add(new Marker(slide));
                    this.editor.AddClickMarkers(slide, item);
                    long alen = 0;
                    if (info.Valid)
                    {
                        // The slide with Index 1 opens the working file, replacing whatever it
                        // held, and later slides are appended. Items are therefore expected in
                        // index order starting at 1.
                        if (item.Index == 1)
                        {
                            this.editor.WorkingFile.OpenDirect(item.PcmWaveFileName);
                        }
                        else
                        {
                            this.editor.WorkingFile.AppendFileDirect(item.PcmWaveFileName, ref alen);
                        }
                        if (silencesource != null)
                        {
                            this.editor.WorkingFile.AppendSilenceFile(silencesource);
                            // Duration is recomputed from the padded sample count. 220500 / 44100
                            // gives 5.0 s in the example above.
                            slide.Duration = slide.SamplesCount / 44100f;
                        }
                    }
                }
            }
            // In slide mode the export and import application-menu items get their submenus:
            // menuExport under Export, and menuImport moved to the multi-import item.
            this.panelAudioEditorSlides.Slides = this.editor.AudioSlides;
            ((MenuItem)mainMenuItemExport).Items.Clear();
            ((MenuItem)mainMenuItemExport).Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
                menuExport});

            menuItemExportAsWav.Text = Resources.MenuExportAsWav;
            menuItemExportAsMp3.Text = Resources.MenuExportAsMp3;

            ((MenuItem)mainMenuItemImport).Items.Clear();
            ((MenuItem)mainMenuItemApImport).Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
                menuImport});

            menuItemImportSingle.Text = Resources.MenuExportSingle;
            menuItemImportMulti.Text = Resources.MenuExportMultiple;
            // Tells the control panel that slides are present. The single-file path below sets it
            // back to false.
            this.controlspanel.HasAudioSlides = true;
        }
        else if (File.Exists(this.FileToEdit))
        {
            // Single-file mode runs only when FileToEdit names an existing file. Otherwise the
            // editor starts empty.
            this.panelAudioEditorSlides.Slides = null;
            this.editor.WorkingFile.OpenDirect(this.FileToEdit);
            this.controlspanel.HasAudioSlides = false;
        }
        this.editor.AfterOpen();
        this.editor.ShowAll();
        if (this.editor.WorkingFile.Valid)
        {
            // The first undo entry captures the freshly loaded state, so undo can return to it. It
            // is added only when the working file is valid.
            this.editor.undoredomanager.AddUndo(editor.WorkingFile.Root, AudioAction.None, editor.Markers, Editor.Zoom, editor.ScrollbarValue, editor.AudioSlides, editor.SelectionStartSample, editor.SelectionEndSample);
        }
        this.BringToFront();
        this.TopLevel = true;
        this.BringToFront();
        // Loading sets audio and markers, so Dirty is cleared last to make the freshly loaded
        // state count as unchanged for the close prompt and title.
        this.editor.Dirty = false;
    }

    /// <summary>
    /// Shows the position with two millisecond digits, and re-checks whether the timing buttons
    /// apply at the new playback point.
    /// </summary>
    private void editor_OnPlayBackPositionChange(float position)
    {
        this.controlspanel.CurrentPosition = AudioHelper.RulerTimeToString(position, AudioHelper.MillisecondDigitCount.Two);
        buttonStartNextAnim.Enabled = this.editor.CanStartNextAnim;
        buttonStartNextSlide.Enabled = this.editor.CanStartNextSlide;
    }

    /// <summary>
    /// Maps editor zoom to slider position in reverse: with maxZoom M, WaveZoom 1 puts the slider
    /// at M and WaveZoom M puts it at 1, the slider's Minimum. The updatingzoom flag stops the
    /// ValueChanged handler from zooming in turn.
    /// </summary>
    private void UpdateZoom()
    {
        updatingzoom = true;
        this.sliderZoom.Value = AudioConversion.maxZoom + 1 - this.editor.WaveZoom;
        this.sliderZoom.Text = this.editor.WaveZoomText;
        updatingzoom = false;
    }

    /// <summary>
    /// Calls from another thread are dropped rather than marshalled, so only UI-thread view changes
    /// repaint the panel and resync the zoom.
    /// </summary>
    private void editor_OnViewChange()
    {
        if (!this.InvokeRequired)
        {
            this.controlspanel.Invalidate();
            this.UpdateZoom();
            this.UpdateMenusAndButtons();
        }
    }

    /// <summary>
    /// As in editor_OnViewChange, notifications from other threads are ignored.
    /// </summary>
    private void editor_OnCurrentPositionChange()
    {
        if (!this.InvokeRequired)
        {
            this.controlspanel.CurrentPosition = this.editor.CurrentPosString;
            this.controlspanel.SlideDuration = this.editor.CurrentSlideDuration;
        }
    }

    /// <summary>
    /// Moves the editor's notification onto the UI thread with the cached selectionchange delegate
    /// when needed.
    /// </summary>
    private void editor_OnSelectionChange()
    {
        if (this.InvokeRequired)
        {
            this.Invoke(this.selectionchange);
        }
        else
        {
            DoSelectionChange();
        }
    }

    /// <summary>
    /// Pushes all selection and duration texts to the control panel between BeginUpdate and
    /// EndUpdate, so the panel refreshes once. The finally block ends the update even if a property
    /// throws.
    /// </summary>
    private void DoSelectionChange()
    {
        this.controlspanel.BeginUpdate();
        try
        {
            controlspanel.SelectionStart = editor.SelectionStartString;
            controlspanel.SelectionEnd = editor.SelectionEndString;
            controlspanel.SelectionLength = editor.SelectionLengthText;
            controlspanel.Totalduration = editor.DurationAsString;
            controlspanel.CurrentPosition = editor.CurrentPosString;
            controlspanel.SlideDuration = editor.CurrentSlideDuration;
            UpdateZoom();
        }
        finally
        {
            this.controlspanel.EndUpdate();
        }
        UpdateMenusAndButtons();
    }
    #endregion


    #region AssignCommands


    #region
    /// <summary>
    /// Attaches the handler always, but sets a SuperToolTip only when both strings are non-empty. A
    /// null handler, as passed for mainMenuItemApImport, adds nothing, since adding null to an
    /// event has no effect.
    /// </summary>
    private static void CreateSuperToolTip(WidgetBase widgetBase, EventHandler eventHandler, string featureName, string featureDescription)
    {
        if (!string.IsNullOrEmpty(featureName) && !string.IsNullOrEmpty(featureDescription))
        {
            widgetBase.ToolTip = new SuperToolTip(featureName, featureDescription, null, false);
        }
        widgetBase.Activate += eventHandler;
    }
    #endregion

    #region RibbonButtonCommands
    /// <summary>
    /// Wires every ribbon button to its command. The Release method below must remove exactly the
    /// same handlers, so both lists have to change together.
    /// </summary>
    private void AssignRibbonButtonCommands()
    {
        CreateSuperToolTip(buttonribbonSaveAndClose, ButtonSaveAndClose,
                           Resources.TooltipSaveAndCloseFeatureName, Resources.TooltipSaveAndCloseDescription);

        // Undo and Redo get no tooltip here because UpdateMenusAndButtons builds theirs from the
        // editor's current undo and redo text.
        CreateSuperToolTip(buttonribbonUndo, this.DoUndo, string.Empty, string.Empty);
        CreateSuperToolTip(buttonribbonRedo, this.DoRedo, string.Empty, string.Empty);
        CreateSuperToolTip(buttonribbonCut, this.DoCut, Resources.TooltipCutFeatureName, Resources.TooltipCutDescription);
        CreateSuperToolTip(buttonribbonCopy, this.DoCopy, Resources.TooltipCopyFeatureName, Resources.TooltipCopyDescription);
        CreateSuperToolTip(buttonribbonPaste, this.DoPaste, Resources.TooltipPasteFeatureName, Resources.TooltipPasteDescription);
        CreateSuperToolTip(buttonribbonDelete, this.DoDelete, Resources.TooltipDeleteFeatureName, Resources.TooltipDeleteDescription);
        CreateSuperToolTip(buttonribbonCrop, this.DoCrop, Resources.TooltipCropFeatureName, Resources.TooltipCropDescription);
        CreateSuperToolTip(buttonribbonSilence, this.DoInsertSilence, Resources.TooltipSilenceFeatureName, Resources.TooltipSilenceDescription);
        CreateSuperToolTip(buttonribbonNormalize, this.DoNormalize, Resources.TooltipNormalizeFeatureName, Resources.TooltipNormalizeDescription);
        CreateSuperToolTip(buttonribbonVolume, this.DoChangeVolume, Resources.TooltipVolumeFeatureName, Resources.TooltipVolumeDescription);
        CreateSuperToolTip(buttonribbonShowAll, this.ZoomFit, Resources.TooltipShowAllFeatureName, Resources.TooltipShowAllDescription);
        CreateSuperToolTip(buttonribbonZoomSelection, this.ZoomSelection, Resources.TooltipZoomSelectionFeatureName, Resources.TooltipZoomSelectionDescription);
        CreateSuperToolTip(buttonribbonImport, InsertFile, Resources.TooltipImportFeatureName, Resources.TooltipImportDescription);
        CreateSuperToolTip(buttonribbonApImport, InsertFile, Resources.TooltipImportFeatureName, Resources.TooltipImportDescription);
        CreateSuperToolTip(buttonribbonOptions, buttonribbonOptions_Activate, Resources.TooltipOptionsFeatureName, Resources.TooltipOptionsDescription);

        CreateSuperToolTip(buttonStartNextSlide, buttonStartNextSlide_Activate, Resources.TooltipSetNextSlideFeatureName, Resources.TooltipSetNextSlideDescription);
        CreateSuperToolTip(buttonStartNextAnim, this.buttonStartNextAnim_Activate, Resources.TooltipSetNextAnimationFeatureName, Resources.TooltipSetNextAnimationDescription);
    }

    /// <summary>
    /// Removing a newly created delegate works because delegates compare equal by target and
    /// method. Each line undoes one subscription made in AssignRibbonButtonCommands.
    /// </summary>
    private void ReleaseRibbonButtonCommands()
    {
        this.buttonribbonSaveAndClose.Activate -= new EventHandler(ButtonSaveAndClose);
        this.buttonribbonUndo.Activate -= new EventHandler(this.DoUndo);
        this.buttonribbonRedo.Activate -= new EventHandler(this.DoRedo);
        this.buttonribbonCut.Activate -= new EventHandler(this.DoCut);
        this.buttonribbonCopy.Activate -= new EventHandler(this.DoCopy);
        this.buttonribbonPaste.Activate -= new EventHandler(this.DoPaste);
        this.buttonribbonDelete.Activate -= new EventHandler(this.DoDelete);
        this.buttonribbonCrop.Activate -= new EventHandler(this.DoCrop);
        this.buttonribbonSilence.Activate -= new EventHandler(this.DoInsertSilence);
        this.buttonribbonNormalize.Activate -= new EventHandler(this.DoNormalize);
        this.buttonribbonVolume.Activate -= new EventHandler(this.DoChangeVolume);
        this.buttonribbonShowAll.Activate -= new EventHandler(this.ZoomFit);
        this.buttonribbonZoomSelection.Activate -= new EventHandler(this.ZoomSelection);
        this.buttonribbonImport.Activate -= new EventHandler(InsertFile);
        this.buttonribbonApImport.Activate -= new EventHandler(InsertFile);
        this.buttonribbonOptions.Activate -= new EventHandler(buttonribbonOptions_Activate);
        this.buttonStartNextSlide.Activate -= new EventHandler(buttonStartNextSlide_Activate);
        this.buttonStartNextAnim.Activate -= new EventHandler(this.buttonStartNextAnim_Activate);
    }
    #endregion

    #region MainMenuItemsCommandsAndToolTips
    /// <summary>
    /// The multi-import item receives only a tooltip. Its actions come from the menuImport submenu
    /// that LoadAudioEditor attaches in slide mode.
    /// </summary>
    private void AssignMainMenuItemsCommandsAndToolTips()
    {
        CreateSuperToolTip(mainMenuItemSaveAndClose, mainMenuItemSaveAndClose_Activate, Resources.TooltipSaveAndCloseFeatureName, Resources.TooltipSaveAndCloseDescription);

        CreateSuperToolTip(mainMenuItemClose, mainMenuItemClose_Activate, Resources.TooltipCloseFeatureName, Resources.TooltipCloseDescription);
        CreateSuperToolTip(mainMenuItemImport, mainMenuItemImport_Activate, Resources.TooltipImportFeatureName, Resources.TooltipImportDescription);
        CreateSuperToolTip(mainMenuItemExport, mainMenuItemExport_Activate, Resources.TooltipExportFeatureName, Resources.TooltipExportDescription);
        CreateSuperToolTip(mainMenuItemApImport, null, Resources.TooltipImportFeatureName, Resources.TooltipImportDescription);
    }

    /// <summary>
    /// The multi-import item is not listed because no handler was added to it.
    /// </summary>
    private void ReleaseMainMenuItemsCommandsAndToolTips()
    {
        this.mainMenuItemSaveAndClose.Activate -= new EventHandler(this.mainMenuItemSaveAndClose_Activate);
        this.mainMenuItemClose.Activate -= new EventHandler(this.mainMenuItemClose_Activate);
        this.mainMenuItemImport.Activate -= new EventHandler(this.mainMenuItemImport_Activate);
        this.mainMenuItemExport.Activate -= new EventHandler(this.mainMenuItemExport_Activate);
    }
    #endregion

    #region EditorEvents
    /// <summary>
    /// Subscribes the form to every editor notification it reflects in the UI. ReleaseEditorEvents
    /// must mirror this list, since Dispose relies on it to detach from a caller-owned editor that
    /// outlives the form.
    /// </summary>
    private void AssignEditorEvents()
    {
        this.editor.DragDrop += EditorDragDrop;
        this.editor.OnFilePropertiesChange += editor_OnFilePropertiesChange;
        this.editor.OnPlayBackPositionChange += editor_OnPlayBackPositionChange;
        this.editor.OnViewChange += editor_OnViewChange;
        this.editor.OnSelectionChange += editor_OnSelectionChange;
        this.editor.OnStatusChange += editor_OnStatusChange;
        this.editor.OnClipboardChange += editor_OnClipboardChange;
        this.editor.OnDirtyChange += editor_OnDirtyChange;
        this.editor.OnCurrentPositionChange += editor_OnCurrentPositionChange;
        this.editor.MouseWheel += EditorMouseWheel;
        this.editor.OnSlidesChange += editor_OnSlidesChange;
        this.editor.OnSelectSlide += editor_OnSelectSlide;
        this.editor.OnKeyboardEvent += editor_OnKeyboardEvent;
    }

    private void ReleaseEditorEvents()
    {
        this.editor.DragDrop -= EditorDragDrop;
        this.editor.OnFilePropertiesChange -= editor_OnFilePropertiesChange;
        this.editor.OnPlayBackPositionChange -= editor_OnPlayBackPositionChange;
        this.editor.OnViewChange -= editor_OnViewChange;
        this.editor.OnSelectionChange -= editor_OnSelectionChange;
        this.editor.OnStatusChange -= editor_OnStatusChange;
        this.editor.OnClipboardChange -= editor_OnClipboardChange;
        this.editor.OnDirtyChange -= editor_OnDirtyChange;
        this.editor.OnCurrentPositionChange -= editor_OnCurrentPositionChange;
        this.editor.MouseWheel -= EditorMouseWheel;
        this.editor.OnSlidesChange -= editor_OnSlidesChange;
        this.editor.OnSelectSlide -= editor_OnSelectSlide;
        this.editor.OnKeyboardEvent -= editor_OnKeyboardEvent;
    }
    #endregion

    #region SlidesPanelEvents
    /// <summary>
    /// The slide panel's selection moves the editor, and its play request plays just that slide.
    /// </summary>
    private void AssignSlidesPanelEvents()
    {
        this.panelAudioEditorSlides.OnSlideSelected += panelSlides_OnSlideSelected;
        this.panelAudioEditorSlides.OnPlaySlide += panelSlides_OnPlaySlide;
    }
    private void ReleaseSlidesPanelEvents()
    {
        this.panelAudioEditorSlides.OnSlideSelected -= panelSlides_OnSlideSelected;
        this.panelAudioEditorSlides.OnPlaySlide -= panelSlides_OnPlaySlide;
    }
    #endregion

    #region MenuItemsEvents
    /// <summary>
    /// Both import menus share handlers: single-file items go to InsertFile and multiple-file items
    /// to the multi-slide import list.
    /// </summary>
    private void AssignMenuItemsEvents()
    {
        this.menuItemExportAsWav.Activate += new EventHandler(this.MenuItemExportAsWavActivate);
        this.menuItemExportAsMp3.Activate += new EventHandler(this.MenuItemExportAsMp3Activate);
        this.menuItemApSingleImport.Activate += new EventHandler(this.InsertFile);
        this.menuItemApMultipleImport.Activate += new EventHandler(this.MenuItemApMultipleImportActivate);
        this.menuItemImportSingle.Activate += new EventHandler(this.InsertFile);
        this.menuItemImportMulti.Activate += new EventHandler(this.MenuItemApMultipleImportActivate);
    }
    private void ReleaseMenuItemsEvents()
    {
        this.menuItemExportAsWav.Activate -= new EventHandler(this.MenuItemExportAsWavActivate);
        this.menuItemExportAsMp3.Activate -= new EventHandler(this.MenuItemExportAsMp3Activate);
        this.menuItemApSingleImport.Activate -= new EventHandler(this.InsertFile);
        this.menuItemApMultipleImport.Activate -= new EventHandler(this.MenuItemApMultipleImportActivate);
        this.menuItemImportSingle.Activate -= new EventHandler(this.InsertFile);
        this.menuItemImportMulti.Activate -= new EventHandler(this.MenuItemApMultipleImportActivate);
    }
    #endregion

    #region ThreeStateButtonEvents
    /// <summary>
    /// Transport buttons use ordinary Click events, unlike ribbon items, which use Activate.
    /// </summary>
    private void AssignThreeStateButtonEvents()
    {
        this.buttonRecord.Click += new EventHandler(this.DoRecord);
        this.buttonPlay.Click += new EventHandler(this.Play);
        this.buttonPause.Click += new EventHandler(this.buttonPause_Click);
        this.buttonStop.Click += new EventHandler(this.StopButtonClick);
    }

    private void ReleaseThreeStateButtonEvents()
    {
        this.buttonRecord.Click -= new EventHandler(this.DoRecord);
        this.buttonPlay.Click -= new EventHandler(this.Play);
        this.buttonPause.Click -= new EventHandler(this.buttonPause_Click);
        this.buttonStop.Click -= new EventHandler(this.StopButtonClick);
    }
    #endregion

    #region RibbonChunkEvents
    /// <summary>
    /// Activating any of these chunks stops playback through ribbon_Activate.
    /// </summary>
    private void AssignRibbonChunkEvents()
    {
        ribbonChunkClose.Activate += new EventHandler(this.ribbon_Activate);
        ribbonChunkClipboard.Activate += new EventHandler(this.ribbon_Activate);
        ribbonChunkEdit.Activate += new EventHandler(this.ribbon_Activate);
        ribbonChunkVolume.Activate += new EventHandler(this.ribbon_Activate); 
        ribbonChunkView.Activate += new EventHandler(this.ribbon_Activate);
        ribbonChunkTools.Activate += new EventHandler(this.ribbon_Activate);
    }
    private void ReleaseRibbonChunkEvents()
    {
        ribbonChunkClose.Activate -= new EventHandler(this.ribbon_Activate);
        ribbonChunkClipboard.Activate -= new EventHandler(this.ribbon_Activate);
        ribbonChunkEdit.Activate -= new EventHandler(this.ribbon_Activate);
        ribbonChunkVolume.Activate -= new EventHandler(this.ribbon_Activate);
        ribbonChunkView.Activate -= new EventHandler(this.ribbon_Activate);
        ribbonChunkTools.Activate -= new EventHandler(this.ribbon_Activate);
    }
    #endregion

    #region GeneralEvents
    /// <summary>
    /// Load is wired here, so AudioEditorFormLoad runs only because AssignEvents is called from the
    /// constructor.
    /// </summary>
    private void AssignGeneralEvents()
    {
        this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripOpening);
        this.sliderZoom.ValueChanged += new EventHandler(sliderZoom_ValueChanged);
        this.Ribbon.SizeChanged += new EventHandler(this.ribbon_SizeChanged);
        this.applicationMenu.ShowOptions += new EventHandler(this.applicationMenu_ShowOptions);
        this.applicationMenu.BeforePopup += new BeforePopupEventHandler(this.applicationMenu_BeforePopup);
        this.FormClosing += new FormClosingEventHandler(this.AudioEditorForm_Closing);
        this.Load += new EventHandler(this.AudioEditorFormLoad);
        applicationMenu.Exit += new EventHandler(applicationMenu_Exit);
    }

    private void ReleaseGeneralEvents()
    {
        this.contextMenuStrip.Opening -= new System.ComponentModel.CancelEventHandler(this.ContextMenuStripOpening);
        this.sliderZoom.ValueChanged -= new EventHandler(this.sliderZoom_ValueChanged);
        this.Ribbon.SizeChanged -= new EventHandler(this.ribbon_SizeChanged);
        this.applicationMenu.ShowOptions -= new EventHandler(this.applicationMenu_ShowOptions);
        this.applicationMenu.BeforePopup -= new BeforePopupEventHandler(this.applicationMenu_BeforePopup);
        this.FormClosing -= new FormClosingEventHandler(this.AudioEditorForm_Closing);
        this.Load -= new EventHandler(this.AudioEditorFormLoad);
        applicationMenu.Exit -= new EventHandler(applicationMenu_Exit);
    }
    #endregion

    /// <summary>
    /// Called first in Dispose. It undoes every Assign method's subscriptions, in the same grouping
    /// as AssignEvents.
    /// </summary>
    private void ReleaseCommands()
    {
        ReleaseRibbonButtonCommands();
        ReleaseMainMenuItemsCommandsAndToolTips();
        ReleaseEditorEvents();
        ReleaseSlidesPanelEvents();
        ReleaseMenuItemsEvents();
        ReleaseThreeStateButtonEvents();
        ReleaseRibbonChunkEvents();
        ReleaseGeneralEvents();
    }

    /// <summary>
    /// Must run after InitializeEditor, because AssignEditorEvents subscribes to editor's events.
    /// </summary>
    private void AssignEvents()
    {
        AssignRibbonButtonCommands();
        AssignMainMenuItemsCommandsAndToolTips();
        AssignEditorEvents();
        AssignSlidesPanelEvents();
        AssignMenuItemsEvents();
        AssignThreeStateButtonEvents();
        AssignRibbonChunkEvents();
        AssignGeneralEvents();
    }
    #endregion

    #region MenusAndButtons
    /// <summary>
    /// Recomputes every button and menu state from the editor's Can* and Has* flags. It is called
    /// after most edits, on selection, clipboard and file-property changes, and when the context
    /// menu opens.
    /// </summary>
    private void UpdateMenusAndButtons()
    {
        this.buttonribbonSaveAndClose.Enabled = this.editor.HasAudio;
        this.mainMenuItemSaveAndClose.Enabled = this.editor.HasAudio;
        this.menuExport.Enabled = this.editor.HasAudio;
        this.mainMenuItemExport.Enabled = this.editor.HasAudio;
        this.buttonribbonUndo.Enabled = this.editor.CanUndo;
        // The undo and redo tooltips are rebuilt on each refresh so they name the step that would
        // be undone or redone.
        this.buttonribbonUndo.ToolTip = new SuperToolTip(Resources.TooltipUndoFeatureName, this.editor.UndoText, null, false);
        this.buttonribbonRedo.Enabled = this.editor.CanRedo;
        this.buttonribbonRedo.ToolTip = new SuperToolTip(Resources.TooltipRedoFeatureName, this.editor.RedoText, null, false);
        this.buttonribbonCut.Enabled = this.editor.CanCut;
        this.buttonribbonCopy.Enabled = this.editor.CanCopy;
        this.buttonribbonPaste.Enabled = this.editor.CanPaste;
        // Delete is enabled by CanCopy, so it becomes available whenever copying is.
        this.buttonribbonDelete.Enabled = this.editor.CanCopy;
        this.buttonribbonApImport.Text = Resources.MenuImport;
        // The two import buttons and the two application-menu import items swap on CanMultiImport,
        // so exactly one import path of each kind is visible.
        this.buttonribbonApImport.Visible = this.editor.CanMultiImport;
        this.buttonribbonImport.Visible = !this.editor.CanMultiImport;
        this.mainMenuItemApImport.Visible = this.editor.CanMultiImport;
        mainMenuItemImport.Visible = !this.editor.CanMultiImport;
        this.buttonribbonCrop.Visible = this.editor.CropVisible;
        this.buttonribbonCrop.Enabled = this.editor.CanCrop;
        this.buttonribbonSilence.Enabled = this.editor.CanMakeSilent;
        this.buttonribbonNormalize.Enabled = this.editor.CanAdjust;
        this.buttonribbonVolume.Enabled = this.editor.CanAdjust;
        // The volume tooltip text depends on whether a selection exists, matching whether the
        // change applies to the selection or the whole file.
        this.buttonribbonVolume.ToolTip = new SuperToolTip(Resources.TooltipVolumeFeatureName, this.editor.SelectionLength > 0 ? Resources.TooltipVolumeSelectionDescription : Resources.TooltipVolumeDescription, null, false);

        this.ribbonChunkTiming.Visible = this.editor.TimingVisible;
        this.buttonStartNextSlide.Enabled = this.editor.CanStartNextSlide;
        this.buttonStartNextAnim.Enabled = this.editor.CanStartNextAnim;
        this.buttonribbonSilence.Enabled = this.editor.CanAdjust;
        this.buttonribbonZoomSelection.Enabled = this.editor.CanZoomSelection;
        this.buttonRecord.Enabled = this.editor.CanRecord;
        this.buttonPlay.Enabled = this.editor.CanPlay;
        // Stop is enabled whenever the wave is valid, not only while playing.
        this.buttonStop.Enabled = this.editor.ValidWav;
    }

    private void editor_OnSlidesChange()
    {
        this.panelAudioEditorSlides.UpdateSlides(this.editor.AudioSlides);
    }

    private void editor_OnSelectSlide(AudioSlide slide)
    {
        this.panelAudioEditorSlides.SelectSlide(slide);
    }

    /// <summary>
    /// Translates editor keyboard shortcuts into analytics command names.
    /// </summary>
    private void editor_OnKeyboardEvent(AudioEditorKeyboardEvent e)
    {
        string commandName = e switch
        {
            AudioEditorKeyboardEvent.Cut => "Keyboard.Cut",
            AudioEditorKeyboardEvent.Copy => "Keyboard.Copy",
            AudioEditorKeyboardEvent.Paste => "Keyboard.Paste",
            AudioEditorKeyboardEvent.Delete => "Keyboard.Delete",
            AudioEditorKeyboardEvent.Record => "Keyboard.Record",
            AudioEditorKeyboardEvent.Undo => "Keyboard.Undo",
            AudioEditorKeyboardEvent.Redo => "Keyboard.Redo",
            AudioEditorKeyboardEvent.SelectAll => "Keyboard.SelectAll",
            _ => null
        };

        LogCommand(commandName);
    }

    /// <summary>
    /// Every command that changes audio or view calls this first. It puts Play back in place of
    /// Pause before stopping, so the buttons match a stopped editor.
    /// </summary>
    private void Stop()
    {
        this.buttonPlay.Visible = true;
        this.buttonPause.Visible = false;
        this.editor.Stop();
    }

    /// <summary>
    /// Lays out the slide panel on the left (shown only in slide mode), the editor under the
    /// ribbon, and the control panel at the bottom. Docking is turned off on both panels so these
    /// explicit bounds stay in effect.
    /// </summary>
    private void UpdateEditorSize()
    {
        if (this.editor == null)
        {
            return;
        }

        controlspanel.Dock = DockStyle.None;
        panelAudioEditorSlides.Dock = DockStyle.None;
        panelAudioEditorSlides.Visible = AudioListItems != null;

        panelAudioEditorSlides.Location = new System.Drawing.Point(0, Ribbon.Height);
        // With a 600-pixel client height and a 120-pixel ribbon, the slide panel is 600 - 120 - 32
        // = 448 pixels tall, and its width is kept.
        panelAudioEditorSlides.Size = new System.Drawing.Size(panelAudioEditorSlides.Width, ClientRectangle.Height - Ribbon.Height - 32);
        // The editor and control panel start right of the slide panel when it is visible. A
        // 175-pixel panel in an 800-pixel client leaves them 625 pixels wide.
        int left = panelAudioEditorSlides.Visible ? panelAudioEditorSlides.Right : 0;
        editor.Size = new System.Drawing.Size(ClientRectangle.Width - left, controlspanel.Top - Ribbon.Bottom);
        editor.Location = new System.Drawing.Point(left, Ribbon.Bottom);

        // The control panel sits 32 pixels above the client bottom. A 60-pixel panel in a
        // 600-pixel client gets top 508.
        controlspanel.Location = new System.Drawing.Point(left, ClientRectangle.Bottom - controlspanel.Height - 32);
        controlspanel.Size = new System.Drawing.Size(ClientRectangle.Width - left, controlspanel.Height);
        controlspanel.Invalidate();
    }

    /// <summary>
    /// Mirrors editor status onto the transport buttons and status label. Calls from other threads
    /// are re-run on the UI thread.
    /// </summary>
    private void editor_OnStatusChange()
    {
        if (InvokeRequired)
        {
            Invoke((Action)editor_OnStatusChange);
            return;
        }
        // Skipped once the editor has no parent, which is the case after Dispose detaches a
        // caller-owned editor, so late notifications do not touch the form.
        if (this.editor != null && this.editor.Parent != null)
        {
            buttonRecord.Enabled = this.editor.CanRecord;
            buttonPlay.Enabled = this.editor.CanPlay;
            switch (this.editor.Status)
            {
                case AudioEditorStatus.Playing:
                    // Only Playing and Ready change the Play/Pause swap. Other statuses leave the
                    // visibility as it was.
                    buttonPlay.Visible = false;
                    buttonPause.Visible = true;
                    break;
                case AudioEditorStatus.Ready:
                    buttonPlay.Visible = true;
                    buttonPause.Visible = false;
                    break;
            }
            buttonStop.Enabled = this.editor.ValidWav;
            // The status text is followed by a separator so the status bar reads as a segment.
            this.labelribbonStatus.Text = AudioEditorStatusCalculator.StatusToString(editor.Status) + "   |";
        }
    }

    /// <summary>
    /// A clipboard change only affects Paste and related buttons, so a full refresh is enough.
    /// </summary>
    private void editor_OnClipboardChange(bool hasdata)
    {
        UpdateMenusAndButtons();
    }

    /// <summary>
    /// The dirty title is built by formatting AudioEditorTitleDirty around the plain title. It is
    /// refreshed on every OnDirtyChange.
    /// </summary>
    private void UpdateTitle()
    {
        this.WindowTitleText = editor.Dirty ? string.Format(Resources.AudioEditorTitleDirty, Resources.AudioEditorTitle) : Resources.AudioEditorTitle;
        this.AdditionalApplicationWindowTitleText = string.Empty;
    }

    private void editor_OnDirtyChange()
    {
        UpdateTitle();
    }
    #endregion

    #region SaveFile&Close
    /// <summary>
    /// Shows the audio editor as a dialog and disposes it afterwards.
    /// </summary>
    /// <returns>True if the dialog was closed with OK.</returns>
    public static bool ShowAudioEditor()
    {
        // Creates a form if the static field is empty, shows it modally, and disposes and clears
        // it in finally, even if ShowDialog throws. Each call therefore works on a new instance.
        bool result;
        if (audioeditor == null)
        {
            audioeditor = new AudioEditorForm();
        }
        try
        {
            result = audioeditor.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }
        finally
        {
            audioeditor.Dispose();
            audioeditor = null;
        }
        return result;
    }

    /// <summary>
    /// Set by SaveBeforeClose: the saved temp WAV after a dirty single-file save, or the editor's
    /// current wave file after a clean close. It is empty until then.
    /// </summary>
    public string SavedFile
    {
        get
        {
            return savedfile;
        }
    }

    /// <summary>
    /// Copied from FileStateInfo.Mp3Filename by SaveFile. It stays empty when no save ran and is
    /// empty after a declined save retry.
    /// </summary>
    public string SavedMp3File
    {
        get
        {
            return savedmp3File;
        }
    }

    /// <summary>
    /// Decides how a close that is not yet OK ends. Cancel keeps the form open; OK or Yes saves and
    /// reports OK; No drops the undo stack and reports No.
    /// </summary>
    private DialogResult CloseAndSave(bool showmessage)
    {
        if (this.editor == null)
        {
            return DialogResult.Cancel;
        }
        DialogResult w;
        // Audio of 0.01 s or less counts as nothing to keep, so it is treated as OK without
        // prompting.
        if (this.editor.Duration <= 0.01)
        {
            w = DialogResult.OK;
        }
        else
        {
            // Only with showmessage does the editor ask the user. Otherwise the close is treated
            // as OK.
            w = showmessage ? editor.CanCloseFile() : DialogResult.OK;
        }

        switch (w)
        {
            case System.Windows.Forms.DialogResult.Cancel:
                return System.Windows.Forms.DialogResult.Cancel;
            case System.Windows.Forms.DialogResult.OK:
            case System.Windows.Forms.DialogResult.Yes:
                SaveBeforeClose();
                return System.Windows.Forms.DialogResult.OK;
            case System.Windows.Forms.DialogResult.No:
                // Declining to save discards the undo history the editor kept for this session.
                editor.CancelUndoStack();
                break;
        }
        return w;
    }

    private string savedfile = string.Empty;
    private string savedmp3File = string.Empty;

    /// <summary>
    /// Save Before Close.
    /// </summary>
    private void SaveBeforeClose()
    {
        // Stops playback, then saves only if the editor is dirty. Slide mode writes every changed
        // slide; single-file mode writes the whole file to a temp WAV and MP3.
        Stop();
        if (this.editor.Dirty)
        {
            // Slide mode saves through SaveSlides, which sets DialogResult to OK itself.
            if (this.AudioListItems != null)
            {
                SaveSlides();
            }
            else
            {
                if (this.IsEditorValid)
                {
                    if (this.editor.HasAudio)
                    {
                        // SavedFile becomes the temp WAV that FileStateInfo wrote. Dirty is
                        // cleared so the close prompt does not fire again.
                        savedfile = SaveFile(this.savedfile);
                        saved = true;
                        this.editor.Dirty = false;
                    }
                }
            }

        }
        else
        {
            // A clean close without an earlier save counts as cancelled.
            if (!saved)
            {
                cancelled = true;
            }
            // The current wave file is taken out of the editor's temp-file list and reported as
            // SavedFile, so the caller can keep using it.
            editor.ExcludeTempFile(editor.WavefileName);
            savedfile = editor.WavefileName;
        }
    }

    /// <summary>
    /// Starts true. SaveSlides and ButtonOkClickClose set it to false, and a clean close with no
    /// earlier save sets it back to true.
    /// </summary>
    public bool cancelled = true;

    /// <summary>
    /// Form closing.
    /// </summary>
    /// <param name="sender"> The sender.</param>
    /// <param name="e"> The event data.</param>
    private void AudioEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Runs on every close path. It refuses to close while the editor holds audio of 0.01 s or
        // less, lets editor.Closing run, and asks through CloseAndSave only when no earlier step
        // set DialogResult to OK.
        this.Stop();
        if (this.IsEditorValid)
        {
            // A near-empty recording keeps the form open instead of closing.
            if (this.editor.HasAudio && this.editor.Duration <= 0.01)
            {
                e.Cancel = true;
                return;
            }
        }
        if (this.IsEditorValid)
        {
            editor.Closing();
        }
        // A result already set to OK means a save button has saved, so no prompt is shown.
        if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
        {
            return;
        }
        // A Cancel answer cancels the close, and any other answer lets it proceed with that
        // result.
        this.DialogResult = this.CloseAndSave(true);
        if (this.DialogResult == System.Windows.Forms.DialogResult.Cancel)
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Saves, then sets OK unless the audio is 0.01 s or less. A modeless form is also closed,
    /// since setting DialogResult closes only a modal dialog.
    /// </summary>
    private void buttonOkClick()
    {
        SaveBeforeClose();
        if (this.editor != null && this.editor.Duration <= 0.01)
        {
            return;
        }
        this.DialogResult = DialogResult.OK;
        if (!this.Modal)
        {
            this.Close();
        }
    }
    #endregion
    #region Ribbon
    /// <summary>
    /// Sets OK after saving, which closes the modal dialog. AudioEditorForm_Closing then returns
    /// early because of that result.
    /// </summary>
    private void ButtonSaveAndClose(object sender, EventArgs e)
    {
        SaveBeforeClose();
        DialogResult = DialogResult.OK;
    }

    private void applicationMenu_Exit(object sender, System.EventArgs e)
    {

    }

    /// <summary>
    /// Clears cancelled before saving, then closes. The Closing handler still decides whether a
    /// prompt appears.
    /// </summary>
    private void ButtonOkClickClose()
    {
        this.cancelled = false;
        SaveBeforeClose();
        this.Close();
    }

    private void ButtonCloseClick()
    {
        this.Close();
    }

    /// <summary>
    /// Each slider move becomes one zoom step toward the new value. The editor's view change then
    /// resyncs the slider through UpdateZoom.
    /// </summary>
    private void sliderZoom_ValueChanged(object sender, EventArgs e)
    {
        Stop();
        // Skipped while UpdateZoom is writing the slider, so resyncing never zooms again.
        if (!updatingzoom)
        {
            // The slider value is converted back to a zoom level and compared with WaveZoom.
            // Moving up by one from the synced value gives WaveZoom - 1, which is at most
            // WaveZoom, so it zooms in. Moving down gives WaveZoom + 1, so it zooms out.
            if (AudioConversion.maxZoom + 1 - this.sliderZoom.Value <= this.editor.WaveZoom)
            {
                this.editor.ZoomIn();
            }
            else
            {
                this.editor.ZoomOut();
            }
        }
        // At the slider's Minimum of 1 the default text shows. Otherwise the editor's zoom
        // percentage is formatted in.
        this.sliderZoom.Text = sliderZoom.Value == sliderZoom.Minimum ? Resources.SliderDefault : string.Format(Resources.ZoomPercent, editor.ZoomPercentage);
    }

    /// <summary>
    /// The ribbon Options button and the application menu's Options both open the same editor
    /// settings dialog after stopping playback.
    /// </summary>
    private void buttonribbonOptions_Activate(object sender, EventArgs e)
    {
        Stop();
        editor.ChangeSettings(this);
    }

    private void applicationMenu_ShowOptions(object sender, EventArgs e)
    {
        Stop();
        editor.ChangeSettings(this);
    }

    private void mainMenuItemExport_Activate(object sender, EventArgs e)
    {
        LogCommand("Export");
        Stop();
        DoExport();
    }

    private void mainMenuItemImport_Activate(object sender, EventArgs e)
    {
        LogCommand("Import");
        Stop();
        DoInsertFile();
    }

    /// <summary>
    /// A zero PptHandle takes the buttonOkClick path, which sets DialogResult. Otherwise
    /// ButtonOkClickClose saves and closes explicitly.
    /// </summary>
    private void mainMenuItemSaveAndClose_Activate(object sender, EventArgs e)
    {
        Stop();
        if (PptHandle == System.IntPtr.Zero)
        {
            buttonOkClick();
        }
        else
        {
            ButtonOkClickClose();
        }
    }

    private void mainMenuItemClose_Activate(object sender, EventArgs e)
    {
        Stop();
        ButtonCloseClick();
    }

    /// <summary>
    /// Refreshed just before the application menu opens, because its Export and Import enabled
    /// states come from editor flags that UpdateMenusAndButtons does not set the same way.
    /// </summary>
    private void applicationMenu_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        this.mainMenuItemExport.Enabled = this.editor.CanExport;
        this.mainMenuItemImport.Enabled = this.editor.ValidWav;
    }

    private void ribbon_Activate(object sender, EventArgs e)
    {
        Stop();
    }

    private void ribbon_SizeChanged(object sender, EventArgs e)
    {
        this.UpdateEditorSize();
    }

    /// <summary>
    /// Selecting a slide selects its range in the editor and moves focus to the panel.
    /// DoSelectionChange is called directly so the control panel updates at once.
    /// </summary>
    private void panelSlides_OnSlideSelected(AudioSlideSelectedEventArgs e)
    {
        Stop();
        this.editor.SelectSlide(e.Slide);
        this.ActiveControl = this.panelAudioEditorSlides;
        this.DoSelectionChange();
    }

    /// <summary>
    /// Plays only the chosen slide. This is the one transport path here that does not call Stop
    /// first.
    /// </summary>
    private void panelSlides_OnPlaySlide(AudioSlideSelectedEventArgs e)
    {
        this.editor.PlaySlide(e.Slide);
    }

    /// <summary>
    /// Turns off selection looping and stops the editor with true, then forces status Ready so the
    /// status handler shows Play again.
    /// </summary>
    private void StopButtonClick(object sender, EventArgs e)
    {
        LogCommand("Stop");
        buttonPlay.Visible = true;
        buttonPause.Visible = false;
        this.editor.LoopSelection = false;
        this.editor.Stop(true);
        this.editor.Status = AudioEditorStatus.Ready;
    }

    private void buttonStartNextSlide_Activate(object sender, EventArgs e)
    {
        this.editor.DoStartNextSlide();
    }

    private void buttonStartNextAnim_Activate(object sender, EventArgs e)
    {
        this.editor.DoStartNextAnimation();
    }
    #endregion
    #region IAudioConversionProgress Members

    /// <summary>
    /// Status message.
    /// </summary>
    /// <param name="message"> The message.</param>
    public void StatusMessage(string message)
    {

    }


    /// <summary>
    /// The form's own progress callbacks show nothing: StatusMessage, ProgressDone and Progress are
    /// empty, while the getters and setters here only keep values in fields.
    /// </summary>
    public void ProgressDone()
    {

    }

    public void Progress(int percentagedone)
    {
    }

    /// <summary>
    /// The hideprogresswhendone.
    /// </summary>
    private bool hideprogresswhendone = true;

    /// <summary>
    /// The progressmax.
    /// </summary>
    private int progressmax = 100;

    /// <summary>
    /// The get hide progress when done.
    /// </summary>
    /// <returns></returns>
    public bool GetHideProgressWhenDone()
    {
        return hideprogresswhendone;
    }

    /// <summary>
    /// The set hide progress when done.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetHideProgressWhenDone(bool value)
    {
        hideprogresswhendone = value;
    }

    /// <summary>
    /// The set progress max.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetProgressMax(int value)
    {
        progressmax = value;
    }

    /// <summary>
    /// The get progress max.
    /// </summary>
    /// <returns></returns>
    public int GetProgressMax()
    {
        return progressmax;
    }

    /// <summary>
    /// The step.
    /// </summary>
    private int step;

    /// <summary>
    /// The reset step.
    /// </summary>
    public void ResetStep()
    {
        step = 0;
    }

    /// <summary>
    /// The step.
    /// </summary>
    public void Step()
    {
        step++;
    }

    /// <summary>
    /// Gets the value of step.
    /// </summary>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    public int GetStep()
    {
        return step;
    }
    #endregion
    #region FileStateInfo
    /// <summary>
    /// Runs one long editor file operation (save, open, insert, append, export, slide export or
    /// multi-file check) on a separate thread while a modal AudioProgressForm blocks the calling
    /// thread. It implements IAudioConversionProgress so conversions can report into that form.
    /// Each public operation stores its inputs in fields, subscribes to editor.Progress and starts
    /// the thread through ShowProgress. Each worker ends by calling CloseProgress, which closes the
    /// dialog and lets the caller read the results.
    /// </summary>
    public sealed class FileStateInfo : IAudioConversionProgress, IDisposable
    {

        /// <summary>
        /// Delegate types handed to Control.Invoke to re-run a method on the progress form's thread
        /// with the same arguments.
        /// </summary>
        private delegate void CloseProgressDelegate(); //No Parameters

        private delegate void UpdateProgressDelegate(int value);

        private delegate void UpdateProgressDelegateNoParams();

        private delegate void UpdateProgressTextDelegate(string value);

        /// <summary>
        /// The form that ShowProgress shows modally. It is null once CloseProgress has closed and
        /// disposed it.
        /// </summary>
        public AudioProgressForm ProgressForm
        {
            get
            {
                return progressform;
            }
        }

        /// <summary>
        /// Created only when the constructor receives a progress form. progressform_Shown then runs
        /// it to open a file.
        /// </summary>
        private BackgroundWorker worker;

        private AudioProgressForm progressform;

        /// <summary>
        /// Set by Export and ExportSlides before their threads start. The worker reads them to
        /// decide which formats to write.
        /// </summary>
        private bool exportmp3;

        private bool exportwav;

        private readonly Editor editor;

        /// <summary>
        /// Gets ExportPath.
        /// </summary>
        public string ExportPath
        {
            get
            {
                return exportpath;
            }
        }

        /// <summary>
        /// The exportpath.
        /// </summary>
        private string exportpath = string.Empty;

        /// <summary>
        /// Gets Filename.
        /// </summary>
        public string Filename
        {
            get
            {
                return filename;
            }
        }

        /// <summary>
        /// Gets Filenames.
        /// </summary>
        public string[] Filenames
        {
            get
            {
                return filenames;
            }
        }

        /// <summary>
        /// Gets Mp3Filename.
        /// </summary>
        public string Mp3Filename
        {
            get
            {
                return mp3Filename;
            }
        }

        /// <summary>
        /// The filename.
        /// </summary>
        private string filename = string.Empty;

        /// <summary>
        /// The mp3Filename.
        /// </summary>
        private string mp3Filename = string.Empty;

        /// <summary>
        /// Gets or sets ProjectTempFolder.
        /// </summary>
        public string ProjectTempFolder { get; set; }

        /// <summary>
        /// The worker starts once the progress form is shown, so its calls to the form always find
        /// it shown and go through Invoke; without a form it starts at once.
        /// </summary>
        private void ShowProgress(Thread worker)
        {
            if (progressform == null)
            {
                worker.Start();
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                // Called off the UI thread, the whole method is re-run on the form's thread, so
                // the dialog is shown from the thread that owns it.
                this.progressform.Invoke(new Action<Thread>(this.ShowProgress), new object[] { worker });
            }
            else
            {
                // The active form is used as owner only when it belongs to the current thread.
                // Otherwise the dialog is centred on the screen.
                Form owner = Form.ActiveForm;
                if (owner != null && owner.InvokeRequired)
                {
                    owner = null;
                }
                progressform.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                progressform.Shown += (sender, e) => worker.Start();
                // ShowDialog blocks this caller until CloseProgress sets DialogResult. That is why
                // SaveFile, OpenFile and the others can return values the worker filled in.
                progressform.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Closes the progress form from any thread. The work is moved onto the form's thread,
        /// which stops progress forwarding, ends the modal loop, waits 500 ms, and disposes and
        /// clears the form. A second call finds the form null and returns.
        /// </summary>
        public void CloseProgress()
        {
            if (progressform == null)
            {
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                this.progressform.Invoke(new CloseProgressDelegate(this.CloseProgress));
            }
            else
            {
                this.editor.Progress -= this.editor_Progress;
                // Setting DialogResult on the modal form ends the ShowDialog call waiting in
                // ShowProgress.
                this.progressform.DialogResult = System.Windows.Forms.DialogResult.OK;
                System.Threading.Thread.Sleep(500);
                if (this.progressform != null)
                {
                    this.progressform.Close();
                    this.progressform.Dispose();
                    this.progressform = null;
                }
            }
        }

        private void editor_Progress(object sender, Zaldaren.ComponentModel.ProgressEventArgs e)
        {


            // Hide closes the progress form; other events update it.
            if (e.Operation == Zaldaren.ComponentModel.ProgressOperation.Hide)
            {
                // Unsubscribing before closing keeps later editor progress events from reaching a
                // form that is being disposed.
                this.editor.Progress -= this.editor_Progress;
                this.CloseProgress();
            }
            else if (this.progressform.InvokeRequired)
            {
                // Progress events raised on the worker thread are replayed on the form's thread
                // before the form is updated.
                this.progressform.Invoke(new Zaldaren.ComponentModel.ProgressEventHandler(this.editor_Progress), new object[] { sender, e });
            }
            else
            {
                progressform.Update(e);
            }
        }

        /// <summary>
        /// Sets the form's progress value, moving the call onto the form's thread when needed. It
        /// does nothing once the form is gone.
        /// </summary>
        public void DoUpdateProgress(int value)
        {
            if (progressform == null)
            {
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                this.progressform.Invoke(new UpdateProgressDelegate(this.DoUpdateProgress), new object[] { value });
            }
            else
            {
                progressform.UpdateProgress(value);
            }
        }

        public void StatusMessage(string message)
        {
            if (progressform == null)
            {
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                this.progressform.Invoke(new UpdateProgressTextDelegate(this.StatusMessage), new object[] { message });
            }
            else
            {
                progressform.Info = message;
            }
        }

        public void ProgressDone()
        {

        }

        /// <summary>
        /// On the form's thread it sets the position directly. From another thread the value is
        /// passed to DoUpdateProgress on the form's thread.
        /// </summary>
        public void Progress(int percentagedone)
        {
            if (progressform == null)
            {
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                this.progressform.Invoke(new UpdateProgressDelegate(this.DoUpdateProgress), new object[] { percentagedone });
            }
            else
            {
                progressform.SetPosition(percentagedone);
            }
        }

        /// <summary>
        /// The hideprogresswhendone.
        /// </summary>
        private bool hideprogresswhendone = true;

        /// <summary>
        /// The progressmax.
        /// </summary>
        private int progressmax = 100;

        public bool GetHideProgressWhenDone()
        {
            return hideprogresswhendone;
        }

        public void SetHideProgressWhenDone(bool value)
        {
            hideprogresswhendone = value;
        }

        /// <summary>
        /// Updates the form's maximum when one exists and always keeps a local copy, so
        /// GetProgressMax still answers after the form is gone.
        /// </summary>
        public void SetProgressMax(int value)
        {
            if (progressform != null)
            {
                if (this.progressform.InvokeRequired)
                {
                    this.progressform.Invoke(new UpdateProgressDelegate(this.SetProgressMax), new object[] { value });
                }
                else
                {
                    progressform.ProgressMax = value;
                }
            }
            progressmax = value;
        }

        public int GetProgressMax()
        {
            // Reads the live maximum from the form while it exists, and the stored value
            // otherwise.
            return progressform == null ? progressmax : progressform.ProgressMax;
        }

        /// <summary>
        /// The step.
        /// </summary>
        private int step;

        /// <summary>
        /// Resets both the form's step counter and the local copy used once the form is gone.
        /// </summary>
        public void ResetStep()
        {
            if (progressform != null)
            {
                if (this.progressform.InvokeRequired)
                {
                    this.progressform.Invoke(new UpdateProgressDelegateNoParams(this.ResetStep));
                }
                else
                {
                    progressform.ResetStep();
                }
            }
            step = 0;
        }

        /// <summary>
        /// Advances both the form's step counter and the local copy. Conversions call it once per
        /// finished stage.
        /// </summary>
        public void Step()
        {
            if (progressform != null)
            {
                if (this.progressform.InvokeRequired)
                {
                    this.progressform.Invoke(new UpdateProgressDelegateNoParams(this.Step));
                }
                else
                {
                    progressform.Step();
                }
            }
            step++;
        }

        /// <summary>
        /// Starts the form's bounce mode with the given value. It does nothing once the form is
        /// gone.
        /// </summary>
        public void StartBounce(int value)
        {
            if (progressform == null)
            {
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                this.progressform.Invoke(new UpdateProgressDelegate(this.StartBounce), new object[] { value });
            }
            else
            {
                progressform.StartBounce(value);
            }
        }

        public void EndBounce()
        {
            if (progressform == null)
            {
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                this.progressform.Invoke(new UpdateProgressDelegateNoParams(this.EndBounce));
            }
            else
            {
                progressform.EndBounce();
            }
        }

        public void SetProgress(int value)
        {
            if (progressform == null)
            {
                return;
            }
            if (this.progressform.InvokeRequired)
            {
                this.progressform.Invoke(new UpdateProgressDelegate(this.SetProgress), new object[] { value });
            }
            else
            {
                progressform.UpdateProgress(value);
            }
        }

        public int GetStep()
        {
            // Reads the step from the form while it exists, and the local counter otherwise.
            return progressform == null ? step : progressform.GetStep();
        }

        /// <summary>
        /// The saveiniresult.
        /// </summary>
        public bool saveiniresult = true;

        /// <summary>
        /// Save file and close progress.
        /// </summary>
        private void SaveFileAndCloseProgress()
        {
            // Worker body for SaveFile. A failed save asks whether to retry, with a message that
            // depends on whether the failure was a locked file, and retries by calling itself.
            // Declining clears mp3Filename. Each level's finally calls CloseProgress; after the
            // first call closes the form, the later calls return at once.
            try
            {
                SaveFile();
            }
            catch (Exception ex)
            {
                string message = ex.IsFileLockException() ? Resources.AudioEditorSaveRetryLockedFilePrompt : Resources.AudioEditorSaveRetryPrompt;
                if (!PromptForSaveErrorRetry(message))
                {
                    mp3Filename = string.Empty;
                    return;
                }
                SaveFileAndCloseProgress();
            }
            finally
            {
                CloseProgress();
            }
        }

        private bool PromptForSaveErrorRetry(string message)
        {
            return MessageBoxEx.ShowError(message, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>
        /// Save file.
        /// </summary>
        private void SaveFile()
        {
            // Saves the working file as a temp WAV with a progress maximum of 200, then encodes it
            // to an MP3 with a new GUID name at 44 kHz and 192 kbps. If no WAV was produced,
            // mp3Filename is empty.
            editor.Stop();
            this.SetHideProgressWhenDone(false);
            this.SetProgressMax(200);
            ResetStep();
            // filename is overwritten with the saved temp WAV. FileStateInfo.SaveFile returns that
            // value after the dialog closes.
            filename = this.editor.SaveAsTemp(200);
            if (!string.IsNullOrEmpty(filename))
            {
                if (string.IsNullOrEmpty(ProjectTempFolder))
                {
                    // Without a project temp folder, the MP3 goes next to the saved WAV.
                    ProjectTempFolder = Path.GetDirectoryName(filename);
                }
                // The "B" format puts the GUID in braces, so each save gets a new MP3 name in the
                // temp folder.
                mp3Filename = Path.Combine(ProjectTempFolder, Guid.NewGuid().ToString("B") + AudioDefaultsSettings.FileExtentionMp3);
                Step();
                AudioConversion.Wav2Mp3(filename, mp3Filename, this, Frequencies.Fq44KHz, EncodingBitrates.Br192Kbps);
            }
            else
            {
                mp3Filename = string.Empty;
            }
        }

        /// <summary>
        /// Open file.
        /// </summary>
        private void OpenFile()
        {
            // Worker body for the public OpenFile. It records the editor's load result for the
            // caller, then closes the dialog.
            editor.Stop();
            loadsuccess = editor.OpenFile(filename);
            this.CloseProgress();
        }

        /// <summary>
        /// The check file.
        /// </summary>
        /// <param name="filePath">
        /// The filePath.
        /// </param>
        /// <param name="convertwav">
        /// The convertwav.
        /// </param>
        public bool CheckFile(ref string filePath, bool convertwav)
        {
            // Same check with AudioAction.None, so the status text is the action name followed by
            // an ellipsis.
            return CheckFile(ref filePath, convertwav, AudioAction.None);
        }

        /// <summary>
        /// The check file.
        /// </summary>
        /// <param name="filePath">
        /// The filePath.
        /// </param>
        /// <param name="convertwav">
        /// The convertwav.
        /// </param>
        /// <param name="audioAction">
        /// The action.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CheckFile(ref string filePath, bool convertwav, AudioAction audioAction)
        {
            // Turns an input file into something the editor can load, replacing filePath with a
            // converted temp file when needed. MP3s are decoded to WAV (resampled to 192 kbps
            // first when above 192), WAV files are made compatible with the working file's audio
            // properties, and a file with the WAV extension that fails the wave check is rejected
            // with a warning.
            using (AudioConversion conversion = new AudioConversion())
            {
                WorkingFile workingfile = editor.WorkingFile;
                // Import shows the localized importing text. Any other action shows its enum name
                // followed by an ellipsis.
                var statusmessage = audioAction == AudioAction.Import ? Resources.StatusImporting : audioAction.ToString() + "...";
                IAudioProperties audioprops = workingfile.WorkingAudioProperties;
                /* Check if is mp3*/
                bool mp3file = WaveFile.IsMp3FileType(filePath);
                bool wavfile = false;
                /* Check if is wav file*/
                string extension = Path.GetExtension(filePath).ToLowerInvariant();
                // The WAV content is checked only for a .wav extension; a .wav file that is not a
                // wave file is rejected.
                if (extension == AudioDefaultsSettings.FileExtentionWav)
                {
                    wavfile = WaveFile.IsWavFileType(filePath);
                }
                if (!wavfile && extension == AudioDefaultsSettings.FileExtentionWav)
                {
                    MessageBoxEx.ShowWarning(string.Format(Resources.MessageIsNotAValidFile, filePath));
                    return false;
                }
                if (mp3file)
                {
                    if (convertwav)
                    {
                        Mp3Header info = new Mp3Header();
                        try
                        {
                            if (info.ReadMp3Information(filePath))
                            {
                                /* Resolve temp file name */
                                string pcmfilename = AudioConversion.GetTempFile(Path.GetFileNameWithoutExtension(filePath), AudioDefaultsSettings.FileExtentionWav);
                                // A 256 kbps MP3 takes this path: re-encode to 192 kbps in the
                                // project temp folder, then decode, with a progress maximum of
                                // 300. A 128 kbps file goes to the else branch, which decodes
                                // directly with a maximum of 200.
                                if (info.intBitRate > 192)
                                {
                                    SetProgressMax(300);
                                    SetHideProgressWhenDone(false);
                                    StatusMessage(statusmessage);
                                    var temptempfile = AudioConversion.GetTempFile(ProjectTempFolder, Path.GetFileNameWithoutExtension(filePath), AudioDefaultsSettings.FileExtentionMp3);
                                    if (conversion.InternalResampleMp3(filePath, temptempfile, null, AudioConversion.Mp3FrequencyToFrequencies(info.intFrequency), EncodingBitrates.Br192Kbps, statusmessage))
                                    {
                                        // Each intermediate file is registered with
                                        // AudioConversion.AddTempFile as a temp file once it
                                        // exists.
                                        AudioConversion.AddTempFile(temptempfile);
                                        if (conversion.InternalMp32Wav(temptempfile, pcmfilename, audioprops, null, statusmessage))
                                        {
                                            AudioConversion.AddTempFile(pcmfilename);
                                            Step();
                                            if (progressform != null)
                                            {
                                                progressform.PercentageDone = 100;
                                            }
                                            // On success the caller's path now names the decoded
                                            // temp WAV.
                                            filePath = pcmfilename;
                                            return true;
                                        }
                                    }
                                }
                                else
                                {
                                    SetProgressMax(200);
                                    SetHideProgressWhenDone(true);
                                    StatusMessage(statusmessage);
                                    if (conversion.InternalMp32Wav(filePath, pcmfilename, audioprops, null, statusmessage))
                                    {
                                        AudioConversion.AddTempFile(pcmfilename);
                                        Step();
                                        if (progressform != null)
                                        {
                                            progressform.PercentageDone = 100;
                                        }
                                        filePath = pcmfilename;
                                        return true;
                                    }
                                }
                            }
                            // Reached when the MP3 header cannot be read or either conversion
                            // fails, so the import is refused.
                            return false;
                        }
                        finally
                        {
                            info = null;
                        }
                    }
                }
                else if (wavfile)
                {
                    string newtempfilename = string.Empty;

                    // Without properties on the working file, the incoming WAV's own properties
                    // become the target format.
                    if (audioprops == null)
                    {
                        audioprops = WaveFile.GetAudioPropertes(filePath);
                    }
                    SetHideProgressWhenDone(false);
                    SetProgressMax(200);
                    StatusMessage(statusmessage);
                    ResetStep();
                    if (conversion.InternalToCompatibleWav(ProjectTempFolder, filePath, this, ref newtempfilename, audioprops, statusmessage))
                    {
                        // The path is replaced only when conversion produced a different,
                        // non-empty file and convertwav was requested. Otherwise the caller keeps
                        // the input path.
                        if (filePath != newtempfilename && convertwav && newtempfilename.Length > 0)
                        {
                            AudioConversion.AddTempFile(newtempfilename);
                            filePath = newtempfilename;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    return true;
                }
            }
            // Files that are neither MP3 nor WAV, and MP3s when convertwav is false, return true
            // with filePath unchanged.
            return true;
        }

        private string[] filenames;

        /// <summary>
        /// Written by the worker methods and read by the public methods after the progress dialog
        /// closes.
        /// </summary>
        private AudioEditorLoadResult loadsuccess;

        /// <summary>
        /// Copies the list, then checks and converts every file on a normal-priority thread behind
        /// the progress dialog. Afterwards Filenames holds the usable path for each input and
        /// InvalidFiles lists the rejected ones.
        /// </summary>
        public void MultiImportCheckFiles(string[] files)
        {
            filenames = new string[files.Length];
            files.CopyTo(filenames, 0);
            this.editor.Stop();

            editor.Progress += new Zaldaren.ComponentModel.ProgressEventHandler(editor_Progress);
            Thread thread = new Thread(this.StartMultiImportCheckFiles);
            thread.Priority = ThreadPriority.Normal;
            this.ShowProgress(thread);
        }

        public void StartMultiImportCheckFiles()
        {
            // The converted names overwrite the copied list in place, position by position, so
            // Filenames lines up with the input order.
            DoMultiImportCheckFiles(filenames).CopyTo(filenames, 0);
            Application.DoEvents();
            System.Threading.Thread.Sleep(100);
            this.CloseProgress();
        }




        /// <summary>
        /// Filled by DoMultiImportCheckFiles. It is null until that method has run.
        /// </summary>
        private List<string> invalidfiles;

        public List<string> InvalidFiles
        {
            get
            {
                return invalidfiles;
            }
        }


        /// <summary>
        /// Checks and converts each file the way CheckFile does, but without prompts. It returns,
        /// per position, the usable path, an empty string for a rejected file, or null for a file
        /// that is neither MP3 nor WAV.
        /// </summary>
        public string[] DoMultiImportCheckFiles(string[] filenames)
        {
            string[] tempfilenames = new string[filenames.Length];
            // Each file is worth 200 progress units. Every MP3 and WAV path below adds exactly two
            // Step and DoUpdateProgress(100) pairs, so four files run to 800.
            SetProgressMax(filenames.Length * 200);
            SetHideProgressWhenDone(false);
            ResetStep();
            invalidfiles = new List<string>();
            using (AudioConversion conversion = new AudioConversion())
            {
                WorkingFile workingfile = editor.WorkingFile;
                var statusmessage = Resources.StatusImporting;
                StatusMessage(statusmessage);
                IAudioProperties audioprops = workingfile.WorkingAudioProperties;
                int i;
                for (i = 0; i <= filenames.Length - 1; i++)
                {
                    #region idx
                    string filePath = filenames[i];
                    /* Check if is mp3*/
                    bool mp3file = WaveFile.IsMp3FileType(filePath);
                    bool wavfile = false;
                    /* Check if is wav file*/
                    string extension = Path.GetExtension(filePath).ToLowerInvariant();
                    if (extension == AudioDefaultsSettings.FileExtentionWav)
                    {
                        wavfile = WaveFile.IsWavFileType(filePath);
                    }
                    // A file with the WAV extension that is not a wave file is rejected at once,
                    // still advancing progress by its two steps.
                    if (!wavfile && extension == AudioDefaultsSettings.FileExtentionWav)
                    {
                        tempfilenames[i] = string.Empty;
                        this.invalidfiles.Add(filePath);
                        Step();
                        this.DoUpdateProgress(100);
                        Step();
                        this.DoUpdateProgress(100);
                    }
                    else
                    {
                        if (mp3file)
                        {
                            // Records whether the resample stage already counted one step. A later
                            // failure then adds only the missing step, keeping the two-per-file
                            // total.
                            bool resampled = false;
                            Mp3Header info = new Mp3Header();
                            try
                            {
                                if (info.ReadMp3Information(filePath))
                                {
                                    /* Resolve temp file name */
                                    string pcmfilename = AudioConversion.GetTempFile(Path.GetFileNameWithoutExtension(filePath), AudioDefaultsSettings.FileExtentionWav);
                                    if (info.intBitRate > 192)
                                    {
                                        string temptempfile = AudioConversion.GetTempFile(ProjectTempFolder, Path.GetFileNameWithoutExtension(filePath), AudioDefaultsSettings.FileExtentionMp3);
                                        if (conversion.InternalResampleMp3(filePath, temptempfile, null, AudioConversion.Mp3FrequencyToFrequencies(info.intFrequency), EncodingBitrates.Br192Kbps, statusmessage))
                                        {
                                            Step();
                                            this.DoUpdateProgress(100);
                                            resampled = true;
                                            AudioConversion.AddTempFile(temptempfile);
                                            if (conversion.InternalMp32Wav(temptempfile, pcmfilename, audioprops, null, statusmessage))
                                            {
                                                AudioConversion.AddTempFile(pcmfilename);
                                                Step();
                                                this.DoUpdateProgress(100);
                                                tempfilenames[i] = pcmfilename;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (conversion.InternalMp32Wav(filePath, pcmfilename, audioprops, null, statusmessage))
                                        {
                                            AudioConversion.AddTempFile(pcmfilename);
                                            Step();
                                            this.DoUpdateProgress(100);
                                            Step();
                                            this.DoUpdateProgress(100);
                                            tempfilenames[i] = pcmfilename;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                info = null;
                            }
                            // A null slot here means header reading or a conversion stage failed,
                            // so the file is listed as invalid.
                            if (tempfilenames[i] == null)
                            {
                                tempfilenames[i] = string.Empty;
                                this.invalidfiles.Add(filePath);
                                Step();
                                this.DoUpdateProgress(100);
                                if (!resampled)
                                {
                                    Step();
                                    this.DoUpdateProgress(100);
                                }
                            }
                        }
                        else if (wavfile)
                        {
                            string newtempfilename = string.Empty;
                            // audioprops persists across iterations. When the working file has
                            // none, the first WAV's properties become the target format for the
                            // following files too.
                            if (audioprops == null)
                            {
                                audioprops = WaveFile.GetAudioPropertes(filePath);
                            }
                            // Invalid properties are replaced with defaults from
                            // AudioProperties.Create before conversion.
                            if (!audioprops.IsValid)
                            {
                                audioprops = AudioProperties.Create();
                            }
                            if (conversion.InternalToCompatibleWav(ProjectTempFolder, filePath, null, ref newtempfilename, audioprops, statusmessage))
                            {
                                // An unchanged path means the WAV was already compatible and is
                                // used in place. A new path is registered as a temp file.
                                if (filePath != newtempfilename)
                                {
                                    AudioConversion.AddTempFile(newtempfilename);
                                    tempfilenames[i] = newtempfilename;
                                }
                                else
                                {
                                    tempfilenames[i] = filePath;
                                }
                                Step();
                                this.DoUpdateProgress(100);
                                Step();
                                this.DoUpdateProgress(100);
                            }
                            else
                            {
                                Step();
                                this.DoUpdateProgress(100);
                                Step();
                                this.DoUpdateProgress(100);
                                tempfilenames[i] = string.Empty;
                                this.invalidfiles.Add(filePath);
                            }
                        }
                    }
                    #endregion idx
                }
            }
            return tempfilenames;
        }

        /// <summary>
        /// Worker body for the public InsertFile. It checks and converts the file, inserts it at
        /// insertatsample with the stored action, and closes the dialog whether or not the check
        /// passed.
        /// </summary>
        private void InsertFile()
        {
            editor.Stop();
            string file = filename;
            if (CheckFile(ref file, true))
            {
                loadsuccess = editor.InsertFileDirect(file, action, insertatsample);
            }
            CloseProgress();
        }

        /// <summary>
        /// Worker body for AppendFile. The editor may change the path it appended, and that path is
        /// copied back into filename after the dialog closes.
        /// </summary>
        private void AppendFile()
        {
            string file = filename;
            loadsuccess = editor.AppendFile(ref file);
            CloseProgress();
            filename = file;
        }

        /// <summary>
        /// Worker body for the whole-file export. The working file is written as WAV to the chosen
        /// name with a WAV extension, or to a temp WAV when only MP3 was asked for, and then
        /// encoded to an MP3 with the MP3 extension when requested.
        /// </summary>
        private void Export()
        {
            string tempfile = string.Empty;
            WorkingFile workingfile = this.editor.WorkingFile;
            SetHideProgressWhenDone(false);
            // An MP3 export counts as two stages of 100 (write, then encode). A WAV-only export
            // counts as one.
            SetProgressMax(exportmp3 ? 200 : 100);
            using (AudioConversion conversion = new AudioConversion())
            {
                string exportname = Path.ChangeExtension(filename, AudioDefaultsSettings.FileExtentionWav);
                if (exportmp3)
                {
                    // For an MP3-only export from "clip", the WAV goes to a registered temp file
                    // and the result is clip with the MP3 extension. With both formats, clip's WAV
                    // is kept next to the MP3.
                    if (!this.exportwav)
                    {
                        exportname = AudioConversion.GetTempFile(Resources.DefaultExportName, AudioDefaultsSettings.FileExtentionWav);
                        AudioConversion.AddTempFile(exportname);
                    }
                    tempfile = Path.ChangeExtension(filename, AudioDefaultsSettings.FileExtentionMp3);
                }
                // The WAV is deleted afterwards unless the user asked for WAV, and also whenever
                // writing it failed.
                bool deleteexportfile = !exportwav;
                if (workingfile.SaveBlockAsFile(exportname, 0, workingfile.SamplesCount, Resources.StatusExportingDotDotDot, exportmp3))
                {
                    if (exportmp3)
                    {
                        conversion.InternalExportWaveToMp3_(exportname, tempfile, this);
                    }
                }
                else
                {
                    deleteexportfile = true;
                }
                if (deleteexportfile)
                {
                    FileHelper.TryDelete(exportname);
                }
            }
            CloseProgress();
        }

        /// <summary>
        /// Both export paths run inside CloseProgressAfter, so an exception is shown in an error
        /// box and the dialog is always closed.
        /// </summary>
        private void ExportAndCloseProgress() => CloseProgressAfter(Export);

        private void ExportSlidesAndCloseProgress() => CloseProgressAfter(ExportSlides);

        /// <summary>
        /// Runs the export, reports any exception in an error box instead of letting it end the
        /// thread, and closes the progress dialog in finally. The export's own CloseProgress call
        /// makes this one return early.
        /// </summary>
        private void CloseProgressAfter(ThreadStart export)
        {
            try
            {
                export();
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowError(ex.Message, MessageBoxButtons.OK);
            }
            finally
            {
                CloseProgress();
            }
        }

        /// <summary>
        /// The export slides.
        /// </summary>
        private void ExportSlides()
        {
            AudioSlidesCollection slides = this.editor.AudioSlides;
            WorkingFile workingfile = this.editor.WorkingFile;
            // Progress counts one stage per slide for WAV and two for MP3, at 100 units each.
            // Three slides exported as MP3 run to 600, and as WAV to 300.
            int max = exportmp3 ? slides.Count * 2 : slides.Count;
            SetHideProgressWhenDone(false);
            SetProgressMax(max * 100);
            using (AudioConversion conversion = new AudioConversion())
            {
                foreach (AudioSlide slide in slides)
                {
                    string validfilename = AudioConversion.GetValidFileName(string.Format(Resources.SlideNumberSlideTitle, slide.Index, slide.Title));
                    string temppcmfile;
                    string mp3 = string.Empty;
                    if (exportmp3)
                    {
                        temppcmfile = AudioConversion.GetTempFile(validfilename, AudioDefaultsSettings.FileExtentionWav);
                        AudioConversion.AddTempFile(temppcmfile);
                        // For MP3, each slide's WAV goes to a registered temp file and only the
                        // MP3 is written into the export folder.
                        mp3 = AudioConversion.CheckFilenameMaxPath(exportpath, validfilename, AudioDefaultsSettings.FileExtentionMp3);
                    }
                    else
                    {
                        // For WAV, the slide is written straight into the export folder under a
                        // name built by CheckFilenameMaxPath.
                        temppcmfile = AudioConversion.CheckFilenameMaxPath(exportpath, validfilename, AudioDefaultsSettings.FileExtentionWav);
                    }

                    // The temp WAV of an MP3 export is always deleted afterwards. A directly
                    // written WAV is deleted only if writing it failed.
                    bool deleteexportfiles = this.exportmp3;
                    if (workingfile.SaveBlockAsFile(temppcmfile, slide.StartSample, slide.SamplesCount, Resources.StatusExportingDotDotDot, this.exportmp3))
                    {
                        if (this.exportmp3)
                        {
                            conversion.InternalExportWaveToMp3(temppcmfile, mp3, this, Frequencies.Fq44KHz, EncodingBitrates.Br192Kbps);
                        }
                    }
                    else
                    {
                        deleteexportfiles = true;
                    }
                    if (deleteexportfiles)
                    {
                        FileHelper.TryDelete(temppcmfile);
                    }
                }
            }
            CloseProgress();
        }
        /// <summary>
        /// Stores the folder and format, then runs the per-slide export on a high-priority thread
        /// behind the progress dialog. It returns after the dialog closes.
        /// </summary>
        public void ExportSlides(string exportPath, bool exportAsMp3)
        {
            this.exportpath = exportPath;
            this.exportmp3 = exportAsMp3;
            this.exportwav = !exportAsMp3;
            editor.Stop();
            editor.Progress += new Zaldaren.ComponentModel.ProgressEventHandler(editor_Progress);
            Thread thread = new Thread(this.ExportSlidesAndCloseProgress);
            thread.Priority = ThreadPriority.Highest;
            this.ShowProgress(thread);
        }

        /// <summary>
        /// The export file.
        /// </summary>
        /// <param name="filePath"> The filepath.</param>
        public void Export(string filePath, bool mp3, bool wav, bool forceAll)
        {
            // Stores the target name and formats, then runs the whole-file export on a
            // high-priority thread behind the progress dialog.
            filename = filePath;
            exportmp3 = mp3;
            exportwav = wav;
            editor.Stop();
            editor.Progress += new Zaldaren.ComponentModel.ProgressEventHandler(editor_Progress);
            Thread thread = new Thread(this.ExportAndCloseProgress);
            thread.Priority = ThreadPriority.Highest;
            this.ShowProgress(thread);
        }

        /// <summary>
        /// Runs the save on a thread behind the progress dialog. Because ShowProgress blocks until
        /// the worker closes it, the returned filename is the temp WAV the worker wrote, not the
        /// value passed in.
        /// </summary>
        public string SaveFile(string filePath)
        {
            filename = filePath;
            editor.Stop();
            editor.Progress += new Zaldaren.ComponentModel.ProgressEventHandler(editor_Progress);
            Thread thread = new Thread(this.SaveFileAndCloseProgress);
            thread.Priority = ThreadPriority.Highest;
            this.ShowProgress(thread);
            return filename;
        }

        /// <summary>
        /// Opens a file into the editor behind the progress dialog and returns the load result the
        /// worker recorded.
        /// </summary>
        public AudioEditorLoadResult OpenFile(string filePath)
        {
            filename = filePath;
            editor.Stop();
            editor.Progress += new Zaldaren.ComponentModel.ProgressEventHandler(editor_Progress);
            Thread thread = new Thread(this.OpenFile);
            thread.Priority = ThreadPriority.Highest;
            this.ShowProgress(thread);
            return loadsuccess;
        }

        /// <summary>
        /// -1 until an insert-position dialog supplies a sample position.
        /// </summary>
        private long insertatsample = -1;

        private AudioAction action = AudioAction.Import;

        /// <summary>
        /// Asks the editor for the insert position before any thread starts. A cancelled or failed
        /// position dialog returns that result and starts nothing.
        /// </summary>
        public AudioEditorLoadResult InsertFile(string filePath, AudioAction audioAction)
        {
            filename = filePath;
            action = audioAction;
            editor.Stop();
            if (editor.HasInsertPosDialog)
            {
                AudioEditorLoadResult result = editor.GetInsertFilePosLr(ref insertatsample);
                if (result != AudioEditorLoadResult.Ok)
                {
                    return result;
                }
            }
            editor.Progress += new Zaldaren.ComponentModel.ProgressEventHandler(editor_Progress);
            Thread thread = new Thread(this.InsertFile);
            thread.Priority = ThreadPriority.Highest;
            this.ShowProgress(thread);
            return loadsuccess;
        }

        /// <summary>
        /// Recreates a progress form after CloseProgress has disposed the previous one. In Drop,
        /// each AppendFile after the first therefore gets a new dialog to block on.
        /// </summary>
        private void EnsureProgressForm()
        {
            if (progressform == null)
            {
                progressform = new AudioProgressForm
                {
                    Size = new System.Drawing.Size(336, 277)
                };
                progressform.Shown += new EventHandler(this.progressform_Shown);
            }
        }

        /// <summary>
        /// Appends one file behind the progress dialog and returns the editor's load result.
        /// </summary>
        public AudioEditorLoadResult AppendFile(string filePath)
        {
            filename = filePath;
            editor.Stop();
            EnsureProgressForm();
            editor.Progress += new Zaldaren.ComponentModel.ProgressEventHandler(editor_Progress);
            Thread thread = new Thread(this.AppendFile);
            thread.Priority = ThreadPriority.Highest;
            this.ShowProgress(thread);
            return loadsuccess;
        }

        /// <summary>
        /// The worker_ run worker completed.
        /// </summary>
        /// <param name="sender"> The sender.</param>
        /// <param name="e"> The event data.</param>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closes the progress dialog when the background file open completes.
            this.CloseProgress();
        }

        /// <summary>
        /// The worker_ do work.
        /// </summary>
        /// <param name="sender"> The sender.</param>
        /// <param name="e"> The event data.</param>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background file open: checks the file as a Loading action, then opens the checked or
            // converted path directly.
            editor.Stop();
            string file = filename;
            if (CheckFile(ref file, true, AudioAction.Loading))
            {
                loadsuccess = editor.OpenFileDirect(file);
            }
        }

        /// <summary>
        /// The progressform_ shown.
        /// </summary>
        /// <param name="sender"> The sender.</param>
        /// <param name="e"> The event data.</param>
        private void progressform_Shown(object sender, EventArgs e)
        {
            // Starts the background open once the dialog is visible. It does nothing when no
            // worker was created.
            if (worker != null)
            {
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                }
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Loads dropped files. If the editor already holds valid audio, a single file is inserted
        /// at a chosen position and several files are appended in order. If it does not, the first
        /// file is opened and the rest appended. The result is true only if every load returned Ok.
        /// </summary>
        public bool Drop(string[] files)
        {
            editor.Stop();
            bool success = true;
            if (editor.ValidWav)
            {
                if (files.Length == 1)
                {
                    success = InsertFile(files[0], AudioAction.Import) == AudioEditorLoadResult.Ok;
                }
                else
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        success &= (AppendFile(files[i]) == AudioEditorLoadResult.Ok);
                    }
                }
            }
            else
            {
                for (int i = 0; i < files.Length; i++)
                {
                    if (i == 0)
                    {
                        success &= (OpenFile(files[i]) == AudioEditorLoadResult.Ok);
                    }
                    else
                    {
                        success &= (AppendFile(files[i]) == AudioEditorLoadResult.Ok);
                    }
                }
            }
            return success;
        }

        public FileStateInfo(Editor editor, AudioProgressForm progressf = null)
        {
            this.editor = editor;
            ProjectTempFolder = editor.ProjectTempFolder;
            if (progressf != null)
            {
                // A BackgroundWorker is set up only when the caller supplies its own progress
                // form, for the background file-open path.
                worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            }

            // Without a supplied form a new one is made. The progressform field is still null when
            // the initializer runs, so the width is 336.
            progressform = progressf ?? new AudioProgressForm
            {
                Size = new System.Drawing.Size(progressform == null ? 336 : progressform.Width, 277)
            };
            progressform.Shown += new EventHandler(this.progressform_Shown);
        }

        /// <summary>
        /// Disposes the worker and progress form and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing"> The disposing.</param>
        private void Dispose(bool disposing)
        {
            // Releases the worker, cancelling it first if it is running, and the progress form.
            // The disposed flag makes later calls do nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (worker != null)
                    {
                        if (worker.IsBusy)
                        {
                            worker.CancelAsync();
                        }
                        worker.Dispose();
                        worker = null;
                    }
                    if (progressform != null)
                    {
                        progressform.Dispose();
                        progressform = null;
                    }
                }
            }
            disposed = true;
        }
    }
    #endregion
    #region LogAnalytics
    private void LogCommand(string commandName)
    {
        // Every command is tracked as the same event, with the command name as detail; a null name
        // from unmapped keys is still tracked. Analytics is optional (none in the stand-alone program).
        var details = new Dictionary<string, object> { { "command-name", commandName } };
        analytics?.Track("audio-editor-command", details);
    }
    #endregion
    #endregion
}
