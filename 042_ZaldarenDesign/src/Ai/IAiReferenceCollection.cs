using Zaldaren.History;

namespace Zaldaren.Design.Ai;

/// <summary>
/// The project's references to AI conversations (such as the questions an AI made), kept with
/// undo and saved with the project.
/// </summary>
public interface IAiReferenceCollection : IHistoryCollectionBase<IAiReference>
{
}
