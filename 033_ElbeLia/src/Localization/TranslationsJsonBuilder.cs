/*
 * Builds the human-translation-review payload for one target language: a tree of UI groups that
 * mirrors the course structure, plus one or more translation items per translation unit. Build
 * works out whether the content provider is a project, a scene or a slide, and fetches the units
 * from the item processor. It then builds scene or question-bank groups whose children are slide,
 * master, layout, layer and audio groups, and appends a project-level group. The ids of the first
 * five levels of that tree are collected, and each unit is tagged with the ids it shares with
 * them. A unit with no match is tagged "Unknown" and reported. Items are produced by a
 * format-specific builder, and any failure for one unit is reported through the optional error
 * reporter without stopping the others.
 */
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using ElbeLia.Quiz;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System;
using System.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.Collections;
using Zaldaren;

namespace ElbeLia.Localization
{
    /// <summary>
    /// Holds only the two injected collaborators and no per-call state, so one instance can serve
    /// repeated Build calls. Every use of the error reporter goes through ?., so a null reporter
    /// simply drops the diagnostics.
    /// </summary>
    public class TranslationsJsonBuilder(ITranslationItemProcessor translationItemProcessor, IErrorReporter errorReporter) : ITranslationsJsonBuilder
    {
        /// <summary>
        /// Written into every result as its string form, which Version(1, 0) renders as "1.0".
        /// </summary>
        public static readonly Version ExporterVersion = new Version(1, 0);

        /// <summary>
        /// Convenience overload that uses the publish language from the writer's settings as the
        /// target.
        /// </summary>
        public Zaldaren.Globalization.HumanTranslationReview.Translations? Build(IPlayerWriter writer, IPlayerContentProvider contentProvider)
        {
            return Build(writer, contentProvider, writer.PublishSettings.Language);
        }

