/*
 * Read-only text and WPF visibility for a bound label; text may be null.
 */
using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface ILabel
    {
        Visibility Visibility { get; }
        string? Text { get; }
    }
}
