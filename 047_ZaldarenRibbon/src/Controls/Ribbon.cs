/*
 * Hosts a ribbon, made of a title bar, a tab strip, an optional quick access toolbar and the chunk
 * area of one selected tab, as a Windows Forms control whose child controls must all be RibbonTab
 * instances. Each child tab is paired with a RibbonTabStripTab in the root widget's tab strip, and
 * the pairing drives selection, visibility and key tips. Editing contexts decide which contextual
 * tabs are shown: activating a context re-evaluates every strip tab's visibility and may select a
 * tab, remembering per context which tab was last selected. The control's height is always
 * computed in SetBoundsCore from static font- and DPI-derived metrics plus the chunk area, so
 * ForceSize only has to trigger a bounds update. GetState and SetState save and restore the
 * minimized flag, the toolbar position and layout, and the recent documents list as XML.
 */
using Zaldaren.Ribbon.ToolTips;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using Zaldaren.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Items.Specialized.Root;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Resources;
using Zaldaren.Ribbon.Design;
using System.Collections;
using System.Collections.Generic;
using Menu = Zaldaren.Ribbon.Items.Menuing.Menu;
using MenuItem = Zaldaren.Ribbon.Items.Menuing.MenuItem;
using Label = Zaldaren.Ribbon.Items.Label;
using Button = Zaldaren.Ribbon.Items.Button;
using Shortcut = Zaldaren.Ribbon.Items.Shortcut;

namespace Zaldaren.Ribbon.Controls
{
    [Designer(typeof(Zaldaren.Ribbon.Design.Controls.RibbonDesigner))]
    [ToolboxBitmap(typeof(Ribbon), "Ribbon.png")]
    public class Ribbon : SandRibbonControlBase
    {
        /// <summary>
        /// Maps each child RibbonTab to the RibbonTabStripTab created for it in OnControlAdded;
        /// entries are removed in OnControlRemoved, and the other lookups cast the stored value
        /// without checking for null.
        /// </summary>
        private Hashtable controlsToTabs;
        private RibbonTab selectedTab;
        private RibbonTabCollection tabs;
        private EditingContextCollection editingContexts;
        private EditingContext activeEditingContext;

        /// <summary>
        /// Chooses whether activating an editing context selects its remembered tab;
        /// SetEditingContext overwrites it on every call, so it applies to that activation and to
        /// later direct assignments of ActiveEditingContext.
        /// </summary>
        private EditingContextSelectionAction editingContextSelectionAction = EditingContextSelectionAction.SelectFirstTime;
        private bool autoContextMenu = true;
        private bool allowMinimize = true;

        internal const int BOTTOMPADDING = 3;
        internal const int TOOLBARHEIGHT = 26;

        /// <summary>
        /// Starts from the screen's DPI and the default font, so the designer only serializes a
        /// value that differs from this computed default (see ShouldSerializeChunkAreaSize).
        /// </summary>
        private int chunkAreaSize = CalculateChunkAreaSize();

