using System;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia;

public static class InsertSlideLayoutExtensions
{
    public static SlideCategory GetSlideCategory(this InsertSlideLayout insertSlideLayout)
    {
        // The category comes from the layout's subgroup, so every unlisted subgroup falls back to
        // Messages. LegacyAbc layouts count as Survey.
        return InsertSlideLayoutData.GetSubGroup(insertSlideLayout) switch
        {
            InsertSlideSubGroups.Multiple or InsertSlideSubGroups.TrueFalse or InsertSlideSubGroups.FillInTheBlank => SlideCategory.Graded,
            InsertSlideSubGroups.Scale or InsertSlideSubGroups.YesNo or InsertSlideSubGroups.LegacyAbc => SlideCategory.Survey,
            _ => SlideCategory.Messages
        };
    }

    public static bool GetIsLegacy(this InsertSlideLayout insertSlideLayout)
    {
        return InsertSlideLayoutData.GetSubGroup(insertSlideLayout) == InsertSlideSubGroups.LegacyAbc;
    }

    public static SlideType GetSlideType(this InsertSlideLayout insertSlideLayout)
    {
        // Each layout must be listed here. A newly added enum value throws until it is mapped.
        switch (insertSlideLayout)
        {
            case InsertSlideLayout.MultipleResponseA:
            case InsertSlideLayout.MultipleResponseB:
            case InsertSlideLayout.MultipleResponseC:
            case InsertSlideLayout.MultipleResponseD:
            case InsertSlideLayout.MultipleResponseE:
            case InsertSlideLayout.FillInTheBlank:
            case InsertSlideLayout.TrueFalse:
            case InsertSlideLayout.LegacyTrueOrFalse:
            case InsertSlideLayout.MultipleChoiceA:
            case InsertSlideLayout.MultipleChoiceB:
            case InsertSlideLayout.MultipleChoiceC:
                return SlideType.GradedQuestion;
            case InsertSlideLayout.MultipleCheckA:
            case InsertSlideLayout.MultipleCheckB:
            case InsertSlideLayout.MultipleCheckC:
            case InsertSlideLayout.MultipleCheckD:
            case InsertSlideLayout.MultipleCheckE:
            case InsertSlideLayout.Scale:
            case InsertSlideLayout.YesNo:
            case InsertSlideLayout.StaffSatisfaction:
            case InsertSlideLayout.LegacySurveyQuestionOnly:
                return SlideType.SurveyQuestion;
            case InsertSlideLayout.FreeResponseA:
            case InsertSlideLayout.FreeResponseB:
            case InsertSlideLayout.FreeResponseC:
            case InsertSlideLayout.FreeResponseD:
            case InsertSlideLayout.FreeResponseE:
            case InsertSlideLayout.FreeResponseF:
                return SlideType.FreeFormQuestion;
            case InsertSlideLayout.ResultPass:
            case InsertSlideLayout.LegacyResultComplete:
            case InsertSlideLayout.LegacyABC_2:
            case InsertSlideLayout.ResultFail:
                return SlideType.GradedResult;
            case InsertSlideLayout.ResultNoGrade:
            case InsertSlideLayout.LegacySurveyResult:
            case InsertSlideLayout.LegacyABC_3:
                return SlideType.SurveyResult;
            case InsertSlideLayout.LegacyABC_4:
            case InsertSlideLayout.LegacyComplete:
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
