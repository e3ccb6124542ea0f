using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Zaldaren.Configuration;
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// Per-monitor DPI rescaling of forms and their controls: fonts, geometry, size limits,
    /// splitter distances and window placement.
    /// </summary>
    /// <remarks>
    /// The geometry of each control is recorded once as <see cref="LogicalGeometry"/> and every
    /// rescale is derived from that record rather than from the last state at another DPI.
    /// </remarks>
    public static class DpiScaling
    {
        private const int DesignDpi = 96;

        /// <summary>
        /// The geometry recorded for each control, keyed weakly on the control so the entry is
        /// dropped with it.
        /// </summary>
        private static readonly ConditionalWeakTable<Control, LogicalGeometry> Geometries = new ConditionalWeakTable<Control, LogicalGeometry>();

        /// <summary>
        /// Every <see cref="Control"/> whose font has been adapted, so each is adapted exactly once.
        /// </summary>
        private static readonly ConditionalWeakTable<Control, object> AdaptedFontControls = new ConditionalWeakTable<Control, object>();

        /// <summary>The fonts a <see cref="Form"/> has been shown with.</summary>
        private static readonly ConditionalWeakTable<Form, FormFonts> FormFontsByForm = new ConditionalWeakTable<Form, FormFonts>();

        /// <summary>The DPI at which a font instance was created, for fonts registered through
        /// <see cref="RegisterFontDpi"/>.</summary>
        private static readonly ConditionalWeakTable<Font, AppliedDpi> SourceFontDpis = new ConditionalWeakTable<Font, AppliedDpi>();

        /// <summary>Reuses fonts by description and DPI so repeated dialogs do not create new fonts
        /// for each rescale.</summary>
        private static readonly ConcurrentDictionary<(FontDescription, int), Font> SharedFonts = new ConcurrentDictionary<(FontDescription, int), Font>();

        /// <summary>
        /// Adapts the fonts of <paramref name="control"/>'s subtree and scales it to the control's
        /// <see cref="Control.DeviceDpi"/>, when DPI awareness is enabled and the control is not
        /// already scaled along with an ancestor.
        /// </summary>
        public static void ScaleToDeviceDpi(Control control, bool scaleTopLevelForm = true)
        {
            // A control whose parent was recorded at another DPI, or whose ancestor scales it, is
            // handled as part of that ancestor's pass, so scaling it here would scale it twice.
            if (!DpiAwareness.IsEnabled || IDE.DesignMode || !IsScaledOnItsOwn(control))
            {
                return;
            }

            // Fonts are adapted before geometry so that layout resumed during scaling measures
            // with the final fonts.
            AdaptFonts(control);
            // One flag drives both form size and limits, so a form whose size is left alone also
            // records its geometry at its current DPI rather than at the design DPI.
            Scale(control, DeviceDpiOf(control), scaleTopLevelForm, scaleTopLevelForm);
        }

        // Mono's Windows Forms has no Control.DeviceDpi, and it compiles a method only when all it
        // names exists: reading it apart lets ScaleToDeviceDpi run there while DPI awareness is off.
        private static int DeviceDpiOf(Control control) => control.DeviceDpi;

        /// <summary>
        /// Handles a DPI change of <paramref name="form"/>, unless DPI awareness is disabled or the
        /// form runs in the designer.
        /// </summary>
        public static void HandleDpiChanged(Form form, DpiChangedEventArgs e)
        {
            if (!DpiAwareness.IsEnabled || IDE.DesignMode)
            {
                return;
            }

            // The system's suggested rectangle already matches the new DPI and is applied as
            // given, not recomputed.
            HandleDpiChanged(form, e.SuggestedRectangle, e.DeviceDpiOld, e.DeviceDpiNew);
        }

        /// <summary>
        /// Records the DPI at which <paramref name="font"/> was created.
        /// </summary>
        public static void RegisterFontDpi(Font font, int dpi)
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }
            // Overwrites any earlier registration, so the most recent DPI recorded for a font
            // instance wins.
            SourceFontDpis.GetValue(font, _ => new AppliedDpi()).Value = dpi;
        }

        /// <summary>
        /// Resolves the font for a window at another DPI. A font already at
        /// <paramref name="targetDpi"/>, or any font while DPI awareness is disabled, is returned
        /// unchanged; any other is rescaled from its source DPI and shared.
        /// </summary>
        public static Font GetFontForDpi(Font font, int targetDpi)
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }

            int sourceDpi = GetSourceFontDpi(font);
            // Returning the same instance avoids caching a copy of a font that is already correct.
            if (!DpiAwareness.IsEnabled || targetDpi == sourceDpi)
            {
                return font;
            }

            // The key is the scaled description plus the DPI, so two dialogs at the same DPI get
            // one shared font; cached fonts are never evicted or disposed.
            FontDescription description = FontDescription.Of(font).Scale(sourceDpi, targetDpi);
            // GetOrAdd may run the factory more than once under contention, and only one result is
            // stored; an extra font would then go unused.
            return SharedFonts.GetOrAdd(
                (description, targetDpi),
                key => CreateFont(key.Item1, key.Item2));
        }

        /// <summary>
        /// Keeps a dialog centered on where it was while its size changes, and keeps it within the
        /// working area of the screen it occupies.
        /// </summary>
        /// <param name="form">The dialog, new size in place.</param>
        /// <param name="originalBounds">The bounds before the change.</param>
        public static void KeepCentered(Form form, Rectangle originalBounds)
        {
            Size size = form.Size;
            Rectangle desktop = Screen.FromControl(form).WorkingArea;

            // Half the growth comes off each side: a 400 wide dialog growing to 600 moves 100 to
            // the left.
            int left = originalBounds.Left - ((size.Width - originalBounds.Width) / 2);
            int top = originalBounds.Top - ((size.Height - originalBounds.Height) / 2);

            // Clamps right and bottom first, then left and top, so a dialog larger than the
            // working area is pinned to the top-left corner.
            form.Location = new Point(
                Math.Max(desktop.Left, Math.Min(left, desktop.Right - size.Width)),
                Math.Max(desktop.Top, Math.Min(top, desktop.Bottom - size.Height)));
        }

        /// <summary>
        /// Applies a DPI change from <paramref name="oldDpi"/> to <paramref name="newDpi"/> with the
        /// bounds the system suggests.
        /// </summary>
        /// <param name="suggestedBounds">The suggested <see cref="DpiChangedEventArgs.SuggestedRectangle"/>.</param>
        internal static void HandleDpiChanged(Form form, Rectangle suggestedBounds, int oldDpi, int newDpi)
        {
            (Size Min, Size Max) sizeLimits = SuspendForDpiChange(form);

            // The suggested bounds can fall outside the old minimum or maximum size, so the limits
            // are lifted before these bounds are applied.
            ApplySuggestedBounds(form, suggestedBounds, oldDpi, newDpi);

            // The limits are rebased and restored only after scaling, so they match the new DPI
            // without clipping the bounds just set.
            ResumeAfterDpiChange(form, sizeLimits, oldDpi, newDpi);
        }

        /// <summary>
        /// Lifts the form's size limits and suspends its layout, for <see cref="ResumeAfterDpiChange"/>
        /// to undo. Returns the limits that were lifted.
        /// </summary>
        internal static
        (Size Min, Size Max) SuspendForDpiChange(Form form)
        {
            // Returned to the caller, which must hand it to ResumeAfterDpiChange so the limits and
            // the layout suspension are restored.
            ValueTuple<Size, Size> saved = (form.MinimumSize, form.MaximumSize);
            form.MinimumSize = Size.Empty;
            form.MaximumSize = Size.Empty;
            form.SuspendLayout();
            return saved;
        }

        /// <summary>
        /// A form in the normal state takes exactly the suggested bounds; in any other state its
        /// restore size is scaled instead.
        /// </summary>
        internal static void ApplySuggestedBounds(Form form, Rectangle suggestedBounds, int oldDpi, int newDpi)
        {
            if (form.WindowState == FormWindowState.Normal)
            {
                // Sets all four values in one call so the form is never briefly at the new
                // position with its old size.
                form.SetBounds(suggestedBounds.Left, suggestedBounds.Top, suggestedBounds.Width, suggestedBounds.Height);
                return;
            }

            // Dividing new by old gives the step of this change, such as 1.5 from 96 to 144, not a
            // factor relative to the design DPI.
            ApplyDpiChangeToNonNormalForm(form, suggestedBounds, (float)newDpi / oldDpi);
        }

        /// <summary>
        /// Rebases the saved <paramref name="sizeLimits"/>, scales the form to
        /// <paramref name="targetDpi"/>, then restores the limits and resumes the layout that
        /// <see cref="SuspendForDpiChange"/> suspended.
        /// </summary>
        internal static void ResumeAfterDpiChange(Form form, (Size Min, Size Max) sizeLimits, int oldDpi, int targetDpi)
        {
            // Recorded at the design DPI on first use, so a form first seen during a DPI change
            // treats its current layout as 96 DPI.
            LogicalGeometry geometry = GetOrRecord(form, DesignDpi);
            geometry.RebaseSizeLimits(sizeLimits.Min, sizeLimits.Max);

            List<SplitContainer> splitContainers;
            try
            {
                // The font is resolved from the old DPI, the DPI the current font was shown at,
                // and the form size is not scaled because the suggested bounds already set it.
                splitContainers = ScaleTopLevelForm(form, geometry, targetDpi, scaleFormSize: false, areSizeLimitsLifted: true, fontDpi: oldDpi);
            }
            finally
            {
                // Closes the suspension even when the rescaling throws.
                geometry.RestoreSizeLimits(form);
                // ResumeLayout must follow restoring the limits so the final layout respects them.
                form.ResumeLayout(performLayout: true);
            }

            // Splitter distances are applied only after layout resumes, because the panels must
            // reach their final size first or the distance is clamped.
            ApplySplitterDistances(splitContainers);
        }

        /// <summary>
        /// Adapts the fonts of <paramref name="control"/>'s subtree without rescaling its geometry.
        /// </summary>
        internal static void AdaptFontsForTesting(Control control) => AdaptFonts(control);

        /// <summary>
        /// Rescales <paramref name="control"/>'s subtree to <paramref name="targetDpi"/> through the
        /// single rescaling path.
        /// </summary>
        internal static void RescaleForTesting(Control control, int targetDpi)
            => Scale(control, targetDpi, scaleFormSize: false, scaleFormLimits: true);

        /// <summary>
        /// Adapts the font of every control in <paramref name="control"/>'s subtree once.
        /// Returns <c>true</c> when any font was changed.
        /// </summary>
        private static bool AdaptFonts(Control control)
        {
            // A control that opts out of font scaling keeps its font and also excludes its whole
            // subtree.
            if (IsSkipped(control) || (control is IAutoScaleFont font && !font.AutoScale))
            {
                return false;
            }

            // A top-level form gets its font from ScaleFormFont.
            bool adaptsOwnFont = !(control is Form form && form.TopLevel);
            // A control whose font the pass has already changed is skipped by AdaptFont, so
            // repeated passes never rescale it twice.
            bool changedFont = adaptsOwnFont && AdaptFont(control);

            // A control that scales its own children - or holds no children at all - ends the pass here:
            if (control is IScalesChildControls || control.Controls.Count == 0)
            {
                // Children of an IScalesChildControls control are left to that control; with no
                // children there is nothing more to visit.
                return changedFont;
            }

            bool changedChildren = false;
            // Layout is held while child fonts change, then run only if some font actually
            // changed.
            control.SuspendLayout();
            try
            {
                foreach (Control child in control.Controls)
                {
                    changedChildren |= AdaptFonts(child);
                }
            }
            finally
            {
                control.ResumeLayout(changedChildren);
            }

            return changedFont || changedChildren;
        }

        /// <summary>Adapts <paramref name="control"/>'s font to its <see cref="Control.DeviceDpi"/>,
        /// once per control, unless the font is the parent's; reports a change.</summary>
        private static bool AdaptFont(Control control)
        {
            // ActiveX hosts carry their own font handling.
            if (control is AxHost || AdaptedFontControls.TryGetValue(control, out _))
            {
                return false;
            }

            // Marked before the checks that follow, so a control with an inherited or unchanged
            // font is also never reconsidered.
            AdaptedFontControls.Add(control, new object());

            Font font = control.Font;
            // An inherited font follows the parent; setting it here would stop it from following
            // later changes of the parent's font.
            if (control.Parent != null && ReferenceEquals(font, control.Parent.Font))
            {
                return false;
            }

            int deviceDpi = control.DeviceDpi;
            (int sourceDpi, int targetDpi) = GetFontAdaptation(font, deviceDpi);

            if (sourceDpi == targetDpi)
            {
                return false;
            }

            // The new font is created at the device DPI and registered, so a later lookup knows
            // the DPI it was made for.
            control.Font = CreateFont(FontDescription.Of(font).Scale(sourceDpi, targetDpi), deviceDpi);
            return true;
        }

        /// <summary>
        /// The DPI <paramref name="font"/> was made for and the DPI to adapt it to: a registered font
        /// moves to <paramref name="deviceDpi"/>, a non-pixel font stays at the system DPI, and a pixel
        /// font moves from the design DPI to the system DPI.
        /// </summary>
        private static (int source, int target) GetFontAdaptation(Font font, int deviceDpi)
        {
            // A registered font carries its true DPI and moves to the monitor, while unregistered
            // fonts are adapted only to the system DPI.
            if (SourceFontDpis.TryGetValue(font, out AppliedDpi applied) && applied != null)
            {
                return (applied.Value, deviceDpi);
            }

            if (font.Unit != GraphicsUnit.Pixel)
            {
                // Point-based fonts already render at the system DPI, so source equals target and
                // nothing changes.
                return (ProcessDpi.SystemDpi, ProcessDpi.SystemDpi);
            }

            return (DesignDpi, ProcessDpi.SystemDpi);
        }

        /// <summary>
        /// Brings <paramref name="control"/>'s subtree to <paramref name="targetDpi"/>.
        /// </summary>
        /// <param name="control">A top-level form to transform itself, any other <see cref="Control"/> to transform its entire subtree.</param>
        /// <param name="targetDpi">The DPI the subtree must report afterwards.</param>
        /// <param name="scaleFormSize">Whether a top-level form's size is scaled too, see <see cref="ScaleFormSize"/>.</param>
        /// <param name="scaleFormLimits">Whether a top-level form's geometry is first recorded at the design DPI rather than at <paramref name="targetDpi"/>.</param>
        private static void Scale(Control control, int targetDpi, bool scaleFormSize, bool scaleFormLimits)
        {
            if (IsSkipped(control))
            {
                return;
            }

            List<SplitContainer> splitContainers;
            if (control is Form form && form.TopLevel)
            {
                // Recording at the design DPI makes the current sizes count as 96 DPI, so they are
                // scaled up; recording at the target DPI treats them as already correct.
                LogicalGeometry geometry = GetOrRecord(form, scaleFormLimits ? DesignDpi : targetDpi);
                // With limits not lifted, padding is left unscaled and the font is taken from the
                // form's own DPI.
                splitContainers = ScaleTopLevelForm(form, geometry, targetDpi, scaleFormSize, false, form.DeviceDpi);
            }
            else
            {
                splitContainers = new List<SplitContainer>();
                ScaleSubtree(control, targetDpi, splitContainers);
            }

            ApplySplitterDistances(splitContainers);
        }

        // ── Scaling one top-level form ─────────────────────────────────────────────────────────

        /// <summary>
        /// Scales one top-level form to <paramref name="targetDpi"/>: its font, its own geometry, optionally
        /// its size, and its children. Returns the split containers whose distances are still to be applied.
        /// </summary>
        private static List<SplitContainer> ScaleTopLevelForm(Form form, LogicalGeometry geometry, int targetDpi, bool scaleFormSize, bool areSizeLimitsLifted, int fontDpi)
        {
            // The factor compares the target to the recorded DPI: recorded at 96 and targeting 144
            // gives 1.5.
            int appliedDpi = geometry.Dpi;
            float factor = (float)targetDpi / appliedDpi;
            List<SplitContainer> splitContainers = new List<SplitContainer>();

            form.SuspendLayout();
            try
            {
                // Captured before any rescaling changes the bounds, so centering measures the
                // growth from the original position.
                Rectangle logicalBounds = form.Bounds;
                // Computed from the current client size before the font changes, which would
                // otherwise change the client size through autoscaling.
                Size logicalClientSize = DpiContext.Scale(form.ClientSize, factor);
                ScaleFormFont(form, targetDpi, appliedDpi, fontDpi);
                // No geometry changes when the recorded DPI already matches, so repeated calls at
                // one DPI do nothing to the geometry.
                if (appliedDpi != targetDpi)
                {
                    geometry.Rebase(form, areSizeLimitsLifted);
                    geometry.Apply(form, targetDpi, appliesSizeLimits: false, appliesBounds: !areSizeLimitsLifted);
                }

                if (scaleFormSize)
                {
                    ScaleFormSize(form, factor, logicalClientSize, logicalBounds);
                }

                foreach (Control child in form.Controls)
                {
                    ScaleSubtree(child, targetDpi, splitContainers);
                }
            }
            finally
            {
                form.ResumeLayout(performLayout: true);
            }

            return splitContainers;
        }

        // ── Decisions ──────────────────────────────────────────────────────────────────────────

        /// <summary>
        /// Whether <paramref name="control"/> is scaled by this pass on its own: a top-level form always;
        /// anything else only when its parent's recorded DPI equals the control's DPI and no ancestor
        /// scales it along with its own children.
        /// </summary>
        private static bool IsScaledOnItsOwn(Control control)
        {
            if (control is Form form && form.TopLevel)
            {
                return true;
            }

            Control parent = control.Parent;
            // A parent with no recorded geometry, or one recorded at another DPI, means the
            // control joins that parent's pass instead.
            if (parent != null && Geometries.TryGetValue(parent, out LogicalGeometry parentGeometry)
                && parentGeometry?.Dpi == control.DeviceDpi)
            {
                return !IsLeftToAnAncestor(control);
            }

            return false;
        }

        /// <summary>
        /// Whether an ancestor of <paramref name="control"/> is skipped or scales its children itself.
        /// </summary>
        private static bool IsLeftToAnAncestor(Control control)
        {
            for (Control ancestor = control.Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                if (IsSkipped(ancestor) || IsScaledWithoutChildren(ancestor))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Whether <paramref name="control"/> is a container the framework scales itself, by
        /// <see cref="AutoScaleMode.Dpi"/> or <see cref="AutoScaleMode.Font"/>.
        /// </summary>
        private static bool IsSkipped(Control control)
        {
            // Forms set to Dpi or Font autoscaling are left to the framework; scaling them here as
            // well would double their size.
            return control is ContainerControl container
                && (container.AutoScaleMode == AutoScaleMode.Dpi || container.AutoScaleMode == AutoScaleMode.Font);
        }

        /// <summary>
        /// Whether the children of <paramref name="control"/> are left out of this pass: it does not
        /// auto-scale its font, or it implements <see cref="IScalesChildControls"/>.
        /// </summary>
        private static bool IsScaledWithoutChildren(Control control)
        {
            return (control is IAutoScaleFont autoScale && !autoScale.AutoScale)
                    ||
                    control is IScalesChildControls;
        }

        // ── Scaling one subtree ────────────────────────────────────────────────────────────────

        /// <summary>
        /// Applies the DPI transform to <paramref name="control"/> and its descendants. Returns whether
        /// anything in the subtree was scaled.
        /// </summary>
        private static bool ScaleSubtree(Control control, int targetDpi, List<SplitContainer> splitContainers)
        {
            if (IsSkipped(control))
            {
                return false;
            }

            LogicalGeometry geometry = GetOrRecord(control, DesignDpi);
            // Recorded at the design DPI on first use, so an unscaled control at 144 DPI grows by
            // 1.5.
            bool mustScale = geometry.Dpi != targetDpi;
            // A control already at the target DPI is still descended into, since its children may
            // have been added at another DPI.
            bool scalesChildren = !IsScaledWithoutChildren(control) && control.Controls.Count > 0;
            if (!mustScale && !scalesChildren)
            {
                return false;
            }

            bool couldScale = false;
            control.SuspendLayout();
            try
            {
                if (mustScale)
                {
                    geometry.Rebase(control, false);
                    geometry.Apply(control, targetDpi, appliesSizeLimits: true, appliesBounds: true);

                    if (control is SplitContainer splitContainer)
                    {
                        // Only containers that actually changed are queued, since the distance is
                        // applied after layout.
                        splitContainers.Add(splitContainer);
                    }

                    couldScale = true;
                }

                if (scalesChildren)
                {
                    foreach (Control child in control.Controls)
                    {
                        couldScale |= ScaleSubtree(child, targetDpi, splitContainers);
                    }
                }
            }
            finally
            {
                // Layout runs only when something in the subtree changed, which avoids repeated
                // layout passes for unchanged trees.
                control.ResumeLayout(performLayout: couldScale);
            }

            return couldScale;
        }

        /// <summary>
        /// Applies the recorded splitter distances of <paramref name="splitContainers"/>.
        /// </summary>
        private static void ApplySplitterDistances(List<SplitContainer> splitContainers)
        {
            foreach (SplitContainer splitContainer in splitContainers)
            {
                if (Geometries.TryGetValue(splitContainer, out LogicalGeometry geometry) && geometry != null)
                {
                    geometry.ApplySplitterDistance(splitContainer);
                }
            }
        }

        /// <summary>
        /// The geometry recorded for <paramref name="control"/>, recording the current geometry
        /// as <paramref name="dpi"/> on first use.
        /// </summary>
        private static LogicalGeometry GetOrRecord(Control control, int dpi)
            => Geometries.GetValue(control, key => new LogicalGeometry(key, dpi));

        /// <summary>
        /// Sets the form's font for <paramref name="targetDpi"/>, tracking the fonts the form has been
        /// shown with; a font the form got from elsewhere starts a new tracking.
        /// </summary>
        private static void ScaleFormFont(Form form, int targetDpi, int appliedDpi, int fontDpi)
        {
            Font font = form.Font;
            FormFontsByForm.TryGetValue(form, out FormFonts fonts);
            // A font not in the tracked set was set by other code and starts a new tracking; a
            // form's first font is also adapted to the system DPI.
            if (fonts == null || !fonts.Includes(font))
            {
                fonts = fonts == null
                    ? CreateFormFonts(font, fontDpi)
                    : new FormFonts(font, FontDescription.Of(font), appliedDpi);
                // ConditionalWeakTable.Add throws on an existing key, so the old entry is removed
                // first.
                FormFontsByForm.Remove(form);
                FormFontsByForm.Add(form, fonts);
            }

            form.Font = fonts.GetFont(targetDpi);
        }

        private static FormFonts CreateFormFonts(Font font, int fontDpi)
        {
            (int sourceDpi, int targetDpi) = GetFontAdaptation(font, fontDpi);
            return new FormFonts(font, FontDescription.Of(font).Scale(sourceDpi, targetDpi), fontDpi);
        }

        /// <summary>Creates a font from <paramref name="description"/>, registered for <paramref name="dpi"/>.</summary>
        internal static Font CreateFont(FontDescription description, int dpi)
        {
            Font font = description.CreateFont();
            // Registered so GetSourceFontDpi and GetFontAdaptation see this font's real DPI rather
            // than guessing from its unit.
            RegisterFontDpi(font, dpi);
            return font;
        }

        /// <summary>The DPI <paramref name="font"/> was made for: its registered DPI, the system DPI for a
        /// non-pixel font, or the design DPI for a pixel font.</summary>
        private static int GetSourceFontDpi(Font font)
        {
            // Same order as GetFontAdaptation, so both agree on where an unregistered font came
            // from.
            if (SourceFontDpis.TryGetValue(font, out AppliedDpi applied) && applied != null)
            {
                return applied.Value;
            }

            if (font.Unit != GraphicsUnit.Pixel)
            {
                return ProcessDpi.SystemDpi;
            }

            return DesignDpi;
        }

        /// <summary>Applies a DPI change to a form that is not in the normal state: its restore size is
        /// scaled, and a maximized form is moved to the suggested bounds.
        /// </summary>
        /// <param name="suggestedBounds">The suggested <see cref="DpiChangedEventArgs.SuggestedRectangle"/>.</param>
        private static void ApplyDpiChangeToNonNormalForm(Form form, Rectangle suggestedBounds, float factor)
        {
            // The restore size is scaled even for a maximized form, so restoring it later yields a
            // window sized for the new monitor.
            ScaleRestoredSize(form, factor);

            if (form.WindowState == FormWindowState.Maximized)
            {
                // SetBounds would not touch a maximized form.
                user32.SetWindowPos(form.Handle, IntPtr.Zero,
                    suggestedBounds.Left, suggestedBounds.Top,
                    suggestedBounds.Width, suggestedBounds.Height,
                    WindowPos.NoZOrder | WindowPos.NoActivate);
            }
        }

        /// <summary>Scales the size of a <see cref="Form"/>: a visible form that is not in the normal state
        /// gets its restore size scaled; any other gets <paramref name="scaledClientSize"/> and, when it is
        /// centered, is kept centered.</summary>
        /// <param name="scaledClientSize">The client size, scaled once.</param>
        /// <param name="originalBounds">Bounds before the DPI change, for the centered forms.</param>
        private static void ScaleFormSize(Form form, float factor, Size scaledClientSize, Rectangle originalBounds)
        {
            // A window placement can only be read from a created handle, and a hidden form's size
            // can be set directly.
            if (form.WindowState != FormWindowState.Normal && form.Visible && form.IsHandleCreated)
            {
                ScaleRestoredSize(form, factor);
                return;
            }

            // Setting the client size keeps the non-client frame at whatever size the system draws
            // for this DPI.
            form.ClientSize = scaledClientSize;

            if (form.StartPosition == FormStartPosition.CenterScreen
                || form.StartPosition == FormStartPosition.CenterParent)
            {
                KeepCentered(form, originalBounds);
            }
        }

        /// <summary>Scales the restore size the window switches back to, keeping its restore position.
        /// The placement rectangle holds left, top, right and bottom.</summary>
        private static void ScaleRestoredSize(Form form, float factor)
        {
            user32.WINDOWPLACEMENT placement = user32.GetWindowPlacement(form.Handle);

            Rectangle restored = placement.rcNormalPosition;
            // The placement rectangle stores right and bottom in Width and Height, so subtracting
            // X and Y yields the real size: right 900 with left 100 is 800 wide.
            int right = DpiContext.Scale(restored.Width - restored.X, factor);
            int bottom = DpiContext.Scale(restored.Height - restored.Y, factor);
            // The Rectangle fields are filled as left, top, right and bottom, not as a position
            // and size.
            placement.rcNormalPosition = new Rectangle(
                restored.X,
                restored.Y,
                restored.X + right,
                restored.Y + bottom);

            // A minimized form stays minimized; neither show state activates the form.
            placement.showCmd = placement.showCmd == user32.WindowState.ShowMinimized
                ? user32.WindowState.ShowMinNoActive
                : user32.WindowState.ShowNA;

            // The window keeps its current show state; only the restore rectangle changes.
            user32.SetWindowPlacement(form.Handle, placement);
        }

        /// <summary>The DPI a font was created at, boxed so it can be a value of a
        /// <see cref="ConditionalWeakTable{TKey,TValue}"/>.</summary>
        private sealed class AppliedDpi
        {
            public int Value { get; set; }
        }
    }
}
