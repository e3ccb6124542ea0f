namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A freeform question answered with a key combination.
/// </summary>
public interface IShortcutKeysInteractionShape : IFreeFormInteractionBaseShape
{
}
