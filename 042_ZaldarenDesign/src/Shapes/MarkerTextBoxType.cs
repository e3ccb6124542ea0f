/*
 * Tells a marker's title text box apart from its description text box.
 */
namespace Zaldaren.Design.Shapes;

public enum MarkerTextBoxType
{
    Title,
    Description,
}
