using Zaldaren.Enums;

namespace Zaldaren.Model.Animations;

/// <summary>
/// An animation played through a mask of the given type.
/// </summary>
public interface IMaskAnimation : IDirectionAnimation
{
    MaskType MaskType { get; }

    MaskSettingName MaskSettingName { get; }
}
