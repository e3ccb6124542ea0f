/*
 * Holds a photographic character's type, id and pose id for MessagePack, keyed by property name.
 */
using Zaldaren.ThreeSixty.Model;
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// Defines the configuration for a photographic character.
/// </summary>
[MessagePackObject(true)]
public record RpcPhotographicCharacterConfiguration(
        CharacterType CharacterType, 
        string CharacterId,
        string PoseId)
    : IPhotographicCharacterConfiguration
{
    
    /// <summary>
    /// Copies the three values from any other implementation of the interface.
    /// </summary>
    public RpcPhotographicCharacterConfiguration(IPhotographicCharacterConfiguration config) : this(
        config.CharacterType,
        config.CharacterId,
        config.PoseId)
    {
    }
    
    /// <summary>
    /// Leaves every member at its default, so both ids start as null.
    /// </summary>
    public RpcPhotographicCharacterConfiguration() : this(
        default,
        default,
        default)
    {
    }
}
