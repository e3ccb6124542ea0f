namespace Zaldaren.Bootstrapper.Application.Views;

public enum TopLevelView
{
    Main = 0,
    Message = 1,
    Eula = 2
}
