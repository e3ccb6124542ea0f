/*
 * Interfaces through which the library's views, controls, commands and services are used without
 * naming concrete classes. The contracts declare members only and define no behaviour. Several
 * extend IDisposable, so the code holding those instances is responsible for disposing them. IForm
 * combines a window handle with ISynchronizeInvoke, and the internal ISplashForm builds on it.
 */
using System;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Show takes the owner window as an IWin32Window.
    /// </summary>
    public interface IAboutView
    {
        void Show(System.Windows.Forms.IWin32Window parentWindow);
    }

    /// <summary>
    /// A group and its items refer to each other: the group exposes an item array, and each item
    /// has a settable Group. Both carry a settable Index.
    /// </summary>
    public interface ICatalogViewGroup : IDisposable
    {
        string Name { get; set; }
        int Index { get; set; }
        ICatalogViewItem[] Items { get; }
    }

    public interface ICatalogViewItem : IDisposable
    {
        ICatalogViewGroup Group { get; set; }
        int Index { get; set; }
        System.Drawing.Image Thumbnail { get; }
        string Tooltip { get; }

        CatalogViewLayer Layer { get; set; }

        bool Selected { get; }

        /// <summary>
        /// Select and Deselect take a ulong reason code whose values are not defined by this
        /// interface.
        /// </summary>
        void Select(ulong reason);

        void Deselect(ulong reason);

        void SelectionChange(params object[] values);
    }

    public interface ICollapsibleControlBorderPainter
    {
        void PaintBorders(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds);
    }

    public interface ICollapsibleControlTabs
    {
        bool HasVisiblePanels { get; }

        string CollapsedTitle { get; }
    }

    /// <summary>
    /// Adds painting on the splitter and a collapse-change notification to the control contract
    /// from Zaldaren.Doubles.Windows.Forms.
    /// </summary>
    public interface ICollapsibleControlTabsControl : Zaldaren.Doubles.Windows.Forms.IControl, IDisposable
    {
        void PaintOnSplitter(System.Drawing.Graphics g, System.Drawing.Rectangle r);

        void NotifyCollapsedChanged();
    }

    /// <summary>
    /// Command contract used by UI elements. The Get methods take a context object, alongside the
    /// context-free Visible, Enabled, Text, Image and Tooltip properties. Call also takes a
    /// context, together with the same params values that Execute receives. ComVisible(false) keeps
    /// the interface hidden from COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ICommand
    {
        string Text { get; }

        string MenuTitle { get; }

        string ToolTipTitle { get; }

        bool Checked { get; set; }

        bool Enabled { get; set; }

        string Tooltip { get; }

        bool ShowF1 { get; set; }

        string QuickAccessKey { get; set; }

        IToolTipProvider ToolTipProvider { get; set; }

        Zaldaren.Model.ICallout Callout { get; set; }

        System.Drawing.Image Image { get; set; }

        System.Drawing.Image TooltipImage { get; set; }

        System.Windows.Forms.Shortcut Shortcut { get; set; }

        System.Windows.Forms.Shortcut ShortcutAlias { get; set; }

        bool Visible { get; set; }

        object Context { get; set; }

        Zaldaren.Model.FeatureBadgeType? BadgeType { get; }

        string AccessibleName { get; }

        InProductContentId? IpcId { get; }

        bool GetVisible(object context);

        bool GetEnabled(object context);

        string GetText(object context);

        System.Drawing.Image GetImage(object context);

        string GetTooltip(object context);

        /// <summary>
        /// Call returns a bool, while Execute returns nothing and ExecuteAsync returns a Task for
        /// the caller to await.
        /// </summary>
        bool Call(object context, params object[] values);

        void Execute(params object[] values);

        System.Threading.Tasks.Task ExecuteAsync(params object[] values);

        /// <summary>
        /// userData defaults to null, so callers may omit it.
        /// </summary>
        void Update(object userData = null);

        void SetToolTip(System.Windows.Forms.Control control);

        event CommandEventHandler Updated;

        /// <summary>
        /// Suspend and Resume pair with the Suspended flag below.
        /// </summary>
        void Suspend();

        void Resume();

        bool Suspended { get; }

        event System.EventHandler Executing;

        event System.EventHandler Executed;
    }

    public interface ICommandControl
    {
        ICommand Command { get; set; }
    }

    public interface ICustomColorProvider
    {
        string CustomColors { get; set; }
    }

    public interface ICustomGridListColumn
    {
        System.Type GridListItemType { get; }
    }

    public interface IDropDownPopupOwner
    {
        string Name { get; }

        void DoSelect(DropDownListItem item);
    }

    public interface IEulaView
    {
        bool Show(System.Windows.Forms.IWin32Window parentWindow, bool showAgreeButton);
    }

    /// <summary>
    /// FindText and ReplaceAll take the matchCase and wholeWordsOnly options, while Replace takes
    /// neither. ReplaceAll returns an int count, and the other two return a bool.
    /// </summary>
    public interface IFindTextProvider : IDisposable
    {
        bool FindText(string findText, bool matchCase, bool wholeWordsOnly);

        bool Replace(string findText, string replaceWith);

        int ReplaceAll(string findText, string replaceWith, bool matchCase, bool wholeWordsOnly);

        void Reset();

        event EventHandler SelectionChanged;

        bool HasSelection { get; }
    }

    /// <summary>
    /// Every member here also exists on a Windows Forms Form, through Control's ISynchronizeInvoke
    /// and IWin32Window. A Form subclass can therefore satisfy this interface with members it
    /// already has, and callers gain Invoke and InvokeRequired for calls from other threads.
    /// </summary>
    public interface IForm : System.Windows.Forms.IWin32Window, System.ComponentModel.ISynchronizeInvoke
    {
        bool IsDisposed { get; }

        bool IsHandleCreated { get; }

        void Show();

        void Close();

        event EventHandler HandleDestroyed;
    }

    /// <summary>
    /// Items are added through AddItem, which returns the new item, and removed through RemoveItem.
    /// GridListItems has no setter. Default and alternate rich-text fonts and colors are exposed as
    /// two matching pairs.
    /// </summary>
    public interface IGridListGroup
    {
        IGridListItem[] GridListItems { get; }

        string ID { get; }

        IGridListItem AddItem();

        Zaldaren.Drawing.Text.GdiFont DefaultRTFFont { get; }

        System.Drawing.Color DefaultRTFColor { get; }

        Zaldaren.Drawing.Text.GdiFont AlternateRTFFont { get; }

        System.Drawing.Color AlternateRTFColor { get; }

        void RemoveItem(IGridListItem item);

        bool Randomize { get; set; }

        int IncludeCount { get; set; }

        string Title { get; set; }

        bool Expanded { get; set; }
    }

    public interface IGridListItem
    {
        GridListItemValues Values { get; }

        Zaldaren.Enums.GridListItemLinkType Link { get; set; }

        string ID { get; }

        bool Visible { get; set; }

        /// <summary>
        /// Receives the value that raised the event, the GridListItemEvent kind, and any extra
        /// arguments.
        /// </summary>
        void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values);
    }

    public interface IGridListItemBigThumbnailProvider
    {
        System.Drawing.Image GetTempThumbnail();
    }

    public interface IGridListProject
    {
        string Title { get; set; }

        IGridListGroup[] GridListGroups { get; }
    }

    public interface IImageButtonRenderer
    {
        void DrawButton(System.Drawing.Graphics graphics,
                        System.Windows.Forms.Control control,
                        System.Drawing.Rectangle bounds,
                        System.Drawing.Color backColor, bool isEnabled,
                        bool isHovered,
                        bool isMouseDown,
                        object state = null);

        void DrawFocusOutline(System.Drawing.Graphics graphics,
                        System.Drawing.Rectangle bounds,
                        bool isEnabled,
                        bool isHovered,
                        bool isMouseDown);

        System.Drawing.Size ButtonDimensions { get; }

        bool HitTest(System.Drawing.Point position, bool isHovered, bool isMouseDown);
    }

    public interface IImportComplete
    {
        void OnImportComplete(object sender);
    }

    /// <summary>
    /// Items form a tree through Children, a List of the same interface. AllChildrenSelected and
    /// SelectedChildrenCount summarise selection among those children.
    /// </summary>
    public interface IImportItem : IDisposable
    {
        bool Selected { get; set; }

        System.Drawing.Image Thumbnail { get; }

        string Name { get; }

        System.Collections.Generic.List<IImportItem> Children { get; }

        bool AllChildrenSelected { get; }

        int SelectedChildrenCount { get; }
        System.Guid Guid { get; set; }

        event EventHandler SelectionChange;

        void NotifySelectionChange();

        ImportChildStyle ItemStyle { get; }
    }

    /// <summary>
    /// Status and UserData are typed as object, so their contents are set by the implementer and
    /// its callers.
    /// </summary>
    public interface IImportViewData : IDisposable
    {
        object Status { get; set; }

        System.Drawing.Size PresentationSize { get; }

        System.Collections.Generic.List<IImportItem> Items { get; }
        object UserData { get; set; }

        void SelectAll();

        void ClearAll();
    }

    public interface ILayeredImage
    {
        void Invalidate();
    }

    /// <summary>
    /// UICommandBase.OnExecuting calls CancelLivePreview whenever LivePreviewContext holds a
    /// service, so executing such a command ends any preview first.
    /// </summary>
    public interface ILivePreviewService
    {
        bool LivePreviewing { get; }

        void ShowLivePreview(Zaldaren.Ribbon.Items.WidgetBase item, bool trackMouse);

        void HideLivePreview(Zaldaren.Ribbon.Items.WidgetBase item);

        void CancelLivePreview();
    }

    public interface IMenuLanguage
    {
        string Name { get; }

        Zaldaren.Translation.ILanguage Language { get; }

        bool HasPendingChanges { get; }

        int PendingChangesCount { get; }

        bool IsSource { get; }

        string DisplayName { get; }

        /// <summary>
        /// Each entry is a tuple of an ICommand and a string.
        /// </summary>
        System.Collections.Generic.IList<(ICommand, string)> Commands { get; }

        string ReviewUrl { get; }

        string ReviewStatus { get; }
    }

    public interface IMobileTargetProperties
    {
        bool AllowOffline { get; set; }

        Zaldaren.Windows.Forms.Publishing.PublishFormat Format { get; set; }

        bool UseMobilePlayer { get; set; }
    }

    /// <summary>
    /// ParentNcHitTest takes the Message by ref, so changes made to it, such as its Result, reach
    /// the caller. NcRButtonUp receives the raw lparam rather than a point. The button handlers
    /// also take the hit-test code and return a bool.
    /// </summary>
    public interface INonClientControl
    {
        bool IsActive { get; set; }

        bool Maximized { get; set; }

        bool Contains(System.Drawing.Point point);

        void ParentNcHitTest(ref System.Windows.Forms.Message m);

        void NcMouseMove(System.Drawing.Point point);

        void NcMouseLeave();

        bool NcLButtonDown(System.Drawing.Point point, Zaldaren.Runtime.InteropServices.HitTestCode hittestcode);

        bool NcLButtonUp(System.Drawing.Point point, Zaldaren.Runtime.InteropServices.HitTestCode hittestcode);

        bool NcRButtonUp(System.IntPtr lparam, Zaldaren.Runtime.InteropServices.HitTestCode hittestcode);

        void UpdateFormStyles();
    }

    public interface IPopup
    {
        Popup Popup { get; }
    }

    public interface IPreFilterShortcut
    {
        bool IsHandled(System.Windows.Forms.Shortcut shortCut);
    }

    public interface IProjectFileMessageBox
    {
        bool PromptToSaveAs(string message, string saveButtonText);

        void ShowError(string message);
    }

    /// <summary>
    /// Every query takes a file path. Changed carries no data, so listeners must query again after
    /// it fires.
    /// </summary>
    public interface IRecentProjectsPolicy
    {
        event EventHandler Changed;

        bool CanOpenMissingFile(string filePath);

        bool IsShown(string filePath);

        string GetDisplayName(string filePath);

        string GetToolTip(string filePath);
    }

    public interface ISidePanelBase
    {
        int HeaderTitleHeight { get; }

        int HeaderTotalHeight { get; }

        bool HasBottomButtonPanel { get; }
    }

    public interface ISplash
    {
        /// <summary>
        /// initialStatusText is optional and defaults to null.
        /// </summary>
        void Show(string initialStatusText = null);

        void UpdateStatus(string status);

        void Hide();
    }

    /// <summary>
    /// Internal counterpart of ISplash on the form side. Through IForm it also gains
    /// ISynchronizeInvoke, and Center takes the Screen to place the form on.
    /// </summary>
    internal interface ISplashForm : IForm
    {
        void Center(System.Windows.Forms.Screen screen);

        void UpdateStatus(string value);
    }

    /// <summary>
    /// Extends INonClientControl, so a start page also receives non-client input. MRU is exposed as
    /// an IList with no setter, next to explicit add and remove methods. ShowProgress matches an
    /// event handler taking a sender and ProgressEventArgs.
    /// </summary>
    public interface IStartPage : INonClientControl
    {
        void Show();

        void Hide();

        bool Visible { get; }

        System.Collections.Generic.IList<string> MRU { get; }

        void AddToMRU(string fileName);

        void RemoveFromMRU(string fileName);

        void Invalidate();

        void Open(string fileName);

        void EndUpdate();

        void BeginUpdate();

        void OnPaintNonClient(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds);

        void ShowProgress(object sender, Zaldaren.ComponentModel.ProgressEventArgs e);
    }

    /// <summary>
    /// Supplies a primary Uri and a separate BackupUri for start page content.
    /// </summary>
    public interface IStartPageContent
    {
        Uri Uri { get; }

        Uri BackupUri { get; }
    }
}
