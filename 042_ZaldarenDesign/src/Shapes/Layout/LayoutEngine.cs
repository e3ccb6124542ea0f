using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Shapes.Layout;

/// <summary>
/// Handler signature for layout engine events.
/// </summary>
public delegate void LayoutEngineEventHandler(object sender, LayoutEngineEventArgs e);
