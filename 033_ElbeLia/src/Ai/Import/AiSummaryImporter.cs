/*
 * Turns AI summary output into slides. The first and last CustomText entries supply titles, and
 * the first and last Paragraph entries supply the prologue and conclusion. Each List entry becomes
 * numbered items spread over as many slides as needed. When a slide's layout has Body
 * placeholders, AddContentToPlaceholders fills them one item each through AddBulletItem, leaves
 * items that would overflow for the next slide, and respaces the placed ones with
 * ApplyFinalLayout; otherwise AddContent puts up to eight items in one numbered box. Placeholders
 * are claimed by clearing their Owner, which GetUnusedPlaceholder relies on to find the next free
 * one. The conclusion goes on the last content slide when it fits, else on its own slide, and in
 * Project view a course-complete slide follows each List entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Ai.Import;

internal sealed class
    AiSummaryImporter : AiImporterBase
{
    /// <summary>
    /// Minimum gap kept above the slide bottom for items, and the extra spacing placed before and
    /// around a conclusion.
    /// </summary>
    const int BottomMargin = 30;
    /// <summary>
    /// Minimum gap between the title's bottom and the first content item.
    /// </summary>
    const int TitleBottomMargin = 20;

    protected override string PlayerButtonConfigurationType => "Content";

    public AiSummaryImporter(AiImportContext context) : base(context) { }

    /// <summary>
    /// Returns slides in creation order; a List entry with no items produces no content slides but
    /// can still yield the conclusion and course-complete slides.
    /// </summary>
    public IEnumerable<ISlide> Import(IEnumerable<AiConnectSummaryResponseOutput> summaryResult)
    {
        var slides = new List<ISlide>();

        // Convert to List to avoid multiple enumeration
        List<AiConnectSummaryResponseOutput> summaries = summaryResult.ToList();

        var titleItem = summaries.FirstOrDefault(s => s.Type == AiConnectSummaryResponseOutputType.CustomText);
        var title = titleItem?.Content?.FirstOrDefault();

        var prologueContent = summaries.FirstOrDefault(s => s.Type == AiConnectSummaryResponseOutputType.Paragraph)?.Content;
        // Prologue and conclusion both come from Paragraph entries: the first one feeds the title
        // slide and the last one the conclusion. With a single Paragraph entry the same text is
        // used for both.
        var conclusionContent = summaries.LastOrDefault(s => s.Type == AiConnectSummaryResponseOutputType.Paragraph)?.Content;

        // Same pattern for CustomText entries: the first gives the slide title, the last gives the
        // course-complete title. With one entry both slides show the same text.
        var courseCompleteItem = summaries.LastOrDefault(s => s.Type == AiConnectSummaryResponseOutputType.CustomText);
        var courseCompleteTitle = courseCompleteItem?.Content?.FirstOrDefault();

        var masterSlide = GetMasterSlide();

        foreach (var res in summaries.Where(s => s.Type == AiConnectSummaryResponseOutputType.List))
        {
            var contentList = res.Content.ToList();
            // slideIndex is passed by ref to AddContentToPlaceholders as the running bullet
            // number, so numbering continues across slides and only the first slide of an entry
            // sees 1; e.g. three items placed on the first slide leave it at 4.
            var slideIndex = 1;
            // Overwritten by each placeholder-filled slide, so only the latest such slide decides
            // whether a separate conclusion slide is needed.
            var contentHasBeenAdded = false;

            while (contentList.Any())
            {
                var slide = CreateSlide();
                float currentY = 0;

                bool isFirstSlide = slideIndex == 1;
                var layout = AiLayoutHelper.GetCourseSummaryLayout(isFirstSlide, masterSlide);

                ApplyLayout(slide, layout);

                // Only the first slide gets the title and prologue; later ones get just a name,
                // and their empty title placeholder is removed by RemoveUnusedPlaceholders.
                if (isFirstSlide)
                    AddTitle(slide, title, out currentY, prologueContent);
                else
                    slide.Name = Resources.AiSummaryTitle;

                // Without a layout, or with no Body placeholders, items go into one
                // numbered text box of at most 8 per slide.
                if (layout == null || GetTextPlaceholderCount(layout) == 0)
                {
                    AddContent(slide, res.Type, ref contentList, ref currentY);
                    slideIndex++;
                }
                else
                    contentHasBeenAdded = AddContentToPlaceholders(slide, ref contentList, ref slideIndex, currentY,
                        conclusionContent);

                slides.Add(slide);
                RemoveUnusedPlaceholders(slide);
            }

            // Added when the last placeholder-filled slide had no room for the conclusion, or when
            // no slide of this entry went through placeholders.
            if (conclusionContent != null && conclusionContent.Any() && !contentHasBeenAdded)
            {
                var conclusionSlide = CreateSlide();
                conclusionSlide.Name = Resources.AiSummaryTitle;
                // false selects the layout used for slides after the first.
                ApplyLayout(conclusionSlide, AiLayoutHelper.GetCourseSummaryLayout(false, masterSlide));

                float currentY = 0;
                AddConclusion(conclusionSlide, conclusionContent, ref currentY);

                RemoveUnusedPlaceholders(conclusionSlide);
                slides.Add(conclusionSlide);
            }

            // The course-complete slide is added once per List entry, not once per import.
            if (Context.StorylineState.View == "Project")
            {
                // Last slide
                var finalSlide = CreateSlide();
                ApplyLayout(finalSlide, AiLayoutHelper.GetCourseCompleteLayout(GetMasterSlide()));

                // The Y position is discarded because nothing is placed below this title.
                AddTitle(finalSlide, courseCompleteTitle, out _);
                slides.Add(finalSlide);
            }
        }

        return slides;
    }

    /// <summary>
    /// Deletes every remaining placeholder shape except Image ones; ToList takes a snapshot so the
    /// shape collection is not changed while it is enumerated.
    /// </summary>
    private void RemoveUnusedPlaceholders(ISlide slide)
    {
        foreach (var ph in slide.Shapes.OfType<IPlaceholder>()
                     .Where(ph => ph.PlaceholderType != PlaceholderType.Image).ToList())
            slide.Shapes.Remove(ph);
    }

    /// <summary>
    /// Counts Body placeholders on the layout; a null layout yields 5.
    /// </summary>
    private int GetTextPlaceholderCount(ILayout layout)
    {
        if (layout != null)
            return layout.Shapes.OfType<IPlaceholder>().Count(p => p.PlaceholderType == PlaceholderType.Body);

        return 5;
    }

    /// <summary>
    /// Falls back to the master's title-and-content layout, then its first layout; if the master
    /// has neither, the slide keeps its current layout.
    /// </summary>
    private static void ApplyLayout(ISlide slide, ILayout layout)
    {
        if (layout == null)
            layout = slide.MasterSlide.TitleAndContentLayout ?? slide.MasterSlide.Layouts.FirstOrDefault();

        if (layout != null)
            slide.Layout = layout;
    }

    private static void AddStockPicture(ISlide slide)
    {
        slide.GetPlaceholder(PlaceholderType.Image);
    }

    /// <summary>
    /// Owner is cleared when a text box or bullet takes a placeholder, so a non-null Owner marks
    /// one still free; LastOrDefault picks the last free one in shape order.
    /// </summary>
    private static IPlaceholder GetUnusedPlaceholder(ISlide slide, PlaceholderType placeholderType)
    {
        return slide.Shapes.OfType<IPlaceholder>().LastOrDefault(p => p.PlaceholderType == placeholderType && p.Owner != null);
    }

    /// <summary>
    /// -1 keeps the title at its placeholder's top, since CreateTextBox only moves a bound box for
    /// positive values. currentY returns the bottom of the title, or of the prologue when one is
    /// added.
    /// </summary>
    private static void AddTitle(ISlide slide, string title, out float currentY, string[] titleContent = null)
    {
        var titleShape = CreateTextBox(slide, PlaceholderType.Title, -1, GetUnusedPlaceholder(slide, PlaceholderType.Title));
        titleShape.Text = title;
        currentY = titleShape.Bottom;

        // Add Prologue if available
        if (titleContent != null && titleContent.Any())
        {
            var prologueBox = CreateTextBox(slide, PlaceholderType.Subtitle, currentY,
                GetUnusedPlaceholder(slide, PlaceholderType.Subtitle));
            prologueBox.Top = currentY;
            prologueBox.Text = titleContent.JoinNonEmptyWithNewLine();
            currentY = prologueBox.Bottom;
        }
    }

    /// <summary>
    /// Takes up to eight items off the front of contentList and replaces the list with the rest;
    /// e.g. 19 items are placed as 8, 8 and 3 over three calls. All go as lines in one Body box,
    /// turned into an arabic-numbered list when the type is List.
    /// </summary>
    private static void AddContent(ISlide slide, AiConnectSummaryResponseOutputType contentType, ref List<string> contentList,
        ref float currentY)
    {
        var maxItemsPerSlide = Math.Min(8, contentList.Count);
        var itemsForThisSlide = contentList.Take(maxItemsPerSlide).ToList();
        contentList = contentList.Skip(maxItemsPerSlide).ToList();

        var shape = CreateTextBox(slide, PlaceholderType.Body, currentY, null);
        shape.Text = itemsForThisSlide.JoinNonEmptyWithNewLine();

        if (contentType == AiConnectSummaryResponseOutputType.List)
        {
            // The text is round-tripped through a TextEditor: select all, set the numbered list
            // type on the paragraphs, then store the resulting document state back.
            using var editor = new TextEditor();
            editor.LoadRtfOrState(shape.Text);
            editor.Control.SelectAll();
            editor.Control.Document.Selection.Paragraph.ListType = ListType.ListNumberedAsArabic;
            shape.Text = editor.Control.Document.State;
        }

        currentY = shape.Bottom;
    }

    /// <summary>
    /// Returns the placed box, or null when it would reach within 10 of the slide bottom; e.g. on a
    /// 540-high slide any yPosition above 470 is rejected up front. Callers treat null as no
    /// conclusion added.
    /// </summary>
    private static ITextBox AddConclusion(ISlide slide, IEnumerable<string> conclusionContent, ref float currentY)
    {
        var shapes = slide.Shapes.ToList();
        // Sorting by Bottom makes the LastOrDefault calls below pick the lowest matching shape.
        shapes.Sort((s1, s2) => s1.Bottom.CompareTo(s2.Bottom));
        var lastShape = shapes.Where(shape => !(shape is IPlaceholder)).LastOrDefault(p => p.PlaceholderType == PlaceholderType.Body);
        var summaryPlaceholder = shapes.OfType<IPlaceholder>().LastOrDefault(p => p.PlaceholderType == PlaceholderType.Subtitle);

        // The conclusion goes 10 below the lowest non-placeholder Body shape, otherwise at
        // the first placeholder's top, otherwise at mid-slide.
        float yPosition = lastShape != null ?
            lastShape.Bottom + 10 :
            shapes.FirstOrDefault(shape => shape is IPlaceholder) is { } p ? p.Top : slide.Size.Height / 2f;

        // Ensure the conclusion is visible within the slide bounds
        if (yPosition + 60 > slide.Size.Height - 10)
            return null; // If it doesn't fit, return null so the calling code knows no conclusion was added

        // Passing summaryPlaceholder binds the box to the lowest Subtitle placeholder when one
        // exists; its Top is then moved to yPosition.
        var conclusionTextBox = CreateTextBox(slide, PlaceholderType.Undefined, currentY, summaryPlaceholder != null ? summaryPlaceholder : null);
        if (summaryPlaceholder != null)
        {
            conclusionTextBox.Top = yPosition;
            conclusionTextBox.UserPlaceholderLocation = true;
        }
        else
        {
            // Without a placeholder the box is 60 high, aligned with the last Body shape (or 10
            // from the left edge) and stretched to 10 from the right edge.
            var left = lastShape != null ? lastShape.Left : 10;
            var location = new RectangleF(
                left, // Left
                yPosition,              // Top
                slide.Size.Width - left - 10, // Width
                60                      // Height
            );
            conclusionTextBox.Location = location;
        }

        conclusionTextBox.SendToBack();
        conclusionTextBox.Text = conclusionContent.JoinNonEmptyWithNewLine();

        // Second check covers the placeholder-bound box, whose height comes from the placeholder
        // rather than the 60 assumed above.
        if (conclusionTextBox.Bottom > slide.Size.Height - 10)
        {
            slide.Shapes.Remove(conclusionTextBox);
            return null;
        }

        currentY = conclusionTextBox.Bottom;

        return conclusionTextBox;
    }

    /// <summary>
    /// True when some Body placeholder lies entirely to the right of another, meaning items sit in
    /// columns; placeholders stacked vertically give false.
    /// </summary>
    private static bool TextPlaceholdersAreHorizontal(ISlide slide)
    {
        var textPlaceholders = slide.Shapes.OfType<IPlaceholder>().Where(p => p.PlaceholderType == PlaceholderType.Body).ToList();
        return textPlaceholders.Any(p1 => textPlaceholders.Any(p2 => p1.Location.Left > p2.Location.Right));
    }

    /// <summary>
    /// Fills free Body placeholders with one item each, numbering from bulletIndex and advancing it
    /// per placed item. It removes the placed items from contentList, adds the conclusion once the
    /// list is empty, and returns whether that conclusion was placed.
    /// </summary>
    private static bool AddContentToPlaceholders(ISlide slide, ref List<string> contentList, ref int bulletIndex,
        float titleBottom, string[] conclusionContent)
    {
        var bulletsAndTextBoxes = new List<(IShape, ITextBox)>();

        var processedCount = 0;
        var currentY = 0f;
        var tallestTextBoxHeight = 0f;
        var isHorizontal = TextPlaceholdersAreHorizontal(slide);

        while (contentList.Count > processedCount)
        {
            // GetUnusedPlaceholder only returns placeholders whose Owner is set, and CreateTextBox
            // clears Owner, so each pass claims the next free Body placeholder; the loop
            // stops once the layout has none left, and the remaining items go to later slides.
            var textPh = GetUnusedPlaceholder(slide, PlaceholderType.Body);

            if (textPh == null)
                break;

            // currentY is 0 until the first item is placed, so the first item starts at least
            // TitleBottomMargin below the title. In column layouts currentY is never advanced, so
            // every item gets this same top.
            if (currentY < 1)
                currentY = Math.Max(titleBottom + TitleBottomMargin, textPh.Location.Top);

            (var bullet, ITextBox textBox) = AddBulletItem(slide, textPh, contentList[processedCount], bulletIndex, currentY);

            // An item after the first that would end within 30 of the bottom is taken off again
            // and left in contentList for the next slide.
            if (!isHorizontal && processedCount > 0 && textBox.Bottom > slide.Size.Height - BottomMargin)
            {
                // The placeholders used stay claimed, so this slide takes no further items; column
                // layouts skip this check and are never cut short.
                slide.Shapes.Remove(textBox);

                if (bullet != null)
                    slide.Shapes.Remove(bullet);

                break;
            }

            // The tallest item sets a uniform slot height, used both for the gap below and for
            // ApplyFinalLayout's spacing.
            tallestTextBoxHeight = Math.Max(tallestTextBoxHeight, Math.Max(textBox.Height, bullet?.Height ?? 0));
            bulletsAndTextBoxes.Add((bullet, textBox));

            // The next item starts half the tallest height below the lower of this text box and
            // its bullet; e.g. bottom 180 with tallest 40 puts the next at 200.
            if (!isHorizontal)
                currentY = Math.Max(textBox.Bottom, bullet?.Bottom ?? 0) + tallestTextBoxHeight / 2;

            bulletIndex++;
            processedCount++;
        }

        contentList = contentList.Skip(processedCount).ToList();

        ITextBox conclusionTextBox = null;

        if (!contentList.Any() && conclusionContent != null && conclusionContent.Any())
        {
            // Adds a BottomMargin gap; AddConclusion still computes its own yPosition from the
            // shapes.
            currentY += BottomMargin;
            conclusionTextBox = AddConclusion(slide, conclusionContent, ref currentY);
        }

        // Column layouts keep their placeholder positions; stacked items are respaced evenly.
        if (!isHorizontal && bulletsAndTextBoxes.Any())
            ApplyFinalLayout(titleBottom, tallestTextBoxHeight, slide, bulletsAndTextBoxes, conclusionTextBox);

        return conclusionTextBox != null;
    }

    /// <summary>
    /// Binds the item text to the given Body placeholder with its first sentence bolded. When a
    /// free Picture placeholder remains, it makes a shape from that placeholder's renderer showing
    /// bulletIndex, top-aligned with the text; otherwise bullet is null.
    /// </summary>
    private static (IShape bullet, ITextBox textPh) AddBulletItem(ISlide slide, IPlaceholder textPh, string text, int bulletIndex,
        float currentY)
    {
        var textBox = CreateTextBox(slide, PlaceholderType.Body, currentY, textPh);
        textBox.SendToBack();
        textBox.Text = GetContentDocument(text);

        var bulletPlaceholder = GetUnusedPlaceholder(slide, PlaceholderType.Picture);
        IShape bullet = null;

        if (bulletPlaceholder != null)
        {
            bullet = ShapeFactory.BasicShapeFromRenderer(bulletPlaceholder.Renderer, slide);

            bullet.SetPlaceholder(bulletPlaceholder);
            bullet.Appearance.CopyFrom(bulletPlaceholder.Appearance);
            bullet.SendToBack();
            bullet.Text = bulletIndex.ToString();
            bullet.Top = textBox.Top;

            // Clearing Owner claims the Picture placeholder so the next item takes another one.
            bulletPlaceholder.Owner = null;
        }

        return (bullet, textBox);
    }

    /// <summary>
    /// Spreads items top-down in equal slots of tallestTextBoxHeight, with spacing at most half a
    /// slot, and reserves room for the conclusion. E.g. height 540, titleBottom 100, first top 120,
    /// four items 50 high, no conclusion: area 390, spacing min(25, 190/3)=25, required 275, top
    /// space min(50, 115)=50, so items land at 150, 225, 300 and 375.
    /// </summary>
    private static void ApplyFinalLayout(float titleBottom, float tallestTextBoxHeight, ISlide slide,
        List<(IShape, ITextBox)> bulletsAndTextBoxes, ITextBox conclusionTextBox)
    {
        float currentY = Math.Max(titleBottom, bulletsAndTextBoxes.First().Item2.Top);

        var contentArea = new RectangleF(
            0,
            currentY,
            slide.Size.Width,
            slide.Size.Height - currentY - (conclusionTextBox != null ? conclusionTextBox.Height + BottomMargin * 2 : BottomMargin));

        var totalContentHeight = tallestTextBoxHeight * bulletsAndTextBoxes.Count;
        // When the slots overflow the area, the second term is negative and items are drawn closer
        // together than their height.
        var spacing = Math.Min(
            tallestTextBoxHeight / 2,
            (contentArea.Height - totalContentHeight) / (bulletsAndTextBoxes.Count - 1));

        var totalRequiredHeight = totalContentHeight +
                                  spacing * (bulletsAndTextBoxes.Count - 1) +
                                  (conclusionTextBox != null ? conclusionTextBox.Height + BottomMargin : 0);

        var initialTopSpace = 0f;

        // Adjust position if title exists
        if (titleBottom > 0 && currentY + totalRequiredHeight < slide.Size.Height)
        {
            var maxPossibleTopSpace = slide.Size.Height - titleBottom - TitleBottomMargin - totalRequiredHeight - BottomMargin;
            initialTopSpace = Math.Min(spacing * 2, maxPossibleTopSpace);
            currentY = titleBottom + Math.Max(initialTopSpace, TitleBottomMargin);
        }

        var lastY = contentArea.Top;

        float itemY = currentY;
        foreach ((IShape bullet, ITextBox textBox) in bulletsAndTextBoxes)
        {
            textBox.Top = itemY;

            if (bullet != null)
                bullet.Top = itemY;

            itemY += tallestTextBoxHeight + spacing;
            // lastY ends as the bottom of the last item and its bullet.
            lastY = Math.Max(textBox.Bottom, bullet?.Bottom ?? 0);
        }

        if (conclusionTextBox != null)
        {
            // The conclusion keeps the same gap above it as the top space given to the items, or
            // BottomMargin, but never more than the room left below.
            var relativeSpacingFromSlideEnd = initialTopSpace > 0f ? initialTopSpace : BottomMargin;
            var availableSpaceBelow = slide.Size.Height - lastY - conclusionTextBox.Height;
            conclusionTextBox.Top = lastY + Math.Min(availableSpaceBelow, relativeSpacingFromSlideEnd);
        }
    }

    /// <summary>
    /// Returns editor state with the text up to and including the first '.' in bold, or all of it
    /// when there is no period; e.g. "Plan ahead. Then act." bolds "Plan ahead.".
    /// </summary>
    private static string GetContentDocument(string text)
    {
        using var editor = new TextEditor();
        editor.LoadRtfOrState(text);
        var index = text.IndexOf('.') + 1;
        editor.Control.Select(0, index < 1 ? text.Length : index);
        editor.Control.Document.Selection.Font.Bold = true;
        return editor.Control.Document.State;
    }

    /// <summary>
    /// Uses the given placeholder, else asks the slide for one of placeholderType. Bound boxes copy
    /// the placeholder's appearance and clear its Owner to claim it, and move only when currentY is
    /// positive.
    /// </summary>
    private static ITextBox CreateTextBox(ISlide slide, PlaceholderType placeholderType, float currentY, IPlaceholder placeholder = null)
    {
        var textBox = ShapeFactory.CreateShape<ITextBox>(slide);

        if (placeholder == null)
            placeholder = slide.GetPlaceholder(placeholderType);

        if (placeholder == null)
        {
            // No placeholder available, so center the text box horizontally on the slide
            var width = slide.Size.Width - 40;
            // e.g. on a 960-wide slide the box is 920 wide at left 20; titles and subtitles are 60
            // high, while other types reach from currentY to 20 above the bottom.
            var height = placeholderType is PlaceholderType.Title or PlaceholderType.Subtitle ? 60 : slide.Size.Height - currentY - 20;
            var left = (slide.Size.Width - width) / 2;
            textBox.Location = new RectangleF(left, currentY, width, height);
            textBox.PlaceholderType = placeholderType;
            textBox.UserDefinedLocation = true;
            textBox.UserDefinedSize = true;
        }
        else
        {
            textBox.SetPlaceholder(placeholder);
            textBox.Appearance.CopyFrom(placeholder.Appearance);
            placeholder.Owner = null;

            if (currentY > 0)
                textBox.Top = currentY;
        }

        return textBox;
    }
}
