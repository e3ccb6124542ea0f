/*
 * Extends a scene collection with a check for whether a bank name is already in use.
 */
using Zaldaren.Design;

namespace ElbeLia.Quiz
{
    public interface IQuestionBankScenes : IScenes
    {
        bool IsBankNameUsed(string name);
    }
}
