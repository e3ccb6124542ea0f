/*
 * Turns a JSON string into a formatted string.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IJsonFormatter
{
    string Format(string json);
}
