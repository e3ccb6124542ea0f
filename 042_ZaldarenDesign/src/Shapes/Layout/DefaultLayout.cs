/*
 * Layout engine that adds nothing to LayoutEngine, used through the shared Instance.
 */
namespace Zaldaren.Design.Shapes.Layout;

internal sealed class DefaultLayout : LayoutEngine
{
    public DefaultLayout()
    {
    }
    
    internal static readonly DefaultLayout Instance = new DefaultLayout();
}
