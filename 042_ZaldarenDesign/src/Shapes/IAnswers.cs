using Zaldaren.Collections.Generic;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// The answer items of a choice or scale shape, kept in a collection that records undo history.
/// </summary>
public interface IAnswers : IThreadSafeList<IAnswerItem>
{
}
