/*
 * Exposes one read-only flag saying whether conversion to a dial is possible.
 */
namespace Zaldaren.Design.Shapes.Controls.Dials;

public interface IDialConversionMetaData
{
    public bool CanConvertToDial { get; }
}
