namespace ElbeLia.Capture.Actions.Interfaces;

/// <summary>
/// A single click step (left or right button).
/// </summary>
public interface ISingleClickAction : IClickAction
{
}
