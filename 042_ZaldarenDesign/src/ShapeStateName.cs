using static Zaldaren.ThreeSixty.Facade.Factory;
using Zaldaren.Design.Properties;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design;

/// <summary>
/// A shape state's stored name together with the name shown to the user (the translated name of a
/// built-in state, or a character's expression name).
/// </summary>
public sealed class ShapeStateName : IShapeStateName
{
    public ShapeStateName(string name)
        : this(name, ShapeStateNameTranslator.GetLocalName(name, CharacterFactory.IllustratedCharacterFactory))
    {
    }

    public ShapeStateName(string name, string localName)
    {
        Name = name;
        LocalName = localName;
    }

    public string Name { get; }

    public string LocalName { get; }

    /// <summary>
    /// Whether this is the given state, compared as state names are.
    /// </summary>
    public bool IsState(string stateName) => ShapeStateNameTranslator.NameEquals(Name, stateName);

    public override string ToString() => LocalName;
}
