namespace Zaldaren.Capture.Forms;

/// <summary>
/// Defines a delegate type with no params. 
/// </summary>
public delegate void ProgressNoParams();
