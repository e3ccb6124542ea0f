/*
 * Button shape that also acts as a placeholder. It has read-only defaults and a way to reset its
 * user-defined location.
 */
using System.Drawing.Drawing2D;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

public interface IButtonPlaceholder : IButtonShape, IPlaceholder, IPlaceholderBaseProperties
{
    IPlaceholderDefaults Defaults { get; }

    void ResetUserDefinedLocation();
}
