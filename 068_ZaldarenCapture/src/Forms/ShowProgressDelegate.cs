namespace Zaldaren.Capture.Forms;

/// <summary>
/// Defines a Progress method that can be invoked.
/// </summary>
/// <param name="title">Text displayed on forms caption</param>
/// <param name="args">Args needed to create progress form</param>
public delegate object? ShowProgressDelegate(string title, params object?[]? args);
