/*
 * Holds Top and Left position values as doubles, with a Save method to store them.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface ISettings
{
    double Top { get; set; }
    double Left { get; set; }
    void Save();
}
