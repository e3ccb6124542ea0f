/*
 * Holds an illustrated character's type, id, expression, pose and perspective as an
 * IIllustratedCharacterConfiguration record that MessagePack serializes with members keyed by
 * property name.
 */
using Zaldaren.ThreeSixty.Model;
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// Defines the configuration for an illustrated character.
/// </summary>
[MessagePackObject(true)]
public record RpcIllustratedCharacterConfiguration(
        CharacterType CharacterType,
        string CharacterId,
        IllustratedCharacterExpression Expression,
        IllustratedCharacterPose Pose,
        IllustratedCharacterPerspective Perspective)
    : IIllustratedCharacterConfiguration
{
    
    /// <summary>
    /// Copies all five values from any other implementation of the interface.
    /// </summary>
    public RpcIllustratedCharacterConfiguration(IIllustratedCharacterConfiguration config) : this(
        config.CharacterType,
        config.CharacterId,
        config.Expression,
        config.Pose,
        config.Perspective)
    {
    }
    
    /// <summary>
    /// Leaves every member at its default, so CharacterId starts as null.
    /// </summary>
    public RpcIllustratedCharacterConfiguration() : this(
        default,
        default,
        default,
        default,
        default)
    {
    }
}
