using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// The layer of the labeled graphic interaction: an interaction layer with nothing of its own.
/// </summary>
public sealed class LabeledGraphicInteractionLayer(Layers layers, IShape shape) : InteractionBaseLayer(layers, shape);
