/*
 * Builds placeholder layouts on a master slide for AI course summaries. An existing layout with
 * the same name is reused, and otherwise a new layout is added. The summary layout has, from top
 * to bottom: a thin accent rectangle, a title band, an optional title and subtitle, as many
 * numbered oval bullet and body placeholder pairs as fit, and a closing subtitle. The completion
 * layout centres the rectangle and the title. Text colour comes from the master's existing title
 * placeholders so that new text matches the theme.
 */
using System.Drawing;

using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Enums;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Spelling;

using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Ai.Import;

internal static class AiLayoutHelper
{
    /// <summary>
    /// TitleHeight also serves as the left text offset when there is no picture, and as a margin in
    /// the bullet loop condition.
    /// </summary>
    private const int TitleHeight = 60;
    private const int RectangleHeight = 8;
    private const int ContentMargin = 20;
    private const int PlaceholderMargin = 10;
    private const float RectangleWidthPct = 0.12f;
    /// <summary>
    /// Loaded on first use by a summary layout and then shared by every later call.
    /// </summary>
    private static QuickStyles? quickStyles;

    public static ILayout GetCourseSummaryLayout(bool isTitleLayout, IMasterSlide? masterSlide)
    {
        // A null master falls back to the project default theme's content master.
        masterSlide ??= ProjectProvider.Current.DefaultTheme.DefaultContentMaster;
        // Looking the name up first means repeated imports reuse the layout instead of adding
        // duplicates. From here includePicture is always false.
        var layout = masterSlide.FindLayoutByName(isTitleLayout ? "Summary Title" : "Summary Content")
            ?? CreateCourseSummaryLayout(isTitleLayout, false, isTitleLayout ? "Summary Title" : "Summary Content", masterSlide);
        return layout;
    }

    /// <summary>
    /// This method has no null fallback, so a master slide is required.
    /// </summary>
    public static ILayout GetCourseCompleteLayout(IMasterSlide masterSlide)
    {
        var layout = masterSlide.FindLayoutByName("Course Summary Complete")
            ?? CreateCourseCompleteLayout(masterSlide);
        return layout;
    }

