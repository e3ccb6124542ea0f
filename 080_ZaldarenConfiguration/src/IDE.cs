namespace Zaldaren.Configuration;

public static class IDE
{
    /// <summary>
    /// Starts true, so code that runs before anything sets it sees design mode.
    /// </summary>
    private static bool designmode = true;

    /// <summary>
    /// Set to true while the designer is being rendered.
    /// Enables modules to behave differently when the app is instantiated inside a designer.
    /// </summary>
    public static bool DesignMode
    {
        get => designmode;
        set => designmode = value;
    }
}
