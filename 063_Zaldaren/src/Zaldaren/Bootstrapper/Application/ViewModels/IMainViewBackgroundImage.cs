namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal interface IMainViewBackgroundImage : IMultiDpiImageSelector
{
    int Width { get; }
}
