namespace Zaldaren.Model.Text;

public interface IMutableBoxedStyle : IBoxedStyle
{
    new string VariableName { get; set; }

    new TextColor? BoxedLightColor { get; set; }

    new TextColor? BoxedDarkColor { get; set; }

    new BoxedStyle? BoxedStyle { get; set; }
}
