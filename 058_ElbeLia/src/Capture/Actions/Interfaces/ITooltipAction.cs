namespace ElbeLia.Capture.Actions.Interfaces;

/// <summary>
/// A tooltip that showed during a recording; the actions in its window carry it.
/// </summary>
public interface ITooltipAction : IAction
{
}
