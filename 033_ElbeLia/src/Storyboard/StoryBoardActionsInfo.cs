/*
 * Maps each story board action to the localized text that describes it, as an extension method on
 * the enum. None maps to an empty string. Any value without a case, such as a newly added action
 * or an undefined number cast to the enum, throws ArgumentOutOfRangeException naming the
 * parameter.
 */
using System;

namespace ElbeLia.Storyboard;

using Properties = ElbeLia.Properties.Resources;

internal static class StoryBoardActionsInfo
{
    public static string GetDescription(this StoryBoardActions storyBoardActions)
    {
        switch(storyBoardActions)
        {
            case StoryBoardActions.None:
                return string.Empty;
            case StoryBoardActions.ActionCreateSlide:
                return Properties.StoryBoardActionCreateSlide;
            case StoryBoardActions.ActionCreateQuestionSlide:
                return Properties.StoryBoardActionCreateQuestionSlide;
            case StoryBoardActions.ActionJumpToSlide:
                return Properties.StoryBoardActionJumpToSlide;
            case StoryBoardActions.ActionJumpToScene:
                return Properties.StoryBoardActionJumpToScene;
            case StoryBoardActions.ActionNextSlide:
                return Properties.StoryBoardActionNextSlide;
            case StoryBoardActions.ActionCollapse:
                // Collapse and Expand use the resources named Collapse and Expand, without the
                // StoryBoardAction prefix that the other cases use.
                return Properties.Collapse;
            case StoryBoardActions.ActionExpand:
                return Properties.Expand;
            case StoryBoardActions.ActionSuccess:
                return Properties.StoryBoardActionSuccess;
            case StoryBoardActions.ActionFailure:
                return Properties.StoryBoardActionFailure;
            case StoryBoardActions.ActionAttemptFailure:
                return Properties.StoryBoardActionAttemptFailure;
            case StoryBoardActions.ActionOtherBranching:
                return Properties.StoryBoardActionOtherBranching;
            case StoryBoardActions.ActionBranching:
                return Properties.StoryBoardActionBranching;
            case StoryBoardActions.ActionSceneBranching:
                return Properties.StoryBoardActionSceneBranching;
            default:
                throw new ArgumentOutOfRangeException("storyBoardActions");
        }
    }
}
