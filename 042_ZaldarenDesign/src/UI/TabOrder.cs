/*
 * Handler signature for tab order shape selections, carrying TabOrderShapeSelectedArgs.
 */
namespace Zaldaren.Design.UI;

public delegate void TabOrderShapeSelectedHandler(object sender, TabOrderShapeSelectedArgs e);
