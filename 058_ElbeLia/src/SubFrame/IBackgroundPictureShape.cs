using Zaldaren.Design.Shapes;
using Zaldaren.Timeline.Interfaces.Model;

namespace ElbeLia.SubFrame;

/// <summary>
/// The locked background picture of a recording slide.
/// </summary>
public interface IBackgroundPictureShape : IPictureShape, ITime
{
}