        /// <summary>
        /// Returns null when either language is missing, when source and target are equal, or when
        /// the resolved project is not a Story. Otherwise it returns the full payload; per-unit
        /// failures are reported and skipped rather than thrown.
        /// </summary>
        public Zaldaren.Globalization.HumanTranslationReview.Translations? Build(IPlayerWriter writer, IPlayerContentProvider contentProvider, Zaldaren.Translation.ILanguage targetLanguage)
        {
            var sourceLanguage = writer.PublishSettings.PrimaryLanguage;

            // With no distinct target there is nothing to review, so no payload is produced.
            if (targetLanguage == null || sourceLanguage == null || targetLanguage.Equals(sourceLanguage))
            {
                return null;
            }

            // The provider may be a slide, a scene or a project. The scene and project are
            // resolved from whichever of these it is, falling back through the slide's own scene
            // and project.
            Slide? slideToPublish = contentProvider as Slide;
            Zaldaren.Design.IScene? scene = contentProvider as Zaldaren.Design.Scene ?? slideToPublish?.Scene;
            Zaldaren.Design.IProject project = contentProvider as IProject ?? scene?.Project ?? slideToPublish?.Project;

            // A Story is required because question banks come from its QuizManager, and
            // BuildNotesItem casts the project to Story later.
            if (project is not Story story)
            {
                return null;
            }

            // The provider is cast to ITranslationItemsProvider without a check. The list is
            // materialized because it is walked several times: for the project group, the item
            // mapping and the duplicate analysis.
            var translationUnits = translationItemProcessor.ReviewItemsForLanguage(targetLanguage, (ITranslationItemsProvider)contentProvider).ToList();
            // Keyed by bank Guid so slides that draw from a bank can find it in constant time.
            // ToDictionary throws if two banks share a Guid.
            var questionBankDictionary = story.QuizManager.QuestionBanks
                .ToDictionary(questionBank => questionBank.Guid, questionBank => questionBank);

            // Publishing the whole project walks every scene. A scene or slide walks that scene
            // first, then each question bank its question-bank slides reference, once per distinct
            // id, dropping ids that match no bank. Example: slides referencing banks A, A and B
            // give [scene, A, B].
            IEnumerable<IScene> scenesToIterate = scene is null
                ? project.GetAllScenes()
                : scene.Slides
                    .OfType<IQuestionBankSlide>()
                    .Select(qbSlide => qbSlide.QuestionBankID)
                    .Distinct()
                    .Select(qbId => story.QuizManager.QuestionBanks.FirstOrDefault(qb => qb.Guid == qbId))
                    .Where(qbScene => qbScene != null)
                    .Prepend(scene);

            // The list stays mutable because the project group and possibly an "Unknown" group are
            // appended after the scene groups.
            List<TranslationsUiGroup> uiGroups =
            [
                .. scenesToIterate
                    .Where(scene => scene is not IQuestionBankScene || scene.Slides.Any())
                    .Select(scene =>
                    {
                        // Decides the meta type names: "questionBank"/"question" for banks,
                        // "scene"/"slide" otherwise.
                        var isQuestionBank = scene is IQuestionBankScene;

                        TranslationsUiGroup uiGroup = new TranslationsUiGroup
                        {
                            Id = scene.UniqueKey,
                            CanFilter = true,
                            Title = scene.GetNameForLanguage(targetLanguage),
                            Meta = new TranslationMetaData
                            {
                                Type = isQuestionBank ? "questionBank" : "scene",
                                TypeIndex = scene.Index
                            },
                            Children = scene
                            .Slides
                            .Where(s => slideToPublish == null || s == slideToPublish)
                            .Select((Func<Zaldaren.Design.ISlide, TranslationsUiGroup>)(slide => new TranslationsUiGroup(
                                new TranslationsPath
                                {
                                    PlayerObjectType = PlayerObjectType.Slide,
                                    JumpToContextId = slide.UniqueKey,
                                    Id = slide.UniqueKey
                                })
                            {
                                // Each slide group carries a path so the reviewer can jump to that
                                // slide, and its children are the master/layer/audio groups from
                                // BuildSlideUiGroups.
                                Id = slide.UniqueKey,
                                CanFilter = true,
                                Title = slide.GetNameForLanguage(targetLanguage),
                                Children = BuildSlideUiGroups(slide, targetLanguage),
                                Meta = new TranslationMetaData
                                {
                                    Type = isQuestionBank ? "question" : "slide",
                                    TypeIndex = slide.Index,
                                    SlideDraw = slide is IQuestionBankSlide qbSlide &&
                                                questionBankDictionary.TryGetValue(qbSlide.QuestionBankID, out var qb) ? new TranslationMetaData.SlideDrawData
                                    {
                                        QuestionBankId = qb.UniqueKey,
                                        FirstSlideId = qb.Slides.FirstOrDefault()?.UniqueKey
                                    } : null
                                }
                            })).ToList()
                        };
                        // The group is returned unchanged; the collection expression spreads these
                        // scene groups into uiGroups.
                        return uiGroup;
                    })
            ];

            // BuildProjectUiGroup always returns a group, so the project group always follows the
            // scene groups.
            if (BuildProjectUiGroup(translationUnits, targetLanguage) is { } projectGroup)
            {
                // Appended after the scenes so its children ("course", "menu", …) join the id walk
                // below.
                uiGroups.Add(projectGroup);
            }

            // These four locals are written from inside the SelectMany lambda below and read
            // afterwards. They rely on the ToList at the end of that chain to force every unit to
            // be processed first.
            var createUnknownGroup = false;
            List<string> uniqueGroupIds;
            // Collect the paths and types of units that matched no group, for the
            // MissingUiGroupException.
            List<string> pathsWithoutMatchingGroup = [];
            List<string> typesWithoutMatchingGroup = [];

            {
                // Walks the tree one level per call. Levels are: scenes/project, then slides and
                // project children, then master/layer/audio groups, then layouts and layer audio,
                // then layout layers. Ids deeper than these five levels are never collected.
                List<TranslationsUiGroup> uiGroupStartingPoints = SelectChildren(uiGroups);
                List<TranslationsUiGroup> selectedChildrenLevelTwo = SelectChildren(uiGroupStartingPoints);
                List<TranslationsUiGroup> selectedChildrenLevelThree = SelectChildren(selectedChildrenLevelTwo);
                List<TranslationsUiGroup> selectedChildrenLevelFour = SelectChildren(selectedChildrenLevelThree);

                // Distinct is applied because the same master or layout key can appear under many
                // slides.
                uniqueGroupIds = uiGroups
                    .Concat(uiGroupStartingPoints)
                    .Concat(selectedChildrenLevelTwo)
                    .Concat(selectedChildrenLevelThree)
                    .Concat(selectedChildrenLevelFour)
                    .Select(g => g.Id)
                    .Distinct()
                    .ToList();
            }

            // Relies on the current project's player data being the concrete PlayerData and its
            // transcript publisher being a TranscriptPublisher. It is fetched once and shared by
            // every notes item.
            var transcriptionPublisher = (TranscriptPublisher)((PlayerData)ProjectProvider.Current.PlayerData).GetTranscriptPublisher(writer);

            // Produces zero or more items per unit, so caption units can fan out into one item per
            // cue.
            List<TranslationsItemBase> translationsItems = translationUnits
                .SelectMany(unit =>
                {
                    // Intersect keeps the unit's ids that exist in the tree, in tree order without
                    // repeats. Example: GroupIds ["layerY", "slideX", "gone"] with both of the
                    // first two in the tree give ["slideX", "layerY"] if slideX was collected
                    // first.
                    List<string> uiGroupIds = uniqueGroupIds.Intersect(unit.GroupIds).ToList();

                    // A unit with no group would be invisible in the review UI, so it is routed to
                    // a synthetic "Unknown" group and recorded for reporting.
                    if (!uiGroupIds.Any())
                    {
                        uiGroupIds = ["Unknown"];
                        pathsWithoutMatchingGroup.Add(unit.Path.ToString());
                        typesWithoutMatchingGroup.Add(unit.GetType().FullName);
                        createUnknownGroup = true;
                    }

                    try
                    {
                        // The order of the arms matters. Rich text that belongs to a text box is
                        // matched first, with variables and a layout-aware JSON rendering. Other
                        // rich text whose Id ends in "Note" is rendered from the slide transcript,
                        // and the remaining rich text becomes plain JSON. Captions fan out per
                        // cue, and unknown formats yield nothing.
                        return unit.TranslationUnitFormat switch
                        {
                            TranslationUnitFormat.PlainText => [BuildPlainTextTranslationsItem(project, unit, targetLanguage, uiGroupIds)],
                            TranslationUnitFormat.Rtf or TranslationUnitFormat.Document when unit is TextBoxBase textBoxBase =>
                            [
                                BuildJsonItem(project, writer, unit, textBoxBase, targetLanguage, uiGroupIds)
                            ],
                            TranslationUnitFormat.Rtf or TranslationUnitFormat.Document =>
                                unit.Id.EndsWith("Note", StringComparison.Ordinal)
                                    ? [BuildNotesItem(project, unit, transcriptionPublisher, writer, unit.Path.JumpToContextId, sourceLanguage, targetLanguage, uiGroupIds)]
                                    : [BuildJsonItem(unit, targetLanguage, uiGroupIds)],
                            TranslationUnitFormat.Captions => BuildCaptionsItems(project, unit, targetLanguage, uiGroupIds),
                            _ => new List<TranslationsItemBase>()
                        };
                    }
                    catch (Exception e)
                    {
                        // Context is attached to the exception's Data so the silent report
                        // identifies the unit and both cultures.
                        e.Data.Add("TranslationUnitPath", unit.Path.ToString());
                        e.Data.Add("TargetCulture", targetLanguage.Name);
                        e.Data.Add("SourceCulture", sourceLanguage.Name);
                        // Forget() means Build does not wait for the report to be sent.
                        errorReporter?.SendSilentlyAsync(e).Forget();
                        // The failing unit contributes no items while the remaining units are
                        // still processed.
                        return [];
                    }
                })
                .ToList();


            // Reports colliding paths among the input units. The check below looks at the output
            // items, which can differ because caption items get per-cue paths and failed units
            // produce none.
            AnalyzeDuplicates(translationUnits, project);

            // Paths are compared as strings, so two items with equal TranslationsPath text count
            // as duplicates even when they come from different units.
            var duplicatePaths = translationsItems
                .GroupBy(item => item.Path.ToString())
                .Where(group => group.Count() > 1)
                .Select(group => group.Key)
                .ToList();

            if (duplicatePaths.Count > 0)
            {
                // The output is still returned with the duplicates; the exception only carries
                // them to the error reporter.
                var exception = new DuplicateTranslationPathsException(duplicatePaths, project.LocalizationProjectId);

                errorReporter?.SendSilentlyAsync(exception).Forget();
            }

            // The group is added only when at least one item referenced it, and after all scene
            // and project groups.
            if (createUnknownGroup)
            {
                uiGroups.Add(new TranslationsUiGroup
                {
                    Title = "Unknown",
                    Id = "Unknown",
                    CanFilter = true
                });
                errorReporter?.SendSilentlyAsync(new MissingUiGroupException(pathsWithoutMatchingGroup, typesWithoutMatchingGroup, project.LocalizationProjectId)).Forget();
            }

            // Translation memory report ids are keyed by language name; a missing entry becomes an
            // empty list so the result always has a non-null collection.
            if (!project.TranslationMemoryReportIds.TryGetValue(targetLanguage.Name, out var references))
            {
                references = [];
            }

            return new Zaldaren.Globalization.HumanTranslationReview.Translations(
                sourceLanguage,
                targetLanguage,
                translationsItems,
                uiGroups,
                ExporterVersion.ToString(),
                references);
        }

#nullable enable