    private static ILayout CreateCourseSummaryLayout(bool isTitle, bool includePicture, string name, IMasterSlide masterSlide)
    {
        var titleThemeColor = GetTitleThemeColor(masterSlide);

        var layout = AddLayout(name, masterSlide);

        // Calculate sizes

        // Image placeholder and rectangle
        var pictureX = 0f;
        var pictureY = 0f;
        // With a picture, the picture takes the left 39% of the width at full height. On a
        // 720-wide layout that is 280.8, so text starts at 300.8. Without a picture, text starts
        // at x=60.
        var pictureRect = new RectangleF(pictureX, pictureY, layout.Size.Width * 0.39f, layout.Size.Height);

        var textX = includePicture ? (pictureRect.Right + ContentMargin) : TitleHeight;
        var textPlaceholderMarginX = textX - PlaceholderMargin;
        var rectangleX = textX;

        // Title placeholder
        var titleY = 55;
        // For a 720-wide layout without a picture, the title is x=50, y=55, width 720-50-10=660,
        // height 60.
        var titleRect = new RectangleF(textPlaceholderMarginX, titleY, layout.Size.Width - textPlaceholderMarginX - PlaceholderMargin, TitleHeight);

        // The accent bar sits just above the title: y=55-8-10=37, with a width of 720×0.12=86.4.
        var rectangleY = titleRect.Top - RectangleHeight - PlaceholderMargin;
        var rectangleRect = new RectangleF(rectangleX, rectangleY, layout.Size.Width * RectangleWidthPct, RectangleHeight);

        // Create slide elements
        if (includePicture)
        {
            var picture = ShapeFactory.Create<Placeholder>((Placeholder shape) =>
            {
                shape.Initialize(layout, PlaceholderType.Picture);
            });

            picture.TypeName = Resources.AiSummaryLayoutPicturePlaceholder;

            picture.Location = pictureRect;
            picture.SendToBack();
        }

        // Rectangle
        var rectangle = ShapeFactory.Create<RectangleShape>((RectangleShape shape) =>
        {
            shape.Initialize(layout);
        });
        rectangle.Location = rectangleRect;
        rectangle.SendToBack();

        // Title
        var currentY = titleRect.Top;
        // The subtitle is placed at the title's bottom edge, and its own bottom becomes the
        // starting point for the content.
        if (isTitle)
        {
            AddTitle(layout, titleRect, HorizontalAlign.Left, out currentY);

            var subTitleRect = new RectangleF(titleRect.X, currentY, titleRect.Width, 60);
            AddSubTitle(layout, Resources.AiSummaryLayoutSubtitlePlaceholder, subTitleRect, titleThemeColor, out currentY);
        }

        // Content
        currentY += ContentMargin;
        var contentX = textX;
        var contentY = currentY;
        var contentWidth = layout.Size.Width - textX - PlaceholderMargin;
        // The height is the layout height minus currentY, so contentRect.Bottom always equals the
        // layout height.
        var contentHeight = layout.Size.Height - currentY;
        var contentRect = new RectangleF(contentX, contentY, contentWidth, contentHeight);

        quickStyles ??= QuickStyles.Load();

        var bulletPointIndex = 1;
        // A row is added while currentY+60 < layoutHeight-70. On a 540-high layout this means
        // currentY must be below 410. Starting at 75, rows go at 75, 145, 215, 285 and 355, giving
        // 5 bullets, and the closing subtitle lands at 425.
        while ((currentY + (TitleHeight * 1)) < (contentRect.Bottom - TitleHeight - PlaceholderMargin))
        {
            // Bullet shape
            var bullet = ShapeFactory.Create<Placeholder>((Placeholder shape) =>
            {
                shape.Initialize(layout, PlaceholderType.Content);
            });

            bullet.Autofit = Autofit.Resize;
            bullet.ScrollOnOverflow = false;
            bullet.Text = " ";

            // Bullets are numbered from 1 in creation order. The numbered name is their TypeName.
            bullet.TypeName = string.Format(Resources.AiSummaryLayoutBulletPlaceholderFormatString, bulletPointIndex);
            bullet.TextMarginLeft = 0;
            bullet.TextMarginRight = 0;
            bullet.Renderer = ShapeRendererCreator.Create(ShapeRendererCreator.TypeFromShapeRendererType(ShapeRendererType.Oval), [bullet]);
            bullet.Appearance.QuickStyle = quickStyles[QuickStyles.RectFlatAccent1];
            bullet.DefaultHorizontalAlign = HorizontalAlign.Center;
            // Each bullet is a 40×40 oval at the content's left edge.
            bullet.Location = new RectangleF(contentRect.Left, currentY, 40, 40);

            // The font is only lowered to an unscaled 16, never raised.
            var bulletFontSize = FontScaler.GetUnscaledFontSize(16, bullet.Slide.Size, bullet.Slide.Project.UseNewFontScaling);
            if (bullet.GetDefaultFontSize() > bulletFontSize)
            {
                bullet.SetDefaultFontSize(bulletFontSize);
                bullet.Appearance.SetDefaultFontSize(bulletFontSize);
            }
            bullet.SendToBack();

            // AppendText shape
            var appendText = ShapeFactory.Create<Placeholder>((Placeholder shape) =>
            {
                shape.Initialize(layout, PlaceholderType.Body);
            });

            appendText.DefaultForeColor = titleThemeColor;
            appendText.Autofit = Autofit.Shrink;
            // The body text sits 50 to the right of the bullet and is 60 high.
            appendText.Location = new RectangleF(contentRect.Left + 50, currentY, contentRect.Width - 50, 60);
            appendText.SendToBack();

            // A step of 70 leaves 10 between the 60-high rows. After the loop, currentY is where
            // the closing subtitle goes.
            currentY += 70;
            bulletPointIndex++;
        }

        // Closing statement
        AddSubTitle(layout, Resources.AiSummaryLayoutConclusionPlaceholder, new RectangleF(contentRect.Left, currentY, contentRect.Width, TitleHeight), titleThemeColor, out var bottomMost);

        return layout;
    }

