/*
 * Adds a width to a DPI-selected background image.
 */
namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface IMainViewBackgroundImage : IMultiDpiImageSelector
{
    int Width { get; }
}
