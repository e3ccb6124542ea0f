namespace ElbeLia.Bootstrapper.Application.Views;

/// <summary>
/// The windows a close event can be aimed at.
/// </summary>
public enum TopLevelView
{
    Main = 0,
    Message = 1,
    Eula = 2
}
