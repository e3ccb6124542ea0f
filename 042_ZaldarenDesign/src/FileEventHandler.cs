using Zaldaren.Windows.Forms;

namespace Zaldaren.Design;

/// <summary>
/// File event handler.
/// </summary>
public delegate void FileEventHandler(object sender, FileEventArgs e);
