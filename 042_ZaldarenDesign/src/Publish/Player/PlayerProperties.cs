/*
 * String keys for runtime properties of quizzes, interactions, slides and shapes, plus three
 * parameter names. The strings matter more than the constant names: several keys are shared, such
 * as Id for quizzes and slides and Viewed for interactions and slides. Many names also differ from
 * their values, so search by value when tracing a key.
 */
namespace Zaldaren.Design.Publish.Player
{
    public static class PlayerProperties
    {
        public const string Quiz_AllQuestionsSubmitted = "AllQuestionsSubmitted";

        public const string Quiz_QuizComplete = "QuizComplete";

        public const string Quiz_AllQuestionsAnswered = "AllQuestionsAnswered";

        public const string Quiz_Passed = "Passed";

        public const string Quiz_Id = "Id";

        public const string Interaction_Choices = "choices";

        public const string Interaction_Statements = "statements";

        public const string Interaction_Value = "Value";

        public const string Interaction_DragConnectData = "DragConnectData";

        public const string Interaction_Status = "Status";

        public const string Interaction_Status_Value_Correct = "correct";

        public const string Interaction_Status_Value_Incorrect = "incorrect";

        public const string Interaction_Status_Value_Incomplete = "incomplete";

        /// <summary>
        /// Equals Interaction_Status_Value_Incomplete with a trailing comma, so an equality test
        /// against one never matches the other.
        /// </summary>
        public const string Interaction_Status_Incompleete_Filter = "incomplete,";

        /// <summary>
        /// The stored key is UserAnswerId, which differs from the constant name.
        /// </summary>
        public const string Interaction_UserAnsweredId = "UserAnswerId";

        public const string Interaction_Viewed = "Viewed";

        public const string Interaction_AttemptCount = "AttemptCount";

        public const string Interaction_Answered = "Answered";

        public const string ShortCutKeyInteraction_LastKeyCode = "LastKeyCode";

        public const string ShortCutKeyInteraction_LastKeyCodeString = "LastKeyCodeString";

        public const string TextInput_Text = "Text";

        public const string DropDown_SelectedItemData = "SelectedItemData";

        public const string Shape_DropTargetId = "DropTargetId";

        public const string Slide_Id = "Id";
        public const string Slide_AbsoluteId = "AbsoluteId";
        public const string Slide_TimelineComplete = "TimelineComplete";
        public const string Slide_Viewed = "Viewed";
        /// <summary>
        /// Stored as PrevSlideId, shorter than the constant name.
        /// </summary>
        public const string Slide_PreviousSlideId = "PrevSlideId";
        public const string Slide_DrawIndex = "DrawIndex";

        public const string Shape_OnStage = "OnStage";
        public const string Shape_InitialXPosition = "InitXPos";
        public const string Shape_InitialYPosition = "InitYPos";
        public const string Shape_XPosition = "XPos";
        public const string Shape_YPosition = "YPos";
        public const string Shape_RawXPosition = "RawXPos";
        public const string Shape_RawYPosition = "RawYPos";

        /// <summary>
        /// Width and height keys are lowercase while the other shape keys are PascalCase, so
        /// case-sensitive lookups need the exact form.
        /// </summary>
        public const string Shape_Width = "width";
        public const string Shape_Height = "height";
        public const string Shape_Position = "Position";
        public const string Shape_Text = "Text";

        //scale properties
        public const string Shape_ScaleX = "ScaleX";
        public const string Shape_ScaleY = "ScaleY";

        //rotate Properties
        public const string Shape_RotateXPos = "RotateXPos";
        public const string Shape_RotateYPos = "RotateYPos";
        public const string Shape_Rotation = "Rotation";
        /// <summary>
        /// The values carry a Rotated prefix that the constant names drop.
        /// </summary>
        public const string Shape_MidXOffset = "RotatedMidXOffset";
        public const string Shape_MidYOffset = "RotatedMidYOffset";


        /// <summary>
        /// All three parameter keys begin with an underscore that is part of the key.
        /// </summary>
        public const string Param_ActTargetSlideNavIndex = "_ActTargetSlideNavIndex";
        public const string Param_ActTargetSlideId = "_ActTargetSlideId";
        public const string Param_ActTargetShortSlideId = "_ActTargetSlideShortId";





    }
}
