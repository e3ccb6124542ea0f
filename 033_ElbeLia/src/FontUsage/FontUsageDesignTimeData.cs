/*
 * Builds fixed sample view models for the font-usage window: five font groups covering a theme
 * heading font, a theme body font, plain shape text, player text and slide notes. Each raw
 * FontUsageFontGroup goes through two FontUsageViewModelBuilder steps, prepare and then create the
 * view model. One DesignTimeFontUsageActions instance is shared by every group. The window model
 * is built once and holds a summary line showing the group count.
 */
using System.Collections.Generic;
using System.Windows;

namespace ElbeLia.FontUsage;

internal static class FontUsageDesignTimeData
{
    /// <summary>
    /// Built once by the property initializer, so every read returns the same view model and the
    /// same groups.
    /// </summary>
    public static FontUsageWindowDesignViewModel Window { get; } = CreateWindow();

    private static FontUsageWindowDesignViewModel CreateWindow()
    {
        var actions = new DesignTimeFontUsageActions();
        // Groups appear in this listed order. Only the Arial group starts expanded.
        var fontGroups = new System.Collections.ObjectModel.ObservableCollection<FontGroupViewModel>
        {
            CreateFontGroup(actions, CreateOpenSansHeadingGroup()),
            CreateFontGroup(actions, CreateArialBodyThemeGroup()),
            CreateFontGroup(actions, CreateArialGroup(), isExpanded: true),
            CreateFontGroup(actions, CreateLatoGroup()),
            CreateFontGroup(actions, CreateZapfinoGroup())
        };

        // Fills the resource format string with the number of groups, which is 5 with the list
        // above.
        return new FontUsageWindowDesignViewModel(
            string.Format(Properties.Resources.FontUsageFontsUsedSummaryFormat, fontGroups.Count),
            fontGroups);
    }

    private static FontGroupViewModel CreateFontGroup(IFontUsageActions actions, FontUsageFontGroup fontGroup, bool isExpanded = false)
    {
        // The view model is built from the prepared result, not from the raw group. Both steps get
        // the same actions object.
        var preparedGroup = FontUsageViewModelBuilder.PrepareFontGroup(actions, fontGroup);
        var viewModel = FontUsageViewModelBuilder.CreateFontGroupViewModel(actions, preparedGroup);

        // IsExpanded is only touched when requested; otherwise the view model keeps its own
        // default.
        if (isExpanded)
        {
            viewModel.IsExpanded = true;
        }

        return viewModel;
    }

    private static FontUsageFontGroup CreateArialGroup()
    {
        // Both usages share the same font and location type and differ only in source text, so
        // they stay separate entries on one slide.
        var shapeUsages = new List<FontUsage>
        {
            new("Arial", FontUsageLocationTypes.Shape, Properties.Resources.FontUsageSourceShapeText),
            new("Arial", FontUsageLocationTypes.Shape, Properties.Resources.FontUsageSourceTableCells)
        };

        var feedbackSlideGroup = new FontUsageSlideGroup("Correct Feedback", shapeUsages);
        // The Arial usages span two scenes: the feedback master with two usages on "Correct
        // Feedback", and Scene 1 with one usage on "Slide 1".
        var feedbackSceneGroup = new FontUsageSceneGroup(Zaldaren.Design.Properties.Resources.FeedbackMaster, [feedbackSlideGroup]);
        var scene1SlideGroup = new FontUsageSlideGroup(
            "Slide 1",
            [new FontUsage("Arial", FontUsageLocationTypes.Shape, Properties.Resources.FontUsageSourceShapeText)]);
        var scene1Group = new FontUsageSceneGroup("Scene 1", [scene1SlideGroup]);

        return new FontUsageFontGroup("Arial", 4, new List<FontUsageSceneGroup> { feedbackSceneGroup, scene1Group });
    }

    private static FontUsageFontGroup CreateArialBodyThemeGroup()
    {
        // The group is keyed by the body-font name that ThemeFontNames derives from "Arial". It is
        // a separate group from the plain "Arial" group built above.
        var fontName = Zaldaren.Windows.Forms.ThemeFontNames.CreateBodyFontName("Arial");
        var bodySlideGroup = new FontUsageSlideGroup(
            Properties.Resources.FontUsageSourceThemeBody,
            new[]
            {
                new FontUsage(fontName, FontUsageLocationTypes.Theme, Properties.Resources.FontUsageSourceThemeBody),
                new FontUsage(fontName, FontUsageLocationTypes.Shape, Properties.Resources.FontUsageSourceShapeText)
            });
        // Theme, player and notes groups use the location type as the scene title and a source
        // text or slide label as the slide title.
        var bodySceneGroup = new FontUsageSceneGroup(FontUsageLocationTypes.Theme, [bodySlideGroup]);

        return new FontUsageFontGroup(fontName, 2, [bodySceneGroup]);
    }

    private static FontUsageFontGroup CreateLatoGroup()
    {
        var menuSlideGroup = new FontUsageSlideGroup(
            Properties.Resources.FontUsageSourcePlayerMenu,
            new[]
            {
                new FontUsage("Lato", FontUsageLocationTypes.Player, Properties.Resources.FontUsageSourcePlayerMenu),
                new FontUsage("Lato", FontUsageLocationTypes.Player, Properties.Resources.FontUsageSourcePlayerCaptions)
            });
        var playerSceneGroup = new FontUsageSceneGroup(FontUsageLocationTypes.Player, [menuSlideGroup]);

        return new FontUsageFontGroup("Lato", 2, [playerSceneGroup]);
    }

    private static FontUsageFontGroup CreateOpenSansHeadingGroup()
    {
        // The heading name is derived from "Open Sans". Its second usage comes from a text style
        // whose source text is the format resource filled with "Heading 1".
        var fontName = Zaldaren.Windows.Forms.ThemeFontNames.CreateHeadingFontName("Open Sans");
        var headingSlideGroup = new FontUsageSlideGroup(
            Properties.Resources.FontUsageSourceThemeHeading,
            new[]
            {
                new FontUsage(fontName, FontUsageLocationTypes.Theme, Properties.Resources.FontUsageSourceThemeHeading),
                new FontUsage(
                    fontName,
                    FontUsageLocationTypes.TextStyle,
                    string.Format(Properties.Resources.FontUsageSourceTextStyleFormat, "Heading 1"))
            });
        var headingSceneGroup = new FontUsageSceneGroup(FontUsageLocationTypes.Theme, [headingSlideGroup]);

        return new FontUsageFontGroup(fontName, 2, [headingSceneGroup]);
    }

    private static FontUsageFontGroup CreateZapfinoGroup()
    {
        // This is the only group with a single usage: a slide-notes entry on "Slide 3" under the
        // Notes scene.
        var notesSlideGroup = new FontUsageSlideGroup(
            "Slide 3",
            [new FontUsage("Zapfino", FontUsageLocationTypes.Notes, Properties.Resources.FontUsageSourceSlideNotes)]);
        var notesSceneGroup = new FontUsageSceneGroup(FontUsageLocationTypes.Notes, [notesSlideGroup]);

        return new FontUsageFontGroup("Zapfino", 1, [notesSceneGroup]);
    }
}
