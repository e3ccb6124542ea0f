/*
 * Handler signature for slide shape selection events, with sender and event args.
 */
namespace Zaldaren.Design;
public delegate void SlideShapeSelectedEventHandler(object sender, SlideShapeSelectedEventArgs e);
