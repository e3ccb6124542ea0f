namespace Zaldaren.Design.Publish
{
    public static class QuizSubmissionTypeExtensions
    {
        /// <summary>
        /// A quiz's result is tracked unless it is a knowledge check (no trigger submits it and no
        /// combined result counts it).
        /// </summary>
        public static bool IsTracked(this QuizSubmissionType submissionType) => submissionType != QuizSubmissionType.KnowledgeCheck;
    }
}
