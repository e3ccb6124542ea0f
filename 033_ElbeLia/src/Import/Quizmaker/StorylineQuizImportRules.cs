/*
 * Returns a new StorylineContentCreator on every call to CreateStorylineContentCreator.
 */
namespace ElbeLia.Import.Quizmaker
{
    public sealed class StorylineQuizImportRules : IQuizImportRules
    {
        public IStorylineContentCreator CreateStorylineContentCreator()
        {
            return new StorylineContentCreator();
        }
    }
}
