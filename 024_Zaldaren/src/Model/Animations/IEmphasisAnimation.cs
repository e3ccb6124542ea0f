using System.Drawing;

namespace Zaldaren.Model.Animations;

/// <summary>
/// A colour emphasis: the colour and which of the object's colours it changes.
/// </summary>
public interface IEmphasisAnimation : IAnimation
{
    Color Color { get; }

    bool ChangeFillColor { get; }

    bool ChangeBorderColor { get; }

    bool ChangeTextColor { get; }
}
