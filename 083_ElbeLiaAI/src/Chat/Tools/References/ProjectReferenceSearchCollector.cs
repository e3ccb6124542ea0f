/*
 * Flattens a scene or a slide base into search candidates. Each candidate pairs a requested field
 * and the text to match with a ProjectReference that says where to navigate. CollectSlideBase
 * builds the location once and reuses it for every candidate. It adds the slide's name and notes,
 * then the slide's triggers, then walks each top-level shape and its group descendants, adding
 * name, text, alt text and trigger candidates. One set of seen (trigger, owner) pairs is shared
 * across a single CollectSlideBase call. JoinSlideText and FormatPlace turn collected results into
 * display strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Model;
using Zaldaren.Player;
using ElbeLia.AI.Chat.Tools.References.Args;
using ElbeLia.AI.Chat.Tools.Triggers;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Properties = ElbeLia.AI.Properties;
using DesignProperties = Zaldaren.Design.Properties;

namespace ElbeLia.AI.Chat.Tools.References;

internal static class ProjectReferenceSearchCollector
{
    /// <summary>
    /// The order here sets the order of JoinSlideText's output, and only these three fields are
    /// joined.
    /// </summary>
    public static readonly IReadOnlyList<FindReferencesField> SlideTextFields =
    [
        FindReferencesField.Names,
        FindReferencesField.Text,
        FindReferencesField.Notes
    ];

    public static IReadOnlyList<ProjectReferenceSearchCandidate> CollectScene(
        IScene? scene,
        ILanguage language,
        IReadOnlyCollection<FindReferencesField> fields)
    {
        // Player slide banks, and requests without Names, yield nothing, because a scene
        // contributes only its name.
        if (scene is null || scene is IPlayerSlideBank || !fields.Contains(FindReferencesField.Names))
        {
            return [];
        }

        ProjectReferenceLocation location = ProjectReferenceLocationBuilder.ForScene(scene, language);
        return
        [
            new ProjectReferenceSearchCandidate
            {
                Field = FindReferencesField.Names,
                Text = scene.GetNameForLanguage(language),
                Reference = new ProjectReference
                {
                    ShortTitle = Properties.Resources.FindReferencesSceneNameTitle,
                    EntryKind = ProjectReferenceEntryKind.Location,
                    Location = location,
                    NavigationKind = ProjectReferenceNavigationTargetKind.Scene,
                    NavigationTargetId = scene.Guid
                }
            }
        ];
    }

    /// <summary>
    /// The caller supplies getPlainText to turn notes markup into searchable text. Candidates are
    /// added even when their text is null or empty; no filtering happens here.
    /// </summary>
    public static IReadOnlyList<ProjectReferenceSearchCandidate> CollectSlideBase(
        ISlideBase slideBase,
        ILanguage language,
        IReadOnlyCollection<FindReferencesField> fields,
        Func<string?, string> getPlainText)
    {
        ProjectReferenceLocation? location = ProjectReferenceLocationBuilder.TryBuild(slideBase, language);
        // When no location can be built for this slide base, it produces no candidates at all,
        // including shape and trigger candidates.
        if (location is null)
        {
            return [];
        }

        List<ProjectReferenceSearchCandidate> candidates = [];
        if (fields.Contains(FindReferencesField.Names))
        {
            candidates.Add(CreateLocationCandidate(
                FindReferencesField.Names,
                GetSlideBaseName(slideBase, language),
                GetNameTitle(slideBase),
                slideBase,
                location));
        }

        // Only real slides have notes. Their candidate navigates to SlideNotes instead of the
        // default SlideBase target.
        if (fields.Contains(FindReferencesField.Notes) && slideBase is ISlide slide)
        {
            candidates.Add(CreateLocationCandidate(
                FindReferencesField.Notes,
                GetNotesText(slide, language, getPlainText),
                Properties.Resources.FindReferencesSlideNotesTitle,
                slideBase,
                location,
                ProjectReferenceNavigationTargetKind.SlideNotes));
        }

        // Shared by the slide's own triggers and every shape's triggers. The key includes the
        // owner, so a trigger is listed once per owner but still appears under each distinct
        // owner.
        HashSet<(Guid TriggerId, Guid OwnerId)> seenTriggers = [];
        if (fields.Contains(FindReferencesField.Triggers))
        {
            AddTriggerCandidates(candidates, slideBase.Triggers, slideBase.Guid, location, seenTriggers);
        }

        // Only top-level shapes start the walk, and ExpandGroup adds their descendants. Every
        // candidate from a group's members navigates to the outermost group.
        foreach (IShape topShape in GetTopLevelShapes(slideBase))
        {
            foreach (IShape shape in ExpandGroup(topShape))
            {
                AddShapeCandidates(candidates, shape, topShape, language, fields, location);
                if (fields.Contains(FindReferencesField.Triggers))
                {
                    AddTriggerCandidates(candidates, shape.Triggers, shape.Guid, location, seenTriggers);
                }
            }
        }

        return candidates;
    }

    /// <summary>
    /// Candidates are taken field by field in SlideTextFields order, blank texts are dropped and
    /// exact duplicates removed. For example, Names "Intro", Text "Intro" and Notes "Hi" give
    /// "Intro\nHi".
    /// </summary>
    public static string JoinSlideText(IReadOnlyCollection<ProjectReferenceSearchCandidate> slideCandidates)
    {
        IEnumerable<string> texts = SlideTextFields
            .SelectMany(field => slideCandidates.Where(candidate => candidate.Field == field))
            .Select(candidate => candidate.Text)
            .Where(text => !string.IsNullOrWhiteSpace(text))
            .Distinct(StringComparer.Ordinal);
        return string.Join("\n", texts);
    }

    /// <summary>
    /// Null location gives null. Empty parts are skipped: scene "Main", slide "Start", no layer
    /// gives "Main &gt; Start". All parts empty gives an empty string.
    /// </summary>
    public static string? FormatPlace(ProjectReferenceLocation? location)
    {
        if (location is null)
        {
            return null;
        }

        IEnumerable<string> parts = new[]
            {
                location.SceneName,
                location.SlideName,
                location.LayerName
            }
            .Where(part => !string.IsNullOrEmpty(part))
            .Cast<string>();
        return string.Join(" > ", parts);
    }

    /// <summary>
    /// Navigation always targets the slide base's Guid. Only the kind varies, defaulting to
    /// SlideBase.
    /// </summary>
    private static ProjectReferenceSearchCandidate CreateLocationCandidate(
        FindReferencesField field,
        string? text,
        string title,
        ISlideBase slideBase,
        ProjectReferenceLocation location,
        ProjectReferenceNavigationTargetKind navigationKind = ProjectReferenceNavigationTargetKind.SlideBase)
    {
        return new ProjectReferenceSearchCandidate
        {
            Field = field,
            Text = text,
            Reference = new ProjectReference
            {
                ShortTitle = title,
                EntryKind = ProjectReferenceEntryKind.Location,
                Location = location,
                NavigationKind = navigationKind,
                NavigationTargetId = slideBase.Guid
            }
        };
    }

    private static IEnumerable<IShape> GetTopLevelShapes(ISlideBase slideBase)
    {
        // A null shape list counts as empty. Shapes parented by a group are left out here because
        // ExpandGroup yields them, which keeps them from being reported twice.
        return (slideBase.Shapes ?? Enumerable.Empty<IShape>()).Where(shape => shape.Parent is not IGroup);
    }

    /// <summary>
    /// Lazily yields the shape itself first, then, only for groups, every child returned by
    /// GetAllChildren(true).
    /// </summary>
    private static IEnumerable<IShape> ExpandGroup(IShape topShape)
    {
        yield return topShape;
        if (topShape is not IGroup group)
        {
            yield break;
        }

        foreach (IShape child in group.GetAllChildren(true))
        {
            yield return child;
        }
    }

    /// <summary>
    /// Visits the shape and its state shapes, skipping state copies. A button is skipped entirely,
    /// including its alt text, unless Buttons is requested. For a button, both name and text go
    /// under the Buttons field. The title comes from the state shape, but navigation targets
    /// topShape.
    /// </summary>
    private static void AddShapeCandidates(
        List<ProjectReferenceSearchCandidate> candidates,
        IShape shape,
        IShape topShape,
        ILanguage language,
        IReadOnlyCollection<FindReferencesField> fields,
        ProjectReferenceLocation location)
    {
        foreach (IShape stateShape in shape.GetShapeWithStateShapes())
        {
            if (IsStateCopy(stateShape))
            {
                continue;
            }

            bool isButton = stateShape is IButtonShape;
            if (isButton && !fields.Contains(FindReferencesField.Buttons))
            {
                continue;
            }

            string title = stateShape.DisplayName;
            FindReferencesField nameField = isButton ? FindReferencesField.Buttons : FindReferencesField.ObjectNames;
            FindReferencesField textField = isButton ? FindReferencesField.Buttons : FindReferencesField.Text;

            if (fields.Contains(nameField))
            {
                candidates.Add(CreateShapeCandidate(nameField, stateShape.Name, DesignProperties.Resources.Name, title, topShape, location));
            }

            if (fields.Contains(textField))
            {
                // Shapes that don't implement ISupportsSearching yield null text, and a candidate
                // is still added.
                string? shapeText = (stateShape as ISupportsSearching)?.SearchStringForLanguage(language);
                candidates.Add(CreateShapeCandidate(textField, shapeText, DesignProperties.Resources.Text, title, topShape, location));
                // Extra candidates for non-default states whose text differs from this shape's
                // text.
                AddStateTextCandidates(candidates, textField, stateShape, shapeText, title, topShape, language, location);
            }

            if (fields.Contains(FindReferencesField.AltText))
            {
                candidates.Add(CreateShapeCandidate(
                    FindReferencesField.AltText,
                    stateShape.GetAltTextForLanguage(language),
                    DesignProperties.Resources.AltText,
                    title,
                    topShape,
                    location));
            }
        }
    }

    private static void AddStateTextCandidates(
        List<ProjectReferenceSearchCandidate> candidates,
        FindReferencesField field,
        IShape shape,
        string? shapeText,
        string title,
        IShape topShape,
        ILanguage language,
        ProjectReferenceLocation location)
    {
        // Shapes without states add nothing. A null States list is also treated as empty.
        if (!shape.HasStates)
        {
            return;
        }

        foreach (IShapeState state in shape.States ?? Enumerable.Empty<IShapeState>())
        {
            IShape? stateShape = state.ShapeOnState;
            // Skips the default state, states with no shape, and states whose shape is this same
            // shape, since that text is already covered.
            if (state.IsDefault || stateShape is null || stateShape == shape)
            {
                continue;
            }

            string? stateText = (stateShape as ISupportsSearching)?.SearchStringForLanguage(language);
            // Empty text, or text identical to the base shape's text, would only repeat an
            // existing candidate.
            if (string.IsNullOrEmpty(stateText) || string.Equals(stateText, shapeText, StringComparison.Ordinal))
            {
                continue;
            }

            // The detail label combines the generic Text label with the state's name, so results
            // show which state holds the text.
            candidates.Add(CreateShapeCandidate(
                field,
                stateText,
                string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.FindReferencesStateTextLabelFormat, DesignProperties.Resources.Text, state.Name),
                title,
                topShape,
                location));
        }
    }

    private static ProjectReferenceSearchCandidate CreateShapeCandidate(
        FindReferencesField field,
        string? text,
        string detailLabel,
        string title,
        IShape topShape,
        ProjectReferenceLocation location)
    {
        return new ProjectReferenceSearchCandidate
        {
            Field = field,
            Text = text,
            DetailLabel = detailLabel,
            Reference = new ProjectReference
            {
                ShortTitle = title,
                EntryKind = ProjectReferenceEntryKind.Shape,
                Location = location,
                NavigationKind = ProjectReferenceNavigationTargetKind.Shape,
                NavigationTargetId = topShape.Guid
            }
        };
    }

    /// <summary>
    /// Null collections and null entries are ignored. A pair already in seenTriggers makes Add
    /// return false and is skipped. Triggers whose short title is empty are dropped. The searched
    /// text is the trigger's description, and the owner is kept as navigation context.
    /// </summary>
    private static void AddTriggerCandidates(
        List<ProjectReferenceSearchCandidate> candidates,
        IEnumerable<Zaldaren.Design.Triggers.ITriggerBase>? triggers,
        Guid ownerId,
        ProjectReferenceLocation location,
        HashSet<(Guid TriggerId, Guid OwnerId)> seenTriggers)
    {
        foreach (Zaldaren.Design.Triggers.ITriggerBase trigger in triggers ?? Enumerable.Empty<Zaldaren.Design.Triggers.ITriggerBase>())
        {
            if (trigger is null || !seenTriggers.Add((trigger.Guid, ownerId)))
            {
                continue;
            }

            string triggerTitle = TriggerDisplayTextFormatter.GetShortTitle(trigger, includeLayerName: true);
            if (string.IsNullOrEmpty(triggerTitle))
            {
                continue;
            }

            candidates.Add(new ProjectReferenceSearchCandidate
            {
                Field = FindReferencesField.Triggers,
                Text = trigger.Description,
                DetailLabel = DesignProperties.Resources.Trigger,
                Reference = new ProjectReference
                {
                    ShortTitle = triggerTitle,
                    LayerScopedShortTitle = trigger.ITrigger is ISubSlide
                        ? TriggerDisplayTextFormatter.GetShortTitle(trigger, includeLayerName: false)
                        : null,
                    EntryKind = ProjectReferenceEntryKind.Trigger,
                    Location = location,
                    NavigationKind = ProjectReferenceNavigationTargetKind.Trigger,
                    NavigationTargetId = trigger.Guid,
                    NavigationContextId = ownerId
                }
            });
        }
    }

    /// <summary>
    /// A shape whose containing slide is a shape state and which is that state's default shape
    /// counts as a state copy, and AddShapeCandidates skips it.
    /// </summary>
    private static bool IsStateCopy(IShape shape)
    {
        return shape.Slide is IShapeState state && state.DefaultShape == shape;
    }

    private static string? GetNotesText(ISlide slide, ILanguage language, Func<string?, string> getPlainText)
    {
        string? notesHtml = slide.GetNoteForLanguage(language);
        // getPlainText is called only for non-empty notes; missing notes give null.
        return string.IsNullOrEmpty(notesHtml) ? null : getPlainText(notesHtml);
    }

    private static string? GetSlideBaseName(ISlideBase slideBase, ILanguage language)
    {
        // The first matching case wins. Layouts use their plain Name, slides use their name for
        // the language, and anything else uses its display name for the language.
        return slideBase switch
        {
            IBaseLayout layout => layout.Name,
            ISlide slide => slide.GetNameForLanguage(language),
            _ => slideBase.DisplayNameForLanguage(language)
        };
    }

    private static string GetNameTitle(ISlideBase slideBase)
    {
        // ISubSlide is tested first, so a layer gets the layer title even if it also matches a
        // later case. Unmatched types fall back to the slide title.
        return slideBase switch
        {
            ISubSlide => Properties.Resources.FindReferencesLayerNameTitle,
            IMasterSlide => Properties.Resources.FindReferencesMasterNameTitle,
            IBaseLayout => Properties.Resources.FindReferencesLayoutNameTitle,
            _ => Properties.Resources.FindReferencesSlideNameTitle
        };
    }
}
