namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// A cloud, oval or rectangular callout, which takes the callouts' own quick styles.
/// </summary>
public interface ICalloutSpecialBaseShape : ICalloutBaseShape
{
}