    /// <summary>
    /// The out value is the subtitle's bottom, which lets callers stack the next element directly
    /// below it.
    /// </summary>
    private static void AddSubTitle(ILayout layout, string typeName, RectangleF location, ThemeColor titleThemeColor, out float currentY)
    {
        var subTitle = ShapeFactory.Create<Placeholder>((Placeholder shape) =>
        {
            shape.Initialize(layout, PlaceholderType.Subtitle);
        });

        subTitle.Autofit = Autofit.Shrink;
        subTitle.TypeName = typeName;
        subTitle.DefaultHorizontalAlign = HorizontalAlign.Left;
        // Subtitles use a fixed size of 12, whatever the theme.
        subTitle.SetDefaultFontSize(12);
        subTitle.DefaultForeColor = titleThemeColor;
        subTitle.VerticalAlign = VerticalAlign.Top;
        subTitle.Location = location;
        subTitle.SendToBack();

        currentY = subTitle.Bottom;
    }

    private static void AddTitle(ILayout layout, RectangleF location, HorizontalAlign horizontalAlign, out float currentY)
    {
        var title = ShapeFactory.Create<Placeholder>((Placeholder shape) =>
        {
            shape.Initialize(layout, PlaceholderType.Title);
        });

        title.Autofit = Autofit.Shrink;
        title.TypeName = Resources.AiSummaryLayoutTitlePlaceholder;
        title.DefaultHorizontalAlign = horizontalAlign;
        title.DefaultFontStyle = FontStyle.Bold;
        title.Location = location;
        title.SendToBack();

        currentY = title.Bottom;
    }

    private static ILayout CreateCourseCompleteLayout(IMasterSlide masterSlide)
    {
        var layout = AddLayout("Course Summary Complete", masterSlide);

        // Calculate sizes
        var rectangleWidth = layout.Size.Width * RectangleWidthPct;
        var textX = 20f;
        var titleHeight = 60;
        // Centres the title vertically. With a 720×540 layout, y=(540-60)/2=240 and the width is
        // 720-40=680.
        var titleY = (layout.Size.Height - titleHeight) / 2f;
        var titleRect = new RectangleF(textX, titleY, (layout.Size.Width - (textX * 2)), titleHeight);

        var rectangleY = titleRect.Top - RectangleHeight - PlaceholderMargin;
        // Centres the bar horizontally: (720-86.4)/2=316.8, placed at y=240-18=222.
        var rectangleX = (layout.Size.Width - rectangleWidth) / 2;
        var rectangleRect = new RectangleF(rectangleX, rectangleY, rectangleWidth, RectangleHeight);

        // Create slide elements
        var rectangle = ShapeFactory.Create<RectangleShape>((RectangleShape shape) =>
        {
            shape.Initialize(layout);
        });
        rectangle.Location = rectangleRect;
        rectangle.SendToBack();

        // Title
        var currentY = titleRect.Top;
        AddTitle(layout, titleRect, HorizontalAlign.Center, out currentY);

        return layout;
    }

    private static ILayout AddLayout(string name, IMasterSlide masterSlide)
    {
        // The layout joins the master's Layouts before any shapes are created, so later name
        // lookups find it.
        var layout = masterSlide.CreateLayoutInstance();
        layout.Name = name;
        masterSlide.Layouts.Add(layout);
        return layout;
    }

    /// <summary>
    /// The first title color found wins: the master's title, then each layout's title. Otherwise
    /// Dark1 (the text colour) at 100000 is used.
    /// </summary>
    private static ThemeColor GetTitleThemeColor(IMasterSlide masterSlide)
    {
        var color = masterSlide.GetPlaceholder(PlaceholderType.Title)?.DefaultForeColor;
        if (color.HasValue == true)
        {
            return color.Value;
        }

        foreach (var layout in masterSlide.Layouts)
        {
            color = layout.GetPlaceholder(PlaceholderType.Title)?.DefaultForeColor;
            if (color.HasValue == true)
            {
                return color.Value;
            }
        }

        return ThemeColor.FromTheme(ThemeColorType.Dark1, 100000);
    }
}
