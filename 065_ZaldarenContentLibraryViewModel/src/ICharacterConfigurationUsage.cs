using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The usage record of a character configuration, matched by configuration or by character.
/// </summary>
public interface ICharacterConfigurationUsage : IUsage, IEquatable<ICharacterConfiguration>, IEquatable<ICharacterMeta>
{
}
