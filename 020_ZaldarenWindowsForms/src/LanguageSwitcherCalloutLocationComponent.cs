/*
 * Computes the screen point under which the language-switcher callout is anchored, and tells
 * subscribers when that point may have moved. The location tries the language widget first, then
 * the ribbon command strip, then an offset from the Help button. Each source is used only if it
 * has positive width and height. The first handler added to UpdateCallout hooks the ribbon's
 * Layout, Move, Resize and VisibleChanged events, and removing the last handler unhooks them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Anchors the language-switcher callout beneath the ribbon language widget.
    /// </summary>
    public sealed class LanguageSwitcherCalloutLocationComponent : ICalloutBaseLocationComponent
    {
        /// <summary>
        /// Only half of this value is used, through integer division: 99 / 2 gives 49 pixels to the
        /// side of the Help button.
        /// </summary>
        private const int LanguageSwitcherApproximateWidth = 99;

        private readonly Func<Zaldaren.Ribbon.Controls.Ribbon> getRibbon;
        private readonly Func<WidgetBase> getLanguageSwitcherWidget;
        /// <summary>
        /// Null means there are no subscribers, and that state decides whether the ribbon is
        /// hooked.
        /// </summary>
        private EventHandler updateCalloutHandlers;
        /// <summary>
        /// Holds the ribbon that was actually hooked, so the unhook acts on that same instance even
        /// if getRibbon later returns another one.
        /// </summary>
        private Zaldaren.Ribbon.Controls.Ribbon subscribedRibbon;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageSwitcherCalloutLocationComponent"/> class.
        /// </summary>
        /// <param name="getRibbon">Resolves the ribbon that contains the language widget.</param>
        /// <param name="getLanguageSwitcherWidget">
        /// Optional current projection of the language widget used for screen bounds.
        /// When omitted or when the widget reports empty bounds, falls back to the ribbon command strip, then the Help button.
        /// </param>
        public LanguageSwitcherCalloutLocationComponent(Func<Zaldaren.Ribbon.Controls.Ribbon> getRibbon, Func<WidgetBase> getLanguageSwitcherWidget = null)
        {
            this.getRibbon = getRibbon ?? throw new ArgumentNullException(nameof(getRibbon));
            this.getLanguageSwitcherWidget = getLanguageSwitcherWidget;
        }

        public event EventHandler UpdateCallout
        {
            add
            {
                if (value == null)
                {
                    return;
                }

                // Checked before adding, so the ribbon is hooked only when the first handler
                // arrives.
                var firstSubscriber = updateCalloutHandlers == null;
                updateCalloutHandlers += value;

                if (firstSubscriber)
                {
                    AttachToRibbon();
                }
            }

            remove
            {
                if (value == null)
                {
                    return;
                }

                updateCalloutHandlers -= value;

                // Removing the last delegate leaves the field null, which triggers the unhook.
                if (updateCalloutHandlers == null)
                {
                    DetachFromRibbon();
                }
            }
        }

        /// <summary>
        /// Needs a created, visible and enabled ribbon and a visible Help button with a non-empty
        /// size. The language widget is not checked here.
        /// </summary>
        public bool Visible()
        {
            var ribbon = getRibbon();
            if (ribbon == null || !ribbon.IsHandleCreated || !ribbon.Visible || !ribbon.Enabled)
            {
                return false;
            }

            var helpAnchor = ribbon.HelpButton;
            return helpAnchor != null
                && helpAnchor.Visible
                && helpAnchor.Bounds.Width > 0
                && helpAnchor.Bounds.Height > 0;
        }

        public Point GetLocationFromCalloutPosition(CalloutPositions calloutPosition)
        {
            var ribbon = getRibbon();
            if (ribbon == null || !ribbon.IsHandleCreated)
            {
                // PointToScreen needs a window handle, so Point.Empty is returned to mean that no
                // location is available.
                return Point.Empty;
            }

            var languageWidget = getLanguageSwitcherWidget?.Invoke();
            if (languageWidget != null && languageWidget.Bounds.Width > 0 && languageWidget.Bounds.Height > 0)
            {
                var bounds = languageWidget.Bounds;
                // Uses the bottom centre of the bounds. For example, bounds at (10, 5) sized 40×20
                // give the point (30, 25).
                var anchorLocal = new Point(
                    bounds.X + bounds.Width / 2,
                    bounds.Y + bounds.Height);

                // The widget's bounds are in its host control's coordinates. The ribbon is used
                // when the widget has no host control.
                return ((Control)languageWidget.HostControl ?? ribbon).PointToScreen(anchorLocal);
            }

            var commandStrip = ribbon.TabStripCommands;
            if (commandStrip != null && commandStrip.Bounds.Width > 0 && commandStrip.Bounds.Height > 0)
            {
                var bounds = commandStrip.Bounds;
                var anchorLocal = new Point(
                    bounds.X + bounds.Width / 2,
                    bounds.Y + bounds.Height);

                return ribbon.PointToScreen(anchorLocal);
            }

            var anchor = ribbon.HelpButton?.Bounds ?? Rectangle.Empty;
            if (anchor.Width <= 0 || anchor.Height <= 0)
            {
                return Point.Empty;
            }

            // With a Help button at X = 500, left-to-right gives x = 451. Right-to-left uses the
            // button's right edge plus 49.
            var halfWidth = LanguageSwitcherApproximateWidth / 2;
            var x = anchor.X - halfWidth;
            var y = anchor.Bottom;

            if (ribbon.RightToLeft == RightToLeft.Yes)
            {
                x = anchor.Right + halfWidth;
            }

            return ribbon.PointToScreen(new Point(x, y));
        }

        private void OnRibbonGeometryChanged(object sender, EventArgs e)
        {
            // Passes on the ribbon's sender and arguments unchanged, not this component.
            updateCalloutHandlers?.Invoke(sender, e);
        }

        private void AttachToRibbon()
        {
            // Unhooks first, so handlers are never attached twice and no earlier ribbon keeps a
            // reference to this component.
            DetachFromRibbon();

            var ribbon = getRibbon();
            if (ribbon == null)
            {
                return;
            }

            subscribedRibbon = ribbon;
            ribbon.Layout += OnRibbonGeometryChanged;
            ribbon.Move += OnRibbonGeometryChanged;
            ribbon.Resize += OnRibbonGeometryChanged;
            ribbon.VisibleChanged += OnRibbonGeometryChanged;
        }

        private void DetachFromRibbon()
        {
            if (subscribedRibbon == null)
            {
                return;
            }

            subscribedRibbon.Layout -= OnRibbonGeometryChanged;
            subscribedRibbon.Move -= OnRibbonGeometryChanged;
            subscribedRibbon.Resize -= OnRibbonGeometryChanged;
            subscribedRibbon.VisibleChanged -= OnRibbonGeometryChanged;
            subscribedRibbon = null;
        }
    }
}
