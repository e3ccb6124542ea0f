/*
 * Copies the scoring settings of an imported Quizmaker shape onto a design shape's scoring data.
 * ImportScoringData is the entry point. Only when the source shape carries scoring data does it
 * fetch the target's scoring object and pass both to PopulateScoringData. That method copies the
 * plain fields one to one, then translates the branching type from the Quizmaker enum to the
 * design enum case by case.
 */
using Zaldaren.Design;
using Zaldaren.QuizmakerImport.Model;
using Shape = Zaldaren.QuizmakerImport.Model.Shape;
using QMBranchingType = Zaldaren.QuizmakerImport.Model.BranchingType;

namespace ElbeLia.Import.Quizmaker;

internal class QMScoringDataImporter
{
    public static void ImportScoringData(Shape qmShape, IShape shape)
    {
        // When the source has no scoring data, the target's scoring object is never requested and
        // the shape is left untouched.
        if (qmShape.ScoringData != null)
        {
            var model = shape.GetScoringDataInstance();
            PopulateScoringData(model,qmShape.ScoringData);
        }
    }

    /// <summary>
    /// Can be called on its own, but it dereferences both arguments and both BranchingData objects
    /// without checks, so they must all be non-null.
    /// </summary>
    public static void PopulateScoringData(IScoringData scoringData, ScoringData qmScoringData)
    {
        scoringData.Correct = qmScoringData.Correct;
        scoringData.Points = qmScoringData.Points;
        scoringData.FeedbackGuid = qmScoringData.FeedbackGuid;
        scoringData.ShowFeedback = qmScoringData.ShowFeedback;
        scoringData.IncludeInShuffle = qmScoringData.IncludeInShuffle;

        // The branch GUID is copied unconditionally, before the type is mapped.
        scoringData.BranchingData.BranchGuid = qmScoringData.BranchingData.BranchGuid;
        // A source value that matches no case leaves the target's existing branching type
        // unchanged, even though its GUID above was overwritten.
        switch (qmScoringData.BranchingData.BranchingType)
        {
            case QMBranchingType.defaultBehavior:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.defaultBehavior;
                break;
            case QMBranchingType.goToAnotherSlide:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.goToAnotherSlide;
                break;
            case QMBranchingType.goToNextSlide:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.goToNextSlide;
                break;
            case QMBranchingType.goToPreviousSlide:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.goToPreviousSlide;
                break;
            case QMBranchingType.openFileOrWebsite:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.openFileOrWebsite;
                break;
            case QMBranchingType.exitCourse:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.exitCourse;
                break;
            case QMBranchingType.closeTheProject:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.closeTheProject;
                break;
            case QMBranchingType.playAudioAnimateOrHighlight:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.playAudioAnimateOrHighlight;
                break;
            case QMBranchingType.showOrHideClickBoxes:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.showOrHideClickBoxes;
                break;
            case QMBranchingType.changeTheStateOfCheckBoxes:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.changeTheStateOfCheckBoxes;
                break;
            case QMBranchingType.displayCourseMenu:
                scoringData.BranchingData.BranchingType = Enums.ShapeBranchingType.goToAnotherSlide;
                break;
        }
    }
}
