/*
 * Wraps a PlainTextPane in a disposable object that also serves as the pane's base text format.
 * The object initializer sets the pane's TextBaseFormat to this editor, replacing the pane's own
 * format, so the fixed defaults below govern its text. These are Fonts.DefaultFont, 8 points,
 * black text, left alignment, and block values from BlockStyles.DefaultBase. Callers reach the
 * pane through Control and load content with LoadRtfOrState. Disposing the editor disposes the
 * pane it created.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Model.Text;
using System;
using System.Drawing;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Windows.Forms
{
    public class PlainTextEditor : DisposableBase, ITextBaseFormat
    {
        private readonly ITextControl control;
        /// <summary>
        /// Set when this editor creates the pane; disposal disposes the pane only when it is set.
        /// </summary>
        private bool ownsControl;

        public PlainTextEditor()
        {
            this.control = CreateTextControl();
        }

        private TextPane CreateTextControl()
        {
            ownsControl = true;
            return new PlainTextPane{TextBaseFormat = this };
        }

        public ITextControl Control
        {
            get { return control; }
        }

        /// <summary>
        /// RTF input is assigned directly. Anything else is tried as a serialized document state,
        /// and if the document rejects it with ArgumentException, the string is loaded as plain
        /// text instead.
        /// </summary>
        public void LoadRtfOrState(string stateOrRtf)
        {
            if (DocumentStateHelper.IsRtf(stateOrRtf))
            {
                Control.Rtf = stateOrRtf;
            }
            else
            {
                try
                {
                    this.Control.Document.State = stateOrRtf;
                }
                catch (ArgumentException)
                {
                    this.Control.Document.Text = stateOrRtf;
                }
            }
        }

        protected override void DisposeManagedResources()
        {
	        if (ownsControl && control != null)
	        {
		        control.Dispose();
	        }
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        string ITextBaseFormat.DefaultFontName
        {
            get { return Fonts.DefaultFont; }
        }

        /// <summary>
        /// This editor supplies neither a default text style nor a theme style factory; both are
        /// null.
        /// </summary>
        public ITextStyleRef DefaultTextStyle => null;

        public IThemeTextStyleFactory ThemeTextStyleFactory => null;

        string ITextBaseFormat.MajorFontName
        {
            get { return Fonts.DefaultFont; }
        }

        string ITextBaseFormat.MinorFontName
        {
            get { return Fonts.DefaultFont; }
        }

         /// <summary>
         /// Fixed at 8 points, independent of any font the pane displays.
         /// </summary>
         float ITextBaseFormat.DefaultFontSize
        {
            get { return 8f; }
        }

        TextColor ITextBaseFormat.DefaultForeColor
        {
            get { return Color.Black; }
        }

        System.Drawing.Color ITextBaseFormat.DefaultLinkColor
        {
            get { return System.Drawing.Color.Blue; }
        }

        FontStyle ITextBaseFormat.DefaultFontStyle
        {
            get { return FontStyle.Regular; }
        }

        bool ITextBaseFormat.DefaultSmallCaps
        {
            get { return false; }
        }

        bool ITextBaseFormat.DefaultAllCaps
        {
            get { return false; }
        }

        TextAlign ITextBaseFormat.DefaultTextAlign
        {
            get { return TextAlign.Left; }
        }

        bool ITextBaseFormat.DefaultTextShadow
        {
            get { return false; }
        }

        /// <summary>
        /// Paragraph defaults read the Value of the shared default base block style rather than
        /// holding their own numbers.
        /// </summary>
        float ITextBaseFormat.DefaultLineSpacing
        {
            get { return BlockStyles.DefaultBase.LineSpacing.Value; }
        }

        LineSpacingRule ITextBaseFormat.DefaultLineSpacingRule
        {
            get { return BlockStyles.DefaultBase.LineSpacingRule.Value; }
        }

        float ITextBaseFormat.DefaultFirstLineMargin
        {
            get { return BlockStyles.DefaultBase.FirstLineMargin.Value; }
        }

        float ITextBaseFormat.DefaultLeadingMargin
        {
            get { return BlockStyles.DefaultBase.LeadingMargin.Value; }
        }

        float ITextBaseFormat.DefaultSpacingBefore
        {
            get { return BlockStyles.DefaultBase.SpacingBefore.Value; }
        }

        float ITextBaseFormat.DefaultSpacingAfter
        {
            get { return BlockStyles.DefaultBase.SpacingAfter.Value; }
        }

        Color ITextBaseFormat.GetColor(TextColor textColor)
        {
            // Only custom colours keep their own value; theme colours become black, since this
            // editor has no theme.
            if (textColor.ThemeColorType == ThemeColorType.CustomColor)
            {
                return textColor.Color;
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Handlers are accepted and discarded; the event is never raised.
        /// </summary>
        event EventHandler ITextBaseFormat.Changed
        {
            add { }
            remove { }
        }
    }
}
