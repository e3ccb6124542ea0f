/*
 * Supplies a new Storyline content creator through a single factory method.
 */
namespace ElbeLia.Import.Quizmaker;

public interface IQuizImportRules
{
    IStorylineContentCreator CreateStorylineContentCreator();
}
