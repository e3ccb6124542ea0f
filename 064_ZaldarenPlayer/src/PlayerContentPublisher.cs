/*
 * Builds the player content model from a content provider, adding scenes, slides, slide draws, the
 * slide bank, timers, quizzes, scoring, variables, windows, localization, xAPI data, background
 * audio and a thumbnail to playerService.Content. Each slide is built in a fixed order: the slide
 * supplies its object, its shapes and layers are written in, default tab settings are applied, the
 * slide may rewrite itself, and then its timelines are flattened and sorted. Scene creation checks
 * playerService.Cancelled after each scene and slide and stops at the first check that finds it
 * set. InitializeCreateContent sizes the progress sections that UpdateProgress later steps once
 * per slide, and every created slide's timeline duration adds to a running duration field.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Diagnostics;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Logging;
using Zaldaren.Drawing;

namespace Zaldaren.Player
{
    /// <summary>
    /// Publishes player shapes into player (bridgewater) content objects
    /// </summary>
    public class PlayerContentPublisher : IPlayerContentPublisher
    {
        /// <summary>
        /// Shared by every step; it supplies the Content being filled, the Progress reporter, the
        /// Cancelled flag and the publish modes that several methods branch on.
        /// </summary>
        private readonly IPlayerService playerService;
        /// <summary>
        /// Running total of slide timeline durations, added to by every slide created through
        /// CreateSlideObject on this instance and never reset here.
        /// </summary>
        private int duration = 0;

        protected IPlayerService PlayerService { get { return playerService; } }
        public int Duration { get { return duration; } set { duration = value; } }

        public PlayerContentPublisher(IPlayerService playerService)
        {
            this.playerService = playerService;
        }
        /// <summary>
        /// Creates a single slide based on slide draw settings.
        /// Used for creating popup distractors
        /// </summary>
        public virtual void CreateBridgewaterSlide(PlayerWriterSettings settings, IPlayerSlide slide, bwISlideContainer sceneobj)
        {
            // A null slide object means nothing is added to the container and progress is not
            // stepped for that slide.
            var slideobj = this.CreateSlideObject(slide, sceneobj);
            if (slideobj != null)
            {
                // The slide joins its container before progress is stepped, so the description
                // shown already refers to a slide that exists in the content.
                sceneobj.AddSlide(slideobj);
                //after creating the slide, update the progress counter
                this.UpdateProgress(slide, slideobj);
            }
        }

        /// <summary>
        /// Creates a single slide based on slide draw settings.
        /// Used for creating popup distractors
        /// </summary>
        public bwSlide CreateSlideObject(IPlayerSlide slide, bwISlideContainer sceneobj)
        {
            try
            {
                // The slide builds its own object against the container it will join; when it
                // returns null, every later step is skipped and null is returned.
                var slideobj = slide.GetSlideObject(this.playerService, sceneobj);

                if (slideobj != null)//there were problems with the slideobject was null
                {
                    // Tab order is assigned on the source slide before any of its shapes are
                    // turned into stage objects.
                    slide.AssignTabOrderForPublish();

                    //all shape children are write into the slide
                    var shapes = slide.GetShapes(this.playerService);
                    // Direct shapes are written before slide layers; WriteShapes and
                    // WriteSlideLayers both return early once publishing is cancelled, leaving the
                    // slide partly filled.
                    this.WriteShapes(shapes, slideobj);
                    this.WriteSlideLayers(slide, slideobj);

                    // This runs only after both shapes and layers are written, because the default
                    // tab settings are computed over the slide's own objects and every layer's
                    // objects together.
                    WriteDefaultAccesibilityTags(slideobj);

                    //allow re-writing if necessary
                    slide.OnWrite(this.playerService, slideobj);

                    //all child timelines and triggers are flattend into the master objects
                    MergeAndSort(slideobj);

                    //increment duration
                    duration += (int)slideobj.Timeline.Duration;
                }

                // Null here means the slide produced no object; CreateBridgewaterSlide then skips
                // it.
                return slideobj;
            }
            catch (Exception ex)
            {
                // Any failure while building the slide is rethrown with a placeholder bwSlide
                // tagged with the source slide, so the catcher can tell which slide failed; the
                // original error stays as the inner exception.
                var slideobj = new bwSlide() { Tag = slide };
                throw new Windows.Forms.Publishing.PublishHtmlSlideException("An error occured publishing slide, see inner exception", ex, slideobj);
            }

        }

        public void UpdateProgress(IPlayerSlide slide, bwSlide slideobj)
        {
            // With no progress reporter attached nothing is reported.
            if (this.playerService.Progress != null)
            {
                var stepCounts = slide.GetProgressStepCounts(this.playerService);
                // Slides with zero total step counts leave both the description and the progress
                // counter unchanged.
                if (stepCounts.TotalCounts > 0)
                {
                    //update the progress backing with slide name
                    var slideString = slide.PublishString;
                    // The description changes only when the slide has a publish string; the prefix
                    // depends on previewing, e.g. the previewing prefix followed by "Intro".
                    if (!string.IsNullOrEmpty(slideString))
                    {
                        var prefix = playerService.Previewing ? Zaldaren.Resources.Properties.Resources.PreviewingSlide : Resources.Properties.Resources.PublishingSlide;
                        slideString = prefix + slideString;
                        this.playerService.Progress.SetDescription(slideString);
                    }

                    //Slides write their progress counts with their own shapes, so we can increment and keep progress constant
                    this.playerService.Progress.StepProgress(PublishProgressSectionId.WriteContent, 1);

                }
            }
        }

        /// <summary>
        /// Copies every action link from the content into playerService.Content in order; a null
        /// list adds nothing.
        /// </summary>
        public void CreateContentActionLinks(IPlayerContentProvider contentProvider)
        {
            var actionlinks = contentProvider.PlayerContent.GetActionLinks(this.playerService);
            if (actionlinks != null)
            {
                foreach (var link in actionlinks)
                {
                    this.playerService.Content.AddActionLink(link);
                }
            }
        }

        /// <summary>
        /// Returns true only when a cancellation check stops the work early; it returns false
        /// otherwise, including when scenes are null or empty, in which case no slide map,
        /// numbering or progress completion is written.
        /// </summary>
        public bool CreateContentScenes(PlayerWriterSettings settings, IPlayerContentProvider contentProvider)
        {
            //add the slides
            var scenes = contentProvider.PlayerContent.GetScenes(this.playerService);
            if (scenes == null)
                Loggers.Player.LogInformation("Scenes == null");
            else if (scenes.Count > 0)
            {
                //write slides
                foreach (var scene in scenes)
                {
                    // The scene object is added to the content before its slides are created, and
                    // cancellation is checked right after that.
                    var sceneobj = scene.GetSceneObject(this.playerService);
                    this.playerService.Content.AddScene(sceneobj);
                    //Pardon this delay in between Scene and Slide creation :/ (Only attributed to Invisible Screen Objects e.g Interactions)
                    if (this.playerService.Cancelled)
                        return true;

                    //write slides
                    var slides = scene.GetSlides(this.playerService);
                    // With null slides the scene stays in the content but gets no start slide from
                    // this method.
                    if (slides == null)
                        Loggers.Player.LogInformation("slides == null");
                    else
                    {

                        // create every slide object
                        foreach (var slide in slides)
                        {
                            // Null entries are skipped, but cancellation is still checked after
                            // each entry.
                            if (slide != null)
                                this.CreateBridgewaterSlide(settings, slide, sceneobj);

                            if (this.playerService.Cancelled)
                                return true;
                        }

                        // First choice for the scene's starting slide: the scene's start slide, if
                        // it was published into this scene.
                        var startslide = scene.GetStartSlide(this.playerService);
                        if (startslide != null)
                        {
                            // The lookup is by the source slide's Id, but the stored value is the
                            // published object's AbsoluteId.
                            var sobj = sceneobj.FindSlide(startslide.Id);
                            if (sobj != null)
                                sceneobj.StartingSlideId = sobj.AbsoluteId;
                        }

                        //create every slide draw
                        var slidedraws = scene.GetSlideDraws(this.playerService);
                        if (slidedraws != null) // slidedraws can be null because we reuse code for popups & lightbox interactions, where popups are empty.
                        {

                            // Each slide draw is considered after the start slide, so a qualifying
                            // draw can replace the value set above.
                            foreach (IPlayerSlideDraw slidedraw in slidedraws)
                            {

                                //write the slide draw object - this space here is for having highest seniority
                                var slidedrawobj = slidedraw.GetSlideDrawObject(this.playerService);
                                // Draws that produce no object or reference no slides are not
                                // added to the scene at all.
                                if (slidedrawobj != null && slidedrawobj.SlideRefs != null && slidedrawobj.SlideRefs.Count > 0)
                                {
                                    sceneobj.AddSlideDraw(slidedrawobj);

                                    // A draw becomes the start when nothing has been chosen yet
                                    // (so the first qualifying draw wins) or when it is itself the
                                    // start slide, which overrides any earlier choice.
                                    if (string.IsNullOrEmpty(sceneobj.StartingSlideId) || slidedraw == startslide)
                                    {
                                        //highest seniority: start with a slide draw in this scene
                                        sceneobj.StartingSlideId = slidedrawobj.AbsoluteId;
                                    }
                                }
                            }
                        }

                        //lowest seniority: start with the first slide in this scene
                        if (string.IsNullOrEmpty(sceneobj.StartingSlideId) && slides.Count > 0)
                        {
                            // Fallback when neither the start slide nor any draw set a start: the
                            // first slide in the scene's list, if it was published.
                            var sobj = sceneobj.FindSlide(slides[0].Id);
                            if (sobj != null)
                                sceneobj.StartingSlideId = sobj.AbsoluteId;
                        }

                    }

                    // Checked once more after each scene so that a long scene can stop the loop
                    // before the next one starts.
                    if (this.playerService.Cancelled)
                        return true;
                }

                //set entry point too
                if (string.IsNullOrEmpty(this.playerService.Content.EntryPoint))
                {
                    // The entry point is only filled when still empty, using the content's start
                    // scene looked up among the scenes already added.
                    var start = contentProvider.PlayerContent.GetStartScene;
                    if (start != null)
                    {
                        var st = this.playerService.Content.FindScene(start.Id);
                        if (st != null)
                            this.playerService.Content.EntryPoint = st.AbsoluteId;
                    }

                }
                //Write SLide Bank
                var banks = contentProvider.PlayerContent.GetSlideBank(this.playerService);
                // The bank object is set on the content before its slides are created into it,
                // just as scenes are.
                if (banks != null)
                {
                    var bankobj = banks.GetSlideBankObject(this.playerService);
                    this.playerService.Content.SlideBank = bankobj;

                    // Bank slides go through the same CreateBridgewaterSlide path, so they also
                    // add to duration and step progress.
                    var slides = banks.GetSlides(this.playerService);
                    if (slides != null)
                    {
                        foreach (var slide in slides)
                        {
                            if (slide != null)
                                this.CreateBridgewaterSlide(settings, slide, bankobj);

                            if (this.playerService.Cancelled)
                                return true;
                        }
                    }
                }

                //write slide map from slide refs
                WriteSlideMap(this.playerService.Content);

                //add slide numbering data
                AddSlideNumberingData(contentProvider);

                //because reading is async, need to flag the progress backing that we are now done - there will be a pause while the reader initializes
                this.playerService.Progress.SetSectionComplete(PublishProgressSectionId.WriteContent);
            }
            // Reached after a full run, and also when scenes are null or empty.
            return false;
        }

        private void AddSlideNumberingData(IPlayerContentProvider contentProvider)
        {
            // Numbering is only added when the content itself implements ISlideNumbering;
            // otherwise this does nothing.
            var source = contentProvider.PlayerContent as ISlideNumbering;
            if (source == null)
                return;

            source.AssignNumberingData(this.playerService.Content);
        }

        /// <summary>
        /// Timer objects that come back null are skipped; a null timer list adds nothing.
        /// </summary>
        public void CreateContentTimers(IPlayerContentProvider contentProvider)
        {
            var timers = contentProvider.PlayerContent.GetTimers(this.playerService);
            if (timers != null)
                foreach (var timer in timers)
                {
                    var tobj = timer.GetTimerObject(this.playerService);
                    if (tobj != null)
                        this.playerService.Content.AddTimer(tobj);
                }
        }

        /// <summary>
        /// Quiz objects that come back null are skipped; a null quiz list adds nothing.
        /// </summary>
        public void CreateContentQuizzes(IPlayerContentProvider contentProvider)
        {
            var quizzes = contentProvider.PlayerContent.GetQuizzes(this.playerService);
            if (quizzes != null)
                foreach (var quiz in quizzes)
                {
                    var qobj = quiz.GetQuizObject(this.playerService);
                    if (qobj != null)
                        this.playerService.Content.AddQuiz(qobj);
                }
        }

        public void CreateContentScoring(IPlayerContentProvider contentProvider)
        {
            // Content without scoring adds no scoring objects.
            var scoring = contentProvider.PlayerContent.GetScoring(this.playerService);
            if (scoring == null)
                return;
            foreach (var sc in scoring.GetScoringObjects(this.playerService))
            {

                // When the content carries project metadata, each scoring object gets its
                // description and an LMS title chosen by language output mode: separate folders
                // use the publish language, one combined folder uses the primary language, and any
                // other mode uses the plain Title.
                var md = contentProvider.PlayerContent as Zaldaren.Model.IProjectMetadata;
                if (md != null)
                {
                    sc.Description = md.Description;
                    sc.LmsText = this.PlayerService.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? md.TitleForLanguage(this.PlayerService.PublishSettings.Language)
                        : this.PlayerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder ? md.TitleForLanguage(this.PlayerService.PublishSettings.PrimaryLanguage)
                        : md.Title;
                }

                this.playerService.Content.AddScoring(sc, true);
            }
        }

        /// <summary>
        /// Nothing is written when there is no xAPI data.
        /// </summary>
        public void CreateXApiData(IXApiData xApiData, ILanguage language)
        {
            if (xApiData == null) return;
            // Endpoint, username and password are copied only in manual configuration and are null
            // otherwise; the activity id is looked up by the given language and the content's
            // course id.
            var data = new bwXApiData()
            {
                // read-only fields aren't stored on the bwXApiData, so they don't appear here:
                // MboxUri, AppUrl
                Endpoint = xApiData.ManualConfiguration ? xApiData.Endpoint : null, //default, or included in manual mode
                Username = xApiData.ManualConfiguration ? xApiData.Username : null,
                Password = xApiData.ManualConfiguration ? xApiData.Password : null,
                ActivityId = xApiData.ActivityIds[language, playerService.Content.CourseId],//specific to each language
                ManualConfiguration = xApiData.ManualConfiguration,
                LrsEnabled = xApiData.LrsEnabled
            };
            // The actor script is registered as a global function only when the JavaScript actor
            // is on and the script is not empty.
            if (xApiData.UseJavaScriptActor && !string.IsNullOrEmpty(xApiData.ActorJavaScript))
            {
                playerService.AddGlobalJavaScriptFunction(xApiData.ActorJavaScript);
            }
            playerService.Content.XApiData = data;
        }

        public void CreateBackgroundAudio(IPlayerContentProvider contentProvider)
        {
            // Every playlist is added to the content in the order the content returns them.
            var backgroundAudio = contentProvider.PlayerContent.GetBackgroundAudio(this.playerService);
            foreach (var backgroundplaylist in backgroundAudio)
                this.playerService.Content.AddBackgroundPlaylist(backgroundplaylist);
        }

        public void CreateContentThumbnails(IPlayerContentProvider contentProvider)
        {
            // No thumbnail is made when scrubbing or previewing, or when thumbnail.jpg already
            // exists in the content folder.
            if (playerService.Scrubbing || playerService.Previewing)
                return;
            var path = Path.Combine(playerService.ContentFolder, "thumbnail.jpg");
            if (File.Exists(path))//This likely happens when interactions are popindexed. In which multiple interaction pre-publishes are set to preview
                return;
            var t = contentProvider.PlayerContent.GetThumbnail();
            if (t != null)
            {
                // The image is disposed right after saving, and the saved path is then registered
                // with the service as a published file.
                t.SaveAsJpg(path, 75L);
                t.Dispose();
                playerService.AddFile(path);
            }
        }

        /// <summary>
        /// Content variables are added in order; a null list adds nothing.
        /// </summary>
        public void CreateContentVariables(IPlayerContentProvider contentProvider)
        {
            var variables = contentProvider.PlayerContent.GetVariables(this.playerService);
            if (variables != null)
                foreach (var variable in variables)
                {
                    playerService.Content.AddVariable(variable);
                }
        }
        /// <summary>
        /// Player variables are added separately from content variables; a null list adds nothing.
        /// </summary>
        public void CreatePlayerVariables(IPlayerContentProvider contentProvider)
        {
            var playerVariables = contentProvider.PlayerContent.GetPlayerVariables(this.playerService);
            if (playerVariables != null)
                foreach (var variable in playerVariables)
                {
                    playerService.Content.AddPlayerVariable(variable);
                }
        }

        /// <summary>
        /// Each window goes onto the content's Display; a null list adds nothing.
        /// </summary>
        public void CreateContentWindows(IPlayerContentProvider contentProvider)
        {
            var windows = contentProvider.PlayerContent.GetWindows(this.playerService);
            if (windows != null)
                foreach (var window in windows)
                {
                    playerService.Content.Display.AddWindow(window);
                }
        }

        public void CreateContentLocalization(IPlayerContentProvider contentProvider)
        {
            // Only items that are bwLanguage are kept; Default is the code of the first one
            // flagged IsDefault, or null when none is flagged.
            var languages = contentProvider.PlayerContent.GetLanguages(this.playerService).OfType<bwLanguage>().ToList();
            var localization = new bwLocalization(languages) { Default = languages.FirstOrDefault(lang => lang.IsDefault)?.LanguageCode };
            playerService.Content.Localization = localization;
        }

        public void CreateContentPreviewInformation()
        {
            // A preview object is only created while previewing, and an existing one is kept.
            if (this.playerService.Previewing)
            {
                if(this.playerService.Content.Preview == null)
                    this.playerService.Content.Preview = new bwPreview();
            }
        }

        /// <summary>
        /// Called after CreateContent(id) runs, before content is written (reader pauses until return)
        /// </summary>
        public void InitializeCreateContent(IPlayerContentConsumer playerContentConsumer, IPlayerContentProvider contentProvider)
        {
            // The init section is sized at 9 and stepped once at the end of this method.
            playerService.Progress.SetDescription(Resources.Properties.Resources.PlayerWriterPreparingToWriteSlids);

            playerService.Progress.UpdateProgress(PublishProgressSectionId.WriteContentInit, 0, 9);

            // This local shadows the duration field, which this method leaves unchanged.
            int duration = 0;

            // The WriteContent total comes from the provider's count, or 0 when it gives no
            // counter; UpdateProgress later steps it by 1 per slide that has steps.
            var progressSupport = contentProvider.CreateContentProgressCountProvider(this.playerService);
            if (progressSupport != null)
            {
                duration = progressSupport.Count;
            }
            this.playerService.Progress.UpdateProgress(PublishProgressSectionId.WriteContent, 0, duration);

            //init the object here
            playerContentConsumer.Consume(contentProvider.PlayerContent.GetContentObject(this.playerService));

            // Stepped only after the content object has been consumed, so the init section shows
            // progress once the content object exists.
            this.playerService.Progress.StepProgress(PublishProgressSectionId.WriteContentInit, 1);
        }

        /// <summary>
        /// Called when Content creation is complete (before passing off to publisher to be saved to JS).
        /// </summary>
        public virtual void OnContentCreationComplete(PlayerWriterSettings settings, IPlayerContent playerContent, bwContent bwContent)
        {

        }

        /// <summary>
        /// A fresh map replaces any earlier one on each call; scenes add their refs as slide
        /// entries and the bank as slidebank entries, so it must run after both are filled.
        /// </summary>
        private static void WriteSlideMap(bwContent content)
        {
            var map = new bwSlideMap();


            if (content.Scenes != null)
            {
                foreach (var scene in content.Scenes)
                {

                    scene.AddSlideMapRef(map, eSlideMapRefType.slide, string.Empty);
                }
            }

            if (content.SlideBank != null)
            {
                content.SlideBank.AddSlideMapRef(map, eSlideMapRefType.slidebank, string.Empty);
            }
            content.SlideMap = map;

        }

        /// <summary>
        /// Direct objects and every layer's objects go into one list so the helper sees the whole
        /// slide at once.
        /// </summary>
        private static void WriteDefaultAccesibilityTags(bwSlide slideObject)
        {
            // Ensuring tab-order uniqueness.
            var stageObjects = new List<bwStageObject>();

            // Direct objects.
            if (slideObject.Objects != null)
            {
                stageObjects.AddRange(slideObject.Objects.Objects);
            }

            // Slide layers.
            if (slideObject.SlideLayers != null)
            {
                foreach (var layer in slideObject.SlideLayers)
                {
                    if (layer.Objects != null)
                    {
                        stageObjects.AddRange(layer.Objects.Objects);
                    }
                }
            }

            PlayerAccessibilityHelper.SetDefaultTabOrder(stageObjects);
            PlayerAccessibilityHelper.SetDefaultTabEnable(stageObjects);
        }

        /// <summary>
        /// Each shape is turned into a stage object, attached to its parent, given animations,
        /// player events and its own write step, then checked for EMF text.
        /// </summary>
        private void WriteShapes(IEnumerable<IPlayerShape> shapes, bwSlideBase slideobj)
        {
            // One stopwatch is reused, reset and restarted for each shape so each log entry times
            // only that shape.
            var sw = new Stopwatch();
            foreach (var shape in shapes)
            {
                sw.Reset();
                sw.Start();
                // Each shape's whole publish step runs under a lock on that shape instance, so it
                // cannot overlap other code that locks the same shape.
                lock (shape)
                {
                    var stageobj = shape.GetStageObject(this.playerService, slideobj);
                    // When the shape yields no stage object, parenting and animations are skipped,
                    // but player events, OnWrite and tracking still run with a null stage object.
                    if (stageobj != null)
                    {
                        //create parenting
                        this.CreateParenting(slideobj, shape, stageobj);

                        //add animations
                        shape.AddAnimations(this.playerService, stageobj);
                    }
                    //add player events
                    shape.AddPlayerEvents(this.playerService, slideobj, stageobj);

                    // Cancellation exits the whole method, so this shape's timing log, OnWrite and
                    // tracking and all later shapes are skipped.
                    if (this.playerService.Cancelled)
                        return;//quick exit

                    sw.Stop();
                    Loggers.Player.LogInformation("Shape '{ShapeType}' took {ElapsedMilliseconds} ms to publish.",
                            shape.GetType().Name, sw.ElapsedMilliseconds);

                    //write direct children
                    shape.OnWrite(this.playerService, stageobj);

                    // Runs after OnWrite so that children written by the shape are included in the
                    // check.
                    TrackEmfTextData(shape, stageobj);
                }
            }
        }

        /// <summary>
        /// Only shapes that report a parent container hand their stage object to it; other shapes
        /// are not attached here.
        /// </summary>
        private void CreateParenting(bwSlideBase slideobj, IPlayerShape shape, bwStageObject stageobj)
        {
            var parent = shape.GetParentContainer;
            if (parent != null)
                parent.AddChild(this.playerService, slideobj, stageobj);
        }

        /// <summary>
        /// Each layer's object is added to the slide before its shapes are written, then the layer
        /// may rewrite itself and its timelines are flattened and sorted, the same order used for
        /// slides.
        /// </summary>
        private void WriteSlideLayers(IPlayerSlide slide, bwSlide slideobj)
        {
            var slideLayers = slide.GetSlideLayers(this.playerService);
            if (slideLayers != null)
            {
                foreach (var slidelayer in slideLayers)
                {
                    var slidelayerobj = slidelayer.GetSlideLayerObject(this.playerService, slideobj);
                    slideobj.AddSlideLayer(slidelayerobj);

                    var shapes = slidelayer.GetShapes(this.playerService);
                    this.WriteShapes(shapes, slidelayerobj);

                    slidelayer.OnWrite(playerService, slidelayerobj);
                    MergeAndSort(slidelayerobj);

                    // Cancellation is checked once per layer, after that layer is fully written.
                    if (this.playerService.Cancelled)
                        return;//quick exit
                }
            }
        }

        /// <summary>
        /// Flattening comes first so that the events merged in from child timelines are included in
        /// the sort.
        /// </summary>
        private static void MergeAndSort(bwSlideBase slide)
        {
            slide.Flatten();
            slide.Timeline.SortEvents();
        }

        /// <summary>
        /// Reports shapes whose text is still published as image text without vector text,
        /// i.e. shapes that still depend on EMF text data.
        /// </summary>
        internal static void TrackEmfTextData(IPlayerShape shape, bwStageObject stageobj)
        {
            /// <see cref="HasScriptTextValue(bwStageObject)"/> for what we test.
            var objectDataItemDataWithEmfScriptText = stageobj?.Data?.ItemList?.Where(IsDataItemWithScriptText).ToList() ?? new List<bwListItemData>();
            // Every null link in these chains yields an empty list instead of a failure.
            var objectStateItemDataWithEmfScriptText = stageobj?.States?.Where(IsDataItemWithScriptText).ToList() ?? new List<bwObjectState>();
            // Only objects that hold child lists have nested stage objects checked; for them each
            // nested child is tested on its own text, its states and its list items, and its
            // FriendlyName is collected.
            var objectList = stageobj as bwIObjectList;
            var childIdsWithEmfScriptText = objectList != null
                ? bwSlideBase.GetAllStageObjects(objectList.Objects)
                    .Where(child => HasScriptTextValue(child) || (child?.States?.Any(IsDataItemWithScriptText) ?? false) || (child?.Data?.ItemList?.Any(IsDataItemWithScriptText) ?? false))
                    .Select(child => child.FriendlyName)
                    .ToList()
                : new List<string>();

            // One analytics event is sent per shape when any of the four checks finds image text
            // without vector text.
            if (HasScriptTextValue(stageobj) || objectStateItemDataWithEmfScriptText.Any() || childIdsWithEmfScriptText.Any() || objectDataItemDataWithEmfScriptText.Any())
            {
                // Shape has EMF text value, track it, so that we know we are no longer depending on EMF.
                var eventProperties = new Dictionary<string, object> {
                        { "shape-type", shape.GetType().ToString() },
                        { "states-with-emf-text", string.Join(", ", objectStateItemDataWithEmfScriptText)},
                        { "children-with-emf-text", string.Join(", ", childIdsWithEmfScriptText)},
                        { "items-with-emf-text", string.Join(", ", objectDataItemDataWithEmfScriptText)}
                };

                // States and items are joined by their string forms, and children by friendly
                // name.
                Instances.Analytics.Track("shape-published-with-emf-text", eventProperties);
            }
        }

        /// <summary>
        /// A null object or null data counts as having no script text.
        /// </summary>
        internal static bool HasScriptTextValue(bwStageObject obj) => HasScriptTextValue(obj?.Data);

        /// <summary>
        /// True only when text data exists, its type is Image and it has no vector text.
        /// </summary>
        private static bool HasScriptTextValue(bwObjectData data)
        {
            // IDEA: We can't get access to the original shape.HasScriptValues, so we reproduce it.
            var objData = data?.TextData;
            // Image text and triggers get added to textData.VectorText.
            // If lines/paragraphs are empty they might not have images for glyphs. (Some fonts don't have image glyphs for every character, doesn't match EMF either.)
            // Regardless, we don't want to falsely flag shapes with valid data as depending on EMF because they don't have vector images.
            // NOTE: At this point this only collects "why we still need the EMF check" data, and it's not acted on.
            return objData is not null && objData.Type == TextType.Image && (objData.VectorText == null);
        }

        /// <summary>
        /// A state is checked through its Data.
        /// </summary>
        internal static bool IsDataItemWithScriptText(bwObjectState state) => HasScriptTextValue(state?.Data);
        /// <summary>
        /// A list item is passed directly as object data.
        /// </summary>
        internal static bool IsDataItemWithScriptText(bwListItemData itemData) => HasScriptTextValue(itemData);
    }
}