        #region UI Group Generation

        /// <summary>
        /// Builds the project-level UI group containing menu, glossary, resources, and link groups.
        /// </summary>
        private static TranslationsUiGroup? BuildProjectUiGroup(List<ITranslationTextUnit> translationUnits, Zaldaren.Translation.ILanguage target)
        {
            // The title is the localized project title unit when one exists, else "project". The
            // "course" child is always present; the others are appended in a fixed order only when
            // some unit needs them.
            TranslationsUiGroup uiGroup = new TranslationsUiGroup
            {
                Id = "project",
                Title = translationUnits.FirstOrDefault(unit => unit.Path?.PlayerObjectType == PlayerObjectType.ProjectTitle)?.GetLocalizedTextForLanguage(target) ?? "project",
                CanFilter = true,
                Children =
                [
                    new TranslationsUiGroup
                    {
                        Id = "course",
                        Title = "course".ToTitleCase(" "),
                        CanFilter = true
                    }
                ]
            };

            // Menu items, quiz results messages and results slide assessments all share the menu
            // group.
            if (translationUnits.Any(unit => unit.Path.PlayerObjectType is PlayerObjectType.MenuItem or PlayerObjectType.QuizResultsMessage or PlayerObjectType.ResultsSlideAssessment))
            {
                uiGroup.Children.Add(new TranslationsUiGroup(new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.Menu,
                    JumpToContextId = "menu",
                    Id = "menu"
                })
                {
                    Id = "menu",
                    Title = "menu".ToTitleCase(" "),
                    CanFilter = true
                });
            }

            // The glossary group is appended only when at least one glossary item unit exists.
            if (translationUnits.Any(unit => unit.Path.PlayerObjectType == PlayerObjectType.GlossaryItem))
            {
                uiGroup.Children.Add(new TranslationsUiGroup(new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.Glossary,
                    JumpToContextId = "glossary",
                    Id = "glossary"
                })
                {
                    Id = "glossary",
                    Title = "glossary".ToTitleCase(" "),
                    CanFilter = true
                });
            }

