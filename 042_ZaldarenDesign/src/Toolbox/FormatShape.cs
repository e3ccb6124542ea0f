/*
 * Keeps one process-wide Format Shape dialog. A single FormatShape instance owns the tab
 * collection and a single TabDialog hosts it; both sit in static fields and are reused by every
 * Show. Show creates them on first use and subscribes to FormatterContext.UpdateContext and the
 * owner's VisibleChanged, and closing the form only hides it. Selection updates, and appearance or
 * size changes on the tracked first shape, push the current appearance list into the tabs through
 * UpdateTabs. Process exit or domain unload disposes the instance, which disposes the tabs and the
 * TabDialog.
 */
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Toolbox
{
    /// <summary>
    /// Format shape dialog
    /// </summary>
    public sealed partial class FormatShape : DisposableBase, ITabs
    {
        /// <summary>
        /// The single instance, created lazily by Show and disposed and cleared by OnShutdown.
        /// </summary>
        static FormatShape dialog;
        /// <summary>
        /// Hosting form, created on the first Show and afterwards only hidden and re-shown until
        /// the instance is disposed.
        /// </summary>
        static TabDialog tabdialog;
        /// <summary>
        /// Owner that currently has owner_VisibleChanged attached, kept so Show can detach it
        /// before moving to a new owner.
        /// </summary>
        static Form visibleOwner;
        /// <summary>
        /// First selected shape whose AppearanceChanged and SizeChanged are watched while the
        /// dialog is not the active form; null when nothing is tracked.
        /// </summary>
        static IShape lastshape;
        /// <summary>
        /// Appearance list last handed to the tabs, shared by the Appearances property,
        /// UpdateAppearances and lastshape_SizeChanged.
        /// </summary>
        static IReadOnlyList<IAppearance> appearances;

        /// <summary>
        /// Static constructor.
        /// This is required to clean up when the process exits.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.AppDomain.CurrentDomain.add_DomainUnload")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.AppDomain.CurrentDomain.add_ProcessExit")]
        static FormatShape()
        {
            // Any exception while subscribing is swallowed so type initialization still succeeds;
            // in that case nothing disposes the dialog at exit.
            try
            {
                AppDomain.CurrentDomain.ProcessExit += OnShutdown;
                AppDomain.CurrentDomain.DomainUnload += OnShutdown;
            } catch { }
        }

        /// <summary>
        /// Disposes the dialog.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "By design")] 
        static void OnShutdown(object sender, EventArgs e)
        {
            // Both ProcessExit and DomainUnload may fire, so the null check and reset make the
            // second call do nothing.
            if (dialog != null)
            {
                dialog.Dispose();
                dialog = null;
            }
        }

        /// <summary>
        /// Gets the active tab dialog.
        /// </summary>
        public static bool TryGetActiveTabDialog(out TabDialog dialog)
        {
            // The out value is assigned even when the form is hidden; the return value reports
            // only whether it is visible, and is false before the first Show.
            dialog = tabdialog;
            return tabdialog?.Visible ?? false;
        }

        /// <summary>
        /// Gets the active tab index.
        /// </summary>
        public static int? TryGetActiveTabIndex()
        {
            // Returns the index set from the tool in the constructor, or null when no instance
            // exists yet.
            return dialog?.ActiveTabIndex;
        }

        /// <summary>
        /// Returns the first FillTab in the collection; false until Show has created the instance.
        /// </summary>
        internal static bool TryGetFillTab(out FillTab fillTab)
        {
            fillTab = null;

            if (dialog is null)
            {
                return false;
            }

            foreach (ToolPropertiesTab item in dialog.Tabs)
            {
                if (item.Tab is FillTab tab)
                {
                    fillTab = tab;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Selects the Fill tab without showing the dialog again,
        /// so UI automation can reach nested controls inside the tool.
        /// </summary>
        public static void AutomationEnsureFillTabActive()
        {
            // Index 0 is the Fill tab because LoadTools adds it first; nothing happens if the form
            // was never created.
            tabdialog?.SetActiveTab(0);
        }

        /// <summary>
        /// Applies a solid fill color through the Fill tab UI,
        /// using the same code path as the Theme Colors palette.
        /// Intended for automation.
        /// </summary>
        /// <param name="color">The color to apply.</param>
        public static void AutomationApplySolidFillColor(ThemeColor color)
        {
            // Throws instead of silently doing nothing when Show has not run yet.
            if (!TryGetFillTab(out FillTab fillTab))
            {
                throw new InvalidOperationException("Format Shape Fill tab is not available.");
            }

            fillTab.AuthoringApplySolidFillColor(color);
        }

        /// <summary>
        /// Shows the Format Shape dialog.
        /// </summary>
        public static void Show(ToolType tool)
        {
            // On the first call the tool picks the starting tab through the constructor; later
            // calls pick it with SetActiveTab in the else branch.
            if (dialog == null)
            {
                dialog = new FormatShape(tool);
            }

            FormatBackground.Close();

            // The setter pushes the current appearances into every tab before the form is shown.
            Appearances = FormatterContext.Appearances;

            // Show can run again after the dialog was hidden, so any earlier subscription is
            // removed before adding; it is also removed in the Closing handler.
            FormatterContext.UpdateContext -= FormatterContext_UpdateContext;
            FormatterContext.UpdateContext += FormatterContext_UpdateContext;
            // The main form is the default owner, but an active MainFormBase window takes its
            // place.
            Form owner = ZaldarenApplication.MainForm;

            if (Form.ActiveForm is MainFormBase)
            {
                owner = Form.ActiveForm;
            }

            if (tabdialog == null)
            {
                // Event handlers are attached only on this creation path, once for the life of the
                // TabDialog. The Cancel button is then placed 18 pixels from the client area's
                // right edge.
                tabdialog = TabDialog.Show(owner, dialog, ZaldarenApplication.Icon, Zaldaren.Design.Properties.Resources.FormatShape, Zaldaren.Design.Properties.Resources.LearnMoreDotDotDot, Zaldaren.Design.Properties.Resources.FormatShape, false, new Size(600, 620), 150);
                tabdialog.FormClosing += tabdialog_Closing;
                tabdialog.Activated += tabdialog_Activated;
                tabdialog.Deactivate += tabdialog_Deactivate;
                tabdialog.ShowHelpLink = true;
                System.Windows.Forms.Control cancel = (tabdialog.CancelButton as System.Windows.Forms.Control);
                cancel.Left = tabdialog.ClientSize.Width - cancel.Width - 18;
            }
            else
            {
                // The cast relies on ToolType values matching the tab order from LoadTools, e.g.
                // ToolType.Fill selecting tab 0.
                tabdialog.SetActiveTab((int)tool);
                tabdialog.Show();
            }

            // With no selected shapes the title is left as it was; otherwise a picture as the
            // first shape gives the picture-style title.
            var shapes = FormatterContext.Shapes;
            if (shapes.Count > 0)
            {
                string text = Zaldaren.Design.Properties.Resources.FormatShape;

                if (shapes[0] is IPictureShape)
                {
                    text = Zaldaren.Design.Properties.Resources.PictureStyleTransactioName;
                }

                tabdialog.SetTitle(text);
            }

            // Hiding or showing the owner hides the dialog. The handler is moved off the previous
            // owner first, so it is never added twice.
            if (visibleOwner != null)
                visibleOwner.VisibleChanged -= owner_VisibleChanged;
            visibleOwner = owner;
            owner.VisibleChanged += owner_VisibleChanged;
            tabdialog.BringToFront();
            tabdialog.Focus();
        }

        /// <summary>
        /// Shows the Format Shape dialog.
        /// </summary>
        public static void Show()
        {
            Show(ToolType.Fill);
        }

        /// <summary>
        /// Hides the Format Shape dialog.
        /// </summary>
        public static void Close()
        {
            tabdialog?.Hide();
        }

        /// <summary>
        /// Needs at least one shape, no non-visual element selected and CanFormat on every shape;
        /// an empty list gives false.
        /// </summary>
        public static bool CanEnableFormatShapes(IReadOnlyList<IShape> shapes)
        {
            return shapes.Any() && !FormatterContext.NonVisualIsSelected && shapes.All(shape => (shape.CanFormat));
        }

        /// <summary>
        /// Closing is cancelled and the form hidden instead, so the same form and tabs are reused
        /// by the next Show.
        /// </summary>
        static void tabdialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The owner is activated before hiding so focus returns to the owner window instead of
            // elsewhere.
            tabdialog.Owner?.Activate();
            tabdialog.Hide();

            // Show subscribes again, so a hidden dialog does not react to selection updates.
            FormatterContext.UpdateContext -= FormatterContext_UpdateContext;

            if (tabdialog.Owner != null)
            {
                tabdialog.Owner.VisibleChanged -= owner_VisibleChanged;
            }

            // Cancelling keeps the form and its tabs alive for reuse.
            e.Cancel = true;
        }

        static void tabdialog_Activated(object sender, EventArgs e)
        {
            if (dialog!=null)
            {
                // Each tab is activated, and the tracked shape's handlers are removed because
                // changes are not followed through lastshape while the dialog is active.
                foreach (ToolPropertiesTab tab in dialog.Tabs)
                {
                    tab.Activate();
                }

                if (lastshape != null)
                {
                    lastshape.AppearanceChanged -= FormatShape_AppearanceChanged;
                    lastshape.SizeChanged -= lastshape_SizeChanged;
                }
            }
        }

        /// <summary>
        /// Tracks the first selected shape while the dialog is not active.
        /// </summary>
        static void tabdialog_Deactivate(object sender, EventArgs e)
        {
            // Returns early while the color picker takes focus, so opening it from a tab does not
            // change the tracked shape.
            if (Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker.ModernColorPickerControl.TakingFocus)
            {
                return;
            }

            // The previous shape is unsubscribed first so handlers never stack on one shape.
            if (lastshape != null)
            {
                lastshape.AppearanceChanged -= FormatShape_AppearanceChanged;
                lastshape.SizeChanged -= lastshape_SizeChanged;
                lastshape = null;
            }

            if (FormatterContext.Shapes.Count > 0)
            {
                lastshape = FormatterContext.Shapes[0];
                lastshape.AppearanceChanged += FormatShape_AppearanceChanged;
                lastshape.SizeChanged += lastshape_SizeChanged;
            }
        }

        /// <summary>
        /// Updates the appearances and title when the selection changed.
        /// </summary>
        static void FormatterContext_UpdateContext(object sender, UpdateContextEventArgs e)
        {
            // Updates that carry an undo group are ignored entirely: no appearance refresh,
            // tracking change or retitle.
            if (e.UndoGroup != null)
            {
                return;
            }

            if (lastshape != null)
            {
                lastshape.AppearanceChanged -= FormatShape_AppearanceChanged;
                lastshape.SizeChanged -= lastshape_SizeChanged;
                lastshape = null;
            }

            // Because updates with an undo group returned above, UpdateTabs receives e with a null
            // UndoGroup here and skips no tab.
            UpdateAppearances(e);

            // A shape is tracked only while the dialog is not the active form; when it is active,
            // lastshape stays null.
            if (tabdialog != null && Form.ActiveForm != tabdialog)
            {
                if (FormatterContext.Shapes.Count > 0)
                {
                    lastshape = FormatterContext.Shapes[0];
                    lastshape.AppearanceChanged += FormatShape_AppearanceChanged;
                    lastshape.SizeChanged += lastshape_SizeChanged;
                }
            }

            // The title follows lastshape, so while the dialog is active it is always the generic
            // Format Shape title.
            string text = Zaldaren.Design.Properties.Resources.FormatShape;

            if (lastshape is IPictureShape)
            {
                text = Zaldaren.Design.Properties.Resources.PictureStyleTransactioName;
            }

            tabdialog?.SetTitle(text);
        }

        static void FormatShape_AppearanceChanged(object sender, AppearanceChangeEventArgs e)
        {
            // Changes made during live preview are skipped so previews do not rewrite the tabs'
            // appearances.
            if (lastshape != null)
            {
                if (lastshape.LivePreviewing)
                {
                    return;
                }
            }

            Appearances = FormatterContext.Appearances;
        }

        /// <summary>
        /// Writes the field directly instead of using the setter so that e can be passed on to
        /// UpdateTabs.
        /// </summary>
        static void UpdateAppearances(UpdateContextEventArgs e = null)
        {
            appearances = FormatterContext.Appearances;
            UpdateTabs(e);
        }

        /// <summary>
        /// On a resize only the text box tabs are refreshed, using the stored list rather than
        /// re-reading FormatterContext.
        /// </summary>
        static void lastshape_SizeChanged(object sender, EventArgs e)
        {
            if (dialog != null)
            {
                foreach (ToolPropertiesTab tabWrapper in dialog.Tabs)
                {
                    if (tabWrapper.Tab is TextBoxTab || tabWrapper.Tab is AccessibleTextBoxTab)
                    {
                        tabWrapper.Tab.SetAppearances(appearances);
                    }
                }
            }
        }

        static void owner_VisibleChanged(object sender, EventArgs e)
        {
            // Any visibility change of the owner, showing or hiding, hides the dialog.
            Close();
        }

        /// <summary>
        /// Setting this refreshes every tab with the new list.
        /// </summary>
        public static IReadOnlyList<IAppearance> Appearances
        {
            get
            {
                return appearances;
            }
            set
            {
                appearances = value;
                UpdateTabs();
            }
        }

        static void UpdateTabs(UpdateContextEventArgs e = null)
        {
            if (dialog != null)
            {
                if (tabdialog != null)
                {
                    // When called off the form's UI thread the tab update is dropped, not
                    // marshalled, although the appearances field has already changed.
                    if (tabdialog.InvokeRequired)
                    {
                        return;
                    }
                }

                foreach (ToolPropertiesTab tabWrapper in dialog.Tabs)
                {
                    if (tabdialog != null)
                    {
                        // A tab is skipped only when e's undo group holds the dialog's
                        // UndoGroupingToken; with e null every tab is updated.
                        if (e != null && e.UndoGroup?.HasToken(tabdialog?.UndoGroupingToken) == true)
                        {
                            continue;
                        }
                    }
                    
                    tabWrapper.Tab.SetAppearances(appearances);
                }
            }
        }

        #region ITabs Members
        
        /// <summary>
        /// The dialog can always close; tabdialog_Closing turns the close into a hide.
        /// </summary>
        public bool CanClose
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Starting tab index read by the TabDialog and TryGetActiveTabIndex, set from the tool in
        /// the constructor.
        /// </summary>
        public int ActiveTabIndex { get; set; }

        private TabCollection tabs = new TabCollection();

        public TabCollection Tabs
        {
            get { return tabs; }
        }

        /// <summary>
        /// There is no tab state to persist.
        /// </summary>
        void ITabs.SaveState()
        {
        }

        #endregion
        
        /// <summary>
        /// Private so only Show creates the instance; the tabs are built once here.
        /// </summary>
        FormatShape(ToolType tool)
        {
            ActiveTabIndex = (int)tool;
            LoadTools();            
        }

        /// <summary>
        /// Both types are created through parameterless constructors, and an unsuitable type makes
        /// the cast throw. Every tab gets the same InProductContentId, and the order of calls sets
        /// each tab's index.
        /// </summary>
        ToolPropertiesTab AddTool(string name, Type tabUI, Type tabType, System.Drawing.Image image)
        {
            ToolPropertiesTab toolPropertiesTab = (ToolPropertiesTab)Activator.CreateInstance(tabType);
            toolPropertiesTab.Name = name;
            toolPropertiesTab.Tab = (ToolTab)Activator.CreateInstance(tabUI);
            toolPropertiesTab.Icon = image;
            toolPropertiesTab.InProductContentId = InProductContentId.SA_ModifyingTableColumnsAndRows;
            this.tabs.Add(toolPropertiesTab);
            return toolPropertiesTab;
        }

        void LoadTools()
        {
            // The order of calls fixes the indexes: Fill 0, line color 1, line style 2, corner
            // radius 3, shadow 4, picture 5, text box 6.
            ToolPropertiesTab fillTabWrapper = AddTool(Zaldaren.Design.Properties.Resources.Fill, typeof(FillTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.INPR_Silverlight));
            ToolPropertiesTab lineColorTabWrapper = AddTool(Zaldaren.Design.Properties.Resources.LineColor, typeof(LineColorTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.INPR_WPF));

            ToolPropertiesTab lineStyleTabWrapper = AddTool(Zaldaren.Design.Properties.Resources.LineStyle, typeof(LineStyleTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.EMR_Program_16x));
            AddTool(Zaldaren.Design.Properties.Resources.CornerRadius, typeof(CornerRadiusTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.INPR_AttachText));
            AddTool(Zaldaren.Design.Properties.Resources.Shadow, typeof(ShadowTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.ERM_Power_BI_16x));
            ToolPropertiesTab pictureTabWrapper = AddTool(Zaldaren.Design.Properties.Resources.Picture, typeof(PictureTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.EMR_Picture));

            // Once all tabs exist, the Fill tab is linked to the Picture tab, the line color and
            // line style tabs are linked to each other, and the Picture tab is set to shape
            // formatting.
            AddTool(Zaldaren.Design.Properties.Resources.TextBox, typeof(AccessibleTextBoxTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.OSM_Tblet_16x));

            (fillTabWrapper.Tab as FillTab).PictureTab = pictureTabWrapper.Tab as PictureTab;
            (lineColorTabWrapper.Tab as LineColorTab).LineStyleTab = lineStyleTabWrapper.Tab as LineStyleTab;
            (lineStyleTabWrapper.Tab as LineStyleTab).LineColorTab = lineColorTabWrapper.Tab as LineColorTab;
            (pictureTabWrapper.Tab as PictureTab).ShapeFormatting = true;
        }

        /// <summary>
        /// Disposes the tabs and the shared TabDialog and clears both fields, so a repeated dispose
        /// does nothing.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (tabs != null)
            {
                tabs.Dispose();
                tabs = null;
            }

            if (tabdialog != null)
            {
                tabdialog.Dispose();
                tabdialog = null;
            }
        }

        /// <summary>
        /// No unmanaged resources are held.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
