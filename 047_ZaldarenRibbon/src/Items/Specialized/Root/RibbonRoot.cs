/*
 * Top container of the ribbon. It holds an application button, a title-bar strip and a core strip
 * that carries the tab strip and help button, plus an optional quick access toolbar. The toolbar
 * is handed to the title-bar strip when its position is Above, and is kept as an item of this
 * root, laid out in its own band at the bottom, when it is Below. LayoutCore stacks the title bar
 * height over the tab strip height across the full width, and places the application button in a
 * reserved column on the left, or on the right for right-to-left. The static DrawTitleBarTextCore
 * is the title-text painter that TitleBarStrip calls to fit the window caption around the
 * contextual tab area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

using StringAlignment = System.Drawing.StringAlignment;

namespace Zaldaren.Ribbon.Items.Specialized.Root
{
    internal class RibbonRoot : ParentWidgetBase
    {
        #region Fields (7) 

        /// <summary>
        /// Owning ribbon: it supplies the selected tab, the ribbon-level toolbar position read by
        /// LayoutCore, and ForceSize after the toolbar moves.
        /// </summary>
        private Controls.Ribbon ribbon;
        /// <summary>
        /// Current toolbar placement; the ToolBar and ToolBarPosition setters both read it to
        /// decide where the toolbar lives.
        /// </summary>
        private QuickAccessPosition quickAccessPosition;
        /// <summary>
        /// The quick access toolbar, or null; at any time it is either in titleBar.ToolBar (Above)
        /// or in Items (Below), never both.
        /// </summary>
        private QuickAccessToolBar toolbar;
        private ApplicationButton applicationButton;
        /// <summary>
        /// Only stored and returned by OnRibbonForm; nothing here acts on it.
        /// </summary>
        private bool onRibbonForm;
        private TitleBarStrip titleBar;
        private CoreStrip coreStrip;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Items end up as applicationButton, titleBar, coreStrip; the toolbar setters depend on
        /// index 2 being the slot just before coreStrip.
        /// </summary>
        public RibbonRoot(Controls.Ribbon ribbon)
        {
            this.ribbon = ribbon;

            titleBar = new TitleBarStrip(ribbon);
            coreStrip = new CoreStrip(ribbon);

            applicationButton = new ApplicationButton();
            // The tooltip text comes from SandRibbonLanguage and no image is passed.
            applicationButton.ToolTip = new SuperToolTip(SandRibbonLanguage.ApplicationButtonFeatureName, SandRibbonLanguage.ApplicationButtonDescription, (Image)null, true);

            // The application button is added first and laid out over the left or right edge of
            // both strips, which reserve room for it themselves.
            Items.AddRange(new WidgetBase[] { applicationButton, titleBar, coreStrip });
        }

        #endregion Constructors 

        #region Methods (5) 

        /// <summary>
        /// Draws the window caption. bounds1 is the area the text is centred on, bounds2 is the
        /// area it may occupy, and interruptBounds is a region to avoid, empty when there is none.
        /// The text may be cut down to one side of interruptBounds; if no width is left, nothing is
        /// drawn.
        /// </summary>
        internal static void DrawTitleBarTextCore(Controls.RibbonForm ribbonForm, Graphics graphics, Rectangle bounds1, Rectangle bounds2, Rectangle interruptBounds, System.Drawing.Font baseFont, Color normalColor, Color applicationColor, bool center)
        {
            string applicationText = ribbonForm.ApplicationText;
            string windowText = ribbonForm.WindowText;

            // All title text is measured and drawn one point larger than the ribbon font.
            using (var fontLarger = new Font(baseFont.FontFamily, baseFont.Size + 1f))
            {
                Size size;
                using (var textFormat = TextFormattingInformation.CreateFormattingInformation(ribbonForm.RightToLeft == System.Windows.Forms.RightToLeft.Yes, false, StringAlignment.Near, false))
                    size = IndependentText.MeasureText(graphics, ribbonForm.ConcatenatedWindowTitle, fontLarger, textFormat);

                // The avoidance step below only narrows bounds2; bounds1 stays the centring
                // reference.
                if (interruptBounds != Rectangle.Empty)
                {
                    // Centred text is kept only if it starts at least 3 px right of
                    // interruptBounds and ends before bounds2.Right; otherwise it must go on one
                    // side.
                    if (!center || bounds1.X + bounds1.Width / 2 - size.Width / 2 < interruptBounds.Right + 3 || bounds1.X + bounds1.Width / 2 + size.Width / 2 >= bounds2.Right)
                    {
                        // Text goes right of the interruption only when that side is wider and the
                        // text does not fit on the left; otherwise it is squeezed to the left.
                        // Example: bounds2 X=100, W=600, interrupt 300 to 500 gives 200 px each
                        // side, so the left is used and bounds2.Width = 300 - 100 - 10 = 190.
                        if (bounds2.Right - interruptBounds.Right > interruptBounds.X - bounds2.X && size.Width > interruptBounds.X - bounds2.X) // not so common
                        {
                            bounds2.Width = Math.Max(bounds2.Right - interruptBounds.Right - 10, 0);
                            bounds2.X = interruptBounds.Right + 10;
                            center = false;
                        }
                        else
                            bounds2.Width = Math.Max(interruptBounds.X - bounds2.X - 10, 0);
                    }

                    // With no room on the chosen side the caption is skipped entirely; this early
                    // exit only applies when there is something to avoid.
                    if (bounds2.Width <= 0)
                        return;
                }

                // With glass composition, the whole concatenated title is drawn in one caption
                // colour.
                if (ribbonForm.IsDwmEnabled)
                {
                    // draw directly onto glass
                    Color titleBarColor = ribbonForm.IsActive ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
                    // The maximized case overrides the active or inactive system colour with
                    // white.
                    if (ribbonForm.WindowState == FormWindowState.Maximized)
                        titleBarColor = Color.White;

                    using (var textFormat = TextFormattingInformation.CreateFormattingInformation(ribbonForm.RightToLeft == System.Windows.Forms.RightToLeft.Yes, false, center ? System.Drawing.StringAlignment.Center : StringAlignment.Near, false))
                    {
                        if (center)
                        {
                            // The text is centred on bounds1 only if the whole measured title
                            // would stay inside bounds2; otherwise it is centred in bounds2, where
                            // clipping may cut it.
                            int x = bounds1.X + bounds1.Width / 2 - size.Width / 2;
                            if (x >= bounds2.X && x + size.Width < bounds2.Right)
                                IndependentText.DrawText(graphics, ribbonForm.ConcatenatedWindowTitle, fontLarger, bounds1, textFormat, titleBarColor);
                            else
                                IndependentText.DrawText(graphics, ribbonForm.ConcatenatedWindowTitle, fontLarger, bounds2, textFormat, titleBarColor);
                        }
                        else
                            IndependentText.DrawText(graphics, ribbonForm.ConcatenatedWindowTitle, fontLarger, bounds2, textFormat, titleBarColor);
                    }
                }
                else
                {
                    if (ribbonForm.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                    {
                        // the text drawn on rtl is swapped, so we need a new application color
                        using (var textFormat = TextFormattingInformation.CreateFormattingInformation(ribbonForm.RightToLeft == System.Windows.Forms.RightToLeft.Yes, false, center ? System.Drawing.StringAlignment.Center : StringAlignment.Near, false))
                            IndependentText.DrawText(graphics, ribbonForm.ConcatenatedWindowTitle, fontLarger, bounds2, textFormat, normalColor);
                    }
                    else
                    {
                        // get the full size and positions of the title, show whatever we can

                        using (var textFormat = TextFormattingInformation.CreateFormattingInformation(ribbonForm.RightToLeft == System.Windows.Forms.RightToLeft.Yes, false, StringAlignment.Near, false))
                        {
                            // The separator goes on the application text, so it takes the
                            // application colour and is only added when both parts are non-empty.
                            if (applicationText != null && applicationText.Length > 0 && windowText != null && windowText.Length > 0)
                                applicationText = " - " + applicationText;

                            Size windowSize = Size.Empty;
                            if (windowText != null && windowText.Length > 0)
                                windowSize = IndependentText.MeasureText(graphics, windowText, fontLarger, textFormat);
                            Size applicationSize = Size.Empty;
                            if (applicationText != null)
                                applicationSize = IndependentText.MeasureText(graphics, applicationText, fontLarger, textFormat);

                            // Drawing is clipped to bounds2 so parts laid out past its edge are
                            // cut; the saved clip is put back at the end.
                            Region previousClip = graphics.Clip;
                            Rectangle boundsToDrawIn = bounds2;

                            graphics.SetClip(boundsToDrawIn);

                            // When both parts exist they are drawn side by side in their own
                            // colours, and their combined width drives the centring.
                            if (windowSize != Size.Empty && applicationSize != Size.Empty)
                            {
                                // work out start position
                                if (center)
                                {
                                    // This centres on bounds1. If that spills outside bounds2 it
                                    // re-centres in bounds2, but never starts left of bounds2.X,
                                    // so an over-long title keeps its start visible.
                                    boundsToDrawIn.X = bounds1.X + bounds1.Width / 2 - (windowSize.Width + applicationSize.Width) / 2;
                                    if (boundsToDrawIn.X < bounds2.X || boundsToDrawIn.X + windowSize.Width + applicationSize.Width >= bounds2.Right)
                                        boundsToDrawIn.X = Math.Max(bounds2.X, bounds2.X + bounds2.Width / 2 - (windowSize.Width + applicationSize.Width) / 2);
                                }
                                else if (ribbonForm.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                                    boundsToDrawIn.X = boundsToDrawIn.Right - (windowSize.Width + applicationSize.Width);

                                // The window text is drawn first, then the application text starts
                                // exactly where its measured width ends.
                                boundsToDrawIn.Width = windowSize.Width;
                                IndependentText.DrawText(graphics, windowText, fontLarger, boundsToDrawIn, textFormat, normalColor);
                                boundsToDrawIn.X += windowSize.Width;
                                boundsToDrawIn.Width = applicationSize.Width;
                                IndependentText.DrawText(graphics, applicationText, fontLarger, boundsToDrawIn, textFormat, applicationColor);
                            }
                            else if (windowSize != Size.Empty)
                            {
                                if (center)
                                {
                                    // The fit test uses the measured full title, while the
                                    // fallback centres on the window text's own width.
                                    boundsToDrawIn.X = bounds1.X + bounds1.Width / 2 - size.Width / 2;
                                    if (boundsToDrawIn.X < bounds2.X || boundsToDrawIn.X + size.Width >= bounds2.Right)
                                        boundsToDrawIn.X = Math.Max(bounds2.X, bounds2.X + bounds2.Width / 2 - windowSize.Width / 2);
                                }
                                boundsToDrawIn.Width = windowSize.Width;
                                IndependentText.DrawText(graphics, windowText, fontLarger, boundsToDrawIn, textFormat, normalColor);
                            }
                            else if (applicationSize != Size.Empty)
                            {
                                if (center)
                                {
                                    boundsToDrawIn.X = bounds1.X + bounds1.Width / 2 - size.Width / 2;
                                    if (boundsToDrawIn.X < bounds2.X || boundsToDrawIn.X + size.Width >= bounds2.Right)
                                        boundsToDrawIn.X = Math.Max(bounds2.X, bounds2.X + bounds2.Width / 2 - applicationSize.Width / 2);
                                }
                                boundsToDrawIn.Width = applicationSize.Width;
                                IndependentText.DrawText(graphics, applicationText, fontLarger, boundsToDrawIn, textFormat, applicationColor);
                            }

                            // The restored region is the saved copy, so it is disposed once
                            // assigned back.
                            graphics.Clip = previousClip;
                            previousClip.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The strips are drawn first, so the application button and a Below toolbar paint over
        /// them.
        /// </summary>
        protected override void DrawForeground(RenderingContext context)
        {
            coreStrip.Draw(context);
            titleBar.Draw(context);

            if (applicationButton.Visible)
                applicationButton.Draw(context);

            if (ToolBar != null && ToolBarPosition == QuickAccessPosition.Below && ToolBar.Visible)
                ToolBar.Draw(context);

            // With no selected tab there is no tab body below the strip. Unless the toolbar sits
            // below it, an edge line is drawn along the tab strip's bottom across the full width.
            if (ribbon.SelectedTab == null)
            {
                if (ToolBar == null || ToolBarPosition == QuickAccessPosition.Above)
                {
                    using (var pen = new Pen(context.Renderer.ColorTable.RibbonTabStripSelectedTabEdge))
                        context.Graphics.DrawLine(pen, Bounds.X, TabStrip.Bounds.Bottom, Bounds.Right - 1, TabStrip.Bounds.Bottom);
                }
            }
        }

        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);

            // The toolbar background is 2 px larger on each side than the toolbar, undoing the 2
            // px inset LayoutCore gives it.
            if (ToolBar != null && ToolBarPosition == QuickAccessPosition.Below)
            {
                Rectangle rect = ToolBar.Bounds;
                rect.Inflate(2, 2);
                context.Renderer.DrawQatBackground(context, rect);
            }
        }

        /// <summary>
        /// The root reports no size of its own; LayoutCore works from whatever Bounds it has been
        /// given.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context)
        {
            return Size.Empty;
        }

        protected override void LayoutCore()
        {
            Rectangle bounds = Bounds;
            // The application button column is OFFICEDIAMETER plus 4 px when the button is
            // visible, and zero width otherwise, so the header keeps its full width.
            int officeDiameter = applicationButton.Visible ? Controls.Ribbon.OFFICEDIAMETER + 4 : 0;
            Rectangle headerBounds = bounds;
            headerBounds.Height = Controls.Ribbon.TITLEBARHEIGHT + Controls.Ribbon.TABSTRIPHEIGHT;

            // Layout OfficeButton
            Rectangle officeBounds;
            // Right-to-left puts the column at the header's right edge; only left-to-right has to
            // move the header start past it.
            if (RightToLeft)
                officeBounds = new Rectangle(headerBounds.Right - officeDiameter, headerBounds.Y, officeDiameter, headerBounds.Height);
            else
            {
                officeBounds = new Rectangle(headerBounds.X, headerBounds.Y, officeDiameter, headerBounds.Height);
                headerBounds.X += officeDiameter;
            }
            headerBounds.Width -= officeDiameter;

            // The button is a square of OFFICEDIAMETER inset 2 px right and 3 px down inside its
            // column.
            var applicationButtonBounds = new Rectangle(officeBounds.X + 2, officeBounds.Y + 3, Controls.Ribbon.OFFICEDIAMETER, Controls.Ribbon.OFFICEDIAMETER);
            applicationButton.Layout(applicationButtonBounds);

            // Layout Title Strip
            titleBar.Layout(new Rectangle(bounds.X, headerBounds.Y, bounds.Width, Controls.Ribbon.TITLEBARHEIGHT));

            // Layout Core Strip
            coreStrip.Layout(new Rectangle(bounds.X, headerBounds.Y + Controls.Ribbon.TITLEBARHEIGHT, bounds.Width, Controls.Ribbon.TABSTRIPHEIGHT));

            // For a Below toolbar the last 26 px of the root are used, inset 2 px. Example: Bounds
            // Y=0, H=150 gives Y=124, H=26, and after Inflate(-2,-2) Y=126, H=22, X+2, Width-4.
            if (ToolBar != null && ribbon.ToolBarPosition == QuickAccessPosition.Below)
            {
                bounds.Y = bounds.Bottom - 26;
                bounds.Height = 26;
                bounds.Inflate(-2, -2);
                ToolBar.Layout(bounds);
            }
        }

        #endregion Methods 

        #region Properties (12) 

        public ApplicationMenu ApplicationMenu
        {
            // The menu is stored as the button's popup widget; the getter yields null when that
            // popup is not an ApplicationMenu.
            get { return applicationButton.PopupWidget as ApplicationMenu; }
            set { applicationButton.PopupWidget = value; }
        }

        public RibbonTabStrip TabStrip
        {
            get { return coreStrip.TabStrip; }
        }

        public Button HelpButton
        {
            get { return coreStrip.HelpButton; }
        }

        public bool OnRibbonForm
        {
            get { return onRibbonForm; }
            // The comparison only skips a redundant store; no other state follows from this flag.
            set
            {
                if (value != onRibbonForm)
                    onRibbonForm = value;
            }
        }

        public Rectangle ApplicationButtonBounds
        {
            get { return applicationButton.Bounds; }
        }

        public ApplicationButton ApplicationButton
        {
            get { return applicationButton; }
        }

        /// <summary>
        /// Gets the bounds of the title bar text.
        /// </summary>
        public Rectangle TitleBarTextBounds
        {
            get { return titleBar.TextBounds; }
        }
        
        /// <summary>
        /// Gets the bounds of the title bar.
        /// </summary>
        public Rectangle TitleBarBounds
        {
            get { return titleBar.Bounds; }
        }

        public TitleBarStrip TitleBar
        {
            get { return titleBar; }
        }
        
        public CoreStrip CoreStrip
        {
            get { return coreStrip; }
        }
        
        public QuickAccessPosition ToolBarPosition
        {
            get
            {
                return quickAccessPosition;
            }
            // Changing the position moves an existing toolbar. Above detaches it from Items and
            // gives it to the title bar strip; Below takes it back from the title bar strip and
            // reinserts it before coreStrip.
            set
            {
                if (value != quickAccessPosition)
                {
                    quickAccessPosition = value;

                    if (toolbar != null)
                    {                        
                        if (value == QuickAccessPosition.Above)
                        {
                            Items.Remove(toolbar);
                            titleBar.ToolBar = toolbar;
                        }
                        else
                        {
                            titleBar.ToolBar = null;
                            // The toolbar is inserted at index 2, as in the ToolBar setter.
                            Items.Insert(2, toolbar);
                        }
                    }

                    // The ribbon is resized even when there is no toolbar, because the position
                    // alone decides whether LayoutCore reserves the bottom band.
                    ribbon.ForceSize();
                }
            }
        }
        
        public QuickAccessToolBar ToolBar
        {
            get { return toolbar; }
            // Swapping toolbars first detaches the old one from wherever the current position put
            // it, then attaches the new one the same way, keeping the rule that it lives in
            // exactly one place.
            set
            {
                if (value != toolbar)
                {
                    // remove toolbar
                    if (toolbar != null)
                    {
                        // Removal depends on the position still being the one used when the
                        // toolbar was attached, which the ToolBarPosition setter keeps in step.
                        if (ToolBarPosition == QuickAccessPosition.Above)
                            titleBar.ToolBar = null;
                        else
                            Items.Remove(toolbar);
                    }

                    toolbar = value;

                    // add toolbar
                    if (toolbar != null)
                    {
                        if (ToolBarPosition == QuickAccessPosition.Above)
                            titleBar.ToolBar = toolbar;
                        else
                            Items.Insert(2, toolbar);
                    }

                    // Remeasures this root and its children, since the title strip or bottom band
                    // now holds a different toolbar.
                    InvalidateMeasure(true);
                }
            }
        }

        #endregion Properties 
    }
}
