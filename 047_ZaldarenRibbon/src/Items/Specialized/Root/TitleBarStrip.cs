/*
 * Lays out and paints the title bar row of the ribbon. ShimItem is an empty widget whose width
 * comes from a delegate read at each measure; two shims reserve space for the application button
 * and for the caption text. Items run: button shim, optional toolbar and its customize button,
 * stretching text shim, then a strip of minimize, maximize and close buttons. The strip follows
 * the ribbon's parent through ParentChanged, and while that parent is a RibbonForm it listens to
 * the form's style, resize and text events to refresh the system buttons and caption. Painting
 * draws the frame background, the caption via RibbonRoot.DrawTitleBarTextCore, the toolbar
 * background and contextual tab group labels; a click on a shim over a group activates that
 * group's first tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Specialized.Root;
using Zaldaren.Ribbon.Rendering;

using StringAlignment = System.Drawing.StringAlignment;

namespace Zaldaren.Ribbon.Items.Specialized.Root
{
    internal class ShimItem : WidgetBase
    {
        /// <summary>
        /// Read at every measure, so a shim built from a delegate can change width without being
        /// rebuilt.
        /// </summary>
        private readonly Func<int> width;

        /// <summary>
        /// A fixed width is wrapped in a delegate that always returns it.
        /// </summary>
        public ShimItem(int width)
            : this(() => { return width; })
        {
        }

        public ShimItem(Func<int> width)
        {
            this.width = width;
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            // A shim reserves horizontal space only; its height is zero.
            return new Size(width(), 0);
        }
    }

    internal class TitleBarStrip : StripLayout
    {
        /// <summary>
        /// Extra pixels the toolbar background extends in front of the toolbar, beyond its margin.
        /// </summary>
        const int TITLEBARTOOLBARFRONTPADDING = 5;

        private Controls.Ribbon ribbon;
        private QuickAccessToolBar toolbar;

        /// <summary>
        /// The parent form when it is a RibbonForm, otherwise null. It is set only through the
        /// RibbonForm property so its event handlers are moved with it.
        /// </summary>
        private RibbonForm ribbonForm;
        /// <summary>
        /// Stretching shim whose bounds are the caption area, used for the title text, contextual
        /// labels and TextBounds.
        /// </summary>
        private ShimItem textItem;

        private StripLayout systemButtonStrip;
        private SystemButton minimizeButton;
        private SystemButton maximizeButton;
        private SystemButton closeButton;

        /// <summary>
        /// Starts as -1, which matches no real window state, so the first Resize from a form always
        /// refreshes the system buttons.
        /// </summary>
        private FormWindowState knownWindowState = (FormWindowState)(-1);

        public TitleBarStrip(Controls.Ribbon ribbon)
        {
            this.ribbon = ribbon;

            ribbon.ParentChanged += new EventHandler(OnRibbonParentChanged);
            SandRibbonLanguage.StringsChanged += new EventHandler(OnSandRibbonLanguageChanged);

            systemButtonStrip = new StripLayout();
            systemButtonStrip.ItemSpacing = 0;
            systemButtonStrip.Margin = new WidgetEdges(0, 0, 0, 6);
            // The system buttons stay hidden until UpdateSystemButtons finds a non-glass
            // RibbonForm.
            systemButtonStrip.Visible = false;

            minimizeButton = new SystemButton(GlyphType.Minimize);
            minimizeButton.Activate += new EventHandler(OnMinimizeButtonActivate);

            maximizeButton = new SystemButton(GlyphType.Maximize);
            maximizeButton.Activate += new EventHandler(OnMaximizeButtonActivate);

            closeButton = new SystemButton(GlyphType.Close);
            closeButton.Activate += new EventHandler(OnCloseButtonActivate);

            systemButtonStrip.Items.AddRange(new WidgetBase[] { minimizeButton, maximizeButton, closeButton });

            // Width is the button diameter less the strip's item spacing, so shim plus the spacing
            // after it spans the application button.
            var officeButtonSpace = new ShimItem(Controls.Ribbon.OFFICEDIAMETER - ItemSpacing);

            // The text shim needs at least 50 px and takes up any spare width.
            textItem = new ShimItem(50);
            textItem.Stretch = true;

            Items.AddRange(new WidgetBase[] { officeButtonSpace, textItem, systemButtonStrip });

            // At construction no form is known yet, so the maximize tooltip starts with the
            // maximize wording.
            ApplyLanguageStrings();
        }

        private void ApplyLanguageStrings()
        {
            // A maximized or minimized window restores instead of maximizing, so that tooltip uses
            // the restore wording.
            var isRestoreWindow = ribbonForm != null && (ribbonForm.WindowState == FormWindowState.Maximized || ribbonForm.WindowState == FormWindowState.Minimized);

            minimizeButton.ToolTip = new ToolTips.SuperToolTip(SandRibbonLanguage.MinimizeWindowText);
            maximizeButton.ToolTip = new ToolTips.SuperToolTip(isRestoreWindow ? SandRibbonLanguage.RestoreWindowText : SandRibbonLanguage.MaximizeWindowText);
            closeButton.ToolTip = new ToolTips.SuperToolTip(SandRibbonLanguage.CloseWindowText);
        }

        protected override void Dispose(bool disposing)
        {
            // The language event is static and would otherwise keep this strip reachable after
            // disposal.
            if (disposing)
                SandRibbonLanguage.StringsChanged -= new EventHandler(OnSandRibbonLanguageChanged);

            base.Dispose(disposing);
        }

        private void OnSandRibbonLanguageChanged(object sender, EventArgs e)
        {
            ApplyLanguageStrings();
        }

        /// <summary>
        /// Ranks items for the strip: 9 for the system buttons and the leading button shim
        /// (Items[0]), 8 for the caption shim, 0 for the toolbar and customize button, -1 for null.
        /// </summary>
        internal override int GetImportance(WidgetBase item)
        {
            if (item == null)
                return -1;

            if (item == systemButtonStrip || item == Items[0])
                return 9;

            if (item == textItem)
                return 8;

            return 0;
        }

        /// <summary>
        /// A toolbar in this strip can be given no more width than its own desired width.
        /// </summary>
        internal override int GetMaximumSize(WidgetBase item)
        {
            if (item is QuickAccessToolBar)
                return item.DesiredSize.Width;

            return base.GetMaximumSize(item);
        }

        /// <summary>
        /// The strip is told the toolbar wants only 10x10, while GetMaximumSize still allows it up
        /// to its real width.
        /// </summary>
        protected override Size GetDesiredSize(WidgetBase item)
        {
            if (item is QuickAccessToolBar)
                return new Size(10, 10);

            return base.GetDesiredSize(item);
        }

        protected override void DrawBackground(RenderingContext context)
        {
            if (ribbonForm != null)
            {
                // Without glass the strip paints the frame itself. The rectangle grows by
                // BorderSize-1 up and to the left and twice that in width; e.g. a 4x4 border gives
                // Y-3, H+3, X-3, W+6.
                if (!ribbonForm.IsDwmEnabled)
                {
                    Rectangle r = Bounds;
                    r.Y -= (ribbonForm.BorderSize.Height - 1);
                    r.Height += (ribbonForm.BorderSize.Height - 1);
                    r.X -= (ribbonForm.BorderSize.Width - 1);
                    r.Width += (ribbonForm.BorderSize.Width - 1) * 2;

                    context.Renderer.DrawTitleBarBackground(context.Graphics, r, ribbonForm.IsActive);
                }

                // The caption is centred on the whole strip but confined to the text shim, with
                // the tab strip's contextual area as the region to avoid.
                DrawTitleBarText(context, Bounds, textItem.Bounds);
            }
            else
            {
                // Outside a RibbonForm the title bar background is drawn as active and no caption
                // text is drawn.
                context.Renderer.DrawTitleBarBackground(context.Graphics, Bounds, true);
            }

            // draw toolbar background
            if (ToolBar != null && !ToolBar.HiddenFromCurrentView)
            {
                if (ToolBar.Bounds.Width > 0)
                {
                    if (ToolBar.Bounds.Height > 0)
                    {

                        Rectangle r = ToolBar.Bounds;
                        // The background starts before the toolbar by padding plus left margin, or
                        // by the right margin for right-to-left. It is widened by padding plus
                        // both margins; with margins of 2, LTR gives X-7 and W+9.
                        r.X -= (RightToLeft ? ToolBar.Margin.Right : TITLEBARTOOLBARFRONTPADDING + ToolBar.Margin.Left);
                        r.Width += (TITLEBARTOOLBARFRONTPADDING + ToolBar.Margin.Left + ToolBar.Margin.Right);

                        Rectangle officeButton = ribbon.Root.ApplicationButtonBounds;

                        // The application button's centre is passed so the renderer can shape the
                        // toolbar background around the button.
                        context.Renderer.DrawQatBackground(context, r, new Point(officeButton.X + officeButton.Width / 2, officeButton.Y + officeButton.Height / 2), ribbonForm != null && ribbonForm.IsDwmEnabled);
                    }
                }
            }

            // work out color of titlebar
            Color color = ribbonForm != null && ribbonForm.IsDwmEnabled ? RibbonForm.GetDwmTitleBarTextColor(ribbonForm, ribbonForm.IsActive) : context.Renderer.ColorTable.RibbonTabStripNormalTabText;

            // draw contextual tag boundaries
            if (ribbon.ActiveEditingContext != null || (ribbon.Site != null && ribbon.Site.DesignMode))
                DrawContextualTabBoundaries(context, color, false);
        }

        /// <summary>
        /// Draws only the tab-strip part of each contextual group's guidelines, with no title-bar
        /// part and no label.
        /// </summary>
        internal void DrawContextualTabBoundaryBackgrounds(RenderingContext context)
        {
            Color color = ribbonForm != null && ribbonForm.IsDwmEnabled ? RibbonForm.GetDwmTitleBarTextColor(ribbonForm, ribbonForm.IsActive) : context.Renderer.ColorTable.RibbonTabStripNormalTabText;
            DrawContextualTabBoundaries(context, color, true);
        }

        /// <summary>
        /// Walks the visible tabs in order and groups consecutive runs sharing one resolved editing
        /// context. Each run with a non-null context yields that context and a Point packing start
        /// X into X and width into Y. Example: tabs at 0-60 with no context, then 60-120 and
        /// 120-180 with context c give c with (60, 120). A context split into non-adjacent runs
        /// produces one entry per run.
        /// </summary>
        private void CalculateContextualTabBoundaries(out EditingContext[] contexts, out Point[] boundaries)
        {
            var moo1 = new System.Collections.ArrayList();
            var moo2 = new System.Collections.ArrayList();

            EditingContext context = null;
            int sectionStart = 0;
            int sectionEnd = 0;

            foreach (RibbonTabStripTab tab in ribbon.Root.TabStrip.Items)
            {
                if (!tab.Visible || tab.HiddenFromCurrentView)
                    continue;

                // A change of context closes the previous run, which is recorded only if it had a
                // context; runs of plain tabs are dropped.
                if (tab.RibbonTab.ResolvedEditingContext != context)
                {
                    if (context != null)
                    {
                        moo1.Add(context);
                        moo2.Add(new Point(sectionStart, sectionEnd - sectionStart));
                    }

                    context = tab.RibbonTab.ResolvedEditingContext;
                    sectionStart = tab.Bounds.X;
                }

                sectionEnd = tab.Bounds.Right;
            }

            // The loop never closes the last run, so it is recorded here.
            if (context != null)
            {
                moo1.Add(context);
                moo2.Add(new Point(sectionStart, sectionEnd - sectionStart));
            }

            contexts = (EditingContext[])(moo1.ToArray(typeof(EditingContext)));
            boundaries = (Point[])(moo2.ToArray(typeof(Point)));
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            // Only clicks on a shim (button space or caption area) are tested against contextual
            // groups; clicks on the toolbar or system buttons go straight to the base handling.
            if (GetItemAt(new Point(e.X, e.Y)) is ShimItem)
            {
                EditingContext[] contexts;
                Point[] bounds;

                CalculateContextualTabBoundaries(out contexts, out bounds);
                for (int i = 0; i < contexts.Length; i++)
                {
                    // The hit area widens each group by 2 px per side and spans the strip's full
                    // height, matching the drawn guideline width.
                    var rect = new Rectangle(bounds[i].X - 2, Bounds.Y, bounds[i].Y + 4, Bounds.Height);
                    if (rect.Contains(e.X, e.Y))
                    {
                        // A hit activates the group's first tab and the click is not passed on.
                        ActivateFirstContextualTabInGroup(contexts[i]);
                        return;
                    }
                }
            }

            base.OnMouseDown(e);
        }

        private void ActivateFirstContextualTabInGroup(EditingContext context)
        {
            foreach (RibbonTabStripTab tab in ribbon.Root.TabStrip.Items)
            {
                // Same visibility filter as CalculateContextualTabBoundaries, so the tab activated
                // is the first one that formed the group.
                if (tab.Visible && !tab.HiddenFromCurrentView && tab.RibbonTab.ResolvedEditingContext == context)
                {
                    tab.PerformActivate();
                    break;
                }
            }
        }

        private void DrawContextualTabBoundaries(RenderingContext context, Color color, bool backgroundOnly)
        {
            EditingContext[] contexts;
            Point[] bounds;

            CalculateContextualTabBoundaries(out contexts, out bounds);

            // One text format built from the context's right-to-left setting is shared by every
            // label drawn in this call.
            using (var textFormat = TextFormattingInformation.CreateFormattingInformation(context.RightToLeft, false, StringAlignment.Near, false))
            {
                for (int i = 0; i < contexts.Length; i++)
                {
                    // Background-only mode draws just the tab-strip guidelines: 2 px wider on each
                    // side and starting 1 px above the tab strip.
                    if (backgroundOnly)
                        context.Renderer.DrawContextualTabGuidelines(context.Graphics, new Rectangle(bounds[i].X - 2, ribbon.Root.TabStrip.Bounds.Y - 1, bounds[i].Y + 4, ribbon.Root.TabStrip.Bounds.Height + 1), contexts[i].Color, false);
                    else
                        DrawContextualTabBoundaries(context, contexts[i], bounds[i].X, bounds[i].Y, color, textFormat);
                }
            }
        }

        private void DrawContextualTabBoundaries(RenderingContext context, EditingContext editingContext, int sectionStart, int sectionWidth, Color color, TextFormattingInformation textFormat)
        {
            var drawingArea = new Rectangle(sectionStart - 2, ribbon.Root.TabStrip.Bounds.Y - 1, sectionWidth + 4, ribbon.Root.TabStrip.Bounds.Height + 1);

            context.Renderer.DrawContextualTabGuidelines(context.Graphics, drawingArea, editingContext.Color, false);
            // The title-bar guideline and group label are added only when the whole widened group
            // lies within the caption shim, so they never overlap the toolbar or system buttons.
            if (drawingArea.X >= TextBounds.X && drawingArea.Right < TextBounds.Right)
            {
                // The same horizontal span is reused at the title bar's height for the upper part
                // and the label.
                drawingArea.Y = Bounds.Y;
                drawingArea.Height = Bounds.Height;
                context.Renderer.DrawContextualTabGuidelines(context.Graphics, drawingArea, editingContext.Color, true);

                context.Renderer.DrawContextualTabTitle(context, drawingArea, editingContext, color, textFormat);
            }
        }

        private void DrawTitleBarText(RenderingContext context, Rectangle bounds1, Rectangle bounds2)
        {
            Office2007ColorTable colors = context.Renderer.ColorTable;

            // Active forms use separate colours for the window and application parts; inactive
            // forms use the inactive title text colour for both. Only called with a form present,
            // since ribbonForm is dereferenced.
            RibbonRoot.DrawTitleBarTextCore(ribbonForm, context.Graphics, bounds1, bounds2,
                ribbon.Root.TabStrip.ContextualTabBounds, ribbon.Font, ribbonForm.IsActive ? colors.TitleBarText : colors.InactiveTitleBarText,
                ribbonForm.IsActive ? colors.TitleBarApplicationText : colors.InactiveTitleBarText, true);
        }

        private void OnCloseButtonActivate(object sender, EventArgs e)
        {
            // Each system button acts only through the form it belongs to and does nothing when no
            // RibbonForm is attached.
            if (ribbonForm != null)
                RibbonForm.SendCloseMessage(ribbonForm);
        }

        private void OnMaximizeButtonActivate(object sender, EventArgs e)
        {
            if (ribbonForm != null)
                RibbonForm.SendMaximizeMessage(ribbonForm);
        }

        private void OnMinimizeButtonActivate(object sender, EventArgs e)
        {
            if (ribbonForm != null)
                RibbonForm.SendMinimizeMessage(ribbonForm);
        }

        private void OnRibbonParentChanged(object sender, EventArgs e)
        {
            // Set through the property so handlers move from the old form to the new one and the
            // system buttons are refreshed.
            RibbonForm = ribbon.Parent as RibbonForm;
        }

        protected override Rectangle GetLayoutRectangle()
        {
            var layoutRect = base.GetLayoutRectangle();

            var f = ribbon.Parent as RibbonForm;
            // On glass with a control box, the system draws its own three caption buttons at the
            // trailing edge, so that width is removed from the layout area.
            if (f != null && f.IsDwmEnabled && f.ControlBox)
            {
                // shrink our right bounds size to account for the space drawn by the dwm, which we cannot overdraw
                layoutRect.Width -= SystemInformation.CaptionButtonSize.Width * 3;
                // For right-to-left those buttons are on the left, so the area also starts after
                // them.
                if (RightToLeft)
                    layoutRect.X += SystemInformation.CaptionButtonSize.Width * 3;
            }

            return layoutRect;
        }
        
        private void UpdateSystemButtons()
        {
            RibbonForm f = ribbon.Parent as RibbonForm;
            // The drawn system buttons are used only for a non-glass RibbonForm; in every other
            // case the strip is hidden at the end.
            if (f != null && !f.IsDwmEnabled)
            {
                systemButtonStrip.Visible = f.ControlBox;

                minimizeButton.Enabled = f.MinimizeBox;
                maximizeButton.Enabled = f.MaximizeBox;

                // Minimize and maximize are shown together whenever either is allowed, and each is
                // enabled by its own form setting.
                minimizeButton.Visible = f.MinimizeBox || f.MaximizeBox;
                maximizeButton.Visible = f.MinimizeBox || f.MaximizeBox;

                // A maximized or minimized window shows the restore glyph and tooltip; otherwise
                // the maximize glyph and tooltip.
                if (f.WindowState == FormWindowState.Maximized || f.WindowState == FormWindowState.Minimized)
                {
                    maximizeButton.GlyphType = GlyphType.Restore;
                    maximizeButton.ToolTip = new ToolTips.SuperToolTip(SandRibbonLanguage.RestoreWindowText);
                }
                else
                {
                    maximizeButton.GlyphType = GlyphType.Maximize;
                    maximizeButton.ToolTip = new ToolTips.SuperToolTip(SandRibbonLanguage.MaximizeWindowText);
                }
                return;
            }

            systemButtonStrip.Visible = false;
        }

        /// <summary>
        /// Gets the bounds of the title bar text.
        /// </summary>
        public Rectangle TextBounds
        {
            get { return textItem.Bounds; }
        }

        private RibbonForm RibbonForm
        {
            get { return ribbonForm; }
            set
            {
                if (value != ribbonForm)
                {
                    // Handlers are removed from the old form before switching, so a form that is
                    // no longer the parent stops driving this strip.
                    if (ribbonForm != null)
                    {
                        ribbonForm.StyleChanged -= new EventHandler(OnRibbonFormStyleChanged);
                        ribbonForm.Resize -= new EventHandler(OnRibbonFormResize);
                        ribbonForm.TextChanged -= new EventHandler(OnRibbonFormTextChanged);
                    }

                    ribbonForm = value;

                    // UpdateSystemButtons reads the ribbon's parent directly, so it runs once the
                    // parent form has been recorded.
                    UpdateSystemButtons();

                    if (ribbonForm != null)
                    {
                        ribbonForm.StyleChanged += new EventHandler(OnRibbonFormStyleChanged);
                        ribbonForm.Resize += new EventHandler(OnRibbonFormResize);
                        ribbonForm.TextChanged += new EventHandler(OnRibbonFormTextChanged);
                    }
                }
            }
        }

        private void OnRibbonFormTextChanged(object sender, EventArgs e)
        {
            // A text change only repaints the caption shim; layout is not redone.
            textItem.InvalidateDrawing();
        }

        private void OnRibbonFormResize(object sender, EventArgs e)
        {
            // Resize fires often; the buttons are only refreshed when the window state actually
            // changed.
            if (ribbonForm.WindowState != knownWindowState)
            {
                knownWindowState = ribbonForm.WindowState;
                UpdateSystemButtons();
            }
        }

        private void OnRibbonFormStyleChanged(object sender, EventArgs e)
        {
            UpdateSystemButtons();
        }

        public StripLayout SystemButtonStrip
        {
            get { return systemButtonStrip; }
        }
        
        public QuickAccessToolBar ToolBar
        {
            get { return toolbar; }
            set
            {
                // The toolbar and its customize button are added and removed as a pair.
                // RibbonRoot, which sets this property, remeasures afterwards.
                if (value != toolbar)
                {
                    // remove toolbar
                    if (toolbar != null)
                    {
                        Items.Remove(toolbar);
                        Items.Remove(toolbar.CustomizeButton);
                    }

                    toolbar = value;

                    // add toolbar
                    if (toolbar != null)
                    {
                        // They go in right after the button shim and before the caption shim, so
                        // the toolbar sits at the start of the row.
                        Items.Insert(1, toolbar);
                        Items.Insert(2, toolbar.CustomizeButton);
                    }
                }
            }
        }
    }
}
