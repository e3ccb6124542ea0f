
/*
 * Exposes one System.Drawing color for a color menu entry.
 */
namespace Zaldaren.Design.UI.PlayerProperties;
public interface IColorMenuColor
{
	System.Drawing.Color Color { get; }
	
}
