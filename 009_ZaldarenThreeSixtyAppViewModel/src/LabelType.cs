/*
 * Distinguishes two label styles, Regular and Gradient; Regular is the default value, zero.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel;

public enum LabelType
{
    Regular,
    Gradient
}
