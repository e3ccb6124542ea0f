using System;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia;

public static class InsertSlideLayoutExtensions
{
    public static SlideCategory GetSlideCategory(this InsertSlideLayout insertSlideLayout)
    {
        // The category comes from the layout's subgroup: the question subgroups are Question, the
        // result subgroups Result, every other subgroup falls back to Content.
        return InsertSlideLayoutData.GetSubGroup(insertSlideLayout) switch
        {
            InsertSlideSubGroups.GradedQuestions or InsertSlideSubGroups.SurveyQuestions or InsertSlideSubGroups.FreeformQuestions => SlideCategory.Question,
            InsertSlideSubGroups.ResultSlidesSubGroup or InsertSlideSubGroups.ResultSlidesRefreshedSubGroup or InsertSlideSubGroups.ResultSlidesLegacySubGroup => SlideCategory.Result,
            _ => SlideCategory.Content
        };
    }

    public static bool GetIsLegacy(this InsertSlideLayout insertSlideLayout)
    {
        return InsertSlideLayoutData.GetSubGroup(insertSlideLayout) == InsertSlideSubGroups.ResultSlidesLegacySubGroup;
    }

    public static SlideType GetSlideType(this InsertSlideLayout insertSlideLayout)
    {
        // Questions take their subgroup's type; each result layout is listed here. Any other
        // layout (capture, import) throws.
        switch (InsertSlideLayoutData.GetSubGroup(insertSlideLayout))
        {
            case InsertSlideSubGroups.GradedQuestions:
                return SlideType.GradedQuestion;
            case InsertSlideSubGroups.SurveyQuestions:
                return SlideType.SurveyQuestion;
            case InsertSlideSubGroups.FreeformQuestions:
                return SlideType.FreeFormQuestion;
        }

        switch (insertSlideLayout)
        {
            case InsertSlideLayout.ResultSlideGraded:
            case InsertSlideLayout.ResultSlideRefreshedGraded:
            case InsertSlideLayout.ResultSlideGradedLegacy:
                return SlideType.GradedResult;
            case InsertSlideLayout.ResultSlideSurvey:
            case InsertSlideLayout.ResultSlideRefreshedSurvey:
            case InsertSlideLayout.ResultSlideSurveyLegacy:
                return SlideType.SurveyResult;
            case InsertSlideLayout.ResultSlideBlank:
            case InsertSlideLayout.ResultSlideRefreshedBlank:
            case InsertSlideLayout.ResultSlideRefreshedCombined:
                return SlideType.BlankResult;
            default:
                throw new ArgumentOutOfRangeException(nameof(insertSlideLayout), insertSlideLayout, null);
        }
    }

    public static string GetId(this InsertSlideLayout insertSlideLayout)
    {
        // Produces, for example, "<namespace>.InsertSlideLayout.TrueFalse". A renamed enum member
        // changes its id.
        return $"{typeof(InsertSlideLayout).FullName}.{insertSlideLayout.ToString()}";
    }
}
