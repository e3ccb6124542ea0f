/*
 * Presents a text base format as a block style whose properties are read-only. Margins, alignment,
 * line spacing, spacing before and after, and the theme text style factory are read from the
 * format, while tabs, list style, numbering, indent level and indent size are fixed values.
 * Setting any of these properties throws; only TextStyle, IsStyleApplied and TextStyleFactory
 * store what is assigned. The style listens to the format's Changed event, raises its own change
 * notification, and stops listening on managed disposal.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using FlowDirection = Zaldaren.Enums.FlowDirection;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text.Forms
{
    public sealed class TextPaneThemeStyle : DynamicBlockStyleBase
    {
        private readonly TextPane textPane;
        private readonly ISpanStyle baseSpanStyle;
        private readonly ITextBaseFormat textBoxFormat;
        private readonly FlowDirection? flowDirection;

        public TextPaneThemeStyle(TextPane textPane)
            : this(textPane.TextBaseFormat)
        {
            // flowDirection stays null here, because FlowDirection is read from the pane's
            // RightToLeft setting each time it is asked for.
            this.textPane = textPane;

            if (textPane.TextBaseFormat == null)
            {
                throw new ArgumentException("TextPane can't have a null TextBaseFormat", nameof(textPane));
            }
        }

        public TextPaneThemeStyle(ITextBaseFormat textBaseFormat, FlowDirection? flowDirection = null)
        {
            this.baseSpanStyle = new TextBaseFormatSpanStyle(textBaseFormat);
            this.textBoxFormat = textBaseFormat;
            this.flowDirection = flowDirection;
            // The format's event holds a reference to this style until DisposeManagedResources
            // removes the handler.
            textBoxFormat.Changed += TextBaseFormatChanged;
        }

        private void TextBaseFormatChanged(object sender, EventArgs e)
        {
            // Every change to the format is passed on as a change of this style, whichever format
            // property changed.
            FireChanged();
        }

        public override ISpanStyle BaseSpanStyle
        {
            get { return baseSpanStyle; }
            set { throw new NotSupportedException(); }
        }

        public override FlowDirection? FlowDirection
        {
            // With a pane, only RightToLeft.Yes gives RightToLeft, and both No and Inherit give
            // LeftToRight. Without a pane, the value given to the constructor is returned, and
            // that value may be null.
            get { return textPane == null ? flowDirection : (textPane.RightToLeft == RightToLeft.Yes ? global::Zaldaren.Enums.FlowDirection.RightToLeft : global::Zaldaren.Enums.FlowDirection.LeftToRight); }
            set { throw new NotSupportedException(); }
        }

        public override float? LeadingMargin
        {
            get { return textBoxFormat.DefaultLeadingMargin; }
            set { throw new NotSupportedException(); }
        }

        public override float? TrailingMargin
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public override float? FirstLineMargin
        {
            get { return textBoxFormat.DefaultFirstLineMargin; }
            set { throw new NotSupportedException(); }
        }

        public override TextAlign? Justification
        {
            get { return textBoxFormat.DefaultTextAlign; }
            set { throw new NotSupportedException(); }
        }

        public override float? DefaultTabStop
        {
            // The value is fixed at 48 whatever the format holds, and CustomTabStops below is
            // always empty.
            get { return 48f; }
            set { throw new NotSupportedException(); }
        }

        public override IEnumerable<float> CustomTabStops
        {
            get { return Enumerable.Empty<float>(); }
            set { throw new NotSupportedException(); }
        }

        public override IListStyle ListStyle
        {
            get { return ListStyles.None; }
            set { throw new NotSupportedException(); }
        }

        public override int? ItemNumber
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public override int? IndentLevel
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public override LineSpacingRule? LineSpacingRule
        {
            get { return textBoxFormat.DefaultLineSpacingRule; }
            set { throw new NotImplementedException(); }
        }

        public override float? LineSpacing
        {
            get { return textBoxFormat.DefaultLineSpacing; }
            set { throw new NotImplementedException(); }
        }

        public override float? IndentSize
        {
            get { return 36f; }
            set { throw new NotImplementedException(); }
        }

        public override float? SpacingBefore
        {
            get { return textBoxFormat.DefaultSpacingBefore; }
            set { throw new NotImplementedException(); }
        }

        public override float? SpacingAfter
        {
            get { return textBoxFormat.DefaultSpacingAfter; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// These three properties only keep whatever is assigned to them; no other member of this
        /// class reads them back.
        /// </summary>
        public override ITextStyleRef TextStyle { get; set; }
        public override bool IsStyleApplied { get; set; }
        public override ITextStyleFactory TextStyleFactory { get; set; }

        public override IThemeTextStyleFactory ThemeTextStyleFactory
        {
            get { return textBoxFormat.ThemeTextStyleFactory; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Explicit values are read from this same instance, so they are the same format-derived
        /// and fixed values that the properties above return.
        /// </summary>
        public override IBlockStyle ExplicitProperties { get { return this; } }

        protected override void DisposeManagedResources()
        {
            // Removing the handler added in the constructor stops later format changes from firing
            // notifications on a style that has been disposed.
            textBoxFormat.Changed -= TextBaseFormatChanged;
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
