/*
 * Backs the ribbon's text styles button. Its label shows the name of the style at the cursor on up
 * to two lines. It enables itself only while rich text on a slide is being edited with style
 * support, and it builds its popup lazily. Static helpers apply a style to the current block
 * inside one undo group, and they broadcast style changes by clearing the thumbnails of slides
 * that share the current master. The constructor subscribes to formatter context changes, so the
 * button's state follows the selection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.UI.Ribbon;
using static Zaldaren.Instances;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class RibbonTextStylesCommand : BaseCommand, IRibbonPopupCommand
    {
        private RibbonTextStylesPopup popup;

        public override string Text
        {
            get
            {
                // With no style at the selection, the button falls back to a fixed label.
                if (FormatterContext.TextStyle is null)
                    return Resources.TextStylesNewline;

                return GetDisplayText();
            }
        }

        public override string ToolTipTitle => Resources.TextStylesRibbonTooltip;

        private RibbonTextStylesCommand()
        {
            Enabled = false;

            QuickAccessKey = "ST";

            FormatterContext.Change += (_, _) => Update();
            Image = StockResources.GetSharedImage(StockImages.TextStyles32x32);

            TextStyleFactory.InitializeInstance();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
                return;

            popup?.Dispose();
            popup = null;
        }

        protected override void OnExecute(params object[] values) { }

        /// <summary>
        /// Created on first access and kept until Dispose releases it.
        /// </summary>
        public IRibbonPopup Popup => popup ??= new RibbonTextStylesPopup();

        protected override void OnUpdate()
        {
            Enabled = FormatterContext.EditingRtf && EditingSlide && FormatterContext.SupportsTextStyles;
            Image = FormatterContext.EditingNotes ? StockResources.GetSharedImage(StockImages.TextStylesNotes32x32) : StockResources.GetSharedImage(StockImages.TextStyles32x32);
        }

        internal static void ApplyStyle(ITextStyle textStyle)
        {
            using (UndoManager.BeginUndoGrouping(Resources.ApplyTextStyleCommandTransactionName, null))
            {
                // Block-level overrides are cleared before the style is set, and both steps sit
                // inside one undo group so they are undone together.
                FormatterContext.ResetStylesOnBlock();
                FormatterContext.TextStyle = textStyle;
            }

            // Runs after the undo group has closed, so the button's label and state reflect the
            // newly applied style.
            Command.GetCommand<RibbonTextStylesCommand>().Update();
            Zaldaren.Instances.Analytics.Track("text-style-applied", new Dictionary<string, object>
            {
                ["text-styles-style-level"] = textStyle.Level.ToString(),
                ["text-styles-style-type"] = textStyle.Type.ToString(),
                ["text-styles-master-guid"] = ProjectProvider.CurrentSlide.MasterSlide.Guid.ToString(),
                ["text-styles-editing-notes"] = FormatterContext.EditingNotes
            });
        }

        internal static void NotifyStyleChanged()
        {
            IMasterSlide masterSlide = ProjectProvider.CurrentSlide.MasterSlide;
            foreach (IScene scene in ProjectProvider.Current.GetAllScenes())
            {
                // Only slides using the current master lose their thumbnails; the master's own
                // thumbnail is cleared below.
                foreach (ISlide _ in scene.Slides.Where(slide => slide.MasterSlide == masterSlide))
                    _.ClearThumbnail(false);
            }

            masterSlide.ClearThumbnail(false);
            FormatterContext.NotifyTextStyleChanged();
        }

        private string GetDisplayText()
        {
            // Words are packed greedily into lines. The first line may be up to 60 pixels wide and
            // wraps at a word boundary. The second line may be up to 54 pixels wide and gets an
            // ellipsis instead of wrapping. For example, if "Heading Level" measures wider than
            // 60, line one is "Heading" and line two starts with "Level".
            var splitDisplayName = FormatterContext.TextStyle.DisplayName.Split(' ');

            var index = 0;

            // index is shared by both calls, so the second line begins at the first word the first
            // line did not take.
            string GetDisplayLine(bool wrap, int maxWidth)
            {
                if (index >= splitDisplayName.Length)
                    return string.Empty;

                var line = new StringBuilder(splitDisplayName[index++]);

                var size = TextRenderer.MeasureText(line.ToString(), MetroTheme.DefaultFont);
                // A single word wider than the limit is truncated, even on the wrapping first
                // line.
                if (size.Width > maxWidth)
                    return TruncateText(line, maxWidth);

                while (index < splitDisplayName.Length)
                {
                    var nextText = $"{line} {splitDisplayName[index]}";
                    size = TextRenderer.MeasureText(nextText, MetroTheme.DefaultFont);
                    if (size.Width > maxWidth)
                        return wrap ? line.ToString() : TruncateText(new StringBuilder(nextText), maxWidth);

                    line.Append($" {splitDisplayName[index++]}");
                }

                return line.ToString();
            }

            var line1 = GetDisplayLine(true, 60);
            var line2 = GetDisplayLine(false, 54);

            return line1 + "\n" + line2;
        }

        internal static string TruncateText(StringBuilder line, int maxWidth)
        {
            SizeF size;
            // Removes one trailing character at a time and measures the result through the
            // truncated format string until it fits. The returned text ends with an ellipsis
            // character.
            do
            {
                line.Remove(line.Length - 1, 1);
                size = TextRenderer.MeasureText(string.Format(Resources.TruncatedFormatString, line), MetroTheme.DefaultFont);
            } while (size.Width > maxWidth);
            return $"{line}…";
        }
    }
}
