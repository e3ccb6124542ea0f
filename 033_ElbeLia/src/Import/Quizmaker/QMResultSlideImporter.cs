/*
 * Builds result slides from Quizmaker result questions. Each public method creates the slide
 * through QMSlideImporter and then sets up its results interaction from the question's interaction
 * shape. Graded slides get success and failure layer guids and finish actions; survey slides get
 * their result type forced to Survey. Both then can remap result shape guids, copy quiz settings
 * and variable names through ApplyQuizProperties, and can add a submit-quiz trigger. The
 * projectImporter holds the map between Quizmaker guids and new guids that these steps read and
 * extend.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.QuizmakerImport.Model;
using ResultFinishAction = Zaldaren.Enums.ResultFinishAction;
using ResultSlideType = Zaldaren.Enums.ResultSlideType;
using Shape = Zaldaren.QuizmakerImport.Model.Shape;

namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// Import a legacy results slide Quizmaker results and survey results
/// </summary>
public class QMResultSlideImporter
{
    /// <summary>
    /// Creates new results slide of type Graded Quiz
    /// </summary>
    public static ISlide CreateStorylineGradedResultsSlide(Question question,
                                                           ISlides slides,
                                                           IQMProjectImporter projectImporter,
                                                           ref List<ISlideBase> importedslides,
                                                           ref List<IMasterSlide> masters,
                                                           ref List<QMImportLayoutListItem> layouts,
                                                           bool createSubmitQuizTrigger = true,
                                                           bool updateResultShapesGuids = false)
    {
        Slides.IStorylineSlideBase slide = QMSlideImporter.CreateStorylineSlide(question, slides, projectImporter, ref importedslides, ref masters, ref layouts) as Slides.IStorylineSlideBase;
        // A slide whose interaction is not a results interaction is returned as created, with no
        // further setup.
        Shapes.Interactions.IResultsInteraction resultsInteraction = slide.GetInteraction() as Shapes.Interactions.IResultsInteraction;

        if (resultsInteraction != null)
        {
            Shape shape = QMSlideImporter.GetInteractionShape(question);
            if (shape != null)
            {
                // The Quizmaker layer guids are translated through the importer's guid map so they
                // point at the layers created for this slide.
                resultsInteraction.SetSuccessLayerGuid(projectImporter.GetNewGuid(shape.ResultsSubSlideSuccessGuid));
                resultsInteraction.SetFailureLayerGuid(projectImporter.GetNewGuid(shape.ResultsSubSlideFailureGuid));

                if (resultsInteraction is Shapes.Interactions.IQuizmakerResultsInteraction quizmakerResultsInteraction)
                {
                    // Finish action codes are cast straight to ResultFinishAction, so their
                    // numbers must match that enum. Finish actions and urls are set only on an
                    // IQuizmakerResultsInteraction.
                    quizmakerResultsInteraction.FinishActionSuccess = (ResultFinishAction)shape.ResultsFinishActionSuccess;
                    quizmakerResultsInteraction.FinishActionFailure = (ResultFinishAction)shape.ResultsFinishActionFailure;

                    quizmakerResultsInteraction.ResultFinishUrlSuccess = shape.ResultsFinishUrlSuccess;
                    quizmakerResultsInteraction.ResultFinishUrlFailure = shape.ResultsFinishUrlFailure;
                }

                // Off by default. When set, the score, passing score, review and print shapes get
                // the guids recorded on the question's ResultsInteraction shape.
                if (updateResultShapesGuids)
                {
                    UpdateResultShapesGuids(question, resultsInteraction);
                }

                ApplyQuizProperties(shape, resultsInteraction, projectImporter);

                // Only storyline results interactions get the trigger; others skip it even when
                // createSubmitQuizTrigger is true.
                if (createSubmitQuizTrigger && resultsInteraction is Shapes.Interactions.IStorylineResultsInteraction storyline)
                {
                    storyline.CreateSubmitQuizTrigger();
                }
            }
        }

        return slide;
    }

    /// <summary>
    /// Creates new results slide of type Survey
    /// </summary>
    public static ISlide CreateStorylineSurveyResultsSlide(Question question,
                                                           ISlides slides,
                                                           IQMProjectImporter projectImporter,
                                                           ref List<ISlideBase> importedslides,
                                                           ref List<IMasterSlide> masters,
                                                           ref List<QMImportLayoutListItem> layouts,
                                                           bool createSubmitQuizTrigger = true,
                                                           bool updateResultShapesGuids = false)
    {
        Slides.IStorylineSlideBase slide = QMSlideImporter.CreateStorylineSlide(question, slides, projectImporter, ref importedslides, ref masters, ref layouts) as Slides.IStorylineSlideBase;
        Shapes.Interactions.IResultsInteraction resultsInteraction = slide.GetInteraction() as Shapes.Interactions.IResultsInteraction;
        if (resultsInteraction != null)
        {
            Shape shape = QMSlideImporter.GetInteractionShape(question);

            if (shape != null)
            {
                // Sets the non-public instance field named type to Survey through reflection;
                // InvokeMember throws if the runtime type has no such field. Unlike the graded
                // path, no layer guids or finish actions are copied.
                resultsInteraction.GetType().InvokeMember("type", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.SetField, null, resultsInteraction, new object[] { ResultSlideType.Survey });


                if (updateResultShapesGuids)
                {
                    UpdateResultShapesGuids(question, resultsInteraction);
                }

                ApplyQuizProperties(shape, resultsInteraction, projectImporter);

                if (createSubmitQuizTrigger && resultsInteraction is Shapes.Interactions.IStorylineResultsInteraction storyline)
                {
                    storyline.CreateSubmitQuizTrigger();
                }
            }
        }

        return slide;
    }

    /// <summary>
    /// Does nothing unless both the Quizmaker quiz and the interaction's quiz exist. It copies
    /// timing, passing score and the review setting, and records each Quizmaker variable guid
    /// against the matching new guid in the importer. It then renames variable references in each
    /// shape of the interaction from Quizmaker names to the names of the story variables found by
    /// those guids.
    /// </summary>
    private static void ApplyQuizProperties(Shape qmResultsInteraction, Shapes.Interactions.IResultsInteraction resultsInteraction, IQMProjectImporter importer)
    {
        Quiz qmQuiz = qmResultsInteraction.ResultsQuiz;
        Zaldaren.Design.Publish.IQuiz slQuiz = resultsInteraction.GetQuiz();

        if (qmQuiz != null && slQuiz != null)
        {
            slQuiz.Timed = qmQuiz.Timed;
            // Code 0 selects CountDown and 1 selects CountUp; any other code leaves the quiz's
            // existing timer mode.
            switch (qmQuiz.TimerMode)
            {
                case 0:
                    slQuiz.TimerMode = Zaldaren.Enums.TimerMode.CountDown;
                    break;
                case 1:
                    slQuiz.TimerMode = Zaldaren.Enums.TimerMode.CountUp;
                    break;
            }

            slQuiz.PassingScore = qmQuiz.PassingScore;

            // Rebuilt from total minutes, so a 90 second limit becomes FromMinutes(1.5), the same
            // duration.
            slQuiz.TimeLimit = System.TimeSpan.FromMinutes(qmQuiz.TimeLimit.TotalMinutes);

            // Only the passed variant of the review setting is carried over.
            slQuiz.ShowCorrectIncorrectInReview = qmQuiz.ShowCorrectIncorrectInReviewPassed;
            importer.AddGuid(qmQuiz.ScorePointsGuid, slQuiz.ScorePointsGuid);
            importer.AddGuid(qmQuiz.ScorePctGuid, slQuiz.ScorePctGuid);
            importer.AddGuid(qmQuiz.PassPointsGuid, slQuiz.PassPointsGuid);
            importer.AddGuid(qmQuiz.PassPctGuid, slQuiz.PassPctGuid);
            importer.AddGuid(qmQuiz.PassedGuid, slQuiz.PassedGuid);

            // For each shape, four renames cover the score percent, score points, pass points and
            // pass percent variables, each looked up by guid in the interaction's project.
            foreach (IShape shape in resultsInteraction.AllShapes)
            {
                shape.RenameVariable(null, qmQuiz.ScorePctVarName, ((IShape)resultsInteraction).Project.Variables.Find(slQuiz.ScorePctGuid).Name);
                shape.RenameVariable(null, qmQuiz.ScorePointsVarName, ((IShape)resultsInteraction).Project.Variables.Find(slQuiz.ScorePointsGuid).Name);
                shape.RenameVariable(null, qmQuiz.PassPointsVarName, ((IShape)resultsInteraction).Project.Variables.Find(slQuiz.PassPointsGuid).Name);
                shape.RenameVariable(null, qmQuiz.PassPctVarName, ((IShape)resultsInteraction).Project.Variables.Find(slQuiz.PassPctGuid).Name);
            }
        }
    }

    /// <summary>
    /// Returns without change when the interaction is not a Quizmaker results interaction or the
    /// question has no shape of type ResultsInteraction. Each update gets the failure guid first,
    /// then success, and for review and print also the survey guid.
    /// </summary>
    private static void UpdateResultShapesGuids(Question legacyQuestion, Shapes.Interactions.IResultsInteraction resultsInteraction)
    {
        if (resultsInteraction is not Shapes.Interactions.IQuizmakerResultsInteraction quizmakerResultsInteraction)
        {
            return;
        }

        Shape qmResultsInteraction = legacyQuestion.Shapes.FirstOrDefault(shape => shape.ShapeType == "ResultsInteraction");
        if (qmResultsInteraction == null)
        {
            return;
        }

        quizmakerResultsInteraction.UpdateUserScoreLabelGuid(qmResultsInteraction.ResultsFailureUserScoreLabelGuid, qmResultsInteraction.ResultsSuccessUserScoreLabelGuid);
        quizmakerResultsInteraction.UpdateUserScoreShapeGuid(qmResultsInteraction.ResultsFailureUserScoreShapeGuid, qmResultsInteraction.ResultsSuccessUserScoreShapeGuid);
        quizmakerResultsInteraction.UpdatePassingScoreLabelGuid(qmResultsInteraction.ResultsFailurePassingScoreLabelGuid, qmResultsInteraction.ResultsSuccessPassingScoreLabelGuid);
        quizmakerResultsInteraction.UpdatePassingScoreShapeGuid(qmResultsInteraction.ResultsFailurePassingScoreShapeGuid, qmResultsInteraction.ResultsSuccessPassingScoreShapeGuid);
        quizmakerResultsInteraction.UpdateReviewShapeGuid(qmResultsInteraction.ResultsFailureReviewGuid, qmResultsInteraction.ResultsSuccessReviewGuid, qmResultsInteraction.ResultsSurveyReviewGuid);
        quizmakerResultsInteraction.UpdatePrintResultsShapeGuid(qmResultsInteraction.ResultsFailurePrintGuid, qmResultsInteraction.ResultsSuccessPrintGuid, qmResultsInteraction.ResultsSurveyPrintGuid);
    }

}
