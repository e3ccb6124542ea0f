namespace Zaldaren.Design;

/// <summary>
/// The rules of the running program for its application and its user interface, set once by the
/// program's host when it loads (Host.Load) and read by the views and commands.
/// </summary>
public static class Rules
{
    public static IApplicationRules ApplicationRules { get; set; }

    public static IUserInterfaceRules UserInterfaceRules { get; set; }
}
