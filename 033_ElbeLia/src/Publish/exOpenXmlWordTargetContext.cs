/*
 * Writes the current project into a Word document: a title, then a heading per non-empty scene
 * (the primary scene first, then the other scenes, then question banks) and a subheading per slide
 * with its question summary, image, answer tables, feedback, notes and layer images. PublishCore
 * runs the base publish, reads the Word options from the UI and hands off to DoPublish, which
 * walks scenes and then slides into PublishSlide. PublishSlide dispatches on the interaction type
 * to the table builders further down. A ref slide counter is shared across all scenes for progress
 * text, and the Cancelled flag is checked before each scene, slide and layer. The options object
 * carries the language that every text lookup uses.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren;

namespace ElbeLia.Publish
{
    /// <summary>
    /// Word publish target for the project. The base class supplies the document, UI, progress and
    /// Cancelled state, and this class writes the content after the base PublishCore has run.
    /// </summary>
    public sealed class exOpenXmlWordTargetContext : OpenXmlWordTargetContext
    {
        /// <summary>
        /// Appended to each block of typed text. Several in a row leave empty lines, such as the
        /// five written below an essay question.
        /// </summary>
        private const string NewLine = "\n";

        /// <summary>
        /// Name taken from the current project's title. When that gives null or an empty string,
        /// the base class name is used instead.
        /// </summary>
        public override string ContentName
        {
            get
            {
                var fileName = StoryFile.CurrentProject.GetFileNameFromTitle();
                return string.IsNullOrEmpty(fileName) ? base.ContentName : fileName;
            }
        }

        /// <summary>
        /// Runs the base publish first, then writes this project's content into the same document.
        /// slideIndex is passed by reference, so the caller's counter includes every slide written
        /// here.
        /// </summary>
        protected override void PublishCore(OpenXmlWordDoc docx, int slideCount, ref int slideIndex, ILanguage language = null)
        {
            base.PublishCore(docx, slideCount, ref slideIndex, language);

            // Options are read from the UI property page on each publish. The cast requires
            // UI.Properties to be an exWordProperties.
            var options = ((exWordProperties)UI.Properties).GetOptions();

            // The language argument is copied into the options only when the localization feature
            // reports available. Otherwise the language GetOptions returned stays in place, and a
            // null language means untranslated text everywhere below.
            if (Zaldaren.Configuration.Features.Localization.IsAvailable(false))
            {
                options.Language = language;
            }

            DoPublish(docx, options, slideCount, ref slideIndex);
        }

        /// <summary>
        /// Adds the three Word-specific option values to the analytics properties the base builds
        /// for the start of a publish.
        /// </summary>
        protected override IDictionary<string, object> CreatePublishBeginSettingsAnalyticsProperties(PublishArgs publishArgs)
        {
            var analyticsProperties = base.CreatePublishBeginSettingsAnalyticsProperties(publishArgs);
            var options = ((exWordProperties)UI.Properties).GetOptions();
            analyticsProperties.Add("show-layers", options.ShowLayers);
            analyticsProperties.Add("show-notes", options.ShowNotes);
            analyticsProperties.Add("screen-size", options.ScreenSize);

            return analyticsProperties;
        }

        /// <summary>
        /// Writes the title, then every scene, then every question bank. It returns as soon as
        /// Cancelled is set, and whatever was already written stays in the document.
        /// </summary>
        private void DoPublish(OpenXmlWordDoc docx, exWordPublishOptions options, int slideCount, ref int slideIndex)
        {
            var project = StoryFile.CurrentProject;
            // With no language the project's own title is used; otherwise the translated title for
            // that language.
            var title = options.Language == null ? project.GetTitle(true) : project.GetTitleForLanguage(options.Language, true);

            // Elements() returns only direct children of the body, so a paragraph inside a table
            // is not picked up here.
            var paragraph = docx.Body.Elements().OfType<Paragraph>().FirstOrDefault();
            if (paragraph != null)
            {
                // modify the first paragraph to show title
                docx.TypeText(paragraph, title + NewLine, OpenXmlTextStyle.Title);
            }
            else
            {
                // With no paragraph to reuse, the title is appended as new text in the Title
                // style.
                docx.TypeText(title + NewLine, OpenXmlTextStyle.Title);
            }

            // The primary scene goes first. The other scenes follow in project order, and Contains
            // skips the primary when it comes up again, so it is not published twice.
            var scenes = new List<IScene> { project.Primary };
            foreach (var scene in project.Scenes)
                if (!scenes.Contains(scene))
                    scenes.Add(scene);

            foreach (var scene in scenes)
            {
                if (Cancelled)
                    return;

                PublishScene(docx, scene, ref slideIndex, slideCount, options);
            }

            // Question banks go after the scenes through the same PublishScene path, so they
            // continue the same slide counter and progress count.
            foreach (var scene in project.QuizManager.QuestionBanks)
            {
                if (Cancelled)
                    return;

                PublishScene(docx, scene, ref slideIndex, slideCount, options);
            }
        }

        /// <summary>
        /// Writes one scene: a Heading1, then each slide with progress updates. A scene with no
        /// slides returns before writing anything, so it gets no heading.
        /// </summary>
        private void PublishScene(OpenXmlWordDoc docx, IScene scene, ref int slideIndex, int slideCount, exWordPublishOptions options)
        {
            if (scene.Slides.Count == 0)
                return;

            var sceneName = options.Language == null ? scene.Name : scene.GetNameForLanguage(options.Language);

            // Index is zero-based, so the scene at index 0 is headed "1. Name".
            docx.TypeText($"{scene.Index + 1}. {sceneName}{NewLine}", OpenXmlTextStyle.Heading1);

            foreach (var slide in scene.Slides)
            {
                if (Cancelled)
                    return;

                // The counter is incremented before formatting, so the text is one-based: the
                // first slide of 12 reads as slide 1 of 12. After the slide is written, the
                // percent is slideIndex over slideCount, so slide 3 of 12 gives 25.
                UI.SetProgressText(string.Format(ElbeLia.Properties.Resources.PublishingSlideXofY, ++slideIndex, slideCount));

                PublishSlide(docx, slide, options);

                // update ui progress
                UI.SetProgressPercent(slideIndex / (float)slideCount * 100f);
            }
        }

        /// <summary>
        /// Writes one slide in this order: Heading2 title, question summary, image, answer table or
        /// bank summary, notes, then layers. Any exception is rethrown wrapped together with the
        /// slide, so the failing slide can be identified by the caller.
        /// </summary>
        private void PublishSlide(OpenXmlWordDoc docx, ISlide slide, exWordPublishOptions options)
        {
            try
            {
                var slideName = options.Language == null ? slide.DisplayName : slide.GetNameForLanguage(options.Language);

                // publish slide title
                docx.TypeText(slideName + NewLine, OpenXmlTextStyle.Heading2);

                // is this an interactive slide
                var interactive = slide as IStorylineSlideBase;
                // Slides that are not IStorylineSlideBase, or that have no interaction, leave
                // question null. They then skip both the summary line and the answer tables.
                var question = interactive?.GetInteraction();

                // publish slide content
                if (question != null)
                {
                    // Starts with the unlimited text, which stays when Attempts is 10000. A value
                    // of 1 gives the single-attempt text. Any other value, such as 3, is formatted
                    // into the count text.
                    string attemptText = ElbeLia.Properties.Resources.UnlimitedAttemptsPermitted;
                    if ((int)question.Attempts == 1)
                        attemptText = ElbeLia.Properties.Resources.OneAttemptPermitted;
                    else if ((int)question.Attempts != 10000)
                        attemptText = string.Format(ElbeLia.Properties.Resources.XAttemptsPermitted, (object)question.Attempts.GetHashCode());

                    // The italic summary line combines the interaction type name, the points for a
                    // correct answer and the attempt text.
                    docx.TypeTextItalic(string.Format(ElbeLia.Properties.Resources.QuestionCorrectPointsAttempts, GetInteractionTypeString(question), question.CorrectPoints, attemptText), OpenXmlTextStyle.Normal);
                }

                var bank = slide as IQuestionBankSlide;

                // Large screen size fits the image into a 576 square; any other setting uses a 390
                // square.
                int imageSize = options.ScreenSize == exWordPublishScreenSize.Large ? 576 : 390;
                System.Drawing.Image image = null;

                // banks don't have correct answers
                if (bank == null)
                {
                    // Only non-bank slides get an image. This method keeps ownership of the
                    // returned image and disposes it at the end.
                    image = AddMedia(docx, slide, true, imageSize, options.Language);
                }

                // publish interaction properties
                if (question != null)
                {
                    // add interaction tables
                    HandleQuestionInteractions(docx, question, options);
                }
                // question banks
                else if (bank != null)
                {
                    // Reached only for bank slides without an interaction. These get the one-line
                    // draw summary instead of an answer table.
                    AddQuestionBankSlide(docx, bank);
                }

                // add notes
                if (options.ShowNotes)
                {
                    // Notes come from the root slide; with a language, the translated note is
                    // used. Empty notes write nothing, not even the heading.
                    var note = options.Language == null ? slide.RootSlide.Note : slide.RootSlide.GetNoteForLanguage(options.Language);
                    if (!string.IsNullOrEmpty(note))
                    {
                        docx.TypeTextBold(ElbeLia.Properties.Resources.NotesColon + NewLine);
                        // The note is loaded into a TextEditor and inserted as RTF, so it keeps
                        // its formatting, unlike the flattened text in the answer tables. The
                        // editor is disposed once its RTF has been copied.
                        using (var txtEditor = new TextEditor())
                        {
                            // these notes are document state
                            txtEditor.LoadRtfOrState(note);
                            docx.AddRtf(txtEditor.Control.Rtf);
                        }

                        docx.TypeText(NewLine);
                    }
                }

                // Layers are published only when a slide image was produced, so question bank
                // slides never show layers. The image is disposed whether or not layers are shown.
                if (image != null)
                {
                    // add layers
                    if (options.ShowLayers)
                        PublishSlideLayers(docx, slide, imageSize, options);

                    // clean resources
                    image.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, and the slide travels
                // with the new one.
                throw new PublishWordSlideException("An error occurred publishing slide, see inner exception", ex, slide);
            }
        }

        /// <summary>
        /// Writes the answer area below a question's image, then its feedback. Surveys drop the
        /// Correct column and ByChoice feedback adds a Feedback column. GetChoiceRowCells later
        /// builds rows to match the number of headers chosen here.
        /// </summary>
        private void HandleQuestionInteractions(OpenXmlWordDoc docx, IInteractionBaseShape question, exWordPublishOptions options)
        {
            // always add a paragraph afterward, but sometimes...
            bool addParagraph = true;

            switch (question.InteractionType)
            {
                // multiple choice - display correct and choices
                case InteractionType.FillInTheBlank:
                case InteractionType.MultiChoice:
                case InteractionType.MultiResponse:
                case InteractionType.TrueFalse:
                case InteractionType.FreeFormPickOne:
                case InteractionType.FreeFormPickMany:
                    // A graded multiple choice with ByChoice feedback gets three columns: Correct,
                    // Choice, Feedback. As a survey without ByChoice feedback it gets the Choice
                    // column alone.
                    if (question.FeedbackType == InteractionFeedbackType.ByChoice)
                    {
                        if (question.IsSurvey)
                            AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.Choice, ElbeLia.Properties.Resources.Feedback }, options.Language);
                        else
                            AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.Correct, ElbeLia.Properties.Resources.Choice, ElbeLia.Properties.Resources.Feedback }, options.Language);
                    }
                    else
                    {
                        if (question.IsSurvey)
                            AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.Choice }, options.Language);
                        else
                            AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.Correct, ElbeLia.Properties.Resources.Choice }, options.Language);
                    }

                    break;

                // Word bank headers put Choice before Correct; the rows come from the default
                // branch of GetChoiceRowCells.
                case InteractionType.WordBank:
                    AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.Choice, ElbeLia.Properties.Resources.Correct }, options.Language);
                    break;

                case InteractionType.PickOne:
                case InteractionType.PickMany:
                case InteractionType.WhichWord:
                case InteractionType.ShortAnswer:
                    AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.Choice }, options.Language);
                    break;

                // Graded numeric questions get a table of acceptable values. The second header is
                // empty because Between rows carry a second bound. HowMany shares these headers
                // but takes the default width branch in AddResultTable.
                case InteractionType.Numeric:
                case InteractionType.HowMany:
                    // numeric, display options
                    // no results -- it's a survey
                    if (question.IsSurvey)
                        docx.TypeText(NewLine + NewLine + NewLine + NewLine + NewLine);
                    else
                        AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.AcceptableNumericValues, string.Empty }, options.Language);
                    break;

                // Free-text answer types get blank lines in place of a table.
                case InteractionType.Essay:
                case InteractionType.FreeFormTextEntry:
                case InteractionType.FreeFormShortcutKey:
                    // leave lines
                    docx.TypeText(NewLine + NewLine + NewLine + NewLine + NewLine);
                    break;

                // Hotspot types get ten blank lines, twice as many as free-text types.
                case InteractionType.HotSpot:
                case InteractionType.FreeFormHotspot:
                    // leave lines
                    docx.TypeText(NewLine + NewLine + NewLine + NewLine + NewLine + NewLine + NewLine + NewLine + NewLine + NewLine);
                    break;

                case InteractionType.MatchingDragDrop:
                case InteractionType.MatchingDropDown:
                    AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.Correct, ElbeLia.Properties.Resources.Choice }, options.Language);
                    break;

                case InteractionType.SequenceDragDrop:
                case InteractionType.SequenceDropDown:
                    AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.CorrectOrder }, options.Language);
                    break;

                // not add any table
                case InteractionType.Tabs:
                case InteractionType.LabeledGraphic:
                    // Only tabs and labeled graphics suppress the empty paragraph. Every other
                    // type gets it, including any type with no case here.
                    addParagraph = false;
                    break;

                // likert
                case InteractionType.LikertScale:
                    AddLikertScale(docx, question, options.Language);
                    break;

                // Free-form drag and drop lists item and target pairs, then a properties table if
                // any drag option is enabled.
                case InteractionType.FreeFormDragDrop:
                    AddResultTable(docx, question, new[] { ElbeLia.Properties.Resources.DragItem, ElbeLia.Properties.Resources.DropTarget }, options.Language);
                    AddDragDropPropertiesTable(docx, question);
                    break;

                // A results slide lists the quiz's question slides, then its scoring and timer
                // properties.
                case InteractionType.Results:
                    AddResultSlideResultsForTable(docx, question, options.Language);
                    AddResultSlidePropertiesTable(docx, question);
                    break;
            }

            if (addParagraph)
                docx.AddEmptyParagraph();

            // correct and incorrect feedback
            if (!question.IsSurvey && question.FeedbackType == InteractionFeedbackType.ByInteraction)
            {
                // For graded questions with ByInteraction feedback, the texts come from the
                // correct and incorrect feedback layers. Each is written only when it has
                // non-whitespace text.
                var correctFeedback = GetFeedbackText(question.CorrectFeedbackSubslide, options.Language);
                var incorrectFeedback = GetFeedbackText(question.IncorrectFeedbackSubslide, options.Language);

                if (!string.IsNullOrWhiteSpace(correctFeedback))
                {
                    docx.TypeTextBold(ElbeLia.Properties.Resources.FeedbackWhenCorrectColon + NewLine);
                    docx.TypeText(correctFeedback + NewLine);
                }

                if (!string.IsNullOrWhiteSpace(incorrectFeedback))
                {
                    docx.TypeTextBold(ElbeLia.Properties.Resources.FeedbackWhenIncorrectColon + NewLine);
                    docx.TypeText(incorrectFeedback + NewLine);
                }
            }
            else if (question.FeedbackType == InteractionFeedbackType.ByInteraction)
            {
                // A survey with ByInteraction feedback shows only the thank-you layer text.
                // ByChoice feedback is already in the table, so neither branch writes anything for
                // it.
                var thankYou = GetFeedbackText(question.ThankYouFeedbackSubslide, options.Language);

                if (!string.IsNullOrWhiteSpace(thankYou))
                {
                    docx.TypeText(ElbeLia.Properties.Resources.FeedbackColon + NewLine);
                    docx.TypeText(thankYou + NewLine);
                }
            }

            // Always written, separating the answer area from the notes or the next slide.
            docx.TypeText(NewLine);
        }

        /// <summary>
        /// Writes one sentence saying how many questions are drawn, in what order and from which
        /// bank. Nothing is written when the project is not a Story or the bank ID matches no
        /// scene.
        /// </summary>
        private static void AddQuestionBankSlide(OpenXmlWordDoc docx, IQuestionBankSlide qb)
        {
            // question bank gets name of scene
            var story = qb.Project as Story;
            var scene = story?.QuizManager.QuestionBanks.GetScene(qb.QuestionBankID);
            if (scene == null) return;

            // A count of 5 becomes "5", formatted with the invariant culture. A count of 0 or less
            // gives the include-all text.
            var countMode = qb.IncludeCount > 0 ? qb.IncludeCount.ToString(CultureInfo.InvariantCulture) : ElbeLia.Properties.Resources.WordIncludeAll;
            var orderMode = ElbeLia.Properties.Resources.WordIncludeRandomly;
            if (!qb.Randomize)
                orderMode = ElbeLia.Properties.Resources.WordIncludeInOrder;

            // The bank is named by its scene name, untranslated.
            var bankResults = string.Format(ElbeLia.Properties.Resources.DrawXQuestionYfromZ, countMode, orderMode, scene.Name);

            docx.TypeText(bankResults + NewLine, OpenXmlTextStyle.Normal);
        }

        /// <summary>
        /// Builds a single-column table of the names of slides whose IDs belong to the results
        /// slide's quiz. IDs with no matching slide are skipped, and if none remain, neither the
        /// paragraph nor the table is added.
        /// </summary>
        private static void AddResultSlideResultsForTable(OpenXmlWordDoc docx, IInteractionBaseShape question, ILanguage language)
        {
            var resultsSlide = question as IResultsInteraction;
            if (resultsSlide == null)
                return;

            var quiz = resultsSlide.GetQuiz();
            if (quiz == null)
                return;

            var slideNames = new List<string>();
            foreach (var questionId in quiz.GetQuestionIDs())
            {
                var slide = question.Project.GetSlide(questionId);
                if (slide != null)
                    slideNames.Add(language == null ? slide.DisplayName : slide.DisplayNameForLanguage(language));
            }

            if (slideNames.Count == 0)
                return;

            docx.AddEmptyParagraph();
            var table = docx.AddTable(new Dictionary<string, float> { { ElbeLia.Properties.Resources.ResultsFor, 0 } });

            foreach (var name in slideNames)
                docx.AddRowToTable(table, name);
        }

        /// <summary>
        /// Builds the properties table for a results slide. It is skipped when there is no quiz or
        /// every question is a survey, since no score applies.
        /// </summary>
        private void AddResultSlidePropertiesTable(OpenXmlWordDoc docx, IInteractionBaseShape question)
        {
            var resultsSlide = question as IResultsInteraction;
            if (resultsSlide == null)
                return;

            var quiz = resultsSlide.GetQuiz();
            if (quiz == null || quiz.AllQuestionsAreSurvey())
                return;

            // Header order follows insertion: properties, passing score, then the three timer
            // headers for timed quizzes. Each value below is added as its own row, in that same
            // order.
            var columns = new Dictionary<string, float>
            {
                { ElbeLia.Properties.Resources.ResultSlideProperties, 0 },
                { ElbeLia.Properties.Resources.PassingScore, 0 },
            };

            if (quiz.Timed)
            {
                columns.Add(ElbeLia.Properties.Resources.EndQuizAfter, 0);
                columns.Add(Shared.Properties.Resources.StartTimer, 0);
                columns.Add(ElbeLia.Properties.Resources.TimerFormat, 0);
            }

            docx.AddEmptyParagraph();
            var table = docx.AddTable(columns);
            // A passing score of 80 is formatted through the percent text.
            docx.AddRowToTable(table, string.Format(ElbeLia.Properties.Resources.XPercent, quiz.PassingScore));

            if (quiz.Timed)
            {
                // time limit
                docx.AddRowToTable(table, string.Format(ElbeLia.Properties.Resources.XMinutes, quiz.TimeLimit));

                // timer mode
                string timerMode;
                // Timer modes other than the two mapped ones give an empty row, so the row count
                // still matches the headers.
                switch (quiz.TimerMode)
                {
                    case TimerMode.StartOnFirstInteraction:
                        timerMode = Shared.Properties.Resources.WithFirstQuestion;
                        break;

                    case TimerMode.StartOnCourseStart:
                        timerMode = Shared.Properties.Resources.WithFirstSlide;
                        break;

                    default:
                        timerMode = string.Empty;
                        break;
                }

                // add row
                docx.AddRowToTable(table, timerMode);

                // timer format
                var playerData = ProjectProvider.Current.PlayerData;

                string timerFormat;
                // Maps the player's timer format string to display text. Any unrecognized value
                // gives an empty row.
                switch (playerData.TimerFormat)
                {
                    case "totalelapsed":
                        timerFormat = ElbeLia.Properties.Resources.ElapsedOutOfTotal;
                        break;

                    case "none":
                        timerFormat = ElbeLia.Properties.Resources.DoNotShowTime;
                        break;

                    case "elapsed":
                        timerFormat = ElbeLia.Properties.Resources.Elapsed;
                        break;

                    case "remaining":
                        timerFormat = ElbeLia.Properties.Resources.Remaining;
                        break;
                    default:
                        timerFormat = string.Empty;
                        break;
                }

                // add row
                docx.AddRowToTable(table, timerFormat);
            }

        }

        /// <summary>
        /// Collects one row per enabled drag-and-drop option. With no rows, neither the paragraph
        /// nor the table is added.
        /// </summary>
        private static void AddDragDropPropertiesTable(OpenXmlWordDoc docx, IInteractionBaseShape question)
        {
            var dd = question as IDragDropInteractionShape;
            if (dd == null)
                return;

            var rows = new List<string>();

            // The return-to-start row's wording depends on ReturnMode.
            if (dd.ReturnToStartPoint)
                rows.Add(dd.ReturnMode == DragDropReturnMode.OutsideCorrectDropTarget ? ElbeLia.Properties.Resources.OutsideCorrectDropTarget : ElbeLia.Properties.Resources.OutsideAnyCorrectDropTarget);

            if (dd.RevealDragOneAtTime)
                rows.Add(ElbeLia.Properties.Resources.RevealOneAtTime);

            if (dd.SnapToTargets)
            {
                string snapLocation;
                switch (dd.SnapLocation)
                {
                    case DragDropSnapLocation.Free:
                        snapLocation = ElbeLia.Properties.Resources.DragDropSnapLocationFree;
                        break;

                    case DragDropSnapLocation.SnapToCenter:
                        snapLocation = ElbeLia.Properties.Resources.DragDropSnapLocationSnapToCenter;
                        break;

                    case DragDropSnapLocation.StackOffset:
                        snapLocation = ElbeLia.Properties.Resources.DragDropSnapLocationStackOffset;
                        break;

                    case DragDropSnapLocation.StackRandom:
                        snapLocation = ElbeLia.Properties.Resources.DragDropSnapLocationStackRandom;
                        break;

                    case DragDropSnapLocation.Tile:
                        snapLocation = ElbeLia.Properties.Resources.DragDropSnapLocationTile;
                        break;

                    default:
                        snapLocation = string.Empty;
                        break;
                }
                // The snap location name is placed inside the snap text. An unmapped location
                // leaves an empty name.
                rows.Add(string.Format(ElbeLia.Properties.Resources.SnapToTargetsX, snapLocation));
            }

            if (dd.AllowOnlyOneDropItem)
                rows.Add(ElbeLia.Properties.Resources.AllowOnlyOneDropItem);

            if (dd.DelayFeedback)
                rows.Add(ElbeLia.Properties.Resources.DelayFeedback);

            if (rows.Count == 0)
                return;

            docx.AddEmptyParagraph();
            var table = docx.AddTable(new Dictionary<string, float> { { ElbeLia.Properties.Resources.DragAndDropProperties, 0 } });

            foreach (var row in rows)
                docx.AddRowToTable(table, row);
        }

        /// <summary>
        /// Gives each layer, in Index order, a Heading3 and an image. Cancelled is checked before
        /// each layer.
        /// </summary>
        private void PublishSlideLayers(OpenXmlWordDoc docx,
                                        ISlide slide,
                                        int maxImageSize,
                                        exWordPublishOptions options)
        {
            var language = options.Language;

            // publish slide layers
            foreach (var subSlide in slide.SubSlides.OrderBy(s => s.Index))
            {
                if (Cancelled) return;
                var displayName = language == null ? subSlide.DisplayName : subSlide.DisplayNameForLanguage(language);
                docx.TypeText(string.Format(ElbeLia.Properties.Resources.WordXSlideLayer, displayName) + NewLine, OpenXmlTextStyle.Heading3);
                // The layer's HideAllDuringExtendedTime value is passed as hideBackgroundGraphics,
                // which chooses between AddMedia's two drawing paths.
                AddMedia(docx, subSlide, maxImageSize, subSlide.HideAllDuringExtendedTime, language);
            }
        }

        /// <summary>
        /// Builds a Likert grid: a Statement column given width value 3, then one column at 0.8 per
        /// scale item. Nothing is written if the question is not a Likert shape.
        /// </summary>
        private static void AddLikertScale(OpenXmlWordDoc docx, IInteractionBaseShape question, ILanguage language)
        {
            var likert = question as ILikertInteractionShape;
            if (likert == null) return;

            var itemCount = likert.LikertScale.ScaleItems.Count;

            var columns = new Dictionary<string, float> { { ElbeLia.Properties.Resources.Statement, 3 } };

            // Headers are Dictionary keys, so two scale items with the same text make Add throw
            // ArgumentException, which PublishSlide then wraps.
            foreach (var item in likert.LikertScale.ScaleItems)
                columns.Add(language == null ? item.PlainText : item.GetPlainTextForLanguage(language), 0.8f);

            var table = docx.AddTable(columns);

            foreach (var choice in GetChoices(question))
            {
                // add statement
                var strings = new List<string> { GetPlainText(choice, language) ?? string.Empty };

                // add blank columns
                strings.AddRange(Enumerable.Repeat(" ", itemCount));

                // Each row is the statement plus one blank per scale item. For example, 5 items
                // give 6 cells to match the 6 headers.
                docx.AddRowToTable(table, strings.ToArray());
            }
        }

        /// <summary>
        /// With hideBackgroundGraphics, the root slide's background and the layer's shapes are
        /// drawn onto a new bitmap sized to the root slide. Otherwise the layer is rendered by
        /// GetSlideImage and given a border. Both paths fit the image into a maxSize square and
        /// dispose it after AddImage.
        /// </summary>
        private static void AddMedia(OpenXmlWordDoc docx, ISubSlide subSlide, int maxSize, bool hideBackgroundGraphics, ILanguage language)
        {
            if (hideBackgroundGraphics)
            {
                var parent = subSlide.RootSlide;

                var bitmap = new System.Drawing.Bitmap(parent.Size.Width, parent.Size.Height);

                try
                {
                    using (var g = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        var theme = parent.DrawingTheme;
                        // The background is drawn before the layer's shapes, so the shapes sit on
                        // top of it.
                        parent.DrawBackground(g, new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height), parent as IImageContext, theme, null, language);
                        subSlide.Shapes.Layers.DrawThumbnail(subSlide as IImageContext, g, pagingContext: subSlide, theme: theme, state: PaintState.Slide | PaintState.Question, language: language);
                    }

                    var finalSize = Zaldaren.Drawing.DrawingHelper.ShrinkImageToFit(new System.Drawing.Rectangle(0, 0, maxSize, maxSize), bitmap);
                    docx.AddImage(bitmap, finalSize.Size);
                }
                finally
                {
                    // The finally block disposes the bitmap even if drawing or AddImage throws.
                    bitmap?.Dispose();
                }
            }
            else
            {
                // Rendered at the longest side, so a 720 by 540 layer is requested at 720.
                using (var img = subSlide.GetSlideImage(Math.Max(subSlide.Size.Width, subSlide.Size.Height), false, PaintState.Slide | PaintState.Question, language))
                {
                    var finalSize = Zaldaren.Drawing.DrawingHelper.ShrinkImageToFit(new System.Drawing.Rectangle(0, 0, maxSize, maxSize), img);
                    using (var g = System.Drawing.Graphics.FromImage(img))
                    { // draw lines around image to help user know the boundaries, as the background is white
                        // Width - 1 and Height - 1 are used because DrawRectangle covers one pixel
                        // more than the size given, which keeps the right and bottom edges inside
                        // the image.
                        g.DrawRectangle(System.Drawing.Pens.LightGray, 0, 0, img.Width - 1, img.Height - 1);
                    }
                    
                    docx.AddImage(img, finalSize.Size);
                }
            }
        }

        /// <summary>
        /// Renders the slide, borders it, adds it to the document and returns the image for the
        /// caller to dispose.
        /// </summary>
        private static System.Drawing.Image AddMedia(OpenXmlWordDoc docx, ISlide slide, bool showCorrect, int maxSize, ILanguage language)
        {
            // showCorrect selects Slide | Question; false selects ShowSurveyResults. PublishSlide
            // always passes true.
            var state = showCorrect ? PaintState.Slide | PaintState.Question : PaintState.ShowSurveyResults;
            var img = slide.GetSlideImage(Math.Max(slide.Size.Width, slide.Size.Height), false, state, language);
            // The fit size is taken before the border is drawn; the border does not change the
            // image size.
            var finalSize = Zaldaren.Drawing.DrawingHelper.ShrinkImageToFit(new System.Drawing.Rectangle(0, 0, maxSize, maxSize), img);

            // note: this graphics object is referenced by the image passed into 'AddImage' --
            // that is why this method returns the image; it MUST be disposed of by the caller
            using (var g = System.Drawing.Graphics.FromImage(img))
            { // draw lines around image to help user know the boundaries, as the background is white
                g.DrawRectangle(System.Drawing.Pens.LightGray, 0, 0, img.Width - 1, img.Height - 1);
            }
            
            docx.AddImage(img, finalSize.Size);
            return img;
        }

        /// <summary>
        /// Free-form questions, or questions without choice shapes, use question.Choices. The rest
        /// use the choice shapes.
        /// </summary>
        private static IEnumerable<IScoringDataProvider> GetChoices(IInteractionBaseShape question)
        {
            // without choice shapes, or for free-form, use the choices, else use the choice shapes
            var freeForm = question is IFreeFormInteractionBaseShape;
            var choiceShapes = question.ChoiceShapes;
            if (choiceShapes.Count < 1 || freeForm)
                return question.Choices;

            // Copies the choice shapes into a new list, so callers enumerate a snapshot.
            var data = new List<IScoringDataProvider>();
            data.AddRange(choiceShapes);
            return data;
        }

        /// <summary>
        /// Builds the header row with width values from the header count, then one row per choice.
        /// A null or empty header list writes nothing.
        /// </summary>
        private static void AddResultTable(OpenXmlWordDoc docx, IInteractionBaseShape question, IReadOnlyList<string> columnNames, ILanguage language)
        {
            if (columnNames == null || columnNames.Count == 0)
                return;

            // The first header always gets width value 0.
            var columns = new Dictionary<string, float> { { columnNames.First(), 0 } };

            if (columnNames.Count > 1)
            {
                switch (question.InteractionType)
                {
                    // For these types, every further header also gets 0.
                    case InteractionType.MatchingDragDrop:
                    case InteractionType.MatchingDropDown:
                    case InteractionType.Numeric:
                    case InteractionType.FreeFormDragDrop:
                        foreach (var column in columnNames.Skip(1))
                            columns.Add(column, 0);
                        break;
                    default:
                        // Otherwise two headers give the last one 5.28. Three split that amount,
                        // 2.64 each. Four or more get 0 each.
                        if (columnNames.Count == 2)
                            columns.Add(columnNames.Last(), 5.28f);
                        else if (columnNames.Count == 3)
                        {
                            columns.Add(columnNames[1], 2.64f);
                            columns.Add(columnNames.Last(), 2.64f);
                        }
                        else
                        {
                            foreach (var column in columnNames.Skip(1))
                                columns.Add(column, 0);
                        }
                        break;
                }
            }

            // Choices for which GetChoiceRowCells returns null add no row.
            var table = docx.AddTable(columns);

            foreach (var choice in GetChoices(question))
            {
                var result = GetChoiceRowCells(question, choice, columnNames.Count, language);
                if (result != null)
                    docx.AddRowToTable(table, result);
            }
        }

        /// <summary>
        /// Returns the cells for one choice row, or null to skip the row. The columnCount argument
        /// decides whether the Correct mark and the feedback cells are included.
        /// </summary>
        private static string[] GetChoiceRowCells(IInteractionBaseShape question, IScoringDataProvider choice, int columnCount, ILanguage language)
        {
            switch (question.InteractionType)
            {
                case InteractionType.MatchingDropDown:
                    // Cells are the label text and the drop-down text, not translated. Any other
                    // choice type gives null.
                    var labeledDropdown = choice as IInteractionLabeledDropDownShape;

                    return labeledDropdown == null ? null : new[] { GetPlainText(labeledDropdown.Text), GetPlainText(labeledDropdown.DropDown.Text) };

                case InteractionType.MatchingDragDrop:
                    var dragDrop = choice as Zaldaren.Design.Shapes.Controls.IMatchingDragDropItemShape;

                    // Drop area first, then drag item, matching the Correct then Choice headers.
                    return dragDrop == null ? null : new[] { GetPlainText(dragDrop.DropArea.Text), GetPlainText(dragDrop.DragItem.Text) };

                case InteractionType.Numeric:
                    // A direct cast: any other choice type throws InvalidCastException, which
                    // PublishSlide wraps.
                    var format = (IInteractionFreeFormChoice)choice;

                    // A comparison of none has no bound to show, so it adds no row.
                    if (format.NumericCompareType == InteractionNumericCompareType.none)
                        return null;

                    // Between 1 and 10 gives the description, "1" and "10"; other comparisons,
                    // such as equals 5, give two cells. The invariant culture keeps 2.5 as "2.5"
                    // in any locale.
                    return (format.NumericCompareType == InteractionNumericCompareType.Between || format.NumericCompareType == InteractionNumericCompareType.NotBetween) ?
                            new[] { format.NumericCompareType.GetLocalizedDescription(), format.NumberA.ToString(CultureInfo.InvariantCulture), format.NumberB.ToString(CultureInfo.InvariantCulture) } :
                            new[] { format.NumericCompareType.GetLocalizedDescription(), format.NumberA.ToString(CultureInfo.InvariantCulture) };

                case InteractionType.FreeFormDragDrop:
                    // The text of the dragged shape, then the text of the shape it is matched to.
                    return new[] { GetPlainTextFromFreeForm(question, choice, language), GetPlainTextFromFreeForm(question, choice, language, true) };

                case InteractionType.FreeFormPickOne:
                case InteractionType.FreeFormPickMany:
                    // to get shape data, this is a free-form
                    if (columnCount <= 1)
                        return new[] { GetPlainTextFromFreeForm(question, choice, language) };

                    // "X" marks a correct choice and a space marks any other. Feedback is appended
                    // only with ByChoice feedback and three or more columns.
                    var bankCheck = new List<string>(columnCount) { IsCorrect(choice) ? "X" : " ", GetPlainTextFromFreeForm(question, choice, language) };
                    if (question.FeedbackType == InteractionFeedbackType.ByChoice && columnCount > 2)
                        bankCheck.Add(GetFeedbackText(question, choice.GetScoringDataInstance().FeedbackGuid, language));

                    return bankCheck.ToArray();

                default:
                    // ignore first column -> it's correct column, if specified
                    if (columnCount <= 1)
                        return new[] { GetPlainText(choice, language) };

                    // Same layout as the free-form case, but the text comes from the choice itself
                    // rather than a referenced shape.
                    var result = new List<string>(columnCount) { IsCorrect(choice) ? "X" : " ", GetPlainText(choice, language) };
                    if (question.FeedbackType == InteractionFeedbackType.ByChoice && columnCount > 2)
                        result.Add(GetFeedbackText(question, choice.GetScoringDataInstance().FeedbackGuid, language));

                    return result.ToArray();
            }
        }

        /// <summary>
        /// Correctness is read from the choice's scoring data.
        /// </summary>
        private static bool IsCorrect(IScoringDataProvider choice)
        {
            return choice.GetScoringDataInstance().Correct;
        }

        /// <summary>
        /// Reads the text of the shape a free-form choice points to, or of its match shape when
        /// matching is true. It returns empty when the choice is not free-form or the shape is
        /// gone, and falls back to the shape's display name when the text is empty.
        /// </summary>
        private static string GetPlainTextFromFreeForm(IInteractionBaseShape interaction, IScoringDataProvider freeFormChoice, ILanguage language, bool matching = false)
        {
            var freeForm = freeFormChoice as IInteractionFreeFormChoice;
            if (freeForm == null) return string.Empty;

            var guid = freeForm.ShapeGuid;
            if (matching) guid = freeForm.MatchShapeGuid;

            var shape = interaction.Shapes.GetShape(guid);
            if (shape == null)
                return string.Empty;

            var text = GetPlainText(language == null ? shape.Text : shape.GetTextForLanguage(language, null));
            if (!string.IsNullOrEmpty(text))
                return text;

            return GetPlainText(shape.DisplayName);
        }

        /// <summary>
        /// The type name is the interaction's tab name, with StripMnemonic applied.
        /// </summary>
        private static string GetInteractionTypeString(IInteractionBaseShape question)
        {
            return InteractionTypeDataValues.TabName(question.InteractionType).StripMnemonic();
        }

        /// <summary>
        /// Finds the feedback layer by guid among the root slide's layers. An unknown guid gives an
        /// empty string.
        /// </summary>
        private static string GetFeedbackText(IInteractionBaseShape interaction, Guid slideLayerGuid, ILanguage language)
        {
            var feedbackSubSlide = interaction.Slide.RootSlide.SubSlides.GetSlide(slideLayerGuid);
            if (feedbackSubSlide != null)
                return GetFeedbackText(feedbackSubSlide, language);

            return string.Empty;
        }

        private static string GetFeedbackText(ISubSlide subSlide, ILanguage language)
        {
            if (subSlide == null) return string.Empty;

            // A layer without a feedback text box gives an empty string.
            var labelTextBox = InteractionBase.GetSubSlideFeedbackTextBox(subSlide);
            if (labelTextBox == null)
                return string.Empty;

            return GetPlainText(language == null ? labelTextBox.Text : labelTextBox.GetTextForLanguage(language, null));
        }

        /// <summary>
        /// Null or empty input gives an empty string.
        /// </summary>
        private static string GetPlainText(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;

            // RTF or document-state text is loaded into a TextEditor and its plain document text
            // returned. Any other string is returned unchanged.
            if (Zaldaren.Text.DocumentStateHelper.IsRtf(value) || Zaldaren.Text.DocumentStateHelper.IsDocument(value))
            {
                using (var editor = new TextEditor())
                {
                    // doesn't matter if state or RTF
                    editor.LoadRtfOrState(value);
                    return editor.Control.Document.Text;
                }
            }

            return value;
        }

        /// <summary>
        /// Gets plain text based on choice type
        /// </summary>
        private static string GetPlainText(IScoringDataProvider choice, ILanguage language)
        {
            // Shapes supply their own text, and free-form choices supply theirs. Any other
            // provider yields an empty string.
            var value = string.Empty;
            var shape = choice as IShape;
            if (shape != null)
                value = language == null ? shape.Text : shape.GetTextForLanguage(language, null);
            else
            {
                var freeForm = choice as IInteractionFreeFormChoice;
                if (freeForm != null)
                    value = language == null ? freeForm.Text : freeForm.GetTextForLanguage(language);
            }

            return GetPlainText(value);
        }
    }
}
