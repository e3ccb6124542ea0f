/*
 * Provides the Window that the application exposes as its initial window.
 */
using System.Windows;

namespace Zaldaren.Wpf;

public interface IInitialWindowProvider
{
    System.Windows.Window InitialWindow { get; }
}