        public Ribbon()
            : base()
        {
            this.Dock = System.Windows.Forms.DockStyle.Top;

            // RootWidget must be assigned before the TabStrip property is read, because that
            // getter casts RootWidget to RibbonRoot.
            this.RootWidget = new Zaldaren.Ribbon.Items.Specialized.Root.RibbonRoot(this);
            // Keeps SelectedTab in step when the user clicks a strip tab; the SelectedTab setter
            // also writes back to the strip, and the equality check there ends the resulting round
            // trip.
            TabStrip.SelectedTabChanged += new EventHandler(this.OnTabStripSelectedTabChanged);
            this.controlsToTabs = new Hashtable();

            this.editingContexts = new EditingContextCollection(this);
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether the user can minimize the ribbon.")]
        public bool AllowMinimize
        {
            get { return this.allowMinimize; }
            set { this.allowMinimize = value; }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether a context menu is automatically displayed for configuring the ribbon.")]
        public bool AutoContextMenu
        {
            get { return this.autoContextMenu; }
            set { this.autoContextMenu = value; }
        }

        [Category("Appearance")]
        [Description("Controls the tooltip displayed over the application button.")]
        [Localizable(true)]
        [DefaultValue(typeof(SuperToolTip), null)]
        public SuperToolTip ApplicationToolTip
        {
            get { return this.Root.ApplicationButton.ToolTip; }
            set { this.Root.ApplicationButton.ToolTip = value; }
        }


        [Browsable(false)]
        [DefaultValue(typeof(ApplicationMenu), null)]
        public ApplicationMenu ApplicationMenu
        {
            get { return this.Root.ApplicationMenu; }
            set { this.Root.ApplicationMenu = value; }
        }


        [DefaultValue("F")]
        [Category("Behavior")]
        [Localizable(true)]
        public string ApplicationButtonQuickAccessKey
        {
            get { return this.Root.ApplicationButton.QuickAccessKey; }
            set { this.Root.ApplicationButton.QuickAccessKey = value; }
        }

        /// <summary>
        /// Returns the RibbonTab of the first strip tab that is visible, in tab strip order, or
        /// null when every tab is hidden, which leaves the ribbon minimized when assigned to
        /// SelectedTab.
        /// </summary>
        private RibbonTab FirstAvailableTab
        {
            get
            {
                foreach (RibbonTabStripTab stripTab in this.Root.TabStrip.Items)
                {
                    if (stripTab.Visible)
                        return stripTab.RibbonTab;
                }

                return null;
            }
        }

        [Browsable(false)]
        public WidgetBase HelpButton
        {
            get
            {
                return this.Root.HelpButton;
            }
        }

        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("Help")]
        [Description("The tooltip shown when hovering over the Help button.")]
        public string HelpText
        {
            // Both accessors throw InvalidOperationException when the help button has no tooltip,
            // because the text is stored as the tooltip's feature name.
            get
            {
                if (this.Root.HelpButton.ToolTip == null)
                    throw new InvalidOperationException();

                return this.Root.HelpButton.ToolTip.FeatureName;
            }
            set
            {
                if (this.Root.HelpButton.ToolTip == null)
                    throw new InvalidOperationException();

                this.Root.HelpButton.ToolTip.FeatureName = value;
            }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Indicates whether the help button is visible.")]
        public bool HelpVisible
        {
            get
            {
                return this.Root.HelpButton.Visible;
            }
            set
            {
                this.Root.HelpButton.Visible = value;
            }
        }

        private bool OnRibbonForm
        {
            get
            {
                return this.Root.OnRibbonForm;
            }
            set
            {
                this.Root.OnRibbonForm = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public QuickAccessToolBar ToolBar
        {
            get { return this.Root.ToolBar; }
            // ForceSize re-runs SetBoundsCore, because a toolbar placed below the ribbon changes
            // the computed height.
            set
            {
                this.Root.ToolBar = value;
                this.ForceSize();
            }
        }

        internal Zaldaren.Ribbon.Items.Specialized.Root.RibbonRoot Root
        {
            get
            {
                return this.RootWidget as Zaldaren.Ribbon.Items.Specialized.Root.RibbonRoot;
            }
        }

        [Category("Layout")]
        [DefaultValue(QuickAccessPosition.Above)]
        [Description("Indicates the position of the quick access toolbar relative to the ribbon.")]
        public QuickAccessPosition ToolBarPosition
        {
            get
            {
                return this.Root.ToolBarPosition;
            }
            set
            {
                this.Root.ToolBarPosition = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EditingContext ActiveEditingContext
        {
            get
            {
                return this.activeEditingContext;
            }
            // Assigning a context that is not in EditingContexts throws; null deactivates every
            // context so that only tabs without one stay visible.
            set
            {
                if (value != null && !this.EditingContexts.Contains(value))
                    throw new ArgumentOutOfRangeException("value");

                if (value != this.activeEditingContext)
                {
                    // Before switching, the outgoing context remembers the selected tab only if
                    // that tab belongs to it, so returning to the context can restore it;
                    // otherwise its memory is cleared.
                    if (this.activeEditingContext != null)
                    {
                        if (this.SelectedTab != null && this.SelectedTab.ResolvedEditingContext == this.activeEditingContext)
                            this.activeEditingContext.lastSelectedTab = this.SelectedTab;
                        else
                            this.activeEditingContext.lastSelectedTab = null;
                    }

                    bool autoSelect = false;
                    // The first activation of a context (used still false) seeds lastSelectedTab
                    // with the first tab in child-control order that resolves to it, and sets
                    // autoSelect so the SelectFirstTime action applies only this once.
                    if (value != null && !value.used)
                    {
                        foreach (RibbonTab tab in this.GetTabsInEditingContext(value))
                        {
                            value.lastSelectedTab = tab;
                            break;
                        }

                        value.used = true;
                        autoSelect = true;
                    }

                    this.activeEditingContext = value;
                    // Visibility is refreshed before selection, because SelectedTab can only
                    // sensibly move to a tab of the new context once that tab's strip tab is
                    // visible.
                    this.RefreshTabAvailability();

                    // The remembered tab is selected only if it is still in Tabs, and then only
                    // under Select, or under SelectFirstTime on the first activation; under any
                    // other action the current selection is kept unless RefreshTabAvailability had
                    // to move it.
                    if (value != null && value.lastSelectedTab != null && this.Tabs.Contains(value.lastSelectedTab))
                    {
                        if (this.editingContextSelectionAction == EditingContextSelectionAction.Select ||
                            (this.editingContextSelectionAction == EditingContextSelectionAction.SelectFirstTime && autoSelect))
                        {
                            this.SelectedTab = value.lastSelectedTab;
                        }
                    }
                }
            }
        }

        public StripLayout TabStripCommands { get; set; }

        /// <summary>
        /// Walks the child controls in order and collects each tab whose resolved context is the
        /// given one; null throws ArgumentNullException and a context not in EditingContexts throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public RibbonTab[] GetTabsInEditingContext(EditingContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            if (!this.EditingContexts.Contains(context))
                throw new ArgumentOutOfRangeException("context");

            System.Collections.ArrayList toReturn = new System.Collections.ArrayList();
            foreach (RibbonTab tab in this.Controls)
            {
                if (tab.ResolvedEditingContext == context)
                    toReturn.Add(tab);
            }

            return (RibbonTab[])toReturn.ToArray(typeof(RibbonTab));
        }


        internal RibbonTabStripTab GetTabStripTab(RibbonTab ribbonTab)
        {
            return (RibbonTabStripTab)this.controlsToTabs[ribbonTab];
        }

        /// <summary>
        /// Called when a tab's text changes so its strip tab is measured again; a tab not yet added
        /// has no entry and the cast result would be null.
        /// </summary>
        internal void NotifyTabTextChanged(RibbonTab ribbonTab)
        {
            ((RibbonTabStripTab)this.controlsToTabs[ribbonTab]).InvalidateMeasure();
        }

        public void SetEditingContext(string editingContextReference)
        {
            this.SetEditingContext(editingContextReference, EditingContextSelectionAction.SelectFirstTime);
        }

        /// <summary>
        /// A null or empty reference deactivates all contexts; any other reference is upper-cased
        /// before the lookup, so "Picture" and "PICTURE" reach the same entry as long as the
        /// collection's keys are upper-case.
        /// </summary>
        public void SetEditingContext(string editingContextReference, EditingContextSelectionAction selectionAction)
        {
            this.editingContextSelectionAction = selectionAction;
            if (editingContextReference == null || editingContextReference.Length == 0)
                this.ActiveEditingContext = null;
            else
                this.ActiveEditingContext = this.EditingContexts[editingContextReference.ToUpper()];
        }

        internal void NotifyEditingContextChanged(EditingContext editingContext)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Recomputes every strip tab's visibility and, if the selected tab has just been hidden,
        /// moves the selection to the first tab still visible, or to none.
        /// </summary>
        private void RefreshTabAvailability()
        {
            foreach (RibbonTabStripTab stripTab in this.Root.TabStrip.Items)
            {
                this.SetTabVisibility(stripTab);
                if (!stripTab.Visible && this.SelectedTab == stripTab.RibbonTab)
                    this.SelectedTab = this.FirstAvailableTab;
            }
        }

        private void SetTabVisibility(RibbonTabStripTab tab)
        {
            // In design mode every tab is shown so it can be edited; otherwise a tab must be
            // Available and either belong to no context or to the active one, since && binds
            // tighter than ||.
            tab.Visible = this.DesignMode || tab.RibbonTab.Available && (tab.RibbonTab.ResolvedEditingContext == null || tab.RibbonTab.ResolvedEditingContext == this.ActiveEditingContext);
        }

        /// <summary>
        /// Runs after the context collection changes: an active context that was removed is cleared
        /// first, then every tab's context reference is resolved again.
        /// </summary>
        internal void OnEditingContextsChanged()
        {
            if (this.ActiveEditingContext != null && !this.EditingContexts.Contains(this.ActiveEditingContext))
                this.ActiveEditingContext = null;

            this.NotifyTabContextMembershipChanged();
        }

        /// <summary>
        /// Re-sorts the strip tabs, re-resolves each child tab's context from its reference and
        /// remeasures only the strip tabs whose context changed, then refreshes visibility so newly
        /// orphaned or newly matching tabs show or hide.
        /// </summary>
        internal void NotifyTabContextMembershipChanged()
        {
            this.Root.TabStrip.Items.Sort();

            foreach (RibbonTab tab in this.Controls)
            {
                EditingContext newContext = this.EditingContexts[tab.EditingContextReference];
                if (newContext != tab.ResolvedEditingContext)
                {
                    tab.ResolvedEditingContext = newContext;
                    ((RibbonTabStripTab)this.controlsToTabs[tab]).InvalidateMeasure();
                }
            }
            this.RefreshTabAvailability();
        }

        /// <summary>
        /// With Alt held, a key that matches any top-level key tip of any control under the same
        /// Manager starts key tip mode for the upper-cased key and is consumed; otherwise the base
        /// mnemonic handling runs.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            if ((ModifierKeys & Keys.Alt) != Keys.Alt)
                return base.ProcessMnemonic(charCode);

            if (this.Manager != null)
            {
                foreach (SandRibbonControlBase control in this.Manager.Controls)
                {
                    foreach (KeyTip keyTip in control.GetTopLevelKeyTips())
                    {
                        if (keyTip.QuickAccessKey == char.ToUpper(charCode).ToString())
                        {
                            this.Manager.StartQuickAccess(char.ToUpper(charCode));
                            return true;
                        }
                    }
                }
            }

            return base.ProcessMnemonic(charCode);
        }

        private void OnTabStripSelectedTabChanged(object sender, EventArgs e)
        {
            RibbonTabStrip tabStrip = (RibbonTabStrip)sender;
            RibbonTab newTab = (tabStrip.SelectedTab != null ? tabStrip.SelectedTab.RibbonTab : null);
            this.SelectedTab = newTab;
        }

        private RibbonTabStrip TabStrip
        {
            get { return ((Zaldaren.Ribbon.Items.Specialized.Root.RibbonRoot)this.RootWidget).TabStrip; }
        }

        /// <summary>
        /// The base handler runs first, and any non-RibbonTab child then causes an
        /// InvalidOperationException with a localized message.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            RibbonTab tabToAdd = e.Control as RibbonTab;
            if (tabToAdd == null)
                throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionOnlyRibbonTabs"));

            RibbonTabStripTab stripTab = new RibbonTabStripTab(tabToAdd);
            // The context must be resolved before SetTabVisibility, which reads
            // ResolvedEditingContext to decide whether the new tab is shown.
            tabToAdd.ResolvedEditingContext = this.EditingContexts[tabToAdd.EditingContextReference];
            this.SetTabVisibility(stripTab);

            this.controlsToTabs.Add(e.Control, stripTab);
            this.TabStrip.Items.Add(stripTab);

            // A newly added tab stays hidden unless it is already the selected one, so only one
            // tab's chunks are ever shown.
            if (this.SelectedTab != tabToAdd)
                tabToAdd.SetActualVisibility(false);
        }

        /// <summary>
        /// Drops the mapping and the strip tab and clears the tab's resolved context so the
        /// detached tab no longer belongs to any context.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            RibbonTabStripTab stripTab = (RibbonTabStripTab)this.controlsToTabs[e.Control];
            this.controlsToTabs.Remove(e.Control);
            this.TabStrip.Items.Remove(stripTab);

            ((RibbonTab)e.Control).ResolvedEditingContext = null;
        }

        [Category("Behavior")]
        [Editor(typeof(EditingContextCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditingContextCollection EditingContexts
        {
            get
            {
                return editingContexts;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonTabCollection Tabs
        {
            get
            {
                // Created on first access instead of in the constructor.
                if (tabs == null)
                    tabs = new RibbonTabCollection(this);

                return tabs;
            }
        }

        [Category("Appearance")]
        [Description("The image to display in the item.")]
        [DefaultValue(typeof(Image), null)]
        [AmbientValue(typeof(Image), null)]
        public virtual Image ApplicationImage
        {
            get
            {
                return this.Root.ApplicationButton.Image;
            }
            set
            {
                // Images larger than 32 pixels in either dimension are rejected with an
                // ArgumentException; null clears the image.
                if (value != null)
                {
                    if (value.Width > 32 || value.Height > 32)
                        throw new ArgumentException(MessageAccess.GetMessage("ExceptionApplicationImageTooBig"), "value");
                }
                this.Root.ApplicationButton.Image = value;
            }
        }

        [Category("Behavior")]
        [Description("Indicates the tab whose contents are currently visible.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonTab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                // Only a tab that is a child control can be selected; reassigning the current tab
                // returns at once, which also ends the round trip through the tab strip's
                // SelectedTabChanged.
                if (value != null && !this.Controls.Contains(value))
                    throw new ArgumentOutOfRangeException("value");
                if (value == this.selectedTab)
                    return;

                bool tabPreviouslySelected = this.SelectedTab != null;
                if (this.SelectedTab != null)
                    this.SelectedTab.SetActualVisibility(false);
                // The field is set before the strip is updated, so if the strip raises
                // SelectedTabChanged the handler's assignment finds the same tab and returns
                // early.
                this.selectedTab = value;
                if (this.selectedTab == null)
                    this.TabStrip.SelectedTab = null;
                else
                {
                    RibbonTabStripTab stripTab = (RibbonTabStripTab)this.controlsToTabs[this.selectedTab];
                    this.TabStrip.SelectedTab = stripTab;
                }

                bool tabSelected = this.SelectedTab != null;
                if (this.SelectedTab != null)
                {
                    // The new tab is laid out over DisplayRectangle, the area below the title bar
                    // and tab strip, before it is made visible.
                    this.SelectedTab.Bounds = this.DisplayRectangle;
                    this.SelectedTab.SetActualVisibility(true);
                }

                // The height changes only when moving between no tab and some tab (minimizing or
                // restoring), so ForceSize is called just for those transitions.
                if (tabPreviouslySelected != tabSelected)
                    this.ForceSize();

                this.OnSelectedTabChanged(EventArgs.Empty);
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                // Width 500 is only the initial value; the height is replaced by SetBoundsCore
                // anyway.
                return new Size(500, Ribbon.TABSTRIPHEIGHT + 3);
            }
        }

        [DefaultValue(DockStyle.Top)]
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                base.Dock = value;
            }
        }

        [Category("Layout")]
        [Description("Indicates the area available for the chunk display of the active tab.")]
        public int ChunkAreaSize
        {
            get { return this.chunkAreaSize; }
            set
            {
                this.chunkAreaSize = value;
                this.ForceSize();
            }
        }

        private bool ShouldSerializeChunkAreaSize()
        {
            return this.ChunkAreaSize != Ribbon.CalculateChunkAreaSize();
        }

        /// <summary>
        /// Takes the screen DC's LOGPIXELSY and subtracts half the default font height, rounding
        /// up; at 96 DPI with a 13-pixel font that is ceiling(96 - 6.5) = 90. The DC is released in
        /// finally even if a call throws.
        /// </summary>
        private static int CalculateChunkAreaSize()
        {
            IntPtr hdc = Win32.GetDC(IntPtr.Zero);
            try
            {
                Win32.GetDeviceCaps(hdc, Win32.LOGPIXELSX);
                return (int)Math.Ceiling(Win32.GetDeviceCaps(hdc, Win32.LOGPIXELSY) - Ribbon.DefaultFont.Height / 2.0);
            }
            finally
            {
                Win32.ReleaseDC(IntPtr.Zero, hdc);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Minimized
        {
            // Minimized is just the absence of a selected tab; restoring selects the first visible
            // tab and stays minimized when none is visible.
            get { return this.SelectedTab == null; }
            set
            {
                if (value != this.Minimized)
                {
                    if (value)
                        this.SelectedTab = null;
                    else
                        this.SelectedTab = this.FirstAvailableTab;
                }
            }
        }

        /// <summary>
        /// Exposes the ribbon's parts to accessibility clients as a flat child list that is rebuilt
        /// on every GetChildCount or GetChild call, so it follows the current toolbar and selected
        /// tab.
        /// </summary>
        internal class RibbonAccessibleObject : SandRibbonControlBase.SandRibbonControlBaseAccessibilityObject
        {
            private Ribbon ribbon;

            public RibbonAccessibleObject(Ribbon ribbon) : base(ribbon)
            {
                this.ribbon = ribbon;
            }

            /// <summary>
            /// Order is toolbar, title bar system buttons, tab strip, help button, core strip
            /// system buttons, application button, then the selected tab's root widget if any;
            /// GetChild indexes into this order.
            /// </summary>
            private System.Collections.ArrayList CreateRibbonItems()
            {
                System.Collections.ArrayList toReturn = new System.Collections.ArrayList();
                if (ribbon.ToolBar != null)
                    toReturn.Add(ribbon.ToolBar.AccessibleObject);

                foreach (WidgetBase systemButton in ribbon.Root.TitleBar.SystemButtonStrip.Items)
                    toReturn.Add(systemButton.AccessibleObject);

                toReturn.Add(ribbon.Root.TabStrip.AccessibleObject);
                toReturn.Add(ribbon.HelpButton.AccessibleObject);
                foreach (WidgetBase systemButton in ribbon.Root.CoreStrip.SystemButtonStrip.Items)
                    toReturn.Add(systemButton.AccessibleObject);

                toReturn.Add(ribbon.Root.ApplicationButton.AccessibleObject);
                if (ribbon.SelectedTab != null)
                    toReturn.Add(ribbon.SelectedTab.RootWidget.AccessibleObject);

                return toReturn;
            }

            public override int GetChildCount()
            {
                return this.CreateRibbonItems().Count;
            }

            public override AccessibleObject GetChild(int index)
            {
                return (AccessibleObject)this.CreateRibbonItems()[index];
            }

            public override AccessibleRole Role
            {
                get { return AccessibleRole.PropertyPage; }
            }

            public override string Name
            {
                get
                {
                    // Falls back to the literal name "Ribbon" when no accessible name is set or it
                    // is empty.
                    if (base.Name != null && base.Name.Length != 0)
                        return base.Name;

                    return "Ribbon";
                }
                set
                {
                    base.Name = value;
                }
            }
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new RibbonAccessibleObject(this);
        }

        /// <summary>
        /// Expects a "Ribbon" element with Minimized and QatPosition attributes as written by
        /// GetState; items maps Guid keys to widgets and is used to resolve saved toolbar entries.
        /// </summary>
        internal override void SetState(System.Xml.XmlNode stateNode, System.Collections.Hashtable items)
        {
            TypeConverter boolConverter = TypeDescriptor.GetConverter(typeof(bool));
            TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(int));

            System.Xml.XmlNode ribbonNode = stateNode.SelectSingleNode("Ribbon");
            this.Minimized = (bool)boolConverter.ConvertFromString(ribbonNode.Attributes["Minimized"].Value);
            this.ToolBarPosition = (QuickAccessPosition)(int)intConverter.ConvertFromString(ribbonNode.Attributes["QatPosition"].Value);

            if (this.ToolBar != null)
            {
                // Non-standard toolbar items are removed before the saved layout is applied, so
                // entries absent from the saved state do not survive.
                this.ToolBar.RemoveNonStandardItems();
                System.Xml.XmlNode qatNode = stateNode.SelectSingleNode("QAT");
                if (qatNode != null)
                    this.RestoreQatLayout(qatNode, items);
            }

            if (this.ApplicationMenu != null)
            {
                System.Xml.XmlNode mruNode = stateNode.SelectSingleNode("RecentDocuments");
                // The recent documents state is read from the first child node, the text that
                // WriteElementString produced in GetState.
                if (mruNode != null)
                    this.ApplicationMenu.RecentDocuments.SetState(mruNode.ChildNodes[0].Value);
            }
        }

        /// <summary>
        /// Rebuilds the toolbar in saved order. Items that are not IShortcut are kept aside first;
        /// saved Shortcut entries become new shortcuts to the widget with that Guid, and saved
        /// FixedItem entries re-add the widget with its saved visibility. Guids not found in items
        /// are skipped.
        /// </summary>
        private void RestoreQatLayout(System.Xml.XmlNode qatNode, System.Collections.Hashtable items)
        {
            ArrayList shortCuts = new ArrayList();
            foreach (WidgetBase item in ToolBar.Items)
            {
                if (!(item is IShortcut))
                    shortCuts.Add(item);
            }

            this.ToolBar.Items.Clear();

            TypeConverter boolConverter = TypeDescriptor.GetConverter(typeof(bool));

            foreach (System.Xml.XmlNode child in qatNode.ChildNodes)
            {
                if (child.Name == "Shortcut")
                {
                    WidgetBase target = (WidgetBase)items[new Guid(child.Attributes["Target"].Value)];
                    if (target != null)
                    {
                        Shortcut shortCut = new Shortcut();
                        shortCut.Target = target;
                        if (shortCut != null)
                            this.ToolBar.Items.Add(shortCut);
                    }
                }
                else if (child.Name == "FixedItem")
                {
                    WidgetBase target = (WidgetBase)items[new Guid(child.Attributes["Guid"].Value)];
                    if (target != null)
                    {
                        target.Visible = (bool)boolConverter.ConvertFromString(child.Attributes["Visible"].Value);
                        this.ToolBar.Items.Add(target);
                    }
                }
            }

            // Fixed items that the saved layout did not mention are appended at the end, so they
            // are never lost after a restore.
            foreach (WidgetBase item in shortCuts)
            {
                if (!ToolBar.Items.Contains(item))
                    ToolBar.Items.Add(item);
            }
        }
        

        /// <summary>
        /// Writes the Ribbon element, then a QAT element holding, in toolbar order, a Shortcut
        /// element with the target's Guid for each shortcut and a FixedItem element with Guid and
        /// visibility for each other item, then the recent documents text. Shortcuts without a
        /// target are not written.
        /// </summary>
        internal override void GetState(System.Xml.XmlTextWriter writer)
        {
            TypeConverter boolConverter = TypeDescriptor.GetConverter(typeof(bool));
            TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(int));

            writer.WriteStartElement("Ribbon");
            writer.WriteAttributeString("Minimized", boolConverter.ConvertToString(this.Minimized));
            writer.WriteAttributeString("QatPosition", intConverter.ConvertToString((int)this.ToolBarPosition));
            writer.WriteEndElement();

            if (this.ToolBar != null)
            {
                writer.WriteStartElement("QAT");

                foreach (WidgetBase item in ToolBar.Items)
                {
                    IShortcut shortcut = item as IShortcut;
                    if (shortcut != null)
                    {
                        if (shortcut.Target != null)
                        {
                            writer.WriteStartElement("Shortcut");
                            writer.WriteAttributeString("Target", shortcut.Target.Guid.ToString());
                            writer.WriteEndElement();
                        }
                    }
                    else
                    {
                        writer.WriteStartElement("FixedItem");
                        writer.WriteAttributeString("Guid", item.Guid.ToString());
                        writer.WriteAttributeString("Visible", boolConverter.ConvertToString(item.Visible));
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }

            if (this.ApplicationMenu != null)
                writer.WriteElementString("RecentDocuments", this.ApplicationMenu.RecentDocuments.GetState());
        }

        /// <summary>
        /// Walks from the item under the mouse up through its parents and returns the first one the
        /// toolbar can make a shortcut to, so right-clicking inside a composite item can still
        /// offer its eligible container.
        /// </summary>
        private bool FindItemEligibleForQat(WidgetBase mouseOverItem, out WidgetBase item)
        {
            item = null;
            WidgetBase current = mouseOverItem;
            while (current != null)
            {
                if (QuickAccessToolBar.CanCreateShortcut(current))
                {
                    item = current;
                    return true;
                }

                current = current.ParentItem;
            }
            return false;
        }

        /// <summary>
        /// Builds a one-shot context menu, shows it modally, and acts on the returned item by
        /// comparing references with the menu items created here; the popup is disposed on return.
        /// </summary>
        internal void ShowContextMenu(Point position, WidgetBase customizeItem)
        {
            using (ContextPopup contextMenu = new ContextPopup())
            {
                contextMenu.Manager = this.Manager;

                contextMenu.Font = this.Font;
                Menu cMenu = new Menu();
                contextMenu.Items.Add(cMenu);

                MenuItem addRemove = null;
                MenuItem add = null;

                // Add and remove entries appear only under full customization and when the click
                // hit an item; items already on the toolbar offer removal, others offer addition
                // of their nearest eligible ancestor.
                if (this.Manager != null && this.Manager.Customization == RibbonCustomizationType.Full && customizeItem != null)
                {
                    if (customizeItem.ParentItem is QuickAccessToolBar)
                    {
                        addRemove = new MenuItem(SandRibbonLanguage.MenuRemoveFromQuickAccessToolBar);
                        addRemove.Tag = customizeItem;
                        addRemove.GroupName = "addremove";
                        cMenu.Items.Add(addRemove);
                    }
                    else
                    {
                        WidgetBase shortcutTarget;
                        if (this.ToolBar != null)
                        {
                            if (FindItemEligibleForQat(customizeItem, out shortcutTarget))
                            {
                                add = new MenuItem(SandRibbonLanguage.MenuAddToQuickAccessToolBar);
                                add.Tag = shortcutTarget;

                                // The add entry stays visible but is disabled when the toolbar
                                // already has a shortcut to that target, which avoids duplicates.
                                add.Enabled = !this.ToolBar.ContainsShortcutTo(shortcutTarget);
                                add.GroupName = "addremove";
                                cMenu.Items.Add(add);
                            }
                        }
                    }
                }

                MenuItem customizeItem2 = null;
                if (this.ToolBar != null && this.ToolBar.ShowMoreCommands)
                {
                    customizeItem2 = new MenuItem(SandRibbonLanguage.MenuCustomizeQat);
                    customizeItem2.GroupName = "customize";
                    cMenu.Items.Add(customizeItem2);
                }

                MenuItem position1 = null;
                if (this.ToolBar != null)
                {
                    position1 = new MenuItem(this.ToolBarPosition == QuickAccessPosition.Above ? SandRibbonLanguage.MenuShowToolBarBelowLong : SandRibbonLanguage.MenuShowToolBarAboveLong);
                    position1.GroupName = "customize";
                    cMenu.Items.Add(position1);
                }

                // Always added but hidden when AllowMinimize is false; the check mark shows the
                // current minimized state.
                MenuItem minimizeRibbon = new MenuItem(SandRibbonLanguage.MenuMinimizeRibbon);
                minimizeRibbon.Checked = this.Minimized;
                minimizeRibbon.Visible = this.AllowMinimize;
                minimizeRibbon.GroupName = "minimize";
                cMenu.Items.Add(minimizeRibbon);

                // ret is null when the menu is dismissed without a choice, in which case nothing
                // changes.
                WidgetBase ret = contextMenu.ShowStandalone(this, position, false, null);

                if (ret != null)
                {
                    if (ret == position1)
                        this.ToolBarPosition = (this.ToolBarPosition == QuickAccessPosition.Above) ? QuickAccessPosition.Below : QuickAccessPosition.Above;
                    else if (ret == minimizeRibbon)
                        this.Minimized = !this.Minimized;
                    else if (ret == addRemove)
                        RemoveItemFromQat((WidgetBase)ret.Tag);
                    else if (ret == add)
                        this.ToolBar.AddShortcut((WidgetBase)ret.Tag);
                    else if (ret == customizeItem2)
                        this.ToolBar.OnMoreCommands(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Shortcuts are removed from the toolbar through their target; fixed items cannot be
        /// removed, so they are only hidden, which GetState records in their Visible attribute.
        /// </summary>
        private void RemoveItemFromQat(WidgetBase item)
        {
            IShortcut shortCut = item as IShortcut;
            if (shortCut != null)
            {
                ToolBar.RemoveShortcut(shortCut.Target);
                return;
            }
            item.Visible = false;
        }

        /// <summary>
        /// Computes the shared static metrics once: before OS major version 6 the title bar is the
        /// default font height + 13, otherwise the caption height + 6; the tab strip is the font
        /// height + 11; the application button diameter scales 41 pixels by horizontal DPI, e.g.
        /// 120 DPI gives 41 * 1.25 = 51.25, rounded to 51.
        /// </summary>
        private static void CalculateMetrics()
        {
            if (Environment.OSVersion.Version.Major < 6)
                Ribbon.titlebarHeight = Ribbon.DefaultFont.Height + 13;
            else
                Ribbon.titlebarHeight = SystemInformation.CaptionHeight + 6;

            Ribbon.tabstripHeight = Ribbon.DefaultFont.Height + 11;

            IntPtr hdc = Win32.GetDC(IntPtr.Zero);
            try
            {
                Ribbon.officeDiameter = Convert.ToInt32(Win32.GetDeviceCaps(hdc, Win32.LOGPIXELSX) / 96.0 * 41.0);
            }
            finally
            {
                Win32.ReleaseDC(IntPtr.Zero, hdc);
            }

            Ribbon.calculatedMetrics = true;
        }

        protected static int titlebarHeight;
        /// <summary>
        /// Each metric getter calls CalculateMetrics on first use, so the values reflect the font
        /// and DPI in effect when any of them is first read.
        /// </summary>
        internal static int TITLEBARHEIGHT
        {
            get
            {
                if (!Ribbon.calculatedMetrics)
                    Ribbon.CalculateMetrics();
                return Ribbon.titlebarHeight;
            }
        }

        protected static int tabstripHeight;
        internal static int TABSTRIPHEIGHT
        {
            get
            {
                if (!Ribbon.calculatedMetrics)
                    Ribbon.CalculateMetrics();
                return Ribbon.tabstripHeight;
            }
        }

        protected static int officeDiameter;
        internal static int OFFICEDIAMETER
        {
            get
            {
                if (!Ribbon.calculatedMetrics)
                    Ribbon.CalculateMetrics();
                return Ribbon.officeDiameter;
            }
        }

        private static bool calculatedMetrics;

        /// <summary>
        /// All mouse events pass through TranslateMouseCoordinates so clicks on a ribbon form's
        /// edge reach the widgets just inside it.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(this.TranslateMouseCoordinates(e));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(this.TranslateMouseCoordinates(e));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(this.TranslateMouseCoordinates(e));

            // A right click opens the configuration menu for the item under the pointer, or with
            // no item, unless AutoContextMenu is off or the control was disposed during the base
            // handler.
            if (e.Button == MouseButtons.Right && this.AutoContextMenu && !IsDisposed)
            {
                WidgetBase item = this.GetItemAt(new Point(e.X, e.Y));
                this.ShowContextMenu(new Point(e.X, e.Y), item);
            }
        }

        /// <summary>
        /// On a ribbon form, points in the top 6 pixels or the 3 pixels at the leading edge are
        /// clamped inward; for example (1, 2) left-to-right becomes (3, 6). In right-to-left layout
        /// the X clamp applies at ClientRectangle.Right - 3 instead.
        /// </summary>
        private MouseEventArgs TranslateMouseCoordinates(MouseEventArgs e)
        {
            if (this.OnRibbonForm && this.RightToLeft != RightToLeft.Yes)
            {
                if (e.Y < 6 || e.X < 3)
                    return new MouseEventArgs(e.Button, e.Clicks, Math.Max(e.X, 3), Math.Max(e.Y, 6), e.Delta);
            }

            if (this.OnRibbonForm && this.RightToLeft == RightToLeft.Yes)
            {
                if (e.Y < 6 || e.X > this.ClientRectangle.Right - 3)
                    return new MouseEventArgs(e.Button, e.Clicks, Math.Min(e.X, this.ClientRectangle.Right - 3), Math.Max(e.Y, 6), e.Delta);
            }

            return e;
        }

        public event EventHandler SelectedTabChanged;
        protected virtual void OnSelectedTabChanged(EventArgs e)
        {
            if (this.SelectedTabChanged != null)
                this.SelectedTabChanged(this, e);
        }

        /// <summary>
        /// Items in the title bar, tab strip, help button, quick access toolbar or TabStripCommands
        /// keep the base placement; any other item, such as one in a tab's chunks, gets a rectangle
        /// spanning the item's width and the ribbon's full client height, so its tooltip is
        /// justified against the whole ribbon.
        /// </summary>
        protected override Rectangle GetToolTipJustifyBounds(WidgetBase widget)
        {
            if (widget is SystemButton || widget is ApplicationButton || widget is RibbonTabStripTab || widget == this.HelpButton)
                return base.GetToolTipJustifyBounds(widget);

            WidgetBase current = widget;
            while (current != null)
            {
                if (current is QuickAccessToolBar || current == this.TabStripCommands)
                    return base.GetToolTipJustifyBounds(widget);

                current = current.ParentItem;
            }

            return new Rectangle(widget.Bounds.X, this.ClientRectangle.Y, widget.Bounds.Width, this.ClientRectangle.Height);
        }

        protected override void WndProc(ref Message m)
        {
            // Only handled when the parent is a RibbonForm. A point over the contextual tab area
            // of the title bar answers 1; a point over the title text, or with DWM on, anywhere
            // beside the text towards the title bar's trailing side, answers -1; in these cases
            // base processing is skipped.
            if (m.Msg == 0x0084)
            {
                RibbonForm form = this.Parent as RibbonForm;
                if (form != null)
                {
                    Point clientLocation = this.PointToClient(MessageParameter.ToPoint(m.LParam));

                    Rectangle taskbarRegion = new Rectangle(this.TabStrip.ContextualTabBounds.X, this.Root.TitleBarBounds.Y,
                        this.TabStrip.ContextualTabBounds.Width, this.Root.TitleBarBounds.Height);
                    if (taskbarRegion.Contains(clientLocation))
                    {
                        m.Result = new IntPtr(1);
                        return;
                    }
                    if (this.Root.TitleBarTextBounds.Contains(clientLocation))
                    {
                        m.Result = new IntPtr(-1);
                        return;
                    }
                    if (form.IsDwmEnabled)
                    {
                        if ((!this.RootWidget.RightToLeft && (clientLocation.X >= this.Root.TitleBarTextBounds.Right && clientLocation.Y < this.Root.TitleBarTextBounds.Bottom)) ||
                            (this.RootWidget.RightToLeft && (clientLocation.X < this.Root.TitleBarTextBounds.X && clientLocation.Y < this.Root.TitleBarTextBounds.Bottom)))
                        {
                            m.Result = new IntPtr(-1);
                            return;
                        }
                    }
                }
            }

            // Dwm composition enabled can cause flicker when resizing, because it forces a form refresh after windows finishes with the resizing.
            // Since the ribbon has a large portion of transparency/gradients, this becomes really visible.
            else if (m.Msg == 0x14 // WM_ERASEBKGND
                && this.OnRibbonForm && ((RibbonForm)this.Parent).IsDwmEnabled)
            {
                m.Result = new IntPtr(1);
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Any Height value works, because SetBoundsCore ignores the requested height and
        /// recomputes it from the current state.
        /// </summary>
        internal void ForceSize()
        {
            this.Height = 0;
        }

        /// <summary>
        /// Height is always derived: tab strip + 3 padding + title bar, plus ChunkAreaSize when a
        /// tab is selected and 26 when the toolbar sits below. With a 24-pixel tab strip, a
        /// 26-pixel title bar and a 90-pixel chunk area that is 24 + 3 + 90 + 26 = 143, or 53 when
        /// minimized.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            height = Ribbon.TABSTRIPHEIGHT + Ribbon.BOTTOMPADDING;

            if (this.SelectedTab != null)
                height += this.ChunkAreaSize;

            if (this.Root != null && this.ToolBarPosition == QuickAccessPosition.Below && this.ToolBar != null)
                height += Ribbon.TOOLBARHEIGHT;

            height += Ribbon.TITLEBARHEIGHT;

            // On a RibbonForm the ribbon also takes the form's display rectangle for position and
            // width, whatever was requested.
            RibbonForm form = this.Parent as RibbonForm;
            if (form != null)
            {
                Rectangle displayRect = form.DisplayRectangle;
                x = displayRect.X;
                y = displayRect.Y;
                width = displayRect.Width;
            }

            base.SetBoundsCore(x, y, width, height, specified);
        }

        internal void OnHelpRequested(HelpEventArgs e)
        {
            base.OnHelpRequested(e);
        }

        protected internal virtual int TabStripIndent
        {
            get { return OFFICEDIAMETER; }
        }

        protected internal virtual void OnApplicationMenuVisibilityChanged()
        {
        }

        /// <summary>
        /// Moves the selection by steps visible tabs, forwards for positive and backwards for
        /// negative values, stopping at the last tab reached if the strip runs out; with no
        /// selected tab or zero steps nothing changes. For steps = -2 from the third visible tab,
        /// the first one is selected.
        /// </summary>
        public void AdvanceSelectedTab(int steps)
        {
            if (this.SelectedTab == null)
                return;

            RibbonTabStripTab currentTab = (RibbonTabStripTab)this.controlsToTabs[this.SelectedTab];
            RibbonTabStripTab lastVisibleTab = null;
            // The static flag is raised only during this walk and reset in finally, so an
            // exception from GetNextItem cannot leave it set for other callers.
            RibbonTabStripTab.alwaysReturnTabStop = true;
            try
            {
                for (int i = 1; i <= Math.Abs(steps); i++)
                {
                    // currentTab advances each pass, so each GetNextItem call starts from the
                    // tab found by the previous one.
                    RibbonTabStripTab nextTab = (RibbonTabStripTab)this.Root.TabStrip.GetNextItem(currentTab, steps > 0);
                    if (nextTab == null)
                        break;
                    lastVisibleTab = nextTab;
                    currentTab = nextTab;
                }
            }
            finally
            {
                RibbonTabStripTab.alwaysReturnTabStop = false;
            }
            if (lastVisibleTab != null)
                this.SelectedTab = lastVisibleTab.RibbonTab;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.SelectedTab != null)
                this.SelectedTab.Bounds = this.DisplayRectangle;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if (this.SelectedTab != null)
                this.SelectedTab.Bounds = this.DisplayRectangle;

            // Reordering child controls changes tab order, so the strip tabs are re-sorted and
            // remeasured to match.
            if (levent.AffectedControl is RibbonTab && levent.AffectedProperty == "ChildIndex")
            {
                this.Root.TabStrip.Items.Sort();
                this.Root.TabStrip.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Subtracts the title bar, tab strip, bottom padding and a toolbar placed below, then
        /// trims one pixel from each side; this mirrors SetBoundsCore, so the remaining height
        /// matches ChunkAreaSize while a tab is selected and the base rectangle is the full client
        /// area.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = base.DisplayRectangle;

                rect.Y += Ribbon.TITLEBARHEIGHT;
                rect.Height -= Ribbon.TITLEBARHEIGHT;

                rect.Y += Ribbon.TABSTRIPHEIGHT;
                rect.Height -= Ribbon.TABSTRIPHEIGHT + Ribbon.BOTTOMPADDING;

                if (this.ToolBarPosition == QuickAccessPosition.Below && this.ToolBar != null)
                    rect.Height -= Ribbon.TOOLBARHEIGHT;
                rect.Inflate(-1, 0);

                return rect;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            RibbonForm form = this.Parent as RibbonForm;
            // The static glass text settings are valid only while base.OnPaint runs, and the
            // graphics reference is cleared afterwards so no later paint uses a disposed Graphics.
            if (form != null && form.IsDwmEnabled)
            {
                Rendering.IndependentText.glassUseGlow = (form.WindowState != FormWindowState.Maximized);
                Rendering.IndependentText.glassGraphics = e.Graphics;
                Rendering.IndependentText.glassTextBounds = new Rectangle(0, 0, this.ClientRectangle.Width, Ribbon.TITLEBARHEIGHT);
            }

            base.OnPaint(e);

            Rendering.IndependentText.glassGraphics = null;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // The title bar strip is skipped so the renderer draws the ribbon background only
            // below it; empty sizes skip drawing entirely.
            if (this.ClientRectangle.Width <= 0 || this.ClientRectangle.Height <= 0)
                return;
            Rectangle rect = this.ClientRectangle;
            rect.Y += Ribbon.TITLEBARHEIGHT;
            rect.Height -= Ribbon.TITLEBARHEIGHT;
            this.WorkingRenderer.DrawRibbonBackground(pevent.Graphics, rect);
        }

        /// <summary>
        /// Gathers key tips for visible strip tabs that have a key, the application button, and the
        /// visible toolbar items numbered in toolbar order, with hyperlinks numbered after all
        /// other items.
        /// </summary>
        internal override KeyTip[] GetTopLevelKeyTips()
        {
            System.Collections.ArrayList toReturn = new System.Collections.ArrayList();
            foreach (RibbonTabStripTab stripTab in this.TabStrip.Items)
            {
                if (stripTab.Visible && !stripTab.HiddenFromCurrentView &&
                    stripTab.QuickAccessKey.Length != 0)
                {
                    toReturn.Add(new KeyTip(stripTab, stripTab.QuickAccessKey));
                }
            }

            if (this.Root.ApplicationButton.QuickAccessKey.Length != 0)
                toReturn.Add(new KeyTip(this.Root.ApplicationButton, this.Root.ApplicationButton.QuickAccessKey));

            if (this.ToolBar != null)
            {
                int index = 1;
                foreach (WidgetBase item in this.ToolBar.Items)
                {
                    if (item.Visible)
                    {
                        if (!(item is Label) || item is Button)
                            toReturn.Add(new KeyTip(item, this.GetToolBarQuickAccessKey(index++)));
                    }
                }

                foreach (WidgetBase item in this.ToolBar.Items)
                {
                    if (item.Visible)
                    {
                        if (item is Hyperlink)
                            toReturn.Add(new KeyTip(item, this.GetToolBarQuickAccessKey(index++)));
                    }
                }

            }

            return (KeyTip[])toReturn.ToArray(typeof(KeyTip));
        }

        /// <summary>
        /// Numbers 1 to 9 map to "1" to "9", 10 to 18 count down as "09" to "01", and from 19 on
        /// letters follow a leading zero: 19 gives "0A" and 20 gives "0B".
        /// </summary>
        private string GetToolBarQuickAccessKey(int index)
        {
            if (index < 10)
                return index.ToString();
            if (index < 19)
                return "0" + (19 - index).ToString();

            return "0" + ((char)('A' + index - 19)).ToString();
        }

        internal void InvalidateTitleBar()
        {
            // Only the top TITLEBARHEIGHT pixels of the root widget's bounds are repainted.
            Rectangle r = this.RootWidgetBounds;
            r.Height = Ribbon.TITLEBARHEIGHT;
            this.Invalidate(r);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // OnRibbonForm is updated before the base handler, so ParentChanged subscribers
            // already see the new value.
            this.OnRibbonForm = this.Parent is RibbonForm;
            base.OnParentChanged(e);
        }

    }


}
