namespace ElbeLia.Bootstrapper.Application.ViewModels;

/// <summary>
/// A page of the installer that the main view shows as its content.
/// </summary>
internal interface IViewModelBase
{
}
