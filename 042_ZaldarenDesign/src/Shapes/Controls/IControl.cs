namespace Zaldaren.Design.Shapes.Controls;

/// <summary>
/// A player control shape (a panel, a button, a drop-down ...): a shape the learner works with
/// in the published course.
/// </summary>
public interface IControl : IShape
{
}
