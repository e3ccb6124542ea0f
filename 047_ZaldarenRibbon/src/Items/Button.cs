/*
 * Implements a ribbon button on top of Label that can toggle itself, check one item in a run of
 * siblings, and host a Popup opened from a separate arrow section or from the whole button. Mouse
 * input and keyboard activation go through OnMouseDown, OnMouseUp and OnActivate, which either
 * open the popup or update Checked before deferring to Label. Hot and pushed changes start
 * highlight animations, and GetHighlightInformation turns their type and progress into opacities
 * that DrawBackground paints. Measuring, layout and drawing share one arrow rule: a 12-pixel strip
 * beside the content for SiblingHorizontal, or a '*' marker in the text that is swapped for a
 * glyph for Underneath.
 */
namespace Zaldaren.Ribbon.Items
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using Zaldaren.Ribbon.Design;
    using Zaldaren.Ribbon.Items.Containers.Strips;
    using Zaldaren.Ribbon.Items.Menuing;
    using Zaldaren.Ribbon.Rendering;
    using Zaldaren.Ribbon.Resources;

    [Designer(typeof(ButtonDesigner))]
    [Description("Button")]
    public class Button : Label, IPopupWidgetHost, ICheckableItem
    {
        /// <summary>
        /// Width in pixels of the arrow strip in SiblingHorizontal layout. MeasureCore adds it,
        /// while ContentLayoutBounds, NonDropDownBounds and DropDownBounds subtract it or place the
        /// strip with it, so all four must use the same value.
        /// </summary>
        internal const int ARROWWIDTH = 12;

        public event EventHandler CheckedChanged;

        /// <summary>
        /// True while the parent is a ButtonGroup. DrawHighlight then uses the renderer's inline
        /// highlight instead of the standalone one, and DrawBackground briefly forces it on for the
        /// focused section of a split button.
        /// </summary>
        private bool inlineHighlight;
        private bool @checked;
        private Popup popupWidget;
        private DropDownStyle dropDownStyle = DropDownStyle.Separate;
        /// <summary>
        /// Records which part of a Separate-style button the mouse was last over, reusing
        /// DropDownStyle values: Separate means the arrow section and None means the rest.
        /// DrawBackground reads it to pick the section to highlight.
        /// </summary>
        private DropDownStyle lastMouseOverSection;
        private AutoToggleType autoToggle;
        /// <summary>
        /// Set by SetPushed on a left press while hot and cleared on release, on leaving hot or
        /// when the popup closes. Subclasses can also write it directly, which skips the pushed
        /// animation.
        /// </summary>
        protected bool pushed;

        #region Static Methods
        /// <summary>
        /// Draws the text with a marker character appended, keeps that marker from being drawn by
        /// clipping it out, and optionally paints a down arrow where the marker would be. The
        /// text's spacing therefore includes the arrow, and the caller's StringFormat is lent out
        /// and restored afterwards.
        /// </summary>
        internal static void DrawTextWithDropDown(
            RenderingContext context,
            Rectangle bounds,
            string text,
            Font font,
            TextFormattingInformation textFormat,
            DrawState state,
            Color color,
            bool drawDropDownGlyph)
        {
            StringFormat originalStringFormat = textFormat.StringFormat;
            using (StringFormat format = new StringFormat(textFormat.StringFormat))
            {
                string textWithDropDown = GetDropDownText(text);
                // Measure only the final character, which is the marker that GetDropDownText adds,
                // so that its box gives the arrow's position.
                format.SetMeasurableCharacterRanges(new CharacterRange[]
                {
                    new CharacterRange(textWithDropDown.Length - 1, 1)
                });
                textFormat.StringFormat = format;
                Rectangle tightDropDownBounds = Rectangle.Ceiling(context.Graphics.MeasureCharacterRanges(
                    textWithDropDown,
                    font,
                    bounds,
                    format)[0].GetBounds(context.Graphics));
                // Graphics.Clip returns a copy of the region, so the copy is put back after
                // drawing and then disposed.
                Region originalClipRegion = context.Graphics.Clip;
                context.Graphics.ExcludeClip(tightDropDownBounds);

                // IndependentText.useGdiPlus is static, so it is saved and restored in a finally
                // block. Forcing GDI+ lays the text out the same way as the GDI+
                // MeasureCharacterRanges call that found the marker.
                bool originalUseGdiPlus = IndependentText.useGdiPlus;
                IndependentText.useGdiPlus = true;
                try
                {
                    context.Renderer.DrawText(
                        context,
                        bounds,
                        textWithDropDown,
                        font,
                        textFormat,
                        state,
                        color);
                }
                finally
                {
                    IndependentText.useGdiPlus = originalUseGdiPlus;
                }

                context.Graphics.Clip = originalClipRegion;
                originalClipRegion.Dispose();

                // Render the dropdown only when requested
                if (drawDropDownGlyph)
                {
                    context.Renderer.DrawGlyph(
                        context.Graphics,
                        tightDropDownBounds,
                        GlyphType.DownArrow,
                        state);
                }
            }
            // Put the caller's StringFormat back. The copy assigned earlier has already been
            // disposed by the using block.
            textFormat.StringFormat = originalStringFormat;
        }
        #endregion

        #region Event Invocations

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }
        #endregion

        /// <summary>
        /// A shortcut binding that also copies the button's popup and dropdown style into the
        /// binding. A button whose popup is a Shortcut.DummyPopup keeps what the base binding set.
        /// A button with no popup passes on null, because null does not match the DummyPopup type
        /// test.
        /// </summary>
        private class ButtonShortcutBinding : ShortcutBinding
        {
            public ButtonShortcutBinding(Button target, Shortcut shortcut)
                : base(target, shortcut)
            {
            }

            private Button Button
            {
                get { return this.Target as Button; }
            }

            protected override void RefreshProperties()
            {
                base.RefreshProperties();
                if (!(this.Button.PopupWidget is Shortcut.DummyPopup))
                {
                    this.ShortcutPopup = this.Button.PopupWidget;
                    this.ShortcutDropDownStyle = this.Button.DropDownStyle;
                }
            }
        }

        #region Initialization

        public Button()
            : base()
        {
            this.TabStop = true;
            this.LabelAlignment = Alignment.Far;
        }

        public Button(string text)
            : this()
        {
            this.Text = text;
        }

        protected internal override Type ShortcutBindingType
        {
            get { return typeof(ButtonShortcutBinding); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The button owns its popup: disposing the button disposes the popup.
                if (this.PopupWidget != null)
                {
                    this.PopupWidget.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ButtonAccessibleObject(this);
        }
        #endregion

        #region Activation
        class ButtonAccessibleObject : WidgetBase.WidgetBaseAccessibleObject
        {
            private Button button;
            public ButtonAccessibleObject(Button button) : base(button)
            {
                this.button = button;
            }

            public override String DefaultAction
            {
                get
                {
                    return "Press";
                }
            }

            protected override AccessibleRole DefaultRole
            {
                get
                {
                    // Reported as a plain push button when no popup is attached or DropDownStyle
                    // is None, since no menu can be opened in either case.
                    if (button.PopupWidget == null || button.DropDownStyle == DropDownStyle.None)
                    {
                        return AccessibleRole.PushButton;
                    }
                    else
                    {
                        return AccessibleRole.ButtonDropDown;
                    }
                }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates state = base.State;
                    if (button.Checked)
                    {
                        state |= AccessibleStates.Checked;
                    }
                    return state;
                }
            }
        }
        protected override void OnParentChanged()
        {
            base.OnParentChanged();

            // Checked again on every reparent, so moving a button into or out of a ButtonGroup
            // changes its highlight style.
            this.inlineHighlight = this.ParentItem is ButtonGroup;
        }

        protected override bool OnActivate(ActivateEventArgs e)
        {
            // With an Integral dropdown the whole button opens the popup. Activation then reports
            // success only if a widget was actually shown, and it never toggles Checked or runs
            // Label's activation.
            if (this.PopupWidget != null && this.DropDownStyle == DropDownStyle.Integral)
            {
                return this.OnActivateDropdown(e.Keyboard) != null;
            }

            if (this.AutoToggle == AutoToggleType.Single)
            {
                this.Checked = !this.Checked;
            }
            else if (this.AutoToggle == AutoToggleType.Radio)
            {
                this.PerformRadioCheck();
            }

            return base.OnActivate(e);
        }

        /// <summary>
        /// Unchecks every Button in the contiguous run of siblings that share this button's
        /// GroupName, then checks this one. Siblings that are not Buttons are left alone. Without a
        /// parent, only this button is checked. CheckedChanged fires only for buttons whose state
        /// actually changes.
        /// </summary>
        private void PerformRadioCheck()
        {
            if (this.ParentItem != null)
            {
                WidgetBase[] siblings = this.GetElementsInSameGroup();
                foreach (WidgetBase widget in siblings)
                {
                    Button button = widget as Button;
                    if (button != null)
                    {
                        button.Checked = false;
                    }
                }
            }
            this.Checked = true;
        }

        /// <summary>
        /// Collects the neighbours that share this item's GroupName, stopping each scan at the
        /// first item with another name. For example, with items [A:g1, B:g2, C:g2, this:g2, D:g2,
        /// E:g1] it returns C, B, D: the nearest items come first and this item is left out.
        /// </summary>
        private WidgetBase[] GetElementsInSameGroup()
        {
            ArrayList elements = new ArrayList();
            if (this.ParentItem != null)
            {
                // Scan backwards until the group ends
                for (int i = this.ParentItem.Items.IndexOf(this) - 1; i >= 0; i--)
                {
                    if (this.ParentItem.Items[i].GroupName != this.GroupName)
                    {
                        break;
                    }
                    elements.Add(this.ParentItem.Items[i]);
                }

                // Scan forwards until the group ends
                for (int i = this.ParentItem.Items.IndexOf(this) + 1; i < this.ParentItem.Items.Count; i++)
                {
                    if (this.ParentItem.Items[i].GroupName != this.GroupName)
                    {
                        break;
                    }
                    elements.Add(this.ParentItem.Items[i]);
                }
            }

            return (WidgetBase[])elements.ToArray(typeof(WidgetBase));
        }

        /// <summary>
        /// Returns the widget that ShowParented reports as shown, or null when there is no popup.
        /// OnActivate treats null as a failed activation.
        /// </summary>
        protected virtual WidgetBase OnActivateDropdown(bool keyboard)
        {
            if (this.PopupWidget != null)
            {
                return this.PopupWidget.ShowParented(keyboard);
            }

            return null;
        }

        #endregion

        #region Measurement and Layout

        protected override Size MeasureCore(RenderingContext context)
        {
            // Let label do its thing
            Size size = base.MeasureCore(context);

            // Add in dropdown
            if (this.PopupWidget != null && this.DropDownStyle != DropDownStyle.None &&
                this.TextContentRelation == TextContentRelation.SiblingHorizontal)
            {
                // Reserve the arrow strip beside the content. For example, a label measured at
                // 60×22 becomes 72×22.
                size.Width += ARROWWIDTH;
            }

            return size;
        }

        protected override Size MeasureText(
            Graphics graphics,
            string text,
            Font font,
            TextFormattingInformation textFormat)
        {
            // Append "*" to ensure an empty line after final newline
            if (this.PopupWidget != null &&
                this.TextContentRelation == TextContentRelation.Underneath &&
                this.DropDownStyle == DropDownStyle.None &&
                text.EndsWith("\r\n", StringComparison.Ordinal))
            {
                // Without the "*", MeasureString would drop the blank line after a trailing
                // newline. DrawText's second branch draws the same extra line, with the marker
                // clipped out and no glyph.
                text = text + "*";
            }

            // Measure unmodified text
            Size size = base.MeasureText(graphics, text, font, textFormat);

            if (this.PopupWidget != null &&
                this.TextContentRelation == TextContentRelation.Underneath &&
                this.DropDownStyle != DropDownStyle.None)
            {
                // Add the marker that DrawTextWithDropDown will draw as an arrow, so the measured
                // size has room for it.
                text = GetDropDownText(text);
            }

            // Measured with unlimited width so that only explicit newlines wrap. Each dimension
            // then takes the larger of this and the base measurement.
            Size stringSize = Size.Ceiling(graphics.MeasureString(
                text,
                font,
                int.MaxValue,
                textFormat.StringFormat));

            size.Width = Math.Max(size.Width, stringSize.Width);
            size.Height = Math.Max(size.Height, stringSize.Height);

            return size;
        }

        protected override void DrawText(
            RenderingContext context,
            Rectangle bounds,
            string text,
            Font font,
            TextFormattingInformation textFormat,
            DrawState state,
            Color color)
        {
            // The three branches mirror MeasureText. With Underneath and an active dropdown, the
            // arrow is drawn in place of the marker. With style None and trailing CRLF, the
            // marker's line is kept but no glyph is drawn. In every other case Label draws the
            // text as it is.
            if (this.PopupWidget != null &&
                this.TextContentRelation == TextContentRelation.Underneath &&
                this.DropDownStyle != DropDownStyle.None)
            {
                DrawTextWithDropDown(
                    context,
                    bounds,
                    text,
                    font,
                    textFormat,
                    state,
                    color,
                    true);
            }
            else if (this.PopupWidget != null &&
                this.TextContentRelation == TextContentRelation.Underneath && 
                this.DropDownStyle == DropDownStyle.None &&
                text.EndsWith("\r\n", StringComparison.Ordinal))
            {
                DrawTextWithDropDown(
                    context,
                    bounds,
                    text,
                    font,
                    textFormat,
                    state,
                    color,
                    false);
            }
            else
            {
                base.DrawText(context, bounds, text, font, textFormat, state, color);
            }
        }

        protected override void LayoutCore()
        {
            base.LayoutCore();

            if (this.PopupWidget != null)
            {
                // Called after the button's own layout so the popup can follow the button's new
                // bounds.
                this.PopupWidget.NotifyParentBoundsChanged();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPopupVisibilityChanged(bool visible)
        {
            // Clears the pushed field directly, without SetPushed, so no pushed animation starts.
            // Setting hot true then false drives the hot state through a change that ends at not
            // hot, even if it was already not hot.
            if (!visible && this.Pushed)
            {
                this.pushed = false;
                this.SetHot(true, HotStateChangeType.Unknown);
                this.SetHot(false, HotStateChangeType.Unknown);
            }
            // An Integral button is always set to not hot when its popup opens or closes.
            if (this.DropDownStyle == DropDownStyle.Integral)
            {
                this.SetHot(false, HotStateChangeType.Unknown);
            }

            this.InvalidateDrawing();
        }

        protected override Rectangle ContentLayoutBounds
        {
            get
            {
                Rectangle rect = base.ContentLayoutBounds;

                if (this.PopupWidget != null &&
                    this.DropDownStyle != DropDownStyle.None && 
                    this.TextContentRelation == TextContentRelation.SiblingHorizontal)
                {
                    // Take the arrow strip out of the content area. In right-to-left layout the
                    // strip sits on the left, so the content is also moved 12 pixels right,
                    // matching DropDownBounds and NonDropDownBounds.
                    rect.Width -= ARROWWIDTH;
                    if (this.RightToLeft)
                    {
                        rect.Offset(ARROWWIDTH, 0);
                    }
                }

                return rect;
            }
        }

        protected override WidgetEdges DefaultPadding
        {
            get { return new WidgetEdges(3, 2, 4, 2); }
        }

        #endregion

        #region Instance Properties

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Indicates whether the item is in a checked, or toggled, state.")]
        public virtual bool Checked
        {
            get
            {
                return this.@checked;
            }
            set
            {
                // Only a real change redraws and raises CheckedChanged, so setting the same value
                // twice raises the event once.
                if (value != this.@checked)
                {
                    this.@checked = value;
                    this.InvalidateDrawing();
                    this.OnCheckedChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Paints the highlight and push effect at the given opacities. A checked button shows at
        /// least 0.6 highlight opacity even when it is not hot. Nothing is drawn when both
        /// opacities end up zero.
        /// </summary>
        protected virtual void DrawHighlight(
            RenderingContext context,
            Rectangle bounds,
            double highlightOpacity,
            double pushOpacity)
        {
            if (this.@checked)
            {
                highlightOpacity = Math.Max(highlightOpacity, 0.6);
            }

            if (highlightOpacity != 0 || pushOpacity != 0)
            {
                if (this.inlineHighlight)
                {
                    context.Renderer.DrawInlineHighlight(
                        context.Graphics,
                        bounds,
                        highlightOpacity,
                        pushOpacity);
                }
                else
                {
                    context.Renderer.DrawStandaloneHighlight(
                        context,
                        bounds,
                        highlightOpacity,
                        pushOpacity,
                        DrawState.Normal);
                }
            }
        }
        /// <summary>
        /// Turns the current animation into opacities in the range 0 to 1. Both start at 1, which
        /// is also the result while the button is really pushed and no push fade-in is running. A
        /// fade-in of the push scales only the pushed opacity. While not pushed, hot or an open
        /// popup gives full highlight with no push. For example, a FadingOutHighlight animation at
        /// progress 0.25 on a button that is not hot and has no popup gives highlight 0.75 and push
        /// 0.
        /// </summary>
        protected void GetHighlightInformation(out double highlightOpacity, out double pushedOpacity)
        {
            highlightOpacity = 1.0;
            pushedOpacity = 1.0;

            // AnimationContext.Parameters holds the HighlightAnimationType that StartAnimation was
            // given in OnHotChanged or OnPushedChanged.
            HighlightAnimationType type= (
                this.AnimationContext != null ?
                    (HighlightAnimationType)this.AnimationContext.Parameters :
                    HighlightAnimationType.None);

            if (type == HighlightAnimationType.FadingInPushed)
            {
                pushedOpacity = this.AnimationContext.Progress;
            }
            else
            {
                // Perform calculations unless we're really pushed
                if (!this.Pushed)
                {
                    if (type == HighlightAnimationType.FadingOutPushed)
                    {
                        pushedOpacity = 1.0 - this.AnimationContext.Progress;
                    }
                    else if (type == HighlightAnimationType.FadingInHighlight)
                    {
                        highlightOpacity = this.AnimationContext.Progress;
                        pushedOpacity = 0;
                    }
                    else
                    {
                        if (this.Hot)
                        {
                            // Just show
                            pushedOpacity = 0;
                        }
                        else if (this.PopupWidget != null && this.PopupWidget.PopupVisible)
                        {
                            // Stay highlighted because there's a popup. Pushed rendering is at 0. Strange, but works.
                            pushedOpacity = 0;
                        }
                        else if (type == HighlightAnimationType.FadingOutHighlight)
                        {
                            // Animate the fading
                            highlightOpacity = 1.0 - this.AnimationContext.Progress;
                            pushedOpacity = 0;
                        }
                        else
                        {
                            // Hide
                            highlightOpacity = 0;
                            pushedOpacity = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A split (Separate) button that is highlighted is painted in three layers. First the
        /// whole button gets the highlight without push and a white wash over it. Then the section
        /// under the mouse gets the full highlight and push. Finally the separator line is drawn. A
        /// checked split button that is not highlighted highlights only its main part.
        /// </summary>
        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);

            double lastHighlightOpacity, pushOpacity;
            this.GetHighlightInformation(out lastHighlightOpacity, out pushOpacity);

            bool separateDrop = false;
            Rectangle highlightBounds = this.GetHighlightBounds();

            if (this.PopupWidget != null && this.DropDownStyle == DropDownStyle.Separate)
            {
                // If showing dropdown, only highlight the one in focus
                if (lastHighlightOpacity != 0)
                {
                    if (this.lastMouseOverSection == DropDownStyle.Separate)
                    {
                        highlightBounds = this.DropDownBounds;
                    }
                    else
                    {
                        highlightBounds = this.NonDropDownBounds;
                    }

                    if (!this.inlineHighlight)
                    {
                        // Standalone highlights are inset by one pixel so the focused section sits
                        // inside the outer highlight drawn next.
                        highlightBounds.Inflate(-1, -1);
                    }

                    this.DrawHighlight(context, this.Bounds, lastHighlightOpacity, 0);

                    Rectangle dim = this.Bounds;
                    dim.Inflate(-1, -1);
                    // The wash fades the full-button highlight. Its alpha is 170 at full opacity,
                    // 85 at opacity 0.5, and 0 when the highlight has faded out.
                    using (SolidBrush dimBrush = new SolidBrush(Color.FromArgb(
                        (int)(lastHighlightOpacity * 170),
                        Color.White)))
                    {
                        context.Graphics.FillRectangle(dimBrush, dim);
                    }

                    separateDrop = true;
                }
                else if (this.Checked)
                {
                    highlightBounds = this.NonDropDownBounds;
                }
            }

            // Force the inline style for the focused section only, then restore the field so later
            // paints use the style set by the parent.
            bool originalInlineHighlight = this.inlineHighlight;
            if (separateDrop)
            {
                this.inlineHighlight = true;
            }
            this.DrawHighlight(context, highlightBounds, lastHighlightOpacity, pushOpacity);
            this.inlineHighlight = originalInlineHighlight;

            // Draw dropdown separator, if needed (unless push animating)
            if (this.PopupWidget != null && this.DropDownStyle == DropDownStyle.Separate)
            {
                if (lastHighlightOpacity != 0)
                {
                    this.DrawDropDownSeparator(context, lastHighlightOpacity);
                }
            }
        }

        /// <summary>
        /// Draws the line between the main part and the arrow part. Its alpha follows the highlight
        /// opacity, for example 60 at opacity 0.6. In horizontal layout it is a vertical line on
        /// the arrow side nearest the content: the strip's left edge normally, its right edge in
        /// right-to-left layout. In stacked layout it is a horizontal line at the top of
        /// DropDownBounds.
        /// </summary>
        private void DrawDropDownSeparator(RenderingContext context, double highlightOpacity)
        {
            Color borderColor = Color.FromArgb(
                (int)(100 * highlightOpacity),
                context.Renderer.ColorTable.HighlightBorderColor);
            Color shineColor = Color.FromArgb(
                (int)(100 * highlightOpacity),
                context.Renderer.ColorTable.HighlightShineColor);

            using (Pen border = new Pen(borderColor))
            using (Pen shine = new Pen(shineColor))
            {
                if (this.TextContentRelation == TextContentRelation.SiblingHorizontal)
                {
                    // Depends on RTL
                    int x = (this.RightToLeft ?
                        this.DropDownBounds.Right :
                        this.DropDownBounds.X);
                    context.Graphics.DrawLine(
                        border,
                        x,
                        this.Bounds.Y,
                        x,
                        this.Bounds.Bottom - 1);
                }
                else
                {
                    int y = this.DropDownBounds.Y;
                    context.Graphics.DrawLine(
                        border,
                        this.Bounds.X,
                        y,
                        this.Bounds.Right - 1,
                        y);
                }
            }
        }

        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);

            DrawState state = DrawState.Normal;
            if (!this.Enabled)
            {
                state |= DrawState.Disabled;
            }

            // Draw dropdown arrow
            if (this.PopupWidget != null &&
                this.DropDownStyle != DropDownStyle.None &&
                this.TextContentRelation == TextContentRelation.SiblingHorizontal)
            {
                // Only the horizontal layout draws its arrow here. The stacked layout draws its
                // arrow inside the text through DrawTextWithDropDown.
                context.Renderer.DrawGlyph(
                    context.Graphics,
                    this.DropDownBounds,
                    GlyphType.DownArrow,
                    state);
            }
        }

        /// <summary>
        /// By default the whole button is highlighted. Subclasses can narrow the area, and
        /// DrawBackground replaces it with a section for split buttons.
        /// </summary>
        protected virtual Rectangle GetHighlightBounds()
        {
            return this.Bounds;
        }

        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            if (!this.Hot)
            {
                // A button whose popup is open stays pushed when the pointer leaves it. Otherwise
                // leaving hot cancels the press.
                if (this.PopupWidget == null || this.PopupWidget.PopupVisible == false)
                {
                    this.SetPushed(false);
                }

                this.StartAnimation(
                    SandRibbonOptions.ButtonHighlightFadeOutAnimationTime,
                    HighlightAnimationType.FadingOutHighlight);
            }
            else
            {
                this.StartAnimation(
                    SandRibbonOptions.ButtonHighlightFadeInAnimationTime,
                    HighlightAnimationType.FadingInHighlight);
            }
        }

        protected override void OnAnimationStopped(AnimationContext context)
        {
            this.InvalidateDrawing();
        }

        protected internal override void OnAnimationTick(AnimationContext context, double progress)
        {
            this.InvalidateDrawing();
        }

        #endregion

        internal static string GetDropDownText(string text)
        {
            if (text.Length != 0 &&
                !text.EndsWith(Environment.NewLine, StringComparison.Ordinal))
            {
                return text + " *";
            }

            return text + "*";
        }

        #region Properties
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// The part of the button outside the arrow. In horizontal layout it is the bounds minus
        /// the 12-pixel strip, moved right in right-to-left layout. In stacked layout, for example,
        /// with Bounds.Y 0, TextBounds.Y 40 and ContentTextPadding 6, the height is 40 - 3 = 37.
        /// </summary>
        internal Rectangle NonDropDownBounds
        {
            get
            {
                Rectangle rect = this.Bounds;

                if (this.TextContentRelation == TextContentRelation.SiblingHorizontal)
                {
                    rect.Width -= Button.ARROWWIDTH;
                    if (this.RightToLeft)
                    {
                        rect.X += Button.ARROWWIDTH;
                    }
                }
                else
                {
                    // Stacked layout: the button part runs down to half the text padding above the
                    // top of the text; DropDownBounds starts just after that line.
                    rect.Height = this.TextBounds.Y - this.Bounds.Y;
                    rect.Height -= ContentTextPadding / 2;
                }

                return rect;
            }
        }

        /// <summary>
        /// The arrow part. In horizontal layout it is the 12-pixel strip at the right edge, or at
        /// the left edge in right-to-left layout. In stacked layout, with the same example numbers
        /// (Bounds.Y 0, TextBounds.Y 40, padding 6), it starts at 40 - 3 + 1 = 38 and runs to the
        /// bottom. Integer division means a padding of 5 gives the same offset as 4.
        /// </summary>
        internal Rectangle DropDownBounds
        {
            get
            {
                Rectangle rect = this.Bounds;

                if (this.TextContentRelation == TextContentRelation.SiblingHorizontal)
                {
                    if (!this.RightToLeft)
                    {
                        rect.X = rect.Right - Button.ARROWWIDTH;
                    }
                    rect.Width = Button.ARROWWIDTH;
                }
                else
                {
                    rect.Y = this.TextBounds.Y - ContentTextPadding / 2 + 1;
                    rect.Height = this.Bounds.Bottom - rect.Y;
                }

                return rect;
            }
        }

        [DefaultValue(typeof(Alignment), "Far")]
        public override Alignment LabelAlignment
        {
            get
            {
                return base.LabelAlignment;
            }
            set
            {
                base.LabelAlignment = value;
            }
        }

        [Browsable(false)]
        [DefaultValue(typeof(Popup), null)]
        public Popup PopupWidget
        {
            get
            {
                return this.popupWidget;
            }
            // A popup can have only one host. Assigning a popup that another host already holds
            // throws, while assigning the current popup again does nothing. The old popup is
            // detached before the new one is attached. Size, accelerators and listeners are then
            // refreshed, because the arrow and the shortcut data depend on the popup.
            set
            {
                if (value != this.popupWidget)
                {
                    if (value != null && value.PopupHost != null)
                    {
                        throw new InvalidOperationException(
                            MessageAccess.GetMessage("ExceptionPopupAlreadyParented"));
                    }

                    if (this.popupWidget != null)
                    {
                        this.popupWidget.SetPopupHost(null);
                    }

                    this.popupWidget = value;

                    if (this.popupWidget != null)
                    {
                        this.popupWidget.SetPopupHost(this);
                    }

                    this.InvalidateMeasure(false);
                    this.UpdateAcceleratorTable();

                    this.OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Behavior")]
        [DefaultValue(typeof(AutoToggleType), "None")]
        [Description("Indicates how the button will automatically toggle itself and its neighbours.")]
        public AutoToggleType AutoToggle
        {
            get
            {
                return this.autoToggle;
            }
            set
            {
                this.autoToggle = value;
            }
        }

        [Category("Behavior")]
        [DefaultValue(typeof(DropDownStyle), "Separate")]
        [Description("Indicates the type of access provided to a dropdown menu.")]
        public virtual DropDownStyle DropDownStyle
        {
            get
            {
                return this.dropDownStyle;
            }
            set
            {
                // Remeasure only when a popup is attached, because without one the style changes
                // neither the size nor the arrow.
                this.dropDownStyle = value;

                if (this.PopupWidget != null)
                {
                    this.InvalidateMeasure(false);
                }

                this.OnPropertiesChanged(EventArgs.Empty);
            }
        }

        protected internal bool Pushed
        {
            get
            {
                return this.pushed;
            }
        }

        /// <summary>
        /// A press is ignored unless the pointer is over the button (hot), and setting the same
        /// value does nothing. An actual change starts the pushed fade-in or fade-out through
        /// OnPushedChanged.
        /// </summary>
        private void SetPushed(bool pushed)
        {
            if ((this.Hot == false) && (pushed == true))
            {
                return;
            }
            if (pushed == this.pushed)
            {
                return;
            }
            this.pushed = pushed;
            this.OnPushedChanged();
        }

        internal virtual void OnPushedChanged()
        {
            if (this.Pushed == false)
            {
                this.StartAnimation(
                    SandRibbonOptions.ButtonHighlightFadeOutAnimationTime,
                    HighlightAnimationType.FadingOutPushed);
            }
            else
            {
                this.StartAnimation(
                    SandRibbonOptions.ButtonHighlightFadeInAnimationTime,
                    HighlightAnimationType.FadingInPushed);
            }
        }
        #endregion

        #region Events
        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            // Redraw only when the pointer crosses between the main part and the arrow part, not
            // on every move.
            if (this.PopupWidget != null && this.DropDownStyle == DropDownStyle.Separate)
            {
                DropDownStyle overType = (DropDownStyle)(this.DropDownBounds.Contains(e.X, e.Y) ?
                    DropDownStyle.Separate :
                    DropDownStyle.None);
                if (overType != this.lastMouseOverSection)
                {
                    this.lastMouseOverSection = overType;
                    this.InvalidateDrawing();
                }
            }

            base.OnMouseMove(e);
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // SetPushed ignores this while the button is not hot.
                this.SetPushed(true);
                if (this.PopupWidget != null && this.DropDownStyle != DropDownStyle.None)
                {
                    // An Integral dropdown opens on any left press. A Separate dropdown opens only
                    // when the press lands in the arrow section, and a press elsewhere waits for
                    // mouse-up to activate the button.
                    if (this.DropDownStyle == DropDownStyle.Integral ||
                        (this.DropDownStyle == DropDownStyle.Separate &&
                         this.DropDownBounds.Contains(e.X, e.Y)))
                    {
                        this.OnActivateDropdown(false);
                        return;
                    }
                }
            }
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            // A release is acted on only after a left press. Releasing inside the bounds activates
            // the button, and releasing outside only cancels the press.
            if ((this.Pushed) && (e.Button == MouseButtons.Left))
            {
                this.SetPushed(false);
                if (this.Bounds.Contains(e.X, e.Y))
                {
                    this.PerformActivate();
                }
            }
            base.OnMouseUp(e);
        }

        [DefaultValue(true)]
        public override bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }
        #endregion
    }
}
