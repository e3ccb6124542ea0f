/*
 * Lets an item add or remove a quiz's Guid from its quiz exclusions.
 */
using System;

namespace ElbeLia.Quiz
{
    public interface IQuizzableItem
    {
        void AddExcludeFromQuizID(Guid id);

        void RemoveExcludeFromQuizID(Guid id);
    }
}
