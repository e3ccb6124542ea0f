using System;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

/// <summary>
///     Represents a factory class for creating character shapes.
/// </summary>
public sealed class CharacterShapeFactory : ICharacterShapeFactory
{
    /// <summary>
    /// One configuration factory per shape factory, bound to the shared character factory.
    /// </summary>
    private readonly ICharacterShapeConfigurationFactory characterShapeConfigurationFactory = new CharacterShapeConfigurationFactory(Factory.CharacterFactory);
    ICharacterShapeConfigurationFactory ICharacterShapeFactory.CharacterShapeConfigurationFactory => characterShapeConfigurationFactory;

    /// <summary>
    ///     Creates an instance of ICharacterShapeBoundsCalculator.
    /// </summary>
    ICharacterShapeBoundsCalculator ICharacterShapeFactory.CreateBoundsCalculator()
    {
        return new CharacterShapeBoundsCalculator();
    }

    /// <summary>
    ///     Creates an instance of ICharacterShapeStateNames based on the provided CharacterType.
    /// </summary>
    /// <param name="characterType">The type of character for which to create the state names.</param>
    ICharacterShapeStateNames ICharacterShapeFactory.CreateStateNames(CharacterType characterType)
    {
        switch (characterType)
        {
            case CharacterType.Illustrated:
                return new IllustratedCharacterShapeStateNames(Factory.CharacterFactory.IllustratedCharacterFactory);

            case CharacterType.Photographic:
                return new PhotographicCharacterShapeStateNames();

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    ///     Creates a new instance of IShape and initializes it with the specified slide object and character configuration.
    /// </summary>
    /// <param name="slideBase">The slide object to which the shape belongs.</param>
    /// <param name="characterConfiguration">The character configuration to be used.</param>
    /// <returns>A new instance of IShape.</returns>
    public static IShape Create(ISlideBase slideBase, ICharacterConfiguration characterConfiguration)
    {
        // The shape is selected straight after creation, unlike the overload that takes a name.
        var result = ShapeFactory.Create
        (
            (CharacterShape shape) => shape.Initialize(slideBase, characterConfiguration)
        );
        result.Select(SelectionReason.Unknown);
        return result;
    }

    /// <summary>
    ///     Creates a new instance of IShape and initializes it with the specified slide object, character configuration, and
    ///     optional name.
    /// </summary>
    /// <param name="slideBase">The slide object to which the shape belongs.</param>
    /// <param name="characterConfiguration">The character configuration to be used.</param>
    /// <param name="name">The name of the shape.</param>
    /// <returns>A new instance of IShape.</returns>
    public static IShape Create
    (
        ISlideBase slideBase,
        ICharacterConfiguration characterConfiguration,
        string? name
    )
    {
        // Unlike the other public overload, this one leaves the new shape unselected.
        var result = ShapeFactory.Create((CharacterShape shape) => shape.Initialize(slideBase, characterConfiguration, name));
        return result;
    }

    /// <summary>
    ///     Creates a new instance of the specified type of ICharacterShape and initializes it with the provided IPlaceholder
    ///     and ICharacterConfiguration.
    /// </summary>
    internal static IShape Create(IPlaceholder placeholder, ICharacterConfiguration characterConfiguration)
    {
        var result = ShapeFactory.Create((CharacterShape shape) => shape.Initialize(placeholder, characterConfiguration));
        // The shape is centred on the placeholder's location before being selected.
        result.Center(placeholder.Location, true);
        result.Select(SelectionReason.Unknown);
        return result;
    }
}
