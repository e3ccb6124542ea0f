using System;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the source of interactions for the results.
    /// </summary>
    public enum ResultsInteractionSource
    {
        /// <summary>
        /// Unknown source.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Built-in source.
        /// </summary>
        BuiltIn = 1,

        /// <summary>
        /// Content library source.
        /// </summary>
        ContentLibrary = 2,

        /// <summary>
        /// Team slides source.
        /// </summary>
        TeamSlides = 3,

        /// <summary>
        /// Pasted source.
        /// </summary>
        Pasted = 4,

        /// <summary>
        /// Quizmaker import source.
        /// </summary>
        QuizmakerImport = 5,

        /// <summary>
        /// Storyline import source.
        /// </summary>
        StorylineImport = 6,

        /// <summary>
        /// Screen recording source.
        /// </summary>
        ScreenRecording = 7
    }
}
