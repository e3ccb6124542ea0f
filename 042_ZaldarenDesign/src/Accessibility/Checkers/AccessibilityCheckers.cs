/*
 * Defines accessibility rules as checkers, each pairing metadata (a short name from ShortNames
 * plus an issue code) with a predicate that returns true when the given project, scene, slide,
 * shape, text box, marker or 360-degree marker has the issue. The rules are grouped by the kind of
 * item they inspect, and lists such as StandardProjectCheckers bundle the rules meant to run
 * together. Every property and factory builds new checker objects each time it is read. The
 * duplicate-title factories capture a name lookup when they are called, so their predicates answer
 * against that snapshot rather than the live names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Accessibility.Utility;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.BackgroundAudio;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Timeline.Model;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Accessibility.Checkers;

[SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
public static class AccessibilityCheckers
{
    /// <summary>
    /// Each read returns a new provider instance, so callers should not rely on reference equality
    /// between reads.
    /// </summary>
    public static IAccessibilityIssueProvider Empty => new EmptyAccessibilityIssueProvider();

    public static class ProjectCheckers
    {
        /// <summary>
        /// Reports an issue when the player's "settings" control state comes back false.
        /// </summary>
        public static AccessibilityChecker<IProject> DisabledAccessibilityControls => new(
            new AccessibilityIssueMetadata(ShortNames.DisabledAccessibilityControls, IssueCode.A11yIssueDisabledAccessibilityControls),
            project => !project.PlayerData.GetControlState("settings", null, true));

        public static AccessibilityChecker<IProject> DisabledSkipNav => new(
            new AccessibilityIssueMetadata(ShortNames.DisabledSkipNav, IssueCode.A11yIssueDisabledSkipNav),
            project => !project.PlayerData.AccessibilitySettings.SkipNavigation);

        public static AccessibilityChecker<IProject> DisabledPlaybackSpeed => new(
            new AccessibilityIssueMetadata(ShortNames.DisabledPlaybackSpeed, IssueCode.A11yIssueDisabledPlaybackSpeed),
            project => !project.PlayerData.ShowPlaybackSpeedControl);

        public static AccessibilityChecker<IProject> MissingModernText => new(
            new AccessibilityIssueMetadata(ShortNames.MissingModernText, IssueCode.A11yIssueMissingModernText),
            project => !project.UseNewAutofitDefaults);

        /// <summary>
        /// Reports an issue if either the phone or the tablet orientation is locked; both must be
        /// Auto to pass.
        /// </summary>
        public static AccessibilityChecker<IProject> RestrictedOrientation => new(
            new AccessibilityIssueMetadata(ShortNames.RestrictedOrientation, IssueCode.A11yIssueRestrictedOrientation),
            project =>
            {
                var browserSettings = project.PlayerData.Browsersettings;
                return browserSettings.ResponsivePhoneOrientation != ResponsivePlayerOrientation.Auto ||
                       browserSettings.ResponsiveTabletOrientation != ResponsivePlayerOrientation.Auto;
            });

        public static AccessibilityChecker<IProject> MissingPlayPause => new(
            new AccessibilityIssueMetadata(ShortNames.MissingPlayPause, IssueCode.A11yIssueMissingPlayPause),
            project => !project.PlayerData.PlayPause);

        /// <summary>
        /// A null BackgroundAudio makes the null-coalesce yield true, so the check returns false
        /// before the null-forgiving access runs. Otherwise one playlist without DipForSlideAudio
        /// is enough to report, and an empty playlist set reports nothing.
        /// </summary>
        public static AccessibilityChecker<IProject> BackgroundAudioVolume => new(
            new AccessibilityIssueMetadata(ShortNames.BackgroundAudioVolume, IssueCode.A11yIssueBackgroundAudioVolume),
            project =>
            {
                var audio = project.BackgroundAudio;
                return !(audio?.NoBackgroundAudio ?? true) && audio!.Playlists.Any(pl => !pl.DipForSlideAudio);
            });

        /// <summary>
        /// Same null and empty-playlist handling as BackgroundAudioVolume, but it tests
        /// PauseForSlideVideo instead.
        /// </summary>
        public static AccessibilityChecker<IProject> BackgroundAudioNotPaused => new(
            new AccessibilityIssueMetadata(ShortNames.BackgroundAudioNotPaused, IssueCode.A11yIssueBackgroundAudioNotPaused),
            project =>
            {
                var audio = project.BackgroundAudio;
                return !(audio?.NoBackgroundAudio ?? true) && audio!.Playlists.Any(pl => !pl.PauseForSlideVideo);
            });

        /// <summary>
        /// Holds six project rules; the two background audio rules are kept in a separate list so
        /// they can be run on their own.
        /// </summary>
        public static IEnumerable<AccessibilityChecker<IProject>> StandardProjectCheckers => new[]
        {
            DisabledAccessibilityControls,
            DisabledSkipNav,
            DisabledPlaybackSpeed,
            MissingModernText,
            RestrictedOrientation,
            MissingPlayPause,
        };

        public static IEnumerable<AccessibilityChecker<IProject>> BackgroundAudioProjectCheckers => new[]
        {
            BackgroundAudioVolume,
            BackgroundAudioNotPaused,
        };

        /// <summary>
        /// The lookup is built once from the project's named scenes that have a table-of-contents
        /// entry, and the predicate reuses that snapshot. For example, entries named Intro, Intro
        /// and Quiz give Intro a count of 2, so both Intro scenes are flagged and Quiz is not. A
        /// scene that is unnamed or has no entry is never flagged, even when its name matches. A
        /// name missing from the lookup yields an empty sequence with a count of 0.
        /// </summary>
        public static AccessibilityChecker<IScene> GetDuplicateSceneChecker(IProject project)
        {
            var duplicateScenes = project.Scenes
                .Where(sc => !sc.NameIsEmpty && sc.Project?.TableOfContents?.GetEntry(sc) != null)
                .ToLookup(sc => sc.Name);
            return new(new(ShortNames.DuplicateSceneTitle, IssueCode.A11yIssueDuplicateSceneTitle),
                scene => !scene.NameIsEmpty && (scene.Project?.TableOfContents?.GetEntry(scene) is not null) && duplicateScenes[scene.Name].Count() > 1);
        }
    }

    public static class SceneCheckers
    {
        /// <summary>
        /// Only scenes that appear in the table of contents are reported, whether their name is
        /// empty or whitespace.
        /// </summary>
        public static AccessibilityChecker<IScene> DefaultSceneTitle => new(
            new AccessibilityIssueMetadata(ShortNames.DefaultSceneTitle, IssueCode.A11yIssueDefaultSceneTitle),
            scene => (scene.NameIsEmpty || string.IsNullOrWhiteSpace(scene.Name)) && scene.Project?.TableOfContents?.GetEntry(scene) is not null);

        /// <summary>
        /// Works like the scene version but only among the slides of the given scene, so equal
        /// titles in different scenes are not reported.
        /// </summary>
        public static AccessibilityChecker<ISlide> GetDuplicateSlideTitleChecker(IScene scene)
        {
            var duplicateSlides = scene.Slides
                .Where(s => !s.NameIsEmpty && s.Project?.TableOfContents?.GetEntry(s) != null)
                .ToLookup(s => s.Name);
            return new(new(ShortNames.DuplicateSlideTitle, IssueCode.A11yIssueDuplicateSlideTitle),
                slide => !slide.NameIsEmpty && (slide.Project?.TableOfContents?.GetEntry(slide) is not null) && duplicateSlides[slide.Name].Count() > 1);
        }

        public static IEnumerable<AccessibilityChecker<IScene>> StandardSceneCheckers => new[]
        {
            DefaultSceneTitle,
        };
    }

    public static class SlideCheckers
    {
        /// <summary>
        /// Unlike the scene rule, this one uses NameIsDefault, so a slide that still has its
        /// default title is reported as well as one with a blank name.
        /// </summary>
        public static AccessibilityChecker<ISlide> DefaultSlideTitle => new(
            new AccessibilityIssueMetadata(ShortNames.DefaultSlideTitle, IssueCode.A11yIssueDefaultSlideTitle),
            slide => (slide.NameIsDefault || string.IsNullOrWhiteSpace(slide.Name)) && slide.Project?.TableOfContents?.GetEntry(slide) is not null);

        /// <summary>
        /// Text boxes from the slide, its layout and its master are pooled, so text on a layout or
        /// master can satisfy the rule for the slide. The issue is reported only when visible,
        /// non-placeholder text exists and not one of those boxes uses valid style keys
        /// exclusively.
        /// </summary>
        public static AccessibilityChecker<ISlide> MissingTextStyles => new(
            new AccessibilityIssueMetadata(ShortNames.MissingTextStyles, IssueCode.A11yIssueMissingTextStyles),
            slide =>
            {
                // 1) Ignore master/theme slides—only check regular slides
                if (slide is IBaseLayout) return false;

                // 2) Gather all shapes, then filter down to TextBoxBase instances
                var allTextBoxes = slide.Shapes
                    .Concat(slide.Layout?.Shapes ?? Enumerable.Empty<IShape>())
                    .Concat(slide.MasterSlide?.Shapes ?? Enumerable.Empty<IShape>())
                    .OfType<ITextBoxBase>()
                    .Where(s => s is not IPlaceholder) // Skip placeholders
                    .Cast<TextBoxBase>()
                    .Where(tb => !string.IsNullOrEmpty(tb.PlainText))
                    .ToList();

                // 3) If there are no visible text boxes at all, nothing to check
                if (!allTextBoxes.Any()) return false;

                // 4) Pick valid style levels for that template mode
                var validLevels = WhichTextStyles.TextStyleLevelsForTemplateMode(
                    slide.ThemeHasAccessibility ? TemplateMode.Standard : TemplateMode.Legacy
                );

                // 5) Collect all valid keys in the slide's container
                var validStyleKeys = slide
                    .TextStyleManager
                    .TextStyleFactory
                    .TextStyleCollectionRef
                    .Container
                    .TextStyles
                    .Where(ts => validLevels.Contains(ts.Level))
                    .Select(ts => ts.UniqueKey)
                    .ToList();

                // 6) Check whether a shape's content uses only valid style keys.
                bool hasValidStyles = allTextBoxes.Any(s =>
                {
                    // The serialized text state is parsed here to supply the style data, while
                    // PlainText above only decides visibility.
                    var xDoc = Serializer.LoadDocument(s.Text);
                    // Each candidate box is parsed on its own, and the Any above stops at the
                    // first box that passes.
                    var content = xDoc.Content;
                    if (content is null)
                        return false; // Shape has no content? That counts as a missing-style scenario.

                    // Each block contributes its own style key plus one key per span. For example,
                    // a block keyed K1 with spans keyed K1 and K2 passes only if both K1 and K2
                    // belong to the levels allowed for the slide's template mode. A single
                    // disallowed key fails the whole box.
                    bool shapeStylesValid = content.Blocks
                        .Select(b => new { BlockStyle = b.Style.TextStyle, SpanStyles = b.Spans.Select(s => s.Style.TextStyle) })
                        .SelectMany(b => Enumerable.Empty<ITextStyleRef>().Append(b.BlockStyle).Concat(b.SpanStyles))
                        .Select(s => s?.UniqueKey)
                        .All(k => validStyleKeys.Contains(k));

                    return shapeStylesValid;
                });

                // 7) Report an issue when no shape uses only valid styles
                return !hasValidStyles;
            }
        );

        public static IEnumerable<AccessibilityChecker<ISlide>> StandardSlideCheckers => new[]
        {
            DefaultSlideTitle,
        };
    }

    public static class ShapeCheckers
    {
        /// <summary>
        /// The comparison uses &gt;=, so 149 characters pass and exactly 150 are already reported.
        /// </summary>
        public const int AltTextMaxSuggestedLength = 150;
        private const float MinimumSuggestedFontSize = 12;

        /// <summary>
        /// A null alt text counts as length 0, and shapes that ShapeIsAccessible rejects are never
        /// reported.
        /// </summary>
        public static AccessibilityChecker<IShape> AltTextTooLong => new(
            new AccessibilityIssueMetadata(ShortNames.AltTextTooLong, IssueCode.A11yIssueAltTextTooLong),
            shape => ShapeIsAccessible(shape) && (shape.AltText?.Length ?? 0) >= AltTextMaxSuggestedLength);

        public static AccessibilityChecker<IShape> MissingCustomAltText => new(
            new AccessibilityIssueMetadata(ShortNames.MissingCustomAltText, IssueCode.A11yIssueMissingCustomAltText),
            IsMissingCustomAltText);

        /// <summary>
        /// Absolute values are compared, so a negative width or height is measured by its size.
        /// Both sides must reach 24 to pass: a 30 by 20 shape with an enabled OnClick trigger is
        /// reported, while a 10 by 10 shape whose triggers are all disabled is not.
        /// </summary>
        public static AccessibilityChecker<IShape> TargetSize => new(
            new AccessibilityIssueMetadata(ShortNames.TargetSize, IssueCode.A11yIssueTargetSize),
            shape => !(Math.Abs(shape.Width) >= 24 &&
                       Math.Abs(shape.Height) >= 24) && HasInteractiveTriggers(shape));

        /// <summary>
        /// The predicate reports every item it is run on, so this checker adds no condition beyond
        /// the metadata it carries.
        /// </summary>
        public static AccessibilityChecker<IShape> InteractionNotAccessible => new(
            new AccessibilityIssueMetadata(ShortNames.InteractionNotAccessible, IssueCode.A11yIssueInteractionNotAccessible),
            _ => true);

        /// <summary>
        /// Reports when the second element of the tuple returned for the display language is false;
        /// the first element is not inspected.
        /// </summary>
        public static AccessibilityChecker<TShape> GetMissingCaptions<TShape>()
            where TShape : IClosedCaptionedMedia<TShape>
        {
            return new(new(ShortNames.MissingCaptions, IssueCode.A11yIssueMissingCaptions),
                media => !media.GetClosedCaptionsAssetForDisplayLanguage().Item2);
        }

        /// <summary>
        /// Only AI-generated captions can trigger this; a missing caption asset, or generation data
        /// of another type, yields no issue.
        /// </summary>
        public static AccessibilityChecker<TShape> GetCaptionsNeedApproval<TShape>()
            where TShape : IClosedCaptionedMedia<TShape>
        {
            return new(new(ShortNames.CaptionsNeedApproval, IssueCode.A11yIssueCaptionsNeedApproval),
                media => media.GetClosedCaptionsAssetForDisplayLanguage().Item1?.GenerationData is AiCaptionsGenerationData generation && generation.NeedsApproval);
        }

        /// <summary>
        /// Web objects are excluded, and only the Automatically play mode is reported.
        /// </summary>
        public static AccessibilityChecker<IVideoShape> VideoSetToAutoplay => new(
            new AccessibilityIssueMetadata(ShortNames.VideoSetToAutoplay, IssueCode.A11yIssueVideoSetToAutoplay),
            video => !video.IsWebObject && video.Play == PlayMovie.Automatically);

        /// <summary>
        /// Loads the text box into a text editor, flattens its full state, and reports when any
        /// non-blank span's scaled font size falls below 12.
        /// </summary>
        public static AccessibilityChecker<TextBoxBase> MinimumFontSize => new(
            new(ShortNames.MinimumFontSize, IssueCode.A11yIssueMinimumFontSize),
            textBox =>
            {
                // With no current project the lifted comparison of null with 1 is false, so the
                // check still runs; it is skipped only when a current project's default theme has
                // no master slides.
                if (ProjectProvider.Current?.DefaultTheme.MasterSlides.Count < 1)
                    return false;

                // Any exception while loading or parsing the text makes the rule report no issue
                // rather than fail the whole check.
                try
                {
                    var htmlTextBoxState = textBox.Text;
                    if (string.IsNullOrEmpty(htmlTextBoxState))
                        return false;

                    // The using declaration disposes the editor when the lambda returns, on both
                    // the normal path and the exception path.
                    using var textEditor = new TextEditor(new TextBaseFormat(
                        textBox,
                        textBox.DrawingTheme,
                        textBox.GetDefaultFontName(),
                        false,
                        1));

                    textEditor.LoadRtfOrState(htmlTextBoxState, new TextStyleFactory(textBox.Slide), textBox.ThemeTextStyleFactory);

                    // The box's scale factor is applied to the editor document before its state is
                    // flattened.
                    textEditor.Control.Document.Scale = textBox.DocumentScaleFactor;

                    var doc = Serializer.LoadDocument(textEditor.Control.Document.FlattenState(FlattenStateOptions.All, new TextStyleFactory(textBox.Slide), true));
                    // A null document, content or block list leads to false through the final
                    // null-coalesce.
                    return doc?.Content?.Blocks?.Any(block => block.Spans.Any(span =>
                    {
                        // Spans with only whitespace are skipped, so a small font on blank text is
                        // not reported.
                        if (string.IsNullOrWhiteSpace(span.Text.Trim()))
                            return false;

                        float? scaledFontSize(float? fontSize)
                        {
                            // A span with no explicit font size maps to null, and null < 12 is
                            // false, so such spans are never reported.
                            if (fontSize is not { } size) return null;
                            // The size is multiplied by the document scale for the root slide
                            // size, with FontRelativeSize used when the slide or root slide is
                            // missing, and then rounded. Because the test is strictly less than, a
                            // rounded result of 12 passes while 11.5 is reported.
                            return FloatingPointHelper.RoundToNearestHalf(size * FontScaler.DocumentScale(textBox.Slide?.RootSlide?.Size ?? FontScaler.FontRelativeSize,
                                ProjectProvider.Current?.UseNewFontScaling ?? false));
                        }

                        return scaledFontSize(span.Style.FontSize) < MinimumSuggestedFontSize;
                    })) ?? false;
                }
                catch (Exception)
                {
                    return false;
                }
            });

        /// <summary>
        /// Only the Swirl and Pulse animations are reported; every other value passes.
        /// </summary>
        public static AccessibilityChecker<IMarkerShape> MarkerAnimations => new(
            new(ShortNames.MarkerAnimations, IssueCode.A11yIssueMarkerAnimations),
            marker =>
            {
                var animation = marker.MarkerAnimation;
                return animation is MarkerAnimation.Swirl or MarkerAnimation.Pulse;
            });

        /// <summary>
        /// Web objects are excluded, so only regular videos with hidden controls are reported.
        /// </summary>
        public static AccessibilityChecker<IVideoShape> DisabledVideoControlBar => new(
            new(ShortNames.DisabledVideoControlBar, IssueCode.A11yIssueDisabledVideoControlBar),
            video => !video.IsWebObject && !video.ShowControls);

        /// <summary>
        /// Uses the video asset's alt text when the marker has video, otherwise the image asset's.
        /// A null text gives a null length, and null &gt;= 150 is false, so no issue is reported.
        /// </summary>
        public static AccessibilityChecker<IThreeSixtyDegreeMediaMarker> ThreeSixtyMediaMarkerAltTextTooLong => new(
            new(ShortNames.AltTextTooLong, IssueCode.A11yIssueAltTextTooLong),
            marker => (marker.HasVideo ? marker.VideoAsset?.AltText : marker.ImageAsset?.AltText)?.Length >= AltTextMaxSuggestedLength);

        /// <summary>
        /// Only an empty or missing alt text is reported; unlike the shape rule, text equal to an
        /// asset or shape name is not compared.
        /// </summary>
        public static AccessibilityChecker<IThreeSixtyDegreeMediaMarker> ThreeSixtyMediaMarkerMissingCustomAltText => new(
            new(ShortNames.MissingCustomAltText, IssueCode.A11yIssueMissingCustomAltText),
            marker => string.IsNullOrEmpty(marker.HasVideo ? marker.VideoAsset?.AltText : marker.ImageAsset?.AltText));

        /// <summary>
        /// An empty caption Guid on a present audio or video track is treated as missing captions;
        /// a track the marker lacks is ignored.
        /// </summary>
        public static AccessibilityChecker<IThreeSixtyDegreeMediaMarker> ThreeSixtyMediaMarkerMissingCaptions => new(
            new(ShortNames.MissingCaptions, IssueCode.A11yIssueMissingCaptions),
            marker => (marker.HasAudio && marker.AudioClosedCaptionsGuid == Guid.Empty) ||
                      (marker.HasVideo && marker.VideoClosedCaptionsGuid == Guid.Empty));

        /// <summary> Check if any of a 360 marker's asset's closed captions NeedsApproval </summary>
        public static AccessibilityChecker<IThreeSixtyDegreeMediaMarker> ThreeSixtyMediaMarkerCaptionsNeedApproval => new(
            new(ShortNames.CaptionsNeedApproval, IssueCode.A11yIssueCaptionsNeedApproval), marker =>
            {
                // AudioAsset is dereferenced without a null check, so HasAudio being true requires
                // an AudioAsset to be set; the nested Asset and caption lookups may be null and
                // then give false.
                if (marker.HasAudio && marker.AudioAsset.Asset?.ClosedCaptionsAsset?.GenerationData is AiCaptionsGenerationData { NeedsApproval: true }) return true;
                // Same rule for the video track, with VideoAsset required whenever HasVideo is
                // true.
                if (marker.HasVideo && marker.VideoAsset.Asset?.ClosedCaptionsAsset?.GenerationData is AiCaptionsGenerationData { NeedsApproval: true }) return true;
                return false;
            });

        public static IEnumerable<AccessibilityChecker<IShape>> StandardShapeCheckers => new[]
        {
            AltTextTooLong,
            MissingCustomAltText,
        };

        public static IEnumerable<AccessibilityChecker<IThreeSixtyDegreeMediaMarker>> AltTextThreeSixtyMediaMarkerCheckers => new[]
        {
            ThreeSixtyMediaMarkerAltTextTooLong,
            ThreeSixtyMediaMarkerMissingCustomAltText,
        };

        /// <summary>
        /// The feature flag is read each time the method is called, so the approval checker appears
        /// only when the assistant subscription is available at that moment.
        /// </summary>
        public static IEnumerable<AccessibilityChecker<TShape>> GetStandardCaptionShapeCheckers<TShape>() where TShape : IClosedCaptionedMedia<TShape>
        {
            var checkers = new List<AccessibilityChecker<TShape>>
            {
                GetMissingCaptions<TShape>(),
            };
            if (Features.AiAssistantSubscription.IsAvailable())
            {
                checkers.Add(GetCaptionsNeedApproval<TShape>());
            }
            return checkers;
        }

        public static IEnumerable<AccessibilityChecker<IVideoShape>> StandardVideoCheckers => new[]
        {
            VideoSetToAutoplay,
            DisabledVideoControlBar,
        };

        public static IEnumerable<AccessibilityChecker<TextBoxBase>> StandardTextBoxCheckers => new[]
        {
            MinimumFontSize,
        };

        public static IEnumerable<AccessibilityChecker<IMarkerShape>> StandardMarkerCheckers => new[]
        {
            MarkerAnimations,
        };

        /// <summary>
        /// Only the four pointer event types count, and a shape qualifies when at least one
        /// matching trigger is enabled.
        /// </summary>
        public static bool HasInteractiveTriggers(IShape shape) => shape.Triggers
            .GetTriggersByEventType("OnClick", "OnDoubleClick", "OnRightClick", "OnMouseHover")
            .Any(t => t.Data.Enabled);

        /// <summary>
        /// The name and alt-text tests are combined with two further conditions. A shape that
        /// ShapeIsAccessible rejects is never reported, and neither is a text box with non-empty
        /// plain text.
        /// </summary>
        private static bool IsMissingCustomAltText(IShape shape)
        {
            string? assetName = (shape as IAccessibleShape)?.NameForAltText;
            return ((string.IsNullOrEmpty(assetName) || assetName == shape.Asset?.DisplayName || assetName == shape.Name) &&
                    string.IsNullOrEmpty(shape.AltText) || shape.AltText == shape.Asset?.DisplayName || shape.AltText == shape.Name) &&
                   ShapeIsAccessible(shape) &&
                   string.IsNullOrEmpty((shape as TextBoxBase)?.PlainText);
        }

        /// <summary>
        /// For an ordinary shape, or when the slide is not an IShapeState, the shape's own
        /// IsAccessible flag decides. For a state shape, both the state and its owning shape must
        /// be accessible, and a missing owning shape counts as not accessible.
        /// </summary>
        private static bool ShapeIsAccessible(IShape shape)
        {
            if (!shape.IsStateShape || shape.Slide is not IShapeState stateShape) return shape.IsAccessible;
            return shape.IsAccessible && (stateShape.Shape?.IsAccessible ?? false);
        }
    }

    /// <summary>
    /// Each constant is the short name placed in AccessibilityIssueMetadata next to the matching
    /// IssueCode, and several checkers share one, such as the shape and 360-degree alt-text rules.
    /// </summary>
    public static class ShortNames
    {
        public const string DisabledAccessibilityControls = "disabled-accessibility-controls";
        public const string DisabledSkipNav = "disabled-skip-nav";
        public const string DisabledPlaybackSpeed = "disabled-playback-speed";

        public const string DefaultSceneTitle = "default-scene-title";
        public const string DefaultSlideTitle = "default-slide-title";

        public const string AltTextTooLong = "alt-text-too-long";
        public const string InteractionNotAccessible = "interaction-not-accessible";
        public const string MissingCaptions = "missing-captions";
        public const string CaptionsNeedApproval = "captions-need-approval";
        public const string VideoSetToAutoplay = "video-set-to-autoplay";
        public const string MinimumFontSize = "minimum-font-size";
        public const string MissingTextStyles = "missing-text-styles";
        public const string MissingModernText = "missing-modern-text";
        public const string RestrictedOrientation = "restricted-orientation";
        public const string MissingPlayPause = "missing-play-pause";
        public const string MissingCustomAltText = "missing-custome-alt-text";
        public const string DuplicateSceneTitle = "duplicate-scene-title";
        public const string DuplicateSlideTitle = "duplicate-slide-title";
        public const string BackgroundAudio = "background-audio";
        public const string TargetSize = "target-size";
        public const string BackgroundAudioVolume = "background-audio-volume";
        public const string BackgroundAudioNotPaused = "background-audio-not-paused";
        public const string MarkerAnimations = "marker-animations";
        public const string DisabledVideoControlBar = "disabled-video-control-bar";
        public const string SlideAdvancesAutomatically = "slide-advances-automatically";
    }
}