            // Matched either by object type or by a unit already naming "resources" in its
            // GroupIds.
            if (translationUnits.Any(unit => unit.Path.PlayerObjectType == PlayerObjectType.ResourceItem || unit.GroupIds.Contains("resources")))
            {
                uiGroup.Children.Add(new TranslationsUiGroup(new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.Resource,
                    JumpToContextId = "resources",
                    Id = "resources"
                })
                {
                    Id = "resources",
                    Title = "resources".ToTitleCase(" "),
                    CanFilter = true
                });
            }

            // Variable units get their own group, whose jump context id is "variables".
            if (translationUnits.Any(unit => unit.Path.PlayerObjectType == PlayerObjectType.Variable))
            {
                uiGroup.Children.Add(new TranslationsUiGroup(new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.Variable,
                    JumpToContextId = "variables",
                    Id = "variables"
                })
                {
                    Id = "variables",
                    Title = "variables".ToTitleCase(" "),
                    CanFilter = true
                });
            }

            // The id and jump context stay "topBar" while the title is built from "links".
            if (translationUnits.Any(unit => unit.Path.PlayerObjectType == PlayerObjectType.TopBar))
            {
                uiGroup.Children.Add(new TranslationsUiGroup(new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.TopBar,
                    JumpToContextId = "topBar",
                    Id = "topBar"
                })
                {
                    Id = "topBar",
                    Title = "links".ToTitleCase(" "),
                    CanFilter = true
                });
            }

            // Unlike its siblings, this group has no TranslationsPath, so it gives the reviewer no
            // jump target.
            if (translationUnits.Any(unit => unit.GroupIds.Contains("media")))
            {
                uiGroup.Children.Add(new TranslationsUiGroup
                {
                    Id = "media",
                    Title = "media".ToTitleCase(" "),
                    CanFilter = true
                });
            }

            return uiGroup;
        }

        /// <summary>
        /// Builds UI groups for slide-specific content (layers, templates, assets).
        /// </summary>
        private static List<TranslationsUiGroup> BuildSlideUiGroups(ISlide slide, Zaldaren.Translation.ILanguage language)
        {
            // Master, layout and layer groups come first, then audio groups for media placed
            // directly on the slide.
            var groups = BuildUiGroupsForMasterAndLayers(slide, language);
            groups.AddRange(BuildAudioUiGroupsForSlideBase(slide, language));
            return groups;
        }

        /// <summary>
        /// Builds UI groups for audio assets (audio and video content).
        /// </summary>
        private static List<TranslationsUiGroup> BuildAudioUiGroupsForSlideBase(ISlideBase slideBase, Zaldaren.Translation.ILanguage language)
        {
            // Media is gathered through several routes and merged, and Distinct at the end
            // collapses an asset found more than once. The Item2 of
            // GetClosedCaptionsAssetForLanguage is used as a has-captions flag for the language.
            var shapes = slideBase.GetShapes();

            // Captionable audio nested inside shapes counts when it has synthesized text or
            // captions for the language.
            var collectionMediaAssetsWithAnyCaptions = shapes
                .SelectMany<IShape, IClosedCaptionedAudio>(shape => shape.GetCaptionableAudio())
                .Where(audio => audio.CaptionableMediaAsset.Asset != null
                                && (!string.IsNullOrWhiteSpace(audio.CaptionableMediaAsset.Asset.GetSynthesizedTextForLanguage(language))
                                    || audio.GetClosedCaptionsAssetForLanguage(language).Item2))
                .Select(audio => audio.CaptionableMediaAsset.Asset);

            // The same test applied to shapes that are themselves captioned audio.
            var slidesMediaAssetsWithAccessibilityCaptions = shapes
                .OfType<IClosedCaptionedAudio>()
                .Where(audio => audio.CaptionableMediaAsset.Asset != null
                                && (!string.IsNullOrWhiteSpace(audio.CaptionableMediaAsset.Asset.GetSynthesizedTextForLanguage(language))
                                    || audio.GetClosedCaptionsAssetForLanguage(language).Item2))
                .Select(audio => audio.CaptionableMediaAsset.Asset);

            var distinctMediaAssets = collectionMediaAssetsWithAnyCaptions.Concat(slidesMediaAssetsWithAccessibilityCaptions);

            // Video shapes with captions for the language; GetTranslationGroupAsset can return
            // null, and such entries are dropped.
            var videosWithSynthesizedText = shapes
                .OfType<IClosedCaptionedVideo>()
                .Where(video => video.GetClosedCaptionsAssetForLanguage(language).Item2)
                .Select(video => video.GetTranslationGroupAsset())
                .Where(asset => asset != null);

            // Captioned videos found among the captionable audio nested inside shapes.
            var videosInSlideWithCaptions = shapes
                .SelectMany(shape => shape.GetCaptionableAudio())
                .OfType<IClosedCaptionedVideo>()
                .Where(video => video.GetClosedCaptionsAssetForLanguage(language).Item2)
                .Select(video => video.GetTranslationGroupAsset())
                .Where(asset => asset != null);

            // Videos used as markers on the backing slide of 360-degree images, with the same
            // caption test.
            var threeSixtyImagesWithMarkers = shapes
                .OfType<IThreeSixtyDegreeImageShape>()
                .SelectMany(image => image.BackingSlide.FindThreeSixtyDegreeMediaMarkers())
                .OfType<IClosedCaptionedVideo>()
                .Where(video => video.GetClosedCaptionsAssetForLanguage(language).Item2)
                .Select(video => video.GetTranslationGroupAsset())
                .Where(asset => asset != null);

            var combinedMediaAssets = videosWithSynthesizedText
                .Concat(videosInSlideWithCaptions)
                .Concat(threeSixtyImagesWithMarkers);

            // Only when the video-translation feature is available: video assets in use on the
            // slide that have a language variant with a non-empty transcript, even without
            // captions.
            IEnumerable<IVideoAsset> captionlessAssetsWithProcessedTranscript =
                Features.LocalizationVideoTranslation.IsAvailable(false) ?
                    slideBase.Assets.OfType<IVideoAsset>().Where(videoAsset => videoAsset.Consumers.Count > 0
                                                                               && videoAsset.Variants.HasVariantForLanguage(language)
                                                                               && videoAsset.Variants.GetAssetForLanguage(language) is IVideoAsset
                                                                               {
                                                                                   Transcript.Count: > 0
                                                                               })
                    : [];

            // A composite sound is kept when it has synthesized text. Without it, the sound is
            // kept only when its asset for the language is a media asset with captions. The asset
            // taken is the one for a null language, not the target one.
            var allMediaWithSynthesizedAudio = shapes
                .OfType<ICompositeSound>()
                .Where(sound => string.IsNullOrWhiteSpace(sound.GetSynthesizedTextForLanguage(language))
                    ? sound.GetAssetForLanguage(language) is IMediaAsset { HasClosedCaptions: true }
                    : true)
                .Select(sound => sound.GetAssetForLanguage(null))
                .Concat(distinctMediaAssets)
                .Concat(combinedMediaAssets)
                .Concat(captionlessAssetsWithProcessedTranscript);

            // One non-filterable leaf group per asset, keyed by the asset's UniqueKey. The type is
            // "videoGroup" for video assets and "audioGroup" otherwise.
            List<TranslationsUiGroup> uiGroups = allMediaWithSynthesizedAudio
                .Distinct()
                .Select(asset => new TranslationsUiGroup
                {
                    Title = BuildName(asset),
                    Id = asset.UniqueKey,
                    Template = false,
                    CanFilter = false,
                    Children = null,
                    Type = asset is IVideoAsset ? "videoGroup" : "audioGroup"
                })
                .ToList();

            return uiGroups;
        }

        #endregion

        #region UI Group Mapping

        /// <summary>
        /// Starts with the slide's own master group, then folds in each sub-slide. Every layer is
        /// added as a group with its audio. Its layout is then placed under its master's group, and
        /// a new master group is appended when that master is not yet at the top level. Example:
        /// layers A (layout L1, master M) and B (layout L2, master M2) on a slide of L1/M give
        /// [M{L1,…}, A, B, M2{L2}].
        /// </summary>
        private static List<TranslationsUiGroup> BuildUiGroupsForMasterAndLayers(ISlide slide, Zaldaren.Translation.ILanguage language)
        {
            var layersWithMaster = slide.SubSlides.Select(subSlide => subSlide);

            return layersWithMaster.Aggregate(
                new List<TranslationsUiGroup> { MapSlideToSlideMasterUiGroup(slide) },
                (list, layer) =>
                {
                    list.Add(MapLayerToUiGroupWithAudio(layer, language));

                    // Only top-level entries are searched, so the master group must sit directly
                    // in the list.
                    TranslationsUiGroup? masterUiGroup = list.Find(group => group.Id == layer.Layout.MasterSlide.UniqueKey);

                    if (masterUiGroup is not null)
                    {
                        // Prevents listing the same layout twice under one master when several
                        // layers share it.
                        if (masterUiGroup.Children.All(group => group.Id != layer.Layout.UniqueKey))
                        {
                            masterUiGroup.Children.Add(new TranslationsUiGroup
                            {
                                Title = layer.Layout.Name,
                                Id = layer.Layout.UniqueKey,
                                Template = true
                            });
                        }
                    }
                    else
                    {
                        list.Add(MapLayoutToSlideMasterUiGroup(layer.Layout));
                    }

                    return list;
                });
        }

        /// <summary>
        /// Used for template layers under masters and layouts. These have no audio children and
        /// cannot be filtered.
        /// </summary>
        private static TranslationsUiGroup MapLayerToUiGroup(ISubSlide layer, bool isTemplate = false)
        {
            return new TranslationsUiGroup
            {
                Title = layer.Name,
                Id = layer.UniqueKey,
                CanFilter = false,
                Template = isTemplate,
                Meta = new TranslationMetaData
                {
                    Type = "layer",
                    TypeIndex = layer.Index
                }
            };
        }

        /// <summary>
        /// Children are left null rather than empty when no audio is found, so SelectChildren skips
        /// the layer.
        /// </summary>
        private static TranslationsUiGroup MapLayerToUiGroupWithAudio(ISubSlide layer, Zaldaren.Translation.ILanguage language)
        {
            var audioUiGroups = BuildAudioUiGroupsForSlideBase(layer, language);
            return new TranslationsUiGroup
            {
                Title = layer.Name,
                Id = layer.UniqueKey,
                CanFilter = false,
                Template = false,
                Meta = new TranslationMetaData
                {
                    Type = "layer",
                    TypeIndex = layer.Index
                },
                Children = audioUiGroups.Count > 0 ? audioUiGroups : null,
            };
        }

        /// <summary>
        /// The master's children are the slide's layout (with that layout's layers) followed by the
        /// master's own layers, all marked as templates.
        /// </summary>
        private static TranslationsUiGroup MapSlideToSlideMasterUiGroup(ISlide slide)
        {
            return new TranslationsUiGroup
            {
                Title = slide.MasterSlide.Name,
                Id = slide.MasterSlide.UniqueKey,
                Template = true,
                Children =
                [
                    new TranslationsUiGroup
                    {
                        Title = slide.Layout.Name,
                        Id = slide.Layout.UniqueKey,
                        Template = true,
                        Children = [..slide.Layout.SubSlides.Select(layer => MapLayerToUiGroup(layer, isTemplate: true))]
                    },
                    .. slide.MasterSlide.SubSlides.Select(layer => MapLayerToUiGroup(layer, isTemplate: true))
                ]
            };
        }

        /// <summary>
        /// Only the layout is added, without its layers, unlike MapSlideToSlideMasterUiGroup.
        /// </summary>
        private static TranslationsUiGroup MapLayoutToSlideMasterUiGroup(IBaseLayout layout)
        {
            return new TranslationsUiGroup
            {
                Title = layout.MasterSlide.Name,
                Id = layout.MasterSlide.UniqueKey,
                Template = true,
                CanFilter = false,
                Children =
                [
                    new TranslationsUiGroup
                    {
                        Title = layout.Name,
                        Id = layout.UniqueKey,
                        Template = true
                    }
                ]
            };
        }

        /// <summary>
        /// Flattens exactly one level, keeping order and skipping groups whose Children is null.
        /// </summary>
        private static List<TranslationsUiGroup> SelectChildren(IEnumerable<TranslationsUiGroup> groups)
        {
            return groups
                .Where(group => group.Children != null)
                .SelectMany(group => group.Children)
                .ToList();
        }

        #endregion


        #region Translation Item Building

        /// <summary>
        /// Plain rich-text item: both documents are converted to JSON with no text box context and
        /// no live-preview data.
        /// </summary>
        private static TranslationsItem<JObject> BuildJsonItem(
            ITranslationTextUnit unit,
            Zaldaren.Translation.ILanguage target,
            List<string> uiGroupIds)
        {
            var translationsItem = new TranslationsItem<JObject>(unit.Path)
            {
                Source = unit.SourceDocument.GetJsonText(),
                Target = unit.GetLocalizedDocumentForLanguage(target).GetJsonText(),
                UiGroups = uiGroupIds,
                Meta = unit.MetaData,
                SegmentId = unit.Id
            };
            return translationsItem;
        }

        /// <summary>
        /// Secondary paths serve twice: as live-preview targets and as extra UI group ids via their
        /// JumpToContextId. Example: an asset string used on slides S1 and S2 gets groups
        /// [..matched ids, "S1", "S2"].
        /// </summary>
        private static TranslationsItem<string> BuildPlainTextTranslationsItem(
            IProject project,
            ITranslationTextUnit unit,
            Zaldaren.Translation.ILanguage target,
            List<string> uiGroupIds)
        {
            var additionalPaths = GetSecondaryPaths(project, unit).ToList();

            var textResult = new TranslationsItem<string>(unit.Path)
            {
                Source = unit.SourceText,
                Target = unit.GetLocalizedTextForLanguage(target),
                LivePreviewData = additionalPaths.Any()
                    ? new LivePreviewData
                    {
                        SecondaryPaths = additionalPaths
                    }
                    : null,

                UiGroups = [.. uiGroupIds, .. additionalPaths.Select(path => path.JumpToContextId)],
                Meta = unit.MetaData,
                SegmentId = unit.Id
            };

            return textResult;
        }

        /// <summary>
        /// Rendering with the text box and writer lets the JSON reflect that box's formatting.
        /// Variables are read from the localized document, so live preview can resolve references
        /// in the translated text.
        /// </summary>
        private static TranslationsItem<JObject> BuildJsonItem(IProject project, IPlayerWriter writer,
            ITranslationTextUnit unit, TextBoxBase textBoxBase, Zaldaren.Translation.ILanguage target, List<string> uiGroupIds)
        {
            var localizedXmlText = unit.GetLocalizedDocumentForLanguage(target);
            var targetJson = localizedXmlText.GetJsonText(textBoxBase, writer);
            // GetVariables takes its text by value, so the replacements it makes there do not
            // change targetJson, which was already computed.
            var variables = GetVariables(project, textBoxBase, writer, localizedXmlText);

            var translationsItem = new TranslationsItem<JObject>(unit.Path)
            {
                Source = unit.SourceDocument.GetJsonText(textBoxBase, writer),
                Target = targetJson,
                LivePreviewData = variables is not null
                    ? new LivePreviewData
                    {
                        Variables = variables
                    }
                    : null,
                UiGroups = uiGroupIds,
                Meta = unit.MetaData,
                SegmentId = unit.Id
            };

            return translationsItem;
        }

        /// <summary>
        /// Caption styling comes from the project's player closed-caption font, colours and
        /// scaling. Source and target are split into cue blocks and paired by index; when the
        /// counts differ no items are produced and nothing is reported.
        /// </summary>
        private static List<TranslationsItemBase> BuildCaptionsItems(IProject project, ITranslationTextUnit unit,
            Zaldaren.Translation.ILanguage target, List<string> uiGroups)
        {
            List<TranslationsItemBase> items = [];

            BlockStyle defaultCaptionsBlockStyle = new BlockStyle
            {
                BaseSpanStyle = new BaseSpanStyle
                {
                    FontFamily = project.PlayerData.ClosedCaptionsFontName,
                    ForegroundColor = project.PlayerData.ClosedCaptionsForegroundColor,
                    BackgroundColor = project.PlayerData.ClosedCaptionsBackgroundColor,
                    FontSize = project.PlayerData.CaptionFontScalingPercentage
                }
            };

            var captions = ClosedCaptionsXmlHelper.DocumentFromCaptions(unit.SourceDocument).Content.Blocks.ToList();
            var targetCaptions = ClosedCaptionsXmlHelper.DocumentFromCaptions(unit.GetLocalizedDocumentForLanguage(target)).Content.Blocks.ToList();

            if (captions.Count != targetCaptions.Count)
            {
                return items;
            }

            // Each cue gets its own path, with PropertyName set to the index. Example: three cues
            // give "0", "1" and "2", all sharing the unit's Id and jump context.
            for (int i = 0; i < targetCaptions.Count; i++)
            {
                var caption = targetCaptions[i];
                var source = captions[i];

                // The live-preview path is built with the same fields as the item's path below, so
                // preview targets keep the same cue index.
                var captionCueLivePreviewData = GetCaptionCueLivePreviewData(unit, new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.CaptionCue,
                    Id = unit.Path.Id,
                    JumpToContextId = unit.Path.JumpToContextId,
                    PropertyName = i.ToString()
                });

                var translationsItem = new TranslationsItem<JObject>(new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.CaptionCue,
                    Id = unit.Path.Id,
                    JumpToContextId = unit.Path.JumpToContextId,
                    PropertyName = i.ToString()
                })
                {
                    Source = source.GetJsonTextForCaptions(defaultCaptionsBlockStyle),
                    Target = caption.GetJsonTextForCaptions(defaultCaptionsBlockStyle),
                    UiGroups = uiGroups,

                    LivePreviewData = captionCueLivePreviewData,
                    Meta = new TranslationMetaData
                    {
                        Type = "caption",
                        IsAuthored = unit.MetaData?.IsAuthored ?? false,
                        StorylineType = unit.GetType().FullName
                    },
                };

                items.Add(translationsItem);
            }

            return items;
        }

        #endregion

        /// <summary>
        /// Applies only to translatable strings owned by a media asset. Each consuming Shape yields
        /// a path that jumps to that shape's slide parent, uses the shape key as Id and keeps the
        /// cue index. Null is returned when nothing qualifies.
        /// </summary>
        private static LivePreviewData? GetCaptionCueLivePreviewData(ITranslationTextUnit unit, TranslationsPath path)
        {
            if (unit is not TranslatableString translatableString || translatableString.Parent is not IMediaAsset mediaAsset)
            {
                return null;
            }

            List<TranslationsPath> secondaryPaths = [];

            secondaryPaths.AddRange(mediaAsset.Consumers.OfType<Shape>().Select(consumer => new TranslationsPath
            {
                PlayerObjectType = path.PlayerObjectType,
                JumpToContextId = TranslationUnitHelper.GetParentId(consumer.Slide),
                Id = consumer.UniqueKey,
                PropertyName = path.PropertyName
            }));

            if (!secondaryPaths.Any())
            {
                return null;
            }

            return new LivePreviewData
            {
                SecondaryPaths = secondaryPaths
            };
        }

        /// <summary>
        /// slideId is the unit's jump context id. The slide is looked up in the project first, then
        /// in each question bank, and is cast to IPlayerTranscript. Source and target are both
        /// rendered from that transcript in each language, not from the unit's documents.
        /// </summary>
        private static TranslationsItem<JObject> BuildNotesItem(IProject project, ITranslationTextUnit unit,
            TranscriptPublisher transcriptionPublisher, IPlayerWriter writer, string slideId, Zaldaren.Translation.ILanguage source,
            Zaldaren.Translation.ILanguage target, List<string> uiGroupIds)
        {
            var slide = project.GetSlide(slideId)
                        ?? ((Story)project).QuizManager.QuestionBanks.Select(sceneInProject =>
                                sceneInProject.GetSlide(slideId))
                            .FirstOrDefault(slide => slide is not null);

            IPlayerTranscript transcript = (IPlayerTranscript)slide;

            var translationsItem = new TranslationsItem<JObject>(unit.Path)
            {
                Source = PlayerJsonConverter.GetJsonText(transcriptionPublisher, writer, transcript, source),

                Target = PlayerJsonConverter.GetJsonText(transcriptionPublisher, writer, transcript, target),
                UiGroups = uiGroupIds,
                Meta = unit.MetaData,
                SegmentId = unit.Id
            };
            return translationsItem;
        }

        #region Helper Methods

        /// <summary>
        /// Gets secondary paths for special content types (slides, assets).
        /// </summary>
        private static List<TranslationsPath> GetSecondaryPaths(IProject project, ITranslationTextUnit unit)
        {
            List<TranslationsPath> paths = [];

            if(unit.Path.PlayerObjectType is PlayerObjectType.QuizResultsMessage or PlayerObjectType.ResultsSlideAssessment)
            {
                // Use the toc entry of the parent if its name is not overridden
                if (unit is TranslatableString { Parent: ICollectionItem parent }
                    && project.TableOfContents.GetEntry(parent) is { NameOverridden: false } tocEntry)
                {
                    paths.Add(tocEntry.TranslationsPath);
                }
            }

            // Check if it belongs to an Asset
            if (unit.Path.PlayerObjectType == PlayerObjectType.Asset && unit is TranslatableString
                {
                    Parent: IAsset asset
                })
            {
                // Consumers whose ConsumerSlide is not an ISlideBase are ignored. Distinct merges
                // several consumers on the same slide into one path.
                paths.AddRange(asset.Consumers.Where(consumer => consumer.ConsumerSlide is ISlideBase).Select(consumer => (ISlideBase)consumer.ConsumerSlide)
                .Distinct().Select(slide => new TranslationsPath
                    {
                        PlayerObjectType = PlayerObjectType.Asset,
                        JumpToContextId = slide.UniqueKey,
                        Id = unit.Path.Id,
                        PropertyName = unit.Path.PropertyName
                    }));
            }

            return paths;
        }

        /// <summary>
        /// Extracts variables used in text box content.
        /// </summary>
        private static List<VariableInText>? GetVariables(IProject project, TextBoxBase textBoxBase, IPlayerService service, string xmlText)
        {
            var visibleSlideVariables = project.Variables.GetVisibleVariableInfo(textBoxBase.Slide.RootSlide, true);
            var parentId = textBoxBase.GetAbsoluteKey(textBoxBase.Slide);
            Dictionary<string, string> dict = [];

            TextBox.FindAndReplaceVariables(visibleSlideVariables, ref xmlText, service, null, parentId,
                (replacement, match) =>
                {
                    if (!dict.ContainsKey(match.Value))
                    {
                        dict.Add(match.Value, replacement.TrimStart('&').TrimEnd(';'));
                    }
                });

            if (!dict.Keys.Any())
            {
                return null;
            }

            List<VariableInText> variables =
            [
                .. dict.Keys.Select(key => new VariableInText(key, dict[key]))
            ];

            return variables;
        }

        /// <summary>
        /// Analyzes duplicate translation paths and sends diagnostic data to error reporter.
        /// This helps identify code bugs causing path duplication.
        /// </summary>
        private void AnalyzeDuplicates(List<ITranslationTextUnit> translationUnits, IProject project)
        {
            var pathAnalysis = translationUnits
                .Select(unit => new TranslationUnitDebugInfo
                {
                    Path = unit.Path.ToString(),
                    InstanceHashCode = RuntimeHelpers.GetHashCode(unit),
                    TypeName = unit.GetType().FullName,
                    Id = unit.Id,
                    DisplayName = unit.DisplayName
                })
                .ToList();

            var duplicates = pathAnalysis
                .GroupBy(x => x.Path)
                .Where(g => g.Count() > 1)
                .ToList();

            if (!duplicates.Any())
            {
                return;
            }

            var duplicateDetails = new Dictionary<string, object>();
            var duplicateReports = new List<string>();

            foreach (var dupGroup in duplicates)
            {
                var items = dupGroup.ToList();
                // RuntimeHelpers.GetHashCode ignores any overridden GetHashCode, so the count is
                // based on object identity.
                var uniqueInstances = items.Select(i => i.InstanceHashCode).Distinct().Count();
                var hasDuplicateInstances = uniqueInstances < items.Count;

                var report = new StringBuilder();
                report.AppendLine($"\nPath: {dupGroup.Key}");
                report.AppendLine($"  Count: {items.Count}");
                report.AppendLine($"  Unique Instances: {uniqueInstances}");
                report.AppendLine($"  Issue Type: {(hasDuplicateInstances ? "DUPLICATE INSTANCE (same object processed multiple times)" : "COLLIDING PATHS (different objects with same path)")}");

                foreach (var item in items)
                {
                    // The hash is printed as eight hex digits to make the same instance easy to
                    // spot across lines.
                    report.AppendLine($"    - HashCode: {item.InstanceHashCode:X8} | Type: {item.TypeName} | Id: {item.Id} | Display: {item.DisplayName}");
                }

                duplicateReports.Add(report.ToString());
            }

            // The per-path reports are joined into one Data value next to the group count and the
            // localization project id.
            duplicateDetails["DuplicatePathsReport"] = string.Join("\n", duplicateReports);
            duplicateDetails["TotalDuplicatePaths"] = duplicates.Count;
            duplicateDetails["ProjectId"] = project.LocalizationProjectId;

            // Create exception with all the data attached
            var exception = new Exception($"Translation path duplication detected - see Data for details");
            foreach (var kvp in duplicateDetails)
            {
                exception.Data[kvp.Key] = kvp.Value;
            }

            errorReporter?.SendSilentlyAsync(exception).Forget();
        }

        /// <summary>
        /// Snapshot of a unit's identifying fields, used only for the duplicate report.
        /// </summary>
        private sealed class TranslationUnitDebugInfo
        {
            public required string Path { get; init; }
            public required int InstanceHashCode { get; init; }
            public required string TypeName { get; init; }
            public required string Id { get; init; }
            public required string DisplayName { get; init; }
        }

        /// <summary>
        /// Paths and types are joined with commas into Data so the report lists every unmatched
        /// unit.
        /// </summary>
        private sealed class MissingUiGroupException : Exception
        {
            public MissingUiGroupException(List<string> paths, List<string> types, string localizationId) : base(
                "TranslationsItem(s) without a UI Group")
            {
                Data.Add("paths", paths.JoinNonEmpty(","));
                Data.Add("types", types.JoinNonEmpty(","));
                Data.Add("localizationId", localizationId);
            }
        }

        /// <summary>
        /// Carries the duplicated item path strings, their count and the localization project id in
        /// Data.
        /// </summary>
        private sealed class DuplicateTranslationPathsException : Exception
        {
            public DuplicateTranslationPathsException(List<string> duplicatePaths, string localizationId)
                : base("Duplicate translation item paths detected")
            {
                Data.Add("duplicatePaths", duplicatePaths.JoinNonEmpty(","));
                Data.Add("duplicatePathCount", duplicatePaths.Count);
                Data.Add("localizationId", localizationId);
            }
        }

        /// <summary>
        /// A media asset is named in order of preference. First comes its own parsed captions. Next
        /// come the default-language captions of its first consumer, if that is a captioned video,
        /// then its default-language synthesized text. Each text result goes through Fit(45).
        /// Anything else, including non-media assets and failed parses, falls back to DisplayName.
        /// </summary>
        internal static string BuildName(IAsset asset)
        {
            if (asset is IMediaAsset mediaAsset)
            {
                if (mediaAsset.HasClosedCaptions)
                {
                    var closedCaptionsParseSuccess =
                        ClosedCaptionsAssetHelper.ParseCaptions(mediaAsset.GetClosedCaptionsForAsset(),
                            out _,
                            out var captions,
                            out _);

                    if (closedCaptionsParseSuccess)
                    {
                        // Cue texts are joined with single spaces before fitting.
                        return string.Join(" ", captions.Select(caption => caption.Caption.Text)).Fit(45);
                    }
                }

                if (mediaAsset.Consumers.Any() &&
                    mediaAsset.Consumers.First() is IClosedCaptionedVideo video && video.GetClosedCaptionsAssetForLanguage
                    (
                        null).Item2)
                {
                    // The caption asset is fetched again for parsing even though the condition
                    // above already fetched it.
                    var closedCaptionsParseSuccess = ClosedCaptionsAssetHelper.ParseCaptions
                    (
                        video.GetClosedCaptionsAssetForLanguage(
                            null).Item1,
                        out _,
                        out var slideCaptions,
                        out _);
                    if (closedCaptionsParseSuccess)
                    {
                        return string.Join(" ", slideCaptions.Select(caption =>
                            caption.Caption.Text)).Fit(45);
                    }
                }

                var synthesizedText = mediaAsset.GetSynthesizedTextForLanguage(null);

                if (!string.IsNullOrWhiteSpace(synthesizedText))
                {
                    return synthesizedText.Fit(45);
                }
            }


            // Used when no caption or synthesized text produced a name.
            return asset.DisplayName;
        }

        #endregion
    }
}
