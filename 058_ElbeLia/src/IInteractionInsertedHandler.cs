using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;

namespace ElbeLia;

public interface IInteractionInsertedHandler
{
    /// <summary>
    /// Handle the extra setup for the interaction.
    /// </summary>
    /// <param name="slideSelection">The selected slide before the interaction was inserted.</param>
    /// <param name="slide">The slide that the interaction inserted.</param>
    /// <param name="interaction">The inserted interaction.</param>
    /// <returns>Should the shape be selected.</returns>
    bool OnInteractionInserted(ISelection<ISlide> slideSelection, ISlide slide, IInteraction interaction);
}
